using Selnotec.Domain.Model.Promotions;

namespace Selnotec.Domain.Service
{
    /// <summary>
    /// Recomputes promotions after goods are returned. It can reduce the gifts and trade-ups a cart
    /// still qualifies for.
    /// </summary>
    public interface IPromotionReturingService
    {
        /// <summary>
        /// 根据退回的商品,获取可得的满赠,换购集合
        /// </summary>
        /// <param name="promotionId"></param>
        /// <param name="returnedProduct"></param>
        /// <returns></returns>
        ProductSet GetFreeForChangeProductSets(string promotionId, Product returnedProduct);

        /// <summary>
        /// 退货后计算购物车
        /// </summary>
        /// <param name="cart"></param>
        /// <returns></returns>
        Cart Return(Cart cart);
    }
}
