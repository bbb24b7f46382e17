/*
 * Applies a discount rate looked up by the buyer's lower-cased medium id. It totals the cart's
 * lines, custom suits, auto suits and selected presents, and takes one minus the rate of that
 * total, rounded to two decimals. It then passes the amount to cart.ShareDiscount and records it
 * as a cart-level promotion entry. Suggest does nothing.
 */
using System;
using System.Collections.Generic;
using Selnotec.Domain.Model;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// 媒体折扣动作
    /// </summary>
    internal class MediumDiscountAction : IAction
    {
        /// <summary>
        /// Holds the medium-to-rate table; Act only reads it.
        /// </summary>
        private readonly MediumDiscountPromotion mediumDiscountPromotion;

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="mediumDiscountPromotion"></param>
        public MediumDiscountAction(MediumDiscountPromotion mediumDiscountPromotion)
        {
            this.mediumDiscountPromotion = mediumDiscountPromotion;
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
            get
            {
                throw new NotImplementedException();
            }
        }

        public void Act(ICalculationContext context, Cart cart)
        {
            //通过媒体Id获取折扣
            decimal discountRate = mediumDiscountPromotion.MediumDiscountTable[cart.Buyer.MediumId.ToLower()];

            //如果折扣为1直接返回
            if (discountRate == 1m)
            {
                // A rate of 1 means full price, so nothing is shared or recorded.
                return;
            }

            // The base uses DiscountedSubtotal for lines and auto suits, so line discounts already
            // in those subtotals lower it; custom suits add their Price.
            decimal totalAmount = 0;
            //得到购物车的原始总额
            foreach (CartItem cartItem in cart.Items)
            {
                totalAmount += cartItem.DiscountedSubtotal;
            }
            foreach (CustomSuit customSuit in cart.CustomSuits)
            {
                totalAmount += customSuit.Price;
            }
            foreach (CartItem cartItem in cart.AutoSuits)
            {
                totalAmount += cartItem.DiscountedSubtotal;
            }

            foreach (Present present in cart.Presents)
            {
                if (present.IsSelected)
                {
                    // Only presents the buyer has selected count, at the selected product's price.
                    totalAmount += present.Selected.SelectedProduct.Price;
                }
            }

            //计算优惠金额的总值
            decimal discountAmount = totalAmount * (1m - discountRate);

            //去除最低金额，保留2位小数
            discountAmount = Decimal.Round(discountAmount, 2);
            //优惠值为0时不做任何操作
            if (discountAmount == 0m)
            {
               // Rounding can bring a small base to zero, e.g. 0.03 at rate 0.9 gives 0.003, which
               // rounds to 0.00, so nothing is recorded.
               return;
            }

            // The entry recorded below carries the same rounded total that was shared.
            cart.ShareDiscount(discountAmount);

            PromotionInfo mediumPromotioninfo = new PromotionInfo(mediumDiscountPromotion);
            mediumPromotioninfo.Discount = discountAmount;

            cart.Promotees.Add(mediumPromotioninfo);
        }

        /// <summary>
        /// 获得优惠提示信息
        /// </summary>
        /// <param name="context"></param>
        /// <param name="cart"></param>
        public void Suggest(ICalculationContext context, Cart cart)
        {
            //do nothing
        }

        #endregion
    }
}
