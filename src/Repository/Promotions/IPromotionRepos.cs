/*
 * Declares promotion storage: fetch all promotions or one by id, save new or changed ones, and
 * write out or read back the store as an XML string.
 */
using System.Collections.Generic;
using Selnotec.Domain.Model.Promotions;

namespace Selnotec.Domain.Repository.Promotions
{
    public interface IPromotionRepos
    {
        IEnumerable<IPromotion> GetAll();

        IPromotion GetPromotionById(string promotionId);

        /// <summary>
        /// 保存促销(无论修改还是新建)
        /// </summary>
        /// <param name="promotion"></param>
        void Save(IPromotion promotion);


        string SaveToXml();

        void LoadFromXml(string xml);
    }
}
