/*
 * Serializable snapshot of a promotion for display. The constructor copies another IPromotion's
 * descriptive values into the inherited PromotionBase fields and records its runtime class name as
 * Type. It then routes the promotion URL to up to three display slots, chosen by flags parsed from
 * PromotionUrlPosition.
 */
using System;
using Selnotec.Util.Extensions;

namespace Selnotec.Domain.Model.Promotions {
    /// <summary>
    /// 优惠类活动信息
    /// </summary>
    [Serializable]
    public class PromotionInfo : PromotionBase {
        public PromotionInfo() { }
        public PromotionInfo(IPromotion promotion) {
            description = promotion.Description;
            endTime = promotion.EndTime;
            iconUrl = promotion.IconUrl;
            id = promotion.Id;
            imageSets = promotion.ImageSets;
            memoSets = promotion.MemoSets;
            name = promotion.Name;
            startTime = promotion.StartTime;
            promotionMessage = promotion.PreferentialMessage;
            promotionUrl = promotion.PromotionUrl;
            promotionUrlPosition = promotion.PromotionUrlPosition;
            // GetType().Name gives the concrete class, so a BuyAndDiscountPromotion source stores
            // "BuyAndDiscountPromotion".
            type = promotion.GetType().Name;
            // Each flag is tested separately, so a position whose enum value combines Promotee and
            // Suggestion sets both PromoteeUrl and SuggestUrl to the same URL. An empty or null
            // position leaves all three slots null.
            if (!string.IsNullOrEmpty(promotionUrlPosition))
            {
                var promotionUrlEnum = (Promotions.PromotionUrlPosition)promotionUrlPosition.ToEnumValue<Promotions.PromotionUrlPosition>();
                if ((promotionUrlEnum & Promotions.PromotionUrlPosition.Promotee) == Promotions.PromotionUrlPosition.Promotee)
                    PromoteeUrl = promotionUrl;
                if ((promotionUrlEnum & Promotions.PromotionUrlPosition.Suggestion) == Promotions.PromotionUrlPosition.Suggestion)
                    SuggestUrl = promotionUrl;
                if ((promotionUrlEnum & Promotions.PromotionUrlPosition.SingleProductPage) == Promotions.PromotionUrlPosition.SingleProductPage)
                    ProductRelatedPromotionUrl = promotionUrl;
            }
        }

        private string type;

        /// <summary>
        /// 类型
        /// </summary>
        public string Type {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// The copying constructor does not set Discount, so it stays 0 until assigned.
        /// </summary>
        private decimal discount;

        /// <summary>
        /// 折扣
        /// </summary>
        public decimal Discount {
            get { return discount; }
            set { discount = value; }
        }
        /// <summary>
        /// 被优惠的Url
        /// </summary>
        public string PromoteeUrl { get; set; }
        /// <summary>
        /// 购物车推荐的Url
        /// </summary>
        public string SuggestUrl { get; set; }
        /// <summary>
        /// 单品页推荐的Url
        /// </summary>
        public string ProductRelatedPromotionUrl { get; set; }
    }
}
