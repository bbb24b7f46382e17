using System;
using System.Collections.Generic;
using System.Data;
using Selnotec.Domain.Model.Products;
using Selnotec.Domain.Model.Products.Services.DTO;

namespace Selnotec.Domain.Service
{
    /// <summary>
    /// 商品服务
    /// </summary>
    public interface IProductService : ISkuService,IProductStatusService
    {      

        /// <summary>
        /// 创建商品,可以批量建商品
        /// </summary>
        /// <param name="products">商品实体列表</param>
        /// <param name="items">商品货品实体列表</param>
        /// <param name="recorder">录入人员</param>
        void Create(List<Product> products, List<SKU> items, string recorder);

        /// <summary>
        /// 创建服务型商品
        /// </summary>
        /// <param name="product"></param>
        /// <param name="item"></param>
        /// <param name="recorder"></param>
        void CreateServiceProduct(Product product, SKU item, string recorder);

        /// <summary>
        /// 修改服务型商品
        /// </summary>
        /// <param name="product"></param>
        void UpdateServiceProduct(Product product);

        /// <summary>
        /// 根据测试返回修改颜色
        /// </summary>
        /// <param name="product"></param>
        /// <param name="newColor"></param>
        void Update(Product product, PropertyValue newColor);

        /// <summary>
        /// 修改显示状态
        /// </summary>
        /// <param name="productCode">商品ID</param>
        /// <returns>更新成功/失败</returns>
        bool UpdateIsOff(string productCode);

        /// <summary>
        /// 查看单个商品
        /// </summary>
        /// <param name="productCode">商品ID</param>
        /// <returns>商品</returns>
        Product View(string productCode);

        /// <summary>
        /// 取得款式信息
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        ProductSeries GetStyleInfo(string productCode);

        /// <summary>
        /// 根据类目取得商品列表
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="showAll"></param>
        /// <param name="brandIds"></param>
        /// <returns></returns>
        List<Product> ListByCategory(int categoryId, bool showAll, IList<string> brandIds);

        /// <summary>
        /// 根据款式取得商品列表
        /// </summary>
        /// <param name="serialId"></param>
        /// <param name="showAll"></param>
        /// <returns></returns>
        List<Product> ListBySerial(int serialId, bool showAll);

        /// <summary>
        /// 修改显示状态
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="statusID"></param>
        void UpdateStatus(string productCode, int statusID);

        /// <summary>
        /// 批量修改商品促销参数
        /// </summary>
        /// <param name="products"></param>
        /// <param name="operName"></param>
        void UpdateSalesArguments(List<Product> products, string operName);


        /// <summary>
        /// 获取所有品牌
        /// </summary>
        /// <returns></returns>
        IList<Brand> GetAllBrand();

        /// <summary>
        /// 用于发布商品的分页查找商品
        /// </summary>
        /// <param name="args"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageNo"></param>
        /// <param name="records"></param>
        /// <param name="pages"></param>
        /// <returns></returns>
        List<Product> PagingProduct(ProductQueryArgumentsDTO args, int pageSize, int pageNo, out int records, out int pages);

        /// <summary>
        /// 根据商品分类编号,取得该分类下商品款号
        /// </summary>
        /// <param name="pcid"></param>
        /// <returns></returns>
        List<string> GetProductCodeByPCID(string pcid); 

        /// <summary>
        /// 根据商品分类编号,取得该分类完整的路径名
        /// </summary>
        /// <param name="pcid"></param>
        /// <returns></returns>
        string GetNetCategorysByPCID(string pcid);

        /// <summary>
        /// 根据顶级类目取得商品列表
        /// </summary>
        /// <param name="categoryId">商品类目Id</param>
        /// <param name="topCategoryId">顶级类目Id</param>
        /// <param name="isLeaf">是否叶子结点</param>
        /// <param name="showAll"></param>
        /// <param name="brandIds">品牌Id列表</param>
        /// <param name="productIdName">商品Id（款号+名称）</param>
        /// <param name="createTimeBegin">创建时间start</param>
        /// <param name="createTimeEnd">创建时间end</param>
        /// <param name="timeChecked">是否使用创建时间</param>
        /// <param name="developId">开发员Id</param>
        /// <param name="serialId">款式ID</param>
        /// <returns></returns>
        List<Product> ListByTopCategory(int categoryId, int topCategoryId, bool isLeaf, bool showAll, IList<string> brandIds, string productIdName, DateTime createTimeBegin, DateTime createTimeEnd, bool timeChecked, string developId, int serialId);

        /// <summary>
        /// 通过商品代码取得类目id
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        int GetCategoryIdByProductCode(string productCode);
    }
}
