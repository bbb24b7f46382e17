using System.Data;
using Selnotec.Domain.Model.Products;
using Selnotec.Domain.Model.Stock;

namespace Selnotec.Domain.Service
{
    /// <summary>
    /// 商品类目服务
    /// </summary>
    public interface IProductCategoryService
    {
        /// <summary>
        /// 判断是否存在商品
        /// </summary>
        /// <returns>true：存在</returns>
        bool ExistsProduct(int categoryId);

        /// <summary>
        /// 创建类目
        /// </summary>
        /// <param name="model"></param>
        /// <param name="recoder"></param>
        void Create(ProductCategory model, string recoder);

        /// <summary>
        /// 修改类目
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        void Rename(int id, string name);

        /// <summary>
        /// 删除类目
        /// </summary>
        /// <param name="id"></param>
        /// <returns>-1：存在子结点,0：成功</returns>
        int Delete(int id);

        /// <summary>
        /// 获得所有类目
        /// </summary>
        /// <returns></returns>
        DataTable GetAll();

        /// <summary>
        /// 获取在售类目
        /// </summary>
        /// <returns></returns>
        DataTable GetCategoriesOfSelling();

        /// <summary>
        /// 获取所有的品类
        /// </summary>
        /// <returns></returns>
        DataTable GetProductType();
    }
}
