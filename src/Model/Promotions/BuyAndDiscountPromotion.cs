/*
 * Promotion that pairs buy conditions, held in BuyCriteria groups, with a discount on a
 * DiscountSet of products. IsRelatedProduct reports whether a product takes part. ChangeTo copies
 * another promotion's definition onto this one. Before the promotion has ever been online the copy
 * is free; afterwards it is allowed only within ChangeOnlinedTo's limits.
 */
using System;
using Selnotec.Domain.Model.Promotions;
using Selnotec.Common;
using Common.Logging;
using Selnotec.Services;

namespace Selnotec.Domain.Model.Promotions {
    /// <summary>
    /// 加价购
    /// </summary>
    [Serializable]
    public class BuyAndDiscountPromotion : PromotionBase {
        private BuyCriteria buyCriteria;
        private decimal discount;
        private ProductSet discountSet;

        public ProductSet DiscountSet {
            get
            {
                // Created lazily, so the getter never returns null. The setter can still store
                // null, which the next get replaces with an empty set.
                return discountSet ?? (discountSet = new ProductSet());
            }
            set { discountSet = value; }
        }

        public decimal Discount {
            get { return discount; }
            set { discount = value; }
        }

        public BuyCriteria BuyCriteria {
            get
            {
                return buyCriteria ?? (buyCriteria = new BuyCriteria());
            }
            set { buyCriteria = value; }
        }

        /// <summary>
        /// A product counts when it is in any buy group's CriteriaSet or in DiscountSet, and
        /// isAllowWithSpecialOfferFor also accepts it.
        /// </summary>
        public override bool IsRelatedProduct(Product product) {
            foreach(BuyCriteriaGroup buyCriteria in this.BuyCriteria.Groups)
            {
                if (buyCriteria.CriteriaSet.Contains(product))
                    if (isAllowWithSpecialOfferFor(product))
                        return true;
            }
            if (this.DiscountSet.Contains(product))
                if (isAllowWithSpecialOfferFor(product))
                    return true;
            return false;
        }

        public override void ChangeTo(IPromotion promotion) {
            base.ChangeTo(promotion);

            // The cast throws InvalidCastException when promotion is a different promotion type.
            // By then base.ChangeTo has already run.
            BuyAndDiscountPromotion target = (BuyAndDiscountPromotion)promotion;

            if (!IsEverOnline)
            {
                // Before going online, the target's objects are assigned by reference, so both
                // promotions then share the same BuyCriteria and DiscountSet.
                this.BuyCriteria = target.BuyCriteria;
                this.Discount = target.Discount;
                this.DiscountSet = target.DiscountSet;
                return;
            }

            // Once online, the discount is fixed. A DomainException from either ChangeOnlinedTo is
            // rethrown as CannotChangePromotionException. DiscountSet is changed before
            // BuyCriteria, so a BuyCriteria failure leaves DiscountSet already changed.
            if (this.Discount != target.Discount)
                throw new CannotChangePromotionException(
                    String.Format("Can not change discount {0} to {1} for onlined promotion.", Discount, target.Discount),
                    this, promotion);
            this.Discount = target.Discount;

            try {
                this.DiscountSet.ChangeOnlinedTo(target.DiscountSet);
                this.BuyCriteria.ChangeOnlinedTo(target.BuyCriteria);
            } catch (DomainException e) {
                throw new CannotChangePromotionException(
                    string.Format("Can not change promotion: {0}.", e.Message), this, promotion);
            }
        }
    }
}
