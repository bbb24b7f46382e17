/*
 * Passes when the discounted subtotals of the cart items matched by the masks add up to at least
 * reach. A reach of 0 fails at once, and the total is left in context.Price.
 */
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    /// <summary>
    /// 金额约束
    /// </summary>
    public class ProductListByMaskAndAmountConstraint : Constraint
    {
        readonly List<string> masks;
        readonly decimal reach;

        public ProductListByMaskAndAmountConstraint(decimal reach, List<string> masks)
        {
            this.reach = reach;
            this.masks = masks;
        }

        public override bool Evaluate(ICalculationContext context)
        {
            if (reach == 0)
            {
                return false;
            }
            // Matches is cleared first, so the sum covers only what the inner
            // ProductListByMaskConstraint leaves in it.
            context.Matches.Clear();
            IConstraint productListConstraint = new ProductListByMaskConstraint(masks, true);
            productListConstraint.Evaluate(context);
            decimal total = 0;
            foreach (CartItem cartItem in context.Matches)
            {
                total += cartItem.DiscountedSubtotal;
            }
            // Stored even when short: subtotals 30 and 50 with reach 100 give Price 80 and a
            // result of false.
            context.Price = total;
            return total >= reach;
        }
    }
}
