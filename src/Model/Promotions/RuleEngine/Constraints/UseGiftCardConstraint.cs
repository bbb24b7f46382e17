/*
 * A constraint for the rule engine. Its single member overrides Evaluate against the calculation
 * context.
 */
namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    /// <summary>
    /// 被使用的礼品卡必须符合规定
    /// </summary>
    public class UseGiftCardConstraint : Constraint
    {
        public override bool Evaluate(ICalculationContext context)
        {
            throw new System.NotImplementedException();
        }


    }
}
