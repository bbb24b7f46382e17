/*
 * Serves custom suit promotions: lists the currently visible ones, finds them by a fuzzy example,
 * and, given a promotion id and the products already selected, returns the criteria for the next
 * choice.
 */
using System.Collections.Generic;
using Selnotec.Domain.Model.Promotions;

namespace Selnotec.Domain.Service
{
    public interface ICustomSuitPromotionService
    {
        IList<CustomSuitPromotionCriteria> NextCustomSuitItemChoices(string customSuitPromotionId,IList<Domain.Model.Promotions.Product> selectedCriterias);

        IList<Model.Promotions.CustomSuitPromotion> GetAllCurrentVisibleCustomSuits();

        /// <summary>
        /// 根据一个模糊匹配的例子获取组合促销信息
        /// </summary>
        /// <param name="fuzzyExample"></param>
        /// <returns></returns>
        IList<Model.Promotions.CustomSuitPromotion> GetCustomSuitsByFuzzyExample(CustomSuitPromotion fuzzyExample);
    }
}
