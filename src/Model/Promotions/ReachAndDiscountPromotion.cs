/*
 * Promotion that discounts purchases from a product set according to a table of decimal tiers. An
 * empty product set stands for every product, both when deciding which products the promotion
 * touches and when limiting edits after it has been online. The set and the table are both created
 * empty on first read.
 */
using System;
using System.Runtime.CompilerServices;
using Selnotec.Common;
using Selnotec.DataStructure.Collections;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    public class ReachAndDiscountPromotion : PromotionBase
    {
        /// <summary>
        /// 享受优惠的商品集合
        /// </summary>
        private ProductSet buySet;
        /// <summary>
        /// 优惠档次表
        /// </summary>
        private SerializableDictionary<decimal, decimal> reachAndDiscountTable;
        public ProductSet BuySet
        {
            get { return buySet ?? (buySet = new ProductSet()); }
            set { buySet = value; }
        }

        public SerializableDictionary<decimal, decimal> ReachAndDiscountTable
        {
            get { return reachAndDiscountTable ?? (reachAndDiscountTable = new SerializableDictionary<decimal, decimal>()); }
            set { reachAndDiscountTable = value; }
        }
        /// <summary>
        /// 修改促销活动
        /// </summary>
        /// <param name="promotion">修改后的活动</param>
        public override void ChangeTo(IPromotion promotion)
        {
            base.ChangeTo(promotion);
            // The cast throws InvalidCastException if the replacement is a different promotion
            // type.
            ReachAndDiscountPromotion rad = (ReachAndDiscountPromotion)promotion;
            if (!IsEverOnline)
            {
                // Before the promotion has ever been online, the set and the tier table are both
                // replaced outright.
                this.BuySet = rad.BuySet;
                this.ReachAndDiscountTable = rad.ReachAndDiscountTable;
            }
            else
            {
                // After going online, the tier table is left unchanged, and a set covering
                // everything may not be narrowed to specific products. Other set changes are left
                // to ProductSet.ChangeOnlinedTo, and its domain errors are rewrapped with both
                // promotions attached.
                if (this.BuySet.IsEmpty && !rad.BuySet.IsEmpty)
                {
                    throw new CannotChangePromotionException(
                        string.Format("Can not change promotion from full-court discount to category discount."), this, promotion);
                }
                try
                {
                    this.BuySet.ChangeOnlinedTo(rad.BuySet);
                }
                catch (DomainException e)
                {
                    throw new CannotChangePromotionException(string.Format("Can not change promotion: {0}.", e.Message), this, promotion);
                }
            }
        }

        /// <summary>
        /// 检查活动是否跟商品相关
        /// </summary>
        /// <param name="product">商品</param>
        /// <returns>是否相关</returns>
        public override bool IsRelatedProduct(Product product)
        {
            if (BuySet.IsEmpty || BuySet.Contains(product))
            {
                // A product within scope still counts only if isAllowWithSpecialOfferFor accepts
                // it.
                if (isAllowWithSpecialOfferFor(product))
                    return true;
            }
            return false;
        }
    }
}
