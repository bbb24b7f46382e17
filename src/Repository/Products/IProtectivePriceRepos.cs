using System.Collections.Generic;
using Selnotec.Domain.Model.Products;
using Selnotec.Domain.Model.Promotions;

namespace Selnotec.Domain.Repository.Products
{
    /// <summary>
    /// Repository for price protection records. A record is looked up by autoId once it has been
    /// refunded.
    /// </summary>
    public interface IProtectivePriceRepos
    {
        /// <summary>
        /// 设置已退款
        /// </summary>
        /// <param name="autoId"></param>
        void Refunded(int autoId);

        /// <summary>
        /// 获取未退款列表
        /// </summary>
        /// <returns></returns>
        IList<ProtectivePrice> List();
    }
}
