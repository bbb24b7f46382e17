using System.Collections.Generic;
using Selnotec.Domain.Model.Promotions;

namespace Selnotec.Domain.Service
{
    /// <summary>
    /// Suggests promotions and VIP prices for the product detail pages.
    /// </summary>
    public interface IPromotionSuggestionService
    {
        /// <summary>
        /// 获取某种商品的VIP价,SVIP价
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        IDictionary<string, decimal> GetVIPSVIPPrice(Product product);

        /// <summary>
        /// 根据一个商品,返回一个可参加的促销信息集合
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        IList<Suggestion> SuggestBasedOnSingleProduct(Product product);

        /// <summary>
        /// 在商品详细信息页显示有关促销
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        IList<PromotionInfo> GetRelatedPromotions(Product product);

        /// <summary>
        /// 仅按类目进行搭配组合,不考虑什么实时状况(货量,还仅剩3件将售完之类)
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        IList<Suggestion> SuggestBasedOnProductCategory(string categoryId);
    }
}
