using System;
using System.Collections.Generic;
using Selnotec.Domain.Model.Products;

namespace Selnotec.Domain.Repository.Products
{
    /// <summary>
    /// 商品的仓储接口
    /// </summary>
    public interface IProductSeriesRepos
    {
        /// <summary>
        /// 判断款式是否已经存在
        /// </summary>
        /// <param name="name">款式名</param>
        /// <param name="categoryId">类目id</param>
        /// <returns>款式是否存在</returns>
        bool IsExists(string name, Int32 categoryId);

        /// <summary>
        /// 增加款式
        /// </summary>
        /// <param name="newProductSerial">新款式</param>
        /// <param name="recorder">创建人</param>
        void Add(ProductSeries newProductSerial, string recorder);

        /// <summary>
        /// 修改款式
        /// </summary>
        /// <param name="newProductSerial">新款式</param>
        void Update(ProductSeries newProductSerial);

        /// <summary>
        /// 根据类目id获取款式列表
        /// </summary>
        /// <param name="categoryId">类目</param>
        /// <param name="showAll">true-所有款式，false-未下架款式</param>
        /// <returns>款式列表</returns>
        IList<ProductSeries> GetByCategory(int categoryId, bool showAll);

        /// <summary>
        /// 获取该系列商品的所有颜色id和尺码id
        /// </summary>
        /// <param name="serialId">系列Id</param>
        /// <param name="colors">颜色ID</param>
        /// <param name="sizes">尺码ID</param>
        /// <param name="productCodes">商品代码</param>
        void GetColorsAndSizes(Int32 serialId, out int[] colors, out int[] sizes, out string[] productCodes);

        /// <summary>
        /// 根据系列得到系列中颜色为空的product(为弹道最低限度信息),目前只用到了product.ProductID和product.Category.Name
        /// </summary>
        /// <param name="serialId">系列Id</param>
        /// <returns>Product</returns>       
        Product GetCommonProductInfo(int serialId);

        /// <summary>
        /// Moves a style and its products to another category. The category id is passed separately
        /// from the style's own state.
        /// </summary>
        void ModifyCategory(ProductSeries productSerial,int newCategoryId);

    }
}
