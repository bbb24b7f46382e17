/*
 * Combines two constraints with logical AND. Because && short-circuits, the second constraint is
 * evaluated only when the first passes, so its effects on the context can be skipped.
 */
namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    public class AndConstraint : Constraint
    {
        private readonly IConstraint operand1;

        private readonly IConstraint operand2;

        public AndConstraint(IConstraint op1, IConstraint op2)
        {
            operand1 = op1;
            operand2 = op2;
        }

        public override bool Evaluate(ICalculationContext context)
        {
            return operand1.Evaluate(context) && operand2.Evaluate(context);
        }
    }
}
