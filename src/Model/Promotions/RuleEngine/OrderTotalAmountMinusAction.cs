/*
 * Applies the single highest spend-and-save tier whose threshold context.Price reaches and adds
 * its discount to the cart's ReachDiscount. The discount is spread over the whole cart when the
 * promotion's BuySet is empty, and otherwise only over the matched lines. Target and Acts throw,
 * and Suggest does nothing.
 */
using System;
using System.Collections.Generic;
using Selnotec.Domain.Model;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// 满额减动作
    /// </summary>
    internal class OrderTotalAmountMinusAction : IAction
    {
        private readonly ReachAndDiscountPromotion r;
        public OrderTotalAmountMinusAction(ReachAndDiscountPromotion r)
        {
            this.r = r;
        }

        #region IAction 成员

        public ITarget Target
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public List<IAct> Acts
        {
            get { throw new NotImplementedException(); }
        }

        public void Act(ICalculationContext context, Cart cart)
        {
            List<decimal> reaches = new List<decimal>(r.ReachAndDiscountTable.Keys);
            // Thresholds are sorted ascending and walked from the top, so the first one reached is
            // the largest, e.g. tiers {100: 10, 200: 30} with price 250 apply 30, and a price of
            // 90 applies nothing.
            reaches.Sort();
            for (int i = reaches.Count - 1; i >= 0; i--)
            {
                decimal reach = reaches[i];
                decimal discount = r.ReachAndDiscountTable[reach];
                if (reach <= context.Price)
                {
                    PromotionInfo pi = new PromotionInfo(r);
                    pi.Discount = discount;
                    cart.ReachDiscount += discount;
                    if (r.BuySet.IsEmpty)
                    {
                        cart.ShareReachDiscount(discount);
                        cart.Promotees.Add(pi);
                    }
                    else
                    {
                        // With a buy set, only the matched lines share the discount, and the same
                        // PromotionInfo instance is attached to each of them.
                        cart.ShareReachDiscount(context.Matches, discount);
                        foreach (CartItem ci in context.Matches)
                        {
                            ci.Promotees.Add(pi);
                        }
                    }
                    // Stopping at the first reached tier keeps lower tiers from stacking.
                    break;

                }
            }
        }

        public void Suggest(ICalculationContext context, Cart cart)
        {
        }

        #endregion
    }
}
