/*
 * Exception with a fixed message that stores the context and constraint in private fields with no
 * accessors.
 */
using System;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    public class NotFitConstraintsException : Exception
    {
        private IConstraint constraint;
        private ICalculationContext context;

        public NotFitConstraintsException(ICalculationContext context, IConstraint constraint)
            : base("Context not fit constraint.")
        {
            this.context = context;
            this.constraint = constraint;
        }
    }
}
