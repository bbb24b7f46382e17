using System;
using System.Collections.Generic;


namespace Selnotec.Domain.Model.Promotions
{
    /// <summary>
    /// 购物车项
    /// </summary>
    /// <remarks>
    /// CartItem
    /// </remarks>
    [Serializable]
    public class CartItem
    {
        #region Fields

        private Product product;
        private List<PromotionInfo> promotees;
        private List<PromotionInfo> promoters;
        private List<Suggestion> suggestions;
        /// <summary>
        /// Shortfall booked through AddErrorAmount; DiscountedSubtotal subtracts it, so it
        /// accumulates across calls and is never reset here.
        /// </summary>
        private decimal errorAmount;

        #endregion
        #region Properties

        /// <summary>
        /// 获取或设置此商品参与的分享优惠 
        /// </summary>
        public List<PromotionInfo> Promoters
        {
            // Created on first read, so callers may add to this list without a null check;
            // assigning null just makes the next read create a fresh empty list.
            get { return promoters ?? (promoters = new List<PromotionInfo>()); }
            set { promoters = value; }
        }

        /// <summary>
        /// 获取或设置此商品参与的消费优惠
        /// </summary>
        public List<PromotionInfo> Promotees
        {
            get { return promotees ?? (promotees = new List<PromotionInfo>()); }
            set { promotees = value; }
        }

        /// <summary>
        /// 获取或设置当前购物车项的商品信息
        /// </summary>
        public Product Product
        {
            // A missing product is replaced by an empty Product, so later reads never see null.
            get { return product ?? (product = new Product()); }
            set { product = value; }
        }

        /// <summary>
        /// Gets the original subtotal without any discount.
        /// </summary>
        /// <value>The original subtotal.</value>
        public decimal Subtotal
        {
            // Reads the field directly, not the Product property, so this throws if no product was
            // ever assigned or read.
            get { return product.SalePrice * product.Amount; }
        }

        /// <summary>
        /// Gets the subtotal that already been discounted.
        /// </summary>
        /// <value>The discounted subtotal.</value>
        public decimal DiscountedSubtotal
        {
            // Example: Price 80, Amount 2, error amount 5 gives 80*2-5 = 155.
            get { return product.Price * product.Amount - errorAmount; }
        }

        /// <summary>
        /// Adds the product's reach discount back onto the discounted subtotal, e.g. 155 plus a
        /// reach discount of 10 gives 165.
        /// </summary>
        public decimal DiscountedSubtotalWithoutReachDiscount
        {
            get
            {
                return DiscountedSubtotal + product.ReachDiscount;
            }
        }

        /// <summary>
        /// Gets the reach discount.
        /// </summary>
        /// <value>The reach discount.</value>
        public decimal ReachDiscount
        {
            get { return product.ReachDiscount; }
        }

        /// <summary>
        /// Gets the VIP discount.
        /// </summary>
        /// <value>The VIP discount.</value>
        public decimal VIPDiscount
        {
            get { return product.VIPDiscount; }
        }

        /// <summary>
        /// 调用`Cart.Refresh()`方法刷新优惠信息时返回的建议信息集合。
        /// </summary>
        public List<Suggestion> Suggestions
        {
            get
            {
                return suggestions
                       ?? (suggestions = new List<Suggestion>());
            }
            set
            {
                suggestions = value;
            }
        }

        #endregion

        /// <summary>
        /// Adds the error amount.
        /// </summary>
        /// <param name="errorAmount">The error amount.</param>
        public void AddErrorAmount(decimal errorAmount)
        {
            // The whole amount lands on the first promotee only; with no promotee it is still
            // recorded in errorAmount below.
            if (Promotees.Count > 0)
                promotees[0].Discount += errorAmount;
            // Recorded even when there is no promotee, so DiscountedSubtotal is always lowered by
            // the full amount.
            this.errorAmount += errorAmount;
        }

        public decimal DiscountErrorAmount { get { return errorAmount; } }
    }
}
