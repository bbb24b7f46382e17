/*
 * Constraint that accepts every context, returning true without reading it.
 */
namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    public class AlwaysTrueConstraint : Constraint
    {
        public override bool Evaluate(ICalculationContext context)
        {
            return true;
        }
    }
}
