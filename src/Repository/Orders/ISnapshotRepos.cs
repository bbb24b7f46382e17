/*
 * Stores and retrieves order snapshots. It saves them, fetches them by id or as the latest match
 * for criteria, and cancels, confirms or rolls back snapshots tied to an order, an application or
 * a rejected swap.
 */
using Selnotec.Common;
using Selnotec.Domain.Model.Orders;

namespace Selnotec.Domain.Repository.Orders
{
    /// <summary>
    /// 订单快照数据访问接口
    /// </summary>
    public interface ISnapshotRepos
    {
        /// <summary>
        /// Returns a long key, while GetById takes a string id.
        /// </summary>
        long Save(Snapshot snapshot);

        Snapshot GetById(string id);

        #region 订单修改

        Snapshot GetLatest(OrderSnapshotCriteria criteria);

        #endregion

        /// <summary>
        /// 取消订单快照
        /// 订单生成未确认快照后取消订单，取消相应缓存的快照数据
        /// </summary>
        /// <param name="orderId"></param>
        void Cancel(string orderId);
        void CancelByAppliationId(string applicationId);
        void Confirm(string orderId);

        /// <summary>
        /// 换货申请被拒绝时（此时应该保存的快照id）
        /// </summary>
        /// <param name="origOrderId">原单订单ID</param>
        /// <param name="swapOrderId">换货申请ID</param>
        void RollbackWhenSwapOrderRejected(string origOrderId, string swapOrderId);
    }
}
