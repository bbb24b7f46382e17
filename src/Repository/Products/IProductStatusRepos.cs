using System.Collections.Generic;
using Selnotec.Domain.Model.Products;

namespace Selnotec.Domain.Repository.Products
{
    /// <summary>
    /// Repository for the product display statuses. Ids are ints, and a new id is returned by
    /// AddStatus.
    /// </summary>
    public interface IProductStatusRepos
    {
        /// <summary>
        /// 列出状态
        /// </summary>
        /// <returns></returns>
        List<ProductStatus> ListStatus();

        /// <summary>
        /// 取得经过创建后的编号
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        int AddStatus(string name);

        /// <summary>
        /// 重命名
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        void RenameStatus(int id, string name);
    }
}
