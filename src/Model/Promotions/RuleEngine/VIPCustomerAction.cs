/*
 * Applies the VIP discount for the buyer's level to the matched cart items. It records the rounded
 * total on the cart and the share each item received.
 */
using System;
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
     internal class VIPCustomerAction : IAction
    {
        private readonly VIPCustomerPromotion vipCustomerPromotion;
        public VIPCustomerAction(VIPCustomerPromotion vipCustomerPromotion)
        {
            this.vipCustomerPromotion = vipCustomerPromotion;
        }

        #region IAction 成员

        public ITarget Target
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public List<IAct> Acts
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public void Act(ICalculationContext context, Cart cart)
        {
            // The table value is the fraction of the price that is kept, so 0.95 means 5% off.
            decimal discount = vipCustomerPromotion.VIPDiscountTable[cart.Buyer.Level];

            decimal WithoutDiscountedSubTotal = 0;
            Dictionary<CartItem, decimal> dicPro = new Dictionary<CartItem, decimal>();
            foreach (CartItem item in context.Matches)
            {
                // Subtotals are captured before ShareVIPDiscount runs, because each item's
                // discount is later measured as the drop from this snapshot.
                dicPro[item] = item.DiscountedSubtotal;
                WithoutDiscountedSubTotal += item.DiscountedSubtotal;
            }
            if (context.Matches.Count == 0 ||WithoutDiscountedSubTotal==0)
                return;
            // For example, a matched subtotal of 200 at 0.95 gives 200 * 0.05 = 10.00, rounded to
            // two places with Math.Round's default banker's rounding.
            decimal totalDiscount = Math.Round(WithoutDiscountedSubTotal * (1 - discount), 2);
            cart.VIPDiscount += totalDiscount;

            cart.ShareVIPDiscount(context.Matches, totalDiscount);
            string desc = "商品享受 " + cart.Buyer.Level + " 价(特例品除外)";

            foreach (KeyValuePair<CartItem, decimal> kp in dicPro)
            {
                // Each item's share is its subtotal before the split minus its subtotal after, for
                // example 120 down to 114 gives 6.
                decimal waitD = kp.Value - kp.Key.DiscountedSubtotal;
                PromotionInfo p = new PromotionInfo(vipCustomerPromotion);

                p.Discount = waitD;
                kp.Key.Product.VIPDiscount = waitD;
                p.Name = desc;
                kp.Key.Promotees.Add(p);
            }
            PromotionInfo t = new PromotionInfo(vipCustomerPromotion);
            t.Name = desc;
            t.Discount = totalDiscount;
            cart.Promotees.Add(t);

           
        }

        public void Suggest(ICalculationContext context, Cart cart)
        {

        }
        #endregion

    }
}
