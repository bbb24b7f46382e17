using System;
using System.Collections.Generic;
using System.Data;
using Selnotec.Domain.Model.Products;
using Selnotec.Domain.Model.Promotions.RuleEngine;
using Selnotec.Domain.Model.Purchase;
using Selnotec.Domain.Model.Products.Services.DTO;
using Selnotec.Domain.Model;

namespace Selnotec.Domain.Repository.Products
{
    /// <summary>
    /// Repository for products (styles) and their SKUs. Product codes and style numbers are passed
    /// as strings, while category, series and status ids are ints.
    /// </summary>
    public interface IProductRepos       
    {
        /// <summary>
        /// 创建商品
        /// </summary>
        /// <param name="products">商品实体列表</param>
        /// <param name="items">商品货品实体列表</param>
        /// <param name="recorder">录入人员</param>
        void Create(List<Product> products, List<SKU> items, string recorder);

        /// <summary>
        /// 创建服务型商品
        /// </summary>
        /// <param name="product">服务型商品</param>
        /// <param name="item">货品</param>
        /// <param name="recorder">创始人</param>
        void CreateServiceProduct(Product product, SKU item, string recorder);

        /// <summary>
        /// 修改服务型商品
        /// </summary>
        /// <param name="product"></param>
        void UpdateServiceProduct(Product product);

        /// <summary>
        /// 更新商品
        /// </summary>
        /// <param name="product">商品</param>
        void Update(Product product);

        /// <summary>
        /// 根据测试返回修改颜色
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="newColor"></param>
        void UpdateColor(string productId, PropertyValue newColor);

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
        /// Returns the products of one category. showAll widens the result beyond the default
        /// listing, and brandIds narrows it to the given brands.
        /// </summary>
        List<Product> ListByCategory(int categoryId, bool showAll, IList<string> brandIds);

        /// <summary>
        /// Returns the products of one style (series). showAll is handled the same way as in
        /// ListByCategory.
        /// </summary>
        List<Product> ListBySerial(int serialId, bool showAll);

        /// <summary>
        /// 条件查询
        /// </summary>
        /// <param name="categoryId">类目Id</param>
        /// <param name="topCategoryId">顶级类目Id</param>
        /// <param name="isLeaf">是否叶子结点</param>
        /// <param name="showAll"></param>
        /// <param name="brandIds">品牌Id</param>
        /// <param name="productIdName">商品款号+名称</param>
        /// <param name="createTimeBegin">创建时间start</param>
        /// <param name="createTimeEnd">创建时间end</param>
        /// <param name="timeChecked">是否使用创建时间</param>
        /// <param name="developId">开发员Id</param>
        /// <param name="serialId">款式ID</param>
        List<Product> ListByTopCategory(int categoryId, int topCategoryId, bool isLeaf, bool showAll, IList<string> brandIds, string productIdName, DateTime createTimeBegin, DateTime createTimeEnd, bool timeChecked, string developId, int serialId);

        /// <summary>
        /// 通过商品代码取得类目id
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        int GetCategoryIdByProductCode(string productCode);

        /// <summary>
        /// 修改显示状态
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="statusID"></param>
        void UpdateStatus(string productCode, int statusID);

        /// <summary>
        /// 设置商品及货品的价格
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="vprice"></param>
        /// <param name="price"></param>
        /// <param name="isOff"></param>
        /// <param name="isDuanMa"></param>
        /// <param name="isSpe"></param>
        void UpdateSetting(string productCode,decimal vprice, decimal price, bool isOff, bool isDuanMa, bool isSpe );

        /// <summary>
        /// 批量修改商品促销参数
        /// </summary>
        /// <param name="products"></param>
        /// <param name="operName"></param>
        void UpdateSalesArguments(List<Product> products,string operName);

        /// <summary>
        /// 分页商品查询（商品发布）
        /// </summary>
        /// <param name="args">查询参数</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageNo">当前页</param>
        /// <param name="records">总记录数</param>
        /// <param name="pages">总页数</param>
        /// <returns></returns>
        List<Product> PagingProduct(ProductQueryArgumentsDTO args, int pageSize, int pageNo, out int records, out int pages);

        /// <summary>
        /// 取得所有商品
        /// </summary>
        /// <returns></returns>
        IEnumerable<Product> GetAll();

        /// <summary>
        /// 用款号查询商品信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Product Get(string id);

        /// <summary>
        /// Persists a product that was loaded through Get or GetById. New products go through
        /// Create, which also writes their SKUs and the recorder.
        /// </summary>
        void Save(Product product);

        /// <summary>
        /// 根据商品款号查询所有商品
        /// </summary>
        /// <param name="productId">商品款号</param>
        /// <returns>商品</returns>
        Product GetById(string productId);

        /// <summary>
        /// 按样例查询商品
        /// </summary>
        /// <param name="example">样例</param>
        /// <param name="pagingInfo">分页信息</param>
        /// <returns>商品列表</returns>
        IList<Product> Qbe(Product example, ref Paginator pagingInfo);

        /// <summary>
        /// 使用现金支付商品显示
        /// </summary>
        /// <param name="example"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        IList<Product> GetMoneyAndPointProductByIdMask(Product example, String id);

    }
}
