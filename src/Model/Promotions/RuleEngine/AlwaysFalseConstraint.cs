/*
 * Constraint that rejects every context, returning false without reading it.
 */
namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    public class AlwaysFalseConstraint : Constraint
    {
        public override bool Evaluate(ICalculationContext context)
        {
            return false;
        }
    }
}
