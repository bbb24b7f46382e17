using System.Collections.Generic;
using Selnotec.Domain.Model;

namespace Selnotec.Domain.Repository
{
    /// <summary>
    /// 订单仓储
    /// </summary>
    public interface IOrderRepos
    {
        /// <summary>
        /// 获取订单
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        Order GetOrder(int orderId);

        /// <summary>
        /// 保存订单
        /// </summary>
        /// <param name="order"></param>
        void SaveOrder(Order order);

        /// <summary>
        /// 获取新订单
        /// </summary>
        /// <returns></returns>
        IList<Order> GetNewOrders();
    }
}
