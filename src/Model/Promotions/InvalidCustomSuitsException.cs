/*
 * Combines several InvalidCustomSuitException instances into one exception. Its message is their
 * messages joined by Environment.NewLine, in list order.
 */
using System;
using System.Collections.Generic;
using Selnotec.Common;

namespace Selnotec.Domain.Model.Promotions
{
    public class InvalidCustomSuitsException : DomainException
    {
        private List<InvalidCustomSuitException> invalidCustomSuitExceptions;

        public InvalidCustomSuitsException(List<InvalidCustomSuitException> invalidCustomSuitExceptions)
            : base( string.Join(Environment.NewLine, invalidCustomSuitExceptions.ConvertAll
                    (customSuitException => customSuitException.Message).ToArray()) )
        {
            this.invalidCustomSuitExceptions = invalidCustomSuitExceptions;
        }

        public List<InvalidCustomSuitException> InvalidCustomSuitExceptions
        {
            // Returns the list given to the constructor, or a new empty list if that field is
            // null.
            get { return invalidCustomSuitExceptions ?? (invalidCustomSuitExceptions = new List<InvalidCustomSuitException>()); }
        }

    }
}
