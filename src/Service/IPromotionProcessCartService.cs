using System.Collections.Generic;
using Selnotec.Domain.Model.Promotions;

namespace Selnotec.Domain.Service
{
    /// <summary>
    /// 购物车的访问过程中调用, 对购物车内改变进行计算
    /// </summary>
    public interface IPromotionProcessCartService
    {
        /// <summary>
        /// 计算购物车
        /// </summary>
        /// <param name="cart"></param>
        Cart ProcessCart(Cart cart);

        /// <summary>
        /// 计算购物车,排除指定的促销
        /// </summary>
        /// <param name="cart"></param>
        /// <param name="excludePromotionIds"></param>
        /// <returns></returns>
        Cart ProcessCart(Cart cart, IList<string> excludePromotionIds);

    }
}
