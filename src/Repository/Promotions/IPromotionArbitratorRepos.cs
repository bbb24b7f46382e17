/*
 * Declares storage that holds only promotion id strings, with listing, filtering a given id list,
 * existence checks, saving and updating by id.
 */
using System;
using System.Collections.Generic;
using Selnotec.Domain.Model.Promotions;

namespace Selnotec.Domain.Repository.Promotions
{
    public interface IPromotionArbitratorRepos
    {
        IList<string> GetAll();

        IList<string> GetRulesBuyPromotionIds(IList<string> promotionIds);
        Boolean IsExist(string promotionId);

        void Save(string promotionId);

        void Update(string promotionId);
    }
}
