using System;
using System.Collections.Generic;
using Selnotec.Domain.Model.Products;


namespace Selnotec.Domain.Service
{
    /// <summary>
    /// 商品款式服务
    /// </summary>
    public interface IProductSeriesService
    {
        /// <summary>
        /// 创建款式
        /// </summary>
        /// <param name="model"></param>
        /// <param name="recorder"></param>
        /// <returns>true：款式已存在，false：款式创建成功</returns>
        bool Create(ProductSeries model, string recorder);

        /// <summary>
        /// 修改款式
        /// </summary>
        /// <param name="model"></param>
        void Update(ProductSeries model);

        /// <summary>
        /// 获得类目下的所有款式
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="showAll">false: 显示在线款式， true: 显示下线款式</param>
        /// <returns></returns>
        IList<ProductSeries> GetByCategory(int categoryId, bool showAll);

        /// <summary>
        /// 获取款式的颜色，尺码
        /// </summary>
        /// <param name="serialId"></param>
        /// <param name="colors"></param>
        /// <param name="sizes"></param>
        /// <param name="productCodes"></param>
        void GetColorsAndSizes(Int32 serialId, out int[] colors, out int[] sizes, out string[] productCodes);

        /// <summary>
        /// 根据系列得到系列中颜色为空的product(为弹道最低限度信息),目前只用到了product.ProductID和product.Category.Name
        /// </summary>
        /// <param name="serialId">系列Id</param>
        /// <returns>Product</returns>       
        Product GetCommonProductInfo(int serialId);

        /// <summary>
        /// Moves a style to a new category. Callers may also need
        /// MaintainPromotionsOnCategoryChange so that the promotions stay consistent.
        /// </summary>
        void ModifyCategory(ProductSeries productSerial, int newCategoryId);
    }
}
