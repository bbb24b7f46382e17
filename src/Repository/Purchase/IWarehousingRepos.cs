using System.Collections.Generic;
using Selnotec.Domain.Model.Purchase;

namespace Selnotec.Domain.Repository.Purchase
{
    /// <summary>
    /// Repository for receiving goods into the warehouse against purchase orders.
    /// </summary>
    public interface IWarehousingRepos
    {
        /// <summary>
        /// Records a batch of receipts; the list may cover several SKUs.
        /// </summary>
        void Add(IList<Warehousing> warehousingList);

        /// <summary>
        /// 根据货品Id，查询对应采购单Id
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        string[] GetPoIdsContainProduct(string productId);

        /// <summary>
        /// 查询在某张采购单下，具备入库条件的商品
        /// </summary>
        /// <param name="purchaseOrderId"></param>
        /// <returns></returns>
        IList<Warehousing> GetToWarehouse(string purchaseOrderId);

        /// <summary>
        /// 查询在某张采购单下，已入库的商品
        /// </summary>
        /// <param name="purchaseOrderId"></param>
        /// <returns></returns>
        IList<Warehousing> GetWarehoused(string purchaseOrderId);
        
    }
}
