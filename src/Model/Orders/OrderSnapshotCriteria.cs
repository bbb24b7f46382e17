using Selnotec.Domain.Repository;

namespace Selnotec.Domain.Model.Orders
{
    /// <summary>
    /// 订单快照查询条件对象
    /// </summary>
    public class OrderSnapshotCriteria
    {
        /// <summary>
        /// 获取或设置订单号
        /// </summary>
        /// <value>The id.</value>
        public string OrderId { get; set; }

        string origOrderId;
        /// <summary>
        /// 获取或设置原始订单号
        /// </summary>
        /// <value>The id.</value>
        public string OrigOrderId
        {
            // Falls back to OrderId and stores it, so later changes to OrderId do not change this
            // once read.
            get { return origOrderId ?? (origOrderId = OrderId); }
            set { origOrderId = value;}
        }
    }
}
