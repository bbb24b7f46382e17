/*
 * One part of a custom suit: a product set with Min and Max quantities and a display Name. It also
 * holds the rule for changing that part once its promotion is online.
 */
using System;
using Selnotec.Domain.Model.Products.Services;

namespace Selnotec.Domain.Model.Promotions {
    [Serializable]
    public class CustomSuitPromotionCriteria {
        private ProductSet criteriaSet;
        public ProductSet CriteriaSet {
            get
            {
                return criteriaSet ?? (criteriaSet = new ProductSet());
            }
            set { criteriaSet = value; }
        }

        private int min;
        /// <summary>
        /// 最小数量
        /// </summary>
        public int Min {
            get { return min; }
            set { min = value; }
        }

        private int max;
        /// <summary>
        /// 最大数量
        /// </summary>
        public int Max {
            get { return max; }
            set { max = value; }
        }

        private string name;
        /// <summary>
        /// 一套中子部分的名称
        /// </summary>
        public string Name {
            get { return name; }
            set { name = value; }
        }

        public void ChangeOnlinedTo(CustomSuitPromotionCriteria newCriteria) {
            // Min and Max are frozen once online; a change to either throws before anything is
            // copied.
            if (Min != newCriteria.Min || Max != newCriteria.Max)
                throw new CannotChangePromotionException("Can not change promotion defination(max, min).", null, null);
            // Name is copied before the set change is tried, so it stays updated even when
            // CriteriaSet rejects the change. That rejection is rethrown with no promotion objects
            // attached.
            Name = newCriteria.Name;
            try
            {
                CriteriaSet.ChangeOnlinedTo(newCriteria.CriteriaSet);
            } catch (CannotChangeProductSetException e) {
                throw new CannotChangePromotionException(
                    string.Format("Can not change custom suit criteria defination: {0}", e.Message), null, null);
            }
        }
    }
}
