/*
 * Category storage contract: create, rename, delete and a check for products by category id, with
 * list queries returned as untyped DataTable rows rather than domain objects.
 */
using System.Data;
using Selnotec.Domain.Model.Products;

namespace Selnotec.Domain.Repository.Products
{
    /// <summary>
    /// 商品分类仓储接口
    /// </summary>
    public interface IProductCategoryRepos
    {
        bool ExistsProduct(int categoryId);
        void Create(ProductCategory model, string recorder);
        void Rename(int id, string name);
        int Delete(int id);
        DataTable GetAll();
        DataTable GetCategoriesOfSelling();
        /// <summary>
        /// 获取所有商品类型
        /// </summary>
        /// <returns>商品类型列表</returns>
        DataTable GetProductType();
    }
}
