/*
 * Tests whether the cart buyer's level is a key in the VIP discount table of the promotion given
 * at construction. When it is, it marks which cart items the VIP discount can apply to.
 */
using Common.Logging;




namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    /// <summary>
    /// 会员促销优惠约束对象
    /// </summary>
    public class VIPCustomerConstraint : Constraint
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(VIPCustomerConstraint));
        private readonly VIPCustomerPromotion vipCustomerPromotion;

        public VIPCustomerConstraint(VIPCustomerPromotion vipCustomerPromotion)
        {
            this.vipCustomerPromotion = vipCustomerPromotion;
        }

        #region IConstraint Members

        /// <summary>
        /// 评估是否符合约束条件. 并且评估会员优惠可以应用于哪些商品([ <see cref="CalculationContext.Matches"/>)
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>
        /// 	<c>true</c> 满足条件.<br/>
        /// 	<c>false</c> 不满足条件.
        /// </returns>
        public override bool Evaluate(ICalculationContext context)
        {
            logger.Trace(m => m("Evaluate VIPCustomConstraint for buyer(Level:{0},MediumId:{1})...",
                context.Cart.Buyer.Level,context.Cart.Buyer.MediumId));
            // A null or empty level fails at once, before the table lookup, and adds no matches.
            if (string.IsNullOrEmpty(context.Cart.Buyer.Level)) return false;
            var isVip = vipCustomerPromotion.VIPDiscountTable
                .ContainsKey(context.Cart.Buyer.Level);
            logger.Trace(m => m("Evaluate VIPCustomConstraint to {0}(Level:{1},MediumId:{2}).", isVip
                , context.Cart.Buyer.Level, context.Cart.Buyer.MediumId));
            // Only for a VIP buyer do items that are not special and have an empty Promotees list
            // go into Matches, after whatever earlier constraints placed there. The result depends
            // only on the level, so true is returned even when no item qualifies.
            if (isVip)
            {
                var matches = context.Matches;
                foreach (CartItem item in context.Cart.Items)
                {
                    if (!item.Product.IsSpecial
                        && item.Promotees.Count == 0)
                    {
                        matches.Add(item);
                    }
                }
            }
            return isVip;
        }

        #endregion
    }
}
