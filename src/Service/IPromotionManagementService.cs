using System.Collections.Generic;
using Selnotec.Domain.Model.Promotions;
using Selnotec.Services.Promotions;

namespace Selnotec.Domain.Service
{
    /// <summary>
    /// Service for promotion administration. Type-specific lookups go through the generic
    /// overloads.
    /// </summary>
    public interface IPromotionManagementService
    {
        /// <summary>
        /// 获取所有的促销信息
        /// </summary>
        /// <returns></returns>
        IList<IPromotion> GetAllPromotions();

        /// <summary>
        /// 根据指定的类型返回所有的该类型的促销规则.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        IList<T> GetPromotions<T>() where T : IPromotion;

        /// <summary>
        /// 根据ID得到指定的促销信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        T GetPromotion<T>(string id) where T : Model.Promotions.IPromotion;

        /// <summary>
        /// 商品类别变更时调用,为了维护促销数据的一致性.确保只会出现两种情况,促销中的搭配商品类别无效或有效.
        /// </summary>
        /// <param name="changingCategoryId">变动的某类目Id</param>
        /// <param name="moveTo">0 表示区分Create和Update变动; -1表示删除; 某个类目Id表时移入该类目</param>
        /// <param name="type"></param>       
        /// <param name="affectedProductIds"></param>        
        void MaintainPromotionsOnCategoryChange(string changingCategoryId,string moveTo, CategoryChangeType type,List<string> affectedProductIds);

        /// <summary>
        /// 促销上线
        /// </summary>
        /// <param name="id"></param>
        void MakePromotionOnline(string id);

        /// <summary>
        /// 促销下线
        /// </summary>
        /// <param name="id"></param>
        void MakePromotionOffline(string id);

        /// <summary>
        /// Adds a promotion and returns its new id.
        /// </summary>
        string ConstantAdd(IPromotion promotion);

        /// <summary>
        /// 修改基本信息
        /// </summary>
        /// <param name="promotionInfo"></param>
        void UpdatePromotionInfo(Model.Promotions.PromotionInfo promotionInfo);

        /// <summary>
        /// 覆盖促销
        /// </summary>
        /// <param name="promotion"></param>
        void UpdatePromotion(Model.Promotions.IPromotion promotion);
    }
}
