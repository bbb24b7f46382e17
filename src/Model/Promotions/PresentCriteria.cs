/*
 * Product set with a present price, plus the rule for changing it once its promotion is online.
 * The price must stay equal, and the set changes only as ProductSet.ChangeOnlinedTo permits.
 */
using System;

namespace Selnotec.Domain.Model.Promotions {
    [Serializable]
    public class PresentCriteria {
        private ProductSet criteriaSet;
        public ProductSet CriteriaSet {
            get
            {
                return criteriaSet ?? (criteriaSet = new ProductSet());
            }
            set { criteriaSet = value; }
        }

        private decimal price;
        public decimal Price {
            get { return price; }
            set { price = value; }
        }

        public void ChangeOnlinedTo(PresentCriteria criteria) {
            // Price is checked first, so a price change throws before CriteriaSet is touched. Set
            // rejections are rethrown with no promotion objects attached.
            if (Price != criteria.Price)
                throw new CannotChangePromotionException(
                    string.Format("Can not change present price(from {0} to {1})!", Price, criteria.Price), null,
                    null);
            try
            {
                CriteriaSet.ChangeOnlinedTo(criteria.CriteriaSet);
            } catch (CannotChangeProductSetException e) {
                throw new CannotChangePromotionException(
                    string.Format("Can not change present criteria defination: {0}", e.Message), null, null);
            }
        }
    }

}
