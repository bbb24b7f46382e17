/*
 * A promotion that pairs buy criteria with a list of presents and a flag for giving more presents
 * on larger purchases. The Presents and BuyCriteria getters create and keep empty instances on
 * first read, so they never return null. ChangeTo first runs PromotionBase.ChangeTo, which rejects
 * a different type, id or start time and, once the promotion has been online, a different end
 * time. It then either replaces the promotion-specific parts outright or changes them in place.
 * IsRelatedProduct matches a product against each criteria group.
 */
using System;
using System.Collections.Generic;
using Selnotec.Common;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    public class BuyAndPresentPromotion : PromotionBase
    {
        private BuyCriteria buyCriteria;
        private bool isSupportMoreBuyMorePresent;
        private List<Present> presents;

        public List<Present> Presents
        {
            get { return presents ?? (presents = new List<Present>()); }
            set { presents = value; }
        }

        public BuyCriteria BuyCriteria
        {
            get { return buyCriteria ?? (buyCriteria = new BuyCriteria()); }
            set { buyCriteria = value; }
        }

        public bool IsSupportMoreBuyMorePresent
        {
            get { return isSupportMoreBuyMorePresent; }
            set { isSupportMoreBuyMorePresent = value; }
        }

        public override void ChangeTo(IPromotion promotion)
        {
            base.ChangeTo(promotion);
            // The cast cannot fail, because base.ChangeTo has already thrown unless promotion has
            // exactly this runtime type.
            var changeTo = (BuyAndPresentPromotion) promotion;
            if (!IsEverOnline)
            {
                BuyCriteria = changeTo.BuyCriteria;
                Presents = changeTo.Presents;
                IsSupportMoreBuyMorePresent = changeTo.IsSupportMoreBuyMorePresent;
            }
            else
            {
                if (IsSupportMoreBuyMorePresent != changeTo.IsSupportMoreBuyMorePresent)
                {
                    throw new CannotChangePromotionException(
                        "Can not change \"more buy more present support\" for onlined promotion.", this, promotion);
                }
                // Presents are paired by list position in the loop below, so the counts must
                // match; for example, an online promotion with 2 presents cannot become one with
                // 3.
                if (Presents.Count != changeTo.Presents.Count)
                {
                    throw new CannotChangePromotionException(
                        String.Format("Can not change number of presents {0} to {1} for onlined promotion.",
                                      Presents.Count, changeTo.Presents.Count), this, promotion);
                }
                try
                {
                    BuyCriteria.ChangeOnlinedTo(changeTo.BuyCriteria);
                    for (int i = 0; i < Presents.Count; i++)
                    {
                        Present oldPresent = Presents[i];
                        Present newPresent = changeTo.Presents[i];
                        oldPresent.ChangeOnlinedTo(newPresent);
                    }
                }
                catch (DomainException e)
                {
                    // Errors from the criteria or from a present are rethrown with this promotion
                    // and the requested one attached, keeping the inner message.
                    throw new CannotChangePromotionException(
                        String.Format("Can not change promotion: {0}.", e.Message), this, promotion);
                }
            }
        }

        public override bool IsRelatedProduct(Product product)
        {
            // Returns true at the first group whose set contains the product, provided the
            // product's special offer type is allowed; a product found in no group gives false.
            foreach (BuyCriteriaGroup group in BuyCriteria.Groups)
            {
                if (group.CriteriaSet.Contains(product))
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
