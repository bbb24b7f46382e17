/*
 * Passes when the promotion-eligible value of the cart reaches a fixed amount. Evaluate stores the
 * total it computed in context.Price, and GetSuggestion reads that value back rather than
 * recomputing it, so it depends on Evaluate having run on the same context.
 */
namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    /// <summary>
    /// 订单累积金额约束
    /// </summary>
    public class OrderTotalAmountConstraint : Constraint
    {
        private readonly decimal amount;

        /// <summary>
        /// 订单累积金额约束
        /// </summary>
        /// <param name="amount">限制</param>
        public OrderTotalAmountConstraint(decimal amount)
        {
            this.amount = amount;
        }

        /// <summary>
        /// 判断是否满足约束条件，相对严格的匹配条件
        /// </summary>
        /// <param name="context">计算上下文</param>
        /// <returns></returns>
        /// <remarks>只加上允许参与促销的产品</remarks>
        public override bool Evaluate(ICalculationContext context)
        {
            // A zero limit passes without summing and leaves context.Price as it was.
            if (amount == 0)
            {
                return true;
            }
            else
            {
                decimal orderTotalAmount = 0;
                foreach (var item in context.Cart.Items)
                {
                    // Items and auto suits count only if the promotion allows them alongside
                    // special offers; custom suits and selected presents below are added without
                    // that check.
                    if (!context.Promotion.isAllowWithSpecialOfferFor(item.Product))
                    {
                        continue;
                    }
                    orderTotalAmount += item.DiscountedSubtotal;
                }

                foreach (var autoSuit in context.Cart.AutoSuits)
                {
                    if (!context.Promotion.isAllowWithSpecialOfferFor(autoSuit.Product))
                    {
                        continue;
                    }
                    orderTotalAmount += autoSuit.DiscountedSubtotal;
                }

                foreach (var customSuit in context.Cart.CustomSuits)
                {
                    // Custom suits count at Price, not at a discounted subtotal.
                    orderTotalAmount += customSuit.Price;
                }

                foreach (var present in context.Cart.Presents)
                {
                    if (present.IsSelected)
                    {
                        orderTotalAmount += present.Selected.SelectedProduct.Price;
                    }
                }
                context.Price = orderTotalAmount;
                // Example: limit 200, eligible items worth 150 and a selected present priced 60
                // give 210, so this returns true.
                return orderTotalAmount >= amount;
            }
        }

        /// <summary>
        /// 获取建议增加产品的数量和金额
        /// </summary>
        /// <returns>建议</returns>
        public override Suggestion GetSuggestion(ICalculationContext context)
        {
            Suggestion result = new Suggestion();

            if ( context.Price < amount )
            {
                // Example: limit 200 and context.Price 180 add one Discrepancy of 20; when Price
                // reaches the limit no discrepancy is added.
                result.Discrepancies.Add( new Discrepancy() { Money = amount - context.Price } );
            }

            return result;
        }
    }
}
