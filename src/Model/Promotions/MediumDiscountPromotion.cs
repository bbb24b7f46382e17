/*
 * Promotion holding a string-keyed table of decimal values. A change replaces the table only while
 * the promotion has never been online.
 */
using Selnotec.DataStructure.Collections;

namespace Selnotec.Domain.Model.Promotions
{
    public class MediumDiscountPromotion:PromotionBase
    {
        private SerializableDictionary<string, decimal> mediumDiscountTable;
        public SerializableDictionary<string, decimal> MediumDiscountTable
        {
            get { return mediumDiscountTable ?? (mediumDiscountTable  = new SerializableDictionary<string, decimal>()); }
            set { mediumDiscountTable  = value; }
        }

        public override void ChangeTo(IPromotion promotion)
        {
            base.ChangeTo(promotion);
            // The base change runs first. The cast throws InvalidCastException if the argument is
            // another promotion type.
            var newPromotion = (MediumDiscountPromotion)promotion;
            if (!IsEverOnline)
            {
                mediumDiscountTable = newPromotion.MediumDiscountTable;
            }
        }
    }
}
