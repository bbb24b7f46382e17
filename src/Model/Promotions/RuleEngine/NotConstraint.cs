/*
 * Inverts another constraint: Evaluate passes the same context to the wrapped operand and returns
 * the opposite result.
 */
namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    public class NotConstraint : Constraint
    {
        private readonly IConstraint operand;

        public NotConstraint(IConstraint op)
        {
            operand = op;
        }

        public override bool Evaluate(ICalculationContext context)
        {
            return !operand.Evaluate(context);
        }
    }
}
