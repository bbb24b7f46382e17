using System.Collections.Generic;
using Selnotec.Domain.Model.Stock;

namespace Selnotec.Domain.Repository.Stock
{
    /// <summary>
    /// 货位-商品存量的仓储接口
    /// </summary>
    public interface ILocationStorageRepos
    {
        /// <summary>
        /// 依据货位id获取商品及其库存信息
        /// </summary>
        /// <param name="locationId">货位id</param>
        /// <returns>查询结果</returns>
        IList<LocationStorage> GetByLocationId(int locationId);

        /// <summary>
        /// 依据商品编码获取商品及其库存信息
        /// </summary>
        /// <param name="productCode">商品编码</param>
        /// <returns>查询结果</returns>
        IList<LocationStorage> GetByProductCode(string productCode);
    }
}
