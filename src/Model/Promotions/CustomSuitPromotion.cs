/*
 * Promotion defined by a price, an amount and a list of criteria. ChangeTo updates it from another
 * promotion of the same type. Before it has ever been online, the whole definition is copied. Once
 * online, price, amount and criteria count must match, and each criterion is changed in place by
 * index. IsRelatedProduct reports whether any criterion covers a product.
 */
using System;
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    public class CustomSuitPromotion : PromotionBase
    {
        private int amount;
        private List<CustomSuitPromotionCriteria> criterias;
        private decimal price;

        public List<CustomSuitPromotionCriteria> Criterias
        {
            // Creates an empty list on first read, so the getter never returns null, even after
            // null was assigned.
            get { return criterias ?? (criterias = new List<CustomSuitPromotionCriteria>()); }
            set { criterias = value; }
        }

        public int Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }

        /// <summary>
        /// base.ChangeTo runs before the cast, so base fields may already be changed when a
        /// promotion of another type makes the cast throw InvalidCastException.
        /// </summary>
        public override void ChangeTo(IPromotion promotion)
        {
            base.ChangeTo(promotion);
            CustomSuitPromotion p = (CustomSuitPromotion)promotion;
            if (!IsEverOnline)
            {
                Price = p.Price;
                Amount = p.Amount;
                // Takes p's list by reference, so later edits to either promotion's criteria show
                // in both.
                Criterias = p.Criterias;
            }
            else
            {
                if (Price != p.Price || Amount != p.Amount || Criterias.Count != p.Criterias.Count)
                {
                    throw new CannotChangePromotionException("Can not change promotion defination(price, amount, numbers of criterias).",
                        this, promotion);
                }
                // Declared outside the loop so the catch can report which index failed, such as
                // criteria[2]. Criteria before that index have already been changed.
                int i = 0;
                try
                {
                    for (; i < Criterias.Count; i++)
                    {
                        CustomSuitPromotionCriteria c = Criterias[i];
                        CustomSuitPromotionCriteria nc = p.Criterias[i];
                        c.ChangeOnlinedTo(nc);
                    }
                }
                catch (Selnotec.Common.DomainException ex)
                {
                    throw new CannotChangePromotionException(string.Format("Can not change criteria[{0}]: {1}", i, ex.Message)
                        , this, promotion);

                }
            }
        }

        /// <summary>
        /// Returns true at the first criterion whose set contains the product and for which
        /// isAllowWithSpecialOfferFor passes. It returns false otherwise, including when there are
        /// no criteria.
        /// </summary>
        public override bool IsRelatedProduct(Product product)
        {
            foreach (CustomSuitPromotionCriteria criteria in Criterias)
            {
                if (criteria.CriteriaSet.Contains(product))
                {
                    if (isAllowWithSpecialOfferFor(product))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
