/*
 * A generic exception holding a model of type T, set once by the constructor and exposed
 * read-only.
 */
using System;

namespace Selnotec.Domain.Repository
{
    public class AlreadyExistsException<T>:Exception
    {
        private readonly T model;

        public AlreadyExistsException(T t)
        {
            model = t;
        }

        public T Model
        {
            get { return model; }
        }
    }
}
