/*
 * Exception that stores the calculation context it was built with. The context is kept in a
 * private field with no accessor, and the base message is the default one.
 */
using System;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    public class CannotApplyNoneRepeatableMoreThanOnceException : Exception
    {
        private ICalculationContext context;

        public CannotApplyNoneRepeatableMoreThanOnceException(ICalculationContext context)
        {
            this.context = context;
        }
    }
}
