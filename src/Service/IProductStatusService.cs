using System.Collections.Generic;

using Selnotec.Domain.Model.Products;

namespace Selnotec.Domain.Service
{
    /// <summary>
    /// 商品显示顺序（WebUI显示）
    /// </summary>
    public interface IProductStatusService
    {
        /// <summary>
        /// 列出状态
        /// </summary>
        /// <returns></returns>
        List<ProductStatus> ListStatus();
        
        /// <summary>
        /// 增加状态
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
