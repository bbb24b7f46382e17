using System.Collections.Generic;
using Selnotec.Domain.Model.Purchase;

namespace Selnotec.Domain.Service
{
    /// <summary>
    /// Service wrapper over IWarehousingRepos with the same contract.
    /// </summary>
    public interface IPurchaseWarehousingService
    {
        /// <summary>
        /// Records a batch of warehouse receipts. Only lines listed by GetToWarehouse are expected
        /// here.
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
