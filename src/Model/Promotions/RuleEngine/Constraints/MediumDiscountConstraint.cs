/*
 * Passes when the cart buyer's MediumId, lowercased, is a key of the promotion's
 * MediumDiscountTable. A passing Evaluate also adds to context.Matches every cart item whose
 * product is not special and that has no promotees yet, so the call has a side effect as well as a
 * result.
 */
using System.Collections.Generic;
using Common.Logging;
using Selnotec.Domain.Model.Promotions.RuleEngine;

namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    /// <summary>
    /// 买A类商品，享受第二次消费B类商品8折
    /// </summary>
    public class MediumDiscountConstraint : Constraint
    {
        private static readonly ILog logger = LogManager.GetLogger( typeof (MediumDiscountConstraint) );
        private readonly MediumDiscountPromotion mediumDiscountPromotion;

        /// <summary>
        /// 买A类商品，享受第二次消费B类商品8折
        /// </summary>
        /// <param name="mediumDiscountPromotion">促销规则</param>
        public MediumDiscountConstraint(MediumDiscountPromotion mediumDiscountPromotion)
        {
            this.mediumDiscountPromotion = mediumDiscountPromotion;
        }

        /// <summary>
        /// 判断是否满足约束条件，相对严格的匹配条件
        /// </summary>
        /// <param name="context">计算上下文</param>
        /// <returns></returns>
        public override bool Evaluate( ICalculationContext context )
        {
            logger.Trace(m => m("Evaluate MediumDiscountConstraint for buyer(Level:{0},MediumId:{1})...", context.Cart.Buyer.Level, context.Cart.Buyer.MediumId) );

            // A null or empty MediumId fails at once and adds nothing to Matches.
            if (string.IsNullOrEmpty(context.Cart.Buyer.MediumId))
            {
                return false;
            }

            // ToLower uses the current culture; the table is searched only with the lowercased id.
            bool isDiscountMedium = mediumDiscountPromotion.MediumDiscountTable.ContainsKey(context.Cart.Buyer.MediumId.ToLower());
            logger.Trace(m => m("Evaluate MediumDiscountConstraint to {0}(Level:{1},MediumId:{2}).", isDiscountMedium, context.Cart.Buyer.Level, context.Cart.Buyer.MediumId));

            if (isDiscountMedium)
            {
                ICollection<CartItem> matches = context.Matches;
                // Each passing call adds the qualifying items again; items already promoted or
                // special-priced are left out.
                foreach ( var item in context.Cart.Items)
                {
                    if (!item.Product.IsSpecial && item.Promotees.Count == 0)
                    {
                        matches.Add(item);
                    }
                }
            }

            return isDiscountMedium;
        }
        
    }
}
