/*
 * Reach-and-present promotion with a Reach amount, a BuySet of qualifying products and a list of
 * Presents. While the promotion has never been online, ChangeTo replaces BuySet and Presents
 * outright. Once it has been online, the present count must stay the same and an empty BuySet may
 * not become non-empty. Each part is then passed to ChangeOnlinedTo, and any rejection is reported
 * as CannotChangePromotionException.
 */
using System;
using System.Collections.Generic;
using Selnotec.Common;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    public class ReachAndPresentPromotion : PromotionBase
    {
        private ProductSet buySet;
        private List<Present> presents;
        private decimal reach;

        public decimal Reach
        {
            get { return reach; }
            set { reach = value; }
        }

        public List<Present> Presents
        {
            get { return presents ?? (presents = new List<Present>()); }
            set { presents = value; }
        }

        public ProductSet BuySet
        {
            get { return buySet ?? (buySet = new ProductSet()); }
            set { buySet = value; }
        }

        #region IPromotion Members

        public override void ChangeTo(IPromotion promotion)
        {
            base.ChangeTo(promotion);
            // The cast throws InvalidCastException when the argument is another promotion type.
            var newPromotion = (ReachAndPresentPromotion) promotion;
            if (!IsEverOnline)
            {
                BuySet = newPromotion.BuySet;
                Presents = newPromotion.Presents;
            }
            else
            {
                // Equal counts are what let the loop below index newPromotion.Presents at the same
                // position i.
                if (Presents.Count != newPromotion.Presents.Count)
                {
                    throw new CannotChangePromotionException(
                        string.Format("Can not change number of presents {0} to {1} for onlined promotion.",
                                      Presents.Count, newPromotion.Presents.Count), this, promotion);
                }

                //不允许从无适用范围变为，有适用范围
                if (BuySet.IsEmpty && !newPromotion.BuySet.IsEmpty)
                {
                    throw new CannotChangePromotionException(
                        string.Format("Can not change promotion from full-court discount to category discount."),
                        this, promotion);
                }
              
                // Presents are paired by position, so the i-th present can only change into the
                // new promotion's i-th. A DomainException from any ChangeOnlinedTo is rethrown as
                // CannotChangePromotionException, carrying both promotions and the inner message.
                try
                {
                    BuySet.ChangeOnlinedTo(newPromotion.BuySet);
                    for (int i = 0; i < Presents.Count; i++)
                    {
                        Present currentPresent = Presents[i];
                        Present nextPresent = newPromotion.Presents[i];
                        currentPresent.ChangeOnlinedTo(nextPresent);
                    }
                }
                catch (DomainException e)
                {
                    throw new CannotChangePromotionException(
                        string.Format("Can not change promotion: {0}.", e.Message),
                        this, promotion);
                }
            }
        }

        public override bool IsRelatedProduct(Product product)
        {
            // A product outside a non-empty BuySet gives false without calling
            // isAllowWithSpecialOfferFor. Otherwise that check alone decides.
            var result = false;
            //若果适用的产品没设，就全场的商品都适用
            if (BuySet.IsEmpty || BuySet.Contains(product))
            {
                result = isAllowWithSpecialOfferFor(product);
            }
            return result;
        }
        #endregion
    }
}
