namespace Selnotec.Domain.Model.Orders
{
    /// <summary>
    /// 2012-12-27
    /// 订单修改快照保留时点
    /// 订单创建后，保存的订单快照记录时点类型类型
    /// </summary>
    public enum SnapshotTimePoint
    {
        /// <summary>
        /// The numbers are spaced by 10 and may be persisted, so changing them would change the
        /// meaning of stored values.
        /// </summary>
        OnOrdered=10,       //下单成功后第一次记录的快照
        OnModified=20,      //订单有任何修改动作后下一单记录的快照
        AfterSales=30      //订单返货单生成后记录的快照
    }

    /// <summary>
    /// 2012-12-27
    /// 订单修改快照确认标记
    /// </summary>
    public enum SnapshotStatus
    {
        Unconfirmed = 0,       //此快照是未确认的，订单已经是新快照数据存储
        Confirmed = 1      //此快照是已确认的，订单发生修改，相关快照已经在订单修改完成后发生修改
    }
}
