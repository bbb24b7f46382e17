/*
 * A domain service for purchase receipts. It hands each call, with its arguments unchanged, to the
 * warehousing repository given at construction and returns the repository's result as it is. It
 * adds no checks or logic of its own.
 */
using System.Collections.Generic;
using Selnotec.Domain.Repository.Purchase;
using Selnotec.Domain.Service;

namespace Selnotec.Domain.Model.Purchase
{
    /// <summary>
    /// 领域服务 - 采购入库
    /// </summary>
    public class PurchaseWarehousingService : IPurchaseWarehousingService
    {
        /// <summary>
        /// 仓储
        /// </summary>
        private readonly IWarehousingRepos repos;

        public PurchaseWarehousingService(IWarehousingRepos repos)
        {
            this.repos = repos;
        }

        public void Add(IList<Warehousing> warehousingList)
        {
            repos.Add(warehousingList);
        }

        /// <summary>
        /// Returns the repository's array itself, not a copy, which PurchaseWarehousingTests checks
        /// with Assert.Same.
        /// </summary>
        public string[] GetPoIdsContainProduct(string productId)
        {
            return repos.GetPoIdsContainProduct(productId);
        }

        public IList<Warehousing> GetToWarehouse(string purchaseOrderId)
        {
            return repos.GetToWarehouse(purchaseOrderId);
        }

        public IList<Warehousing> GetWarehoused(string purchaseOrderId)
        {
            return repos.GetWarehoused(purchaseOrderId);
        }
    }
}
