/*
 * Pairs a required purchase quantity with the product set it applies to, and limits how a group
 * may be edited once its promotion has gone online.
 */
using System;

namespace Selnotec.Domain.Model.Promotions
{
    /// <summary>
    /// 判定购物车商品符合条件的最小单元
    /// </summary>
    [Serializable]
    public class BuyCriteriaGroup
    {
        /// <summary>
        /// 需购商品数量
        /// </summary>
        private int amount;
        /// <summary>
        /// 服务参考商品集合
        /// </summary>
        private ProductSet criteriaSet;

        public int Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public ProductSet CriteriaSet
        {
            // The set is created empty on first read, so this getter never returns null, even
            // after null has been assigned.
            get { return criteriaSet ?? (criteriaSet = new ProductSet()); }
            set { criteriaSet = value; }
        }

        public void ChangeOnlinedTo(BuyCriteriaGroup criteriaGroup)
        {
            // Once online the quantity is fixed: any difference, for example 2 to 3, is refused
            // before the product sets are compared.
            if (Amount != criteriaGroup.Amount)
            {
                throw new CannotChangeBuyCriteriaGroupException(string.Format("Can not change criteria group product amount(from {0} to {1})!", Amount, criteriaGroup.Amount), this, criteriaGroup);
            }
            try
            {
                CriteriaSet.ChangeOnlinedTo(criteriaGroup.CriteriaSet);
            }
            catch (CannotChangeProductSetException e)
            {
                throw new CannotChangeBuyCriteriaGroupException(string.Format("Can not change criteria group: {0}", e.Message), this, criteriaGroup);
            }
        }
    }
}
