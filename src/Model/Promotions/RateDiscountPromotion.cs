/*
 * A promotion holding a table of decimal rates keyed by string.
 */
using Selnotec.DataStructure.Collections;

namespace Selnotec.Domain.Model.Promotions
{
    /// <summary>
    /// 比率折扣优惠
    /// </summary>
    public class RateDiscountPromotion : PromotionBase
    {
        private SerializableDictionary<string, decimal> rateDiscountTable;

        ///<summary>
        ///价格比率表
        ///</summary>
        public SerializableDictionary<string, decimal> RateDiscountTable
        {
            // An empty table is created on first read, so the getter never returns null, even
            // after null is assigned.
            get { return rateDiscountTable ?? (rateDiscountTable = new SerializableDictionary<string, decimal>()); }
            set { rateDiscountTable = value; }
        }

        public override void ChangeTo(IPromotion promotion)
        {
            base.ChangeTo(promotion);
            // The cast runs after base.ChangeTo. If the argument is not a RateDiscountPromotion,
            // InvalidCastException is thrown at this point.
            var newPromotion = (RateDiscountPromotion) promotion;
            // Once the promotion has ever been online, the rate table is kept and the new table is
            // ignored.
            if (!IsEverOnline)
            {
                rateDiscountTable = newPromotion.RateDiscountTable;
            }
        }
    }
}
