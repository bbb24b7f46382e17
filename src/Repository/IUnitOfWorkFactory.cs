/*
 * Creates units of work; the parameterless overload is marked Obsolete as a warning, not an error,
 * in favour of passing a definition.
 */
using System;
using Selnotec.Services;

namespace Selnotec.Domain.Repository
{
    public interface IUnitOfWorkFactory
    {
        [Obsolete("This only returns transaction with default definition, use GetInstance(IUnitOfWorkDefinition) instead.", false)]
        IUnitOfWork GetInstance();
        IUnitOfWork GetInstance(IUnitOfWorkDefinition definition);
    }
}
