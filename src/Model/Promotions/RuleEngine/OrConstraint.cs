/*
 * Combines two constraints with logical OR.
 */
namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    public class OrConstraint : Constraint
    {
        private readonly IConstraint operand1;
        private readonly IConstraint operand2;
        public OrConstraint(IConstraint op1, IConstraint op2)
        {
            operand1 = op1;
            operand2 = op2;
        }
        
        public override bool Evaluate(ICalculationContext context)
        {
            // Short-circuits: operand2 is evaluated only when operand1 is false, so any matches
            // operand2 adds to the context appear only then.
            return operand1.Evaluate(context) || operand2.Evaluate(context);
        }
    }
}
