using System;
using System.Collections.Generic;
using System.Data;
using Spring.Caching;
using Selnotec.Common;
using Selnotec.Domain.Model.Products.Services.DTO;
using Selnotec.Domain.Repository;
using Selnotec.Domain.Repository.Products;
using Selnotec.Domain.Service;
using Selnotec.ERP.Common.Data;
using Selnotec.Services;

namespace Selnotec.Domain.Model.Products.Services {
    /// <summary>
    /// This class implements product, SKU and status services over repositories that are set as
    /// properties. The setters must run before use, or calls fail with NullReferenceException.
    /// </summary>
    public class ProductService : IProductService, ISkuService, IProductStatusService {

        #region IProductService 成员
        private IProductRepos productRepos;
        /// <summary>
        /// 设置 产品仓储接口
        /// </summary>
        /// <value>The_ product_ repos.</value>
        public IProductRepos ProductRepos {
            set { productRepos = value; }
        }

        private IClothesRepos clothesRepos;
        /// <summary>
        /// 设置 产品颜色仓储
        /// </summary>
        /// <value>The_ product_ item_ repos.</value>
        public IClothesRepos ClothesRepos {
            set { clothesRepos = value; }
        }

        private IProductStatusRepos statusRepos;
        /// <summary>
        /// 设置 状态接口
        /// </summary>
        /// <value>The_ status_ repos.</value>
        public IProductStatusRepos StatusRepos {
            set { statusRepos = value; }
        }

        /// <summary>
        /// A product with a null or empty Id is reported as ArgumentNullException, the same as a
        /// null product.
        /// </summary>
        private static void ValidateProduct(Product product) {
            if (product == null || string.IsNullOrEmpty(product.Id)) throw new ArgumentNullException("product");
        }

        public void Create(List<Product> products, List<SKU> items, string recorder) {
            // An empty product list is rejected. A null list throws NullReferenceException here.
            if (products.Count == 0) throw new Exception("添加的产品不能为空");
            productRepos.Create(products, items, recorder);
        }
        /// <summary>
        /// 创建服务类样式
        /// </summary>
        /// <param name="product">样式.</param>
        public void CreateServiceProduct(Product product, SKU item, string recorder)
        {
            productRepos.CreateServiceProduct(product, item, recorder);
        }
        /// <summary>
        /// 服务类样式修改
        /// </summary>
        /// <param name="product">样式.</param>
        public void UpdateServiceProduct(Product product)
        {
            ValidateProduct(product);
            productRepos.UpdateServiceProduct(product);
        }
        /// <summary>
        /// 修改样式
        /// </summary>
        /// <param name="product">样式.</param>
        /// <param name="newColor">颜色.</param>
        public void Update(Product product, PropertyValue newColor) {
            ValidateProduct(product);
            // The product update and the colour update share one unit of work, so they are
            // committed together. Disposing without Complete leaves the work uncommitted, with the
            // outcome decided by the unit-of-work implementation.
            using (IUnitOfWork u = ServiceLocator.GetObject<IUnitOfWorkFactory>("adoNetUnitOfWorkFactory")
                    .GetInstance(UnitOfWorkDefinition.DefaultDefinition)) {
                productRepos.Update(product);
                // When the colour is null, only the product row is updated.
                if (newColor != null)
                    productRepos.UpdateColor(product.Id, newColor);
                u.Complete();
            }

        }

        /// <summary>
        /// 更新产品是否下架
        /// </summary>
        /// <param name="productCode">产品货号</param>
        /// <returns></returns>
        public bool UpdateIsOff(string productCode) {
            if (string.IsNullOrEmpty(productCode)) {
                throw new ArgumentNullException("productCode");
            }
            bool result = productRepos.UpdateIsOff(productCode);
            return result;
        }
        /// <summary>
        /// 查看某产品货号的详细信息.
        /// </summary>
        /// <param name="productCode">产品货号.</param>
        /// <returns>Product.</returns>
        public Product View(string productCode) {
            // An empty code returns null without calling the repository.
            return string.IsNullOrEmpty(productCode) ? null : productRepos.View(productCode);
        }

        /// <summary>
        /// 获取样式所属的品系和转推品系和同系不同款
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <returns></returns>
        public ProductSeries GetStyleInfo(string productCode)
        {
            return productRepos.GetStyleInfo(productCode);
        }

        /// <summary>
        /// 根据分类查看产品的基本信息.
        /// </summary>
        /// <param name="categoryId">分类编码.</param>
        /// <param name="showAll">是否显示下架和开售商品? true= 全部.</param>
        /// <param name="brandIds">所属真实的品牌Ids.</param>
        /// <returns>List{Product}.</returns>
        public List<Product> ListByCategory(int categoryId, bool showAll, IList<string> brandIds) {
            return productRepos.ListByCategory(categoryId, showAll, brandIds);
        }
        /// <summary>
        /// 按照品系Id查询样式信息.
        /// </summary>
        /// <param name="serialId">品系ID.</param>
        /// <param name="showAll">The show all.</param>
        /// <returns>List{Product}.</returns>
        public List<Product> ListBySerial(int serialId, bool showAll) {
            return productRepos.ListBySerial(serialId, showAll);
        }

        /// <summary>
        /// 罗列所有状态.
        /// </summary>
        /// <returns></returns>
        public List<ProductStatus> ListStatus() {
            return statusRepos.ListStatus();
        }

        /// <summary>
        /// 增加状态.
        /// </summary>
        /// <param name="name">状态名.</param>
        /// <returns>Int32.</returns>
        public int AddStatus(string name) {
            return statusRepos.AddStatus(name);
        }

        /// <summary>
        /// 重命名状态.
        /// </summary>
        /// <param name="id">状态编码.</param>
        /// <param name="name">名称.</param>
        public void RenameStatus(int id, string name) {
            statusRepos.RenameStatus(id, name);
        }

        /// <summary>
        /// 设置状态.
        /// </summary>
        /// <param name="productCode">产品货号.</param>
        /// <param name="statusID">状态ID.</param>
        public void UpdateStatus(string productCode, int statusID) {
            productRepos.UpdateStatus(productCode, statusID);
        }
        /// <summary>
        /// 设置价格是否下架 是否断码 是否特供
        /// </summary>
        /// <param name="vprice">特价.</param>
        /// <param name="price">团结价.</param>
        /// <param name="isOff">是否下架.</param>
        /// <param name="isDuanMa">是否断码.</param>
        /// <param name="isSpe">是否特供.</param>
        public void UpdateSetting(string productCode, decimal vprice, decimal price,
                                   bool isOff, bool isDuanMa, bool isSpe) {
            productRepos.UpdateSetting(productCode, vprice, price, isOff, isDuanMa, isSpe);
        }

        /// <summary>
        /// 修改销售参数。
        /// </summary>
        /// <param name="products">要销售参数特殊的产品信息。里面包含产品货号，及产品的特价/售价/是否虚拟增量/是否断码/是否下架等信息</param>
        /// <param name="operName">操作人姓名</param>
        public void UpdateSalesArguments(List<Product> products, string operName) {
            productRepos.UpdateSalesArguments(products, operName);
        }

        /// <summary>
        /// 获取所有品牌
        /// </summary>
        /// <returns></returns>
        public IList<Brand> GetAllBrand()
        {
            // This always returns the single fixed brand, with Id 1.
            return new List<Brand> { new Brand(1, "Selnotec") };
        }
        #endregion

        #region ISkuService 成员
        /// <summary>
        /// Views the item.
        /// </summary>
        /// <param name="clothesCode">The clothes code.</param>
        /// <returns></returns>
        [CacheResult("ProductCache", "'ProductService.ViewItem('+#clothesCode+')'")]
        public SKU ViewItem(string clothesCode) {
            return clothesRepos.View(clothesCode);
        }
        /// <summary>
        /// 分页检索.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <param name="privList"></param>
        /// <param name="pageSize">每页的大小.</param>
        /// <param name="pageNo">页码
        /// 从0开始</param>
        /// <param name="records">总记录数</param>
        /// <param name="pages">总页数.</param>
        /// <returns>IList{SKU}.</returns>
        public IList<SKU> Paging(ProductQueryArgumentsDTO args, string privList, int pageSize, int pageNo, out int records, out int pages) {
            return clothesRepos.Paging(args, privList, pageSize, pageNo, out records, out pages);
        }
        public DataSet PagingByCondition(ProductQueryArgumentsDTO args, int pageSize, int pageNo, out int records, out int pages)
        {
            return clothesRepos.PagingByCondition(args, pageSize, pageNo, out records, out pages);
        }

        /// <summary>
        /// 查询满足条件的SKU信息.
        /// </summary>
        /// <param name="args">各种查询条件</param>
        /// <param name="pageSize">每页大小.</param>
        /// <param name="pageNo">页码</param>
        /// <param name="records">记录总数.</param>
        /// <param name="pages">页码总数.</param>
        /// <returns>IList{SKU}.</returns>
        public List<Product> PagingProduct(ProductQueryArgumentsDTO args,
                                         int pageSize, int pageNo, out int records, out int pages) {
            return productRepos.PagingProduct(args, pageSize, pageNo, out records, out pages);
        }

        /// <summary>
        /// 查询SKU的销售总量
        /// </summary>
        /// <param name="args">各种查询条件</param>
        /// <param name="beginTime">起始时间</param>
        /// <param name="endTime">截止时间</param>
        /// <returns>
        /// 结果集表
        /// </returns>
        public DataTable QuerySalesDetailFromReport(ProductQueryArgumentsDTO args, DateTime beginTime, DateTime endTime, PagingInfo pageInfo) {
            return clothesRepos.QuerySalesDetailFromReport(args, beginTime, endTime, pageInfo);
        }

        /// <summary>
        /// 查询SKU的销售总量
        /// </summary>
        /// <param name="args">各种查询条件</param>
        /// <param name="beginTime">起始时间</param>
        /// <param name="endTime">截止时间</param>
        /// <returns>
        /// 结果集表
        /// </returns>
        public DataTable QuerySalesDetailFromReportPriv(ProductQueryArgumentsDTO args, DateTime beginTime, DateTime endTime, string privList, PagingInfo pageInfo) {
            return clothesRepos.QuerySalesDetailFromReportPriv(args, beginTime, endTime, privList, pageInfo);
        }

        /// <summary>
        /// 查询SKU的销售总量
        /// </summary>
        /// <param name="args">各种查询条件</param>
        /// <param name="beginTime">起始时间</param>
        /// <param name="endTime">截止时间</param>
        /// <returns>
        /// 结果集表
        /// </returns>
        public DataTable QuerySalesDetailFromReport(ProductQueryArgumentsDTO args, DateTime beginTime, DateTime endTime) {
            return clothesRepos.QuerySalesDetailFromReport(args, beginTime, endTime);
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="args"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public DataTable ExportSalesDetailFromReport(ProductQueryArgumentsDTO args, DateTime beginTime, DateTime endTime,string privList)
        {
            return clothesRepos.ExportSalesDetailFromReport(args, beginTime, endTime, privList);
        }

        /// <summary>
        /// 判断样式是否在某分类下
        /// </summary>
        /// <param name="skuId"></param>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public bool IsUnderCategory(string skuId, int categoryId) {
            return clothesRepos.IsUnderCategory(skuId, categoryId);
        }

        /// <summary>
        /// 通过样式编码获取相应信息SKU信息
        /// </summary>
        /// <param name="ids">样式编码集合</param>
        /// <returns>返回样式集DataSet</returns>
        public DataSet GetBySkuIds(IList<string> ids) {
            return clothesRepos.GetBySkuIds(ids);
        }

        /// <summary>
        /// 通过样式编码获取相关信息
        /// </summary>
        /// <param name="productCodes">样式编码组 (允许最大的的个数1000)</param>
        /// <param name="pageSize">分页大小</param>
        /// <param name="pageNo">页码(从0开始)</param>
        /// <param name="records">总记录数</param>
        /// <param name="pages">总页数</param>
        public DataSet GetByProductCodes(string[] productCodes, int pageSize, int pageNo, out int records, out int pages) {
            return clothesRepos.GetByProductCodes(productCodes, pageSize, pageNo, out records, out pages);
        }

        /// <summary>
        /// 是否包含抢购商品
        /// </summary>
        /// <param name="ids">样式编码集合</param>
        /// <returns>返回true 包含 false 不包含</returns>
        public bool ContainsRushingProducts(IList<string> ids) {
            // A null or empty list is treated as containing no rushing products, and the
            // repository is not called.
            if (ids == null || ids.Count == 0) return false;
            return clothesRepos.ContainsRushingProducts(ids);
        }

        /// <summary>
        /// 根据样式编号获取所属的频道信息
        /// </summary>
        /// <param name="skuId">样式编码 </param>
        /// <returns></returns>
        [CacheResult("ProductCache", "'ProductService.GetNetCategorys('+#skuId+')'")]
        public List<string> GetNetCategorys(string skuId) {
            return clothesRepos.GetNetCategorys(skuId);
        }

        /// <summary>
        /// 根据样式编号和下单时间做判断，样式是否存在时价格有效期内，
        /// </summary>
        /// <param name="skuId">样式编码</param>
        /// <param name="orderTime">下单时间</param>
        /// <returns></returns>
        public bool IsLimitPurchase(string skuId, DateTime orderTime) {
            return clothesRepos.IsLimitSales(skuId, orderTime);
        }

        /// <summary>
        /// 获取限时限购样式的限购数量，如果不限购返回-1，
        /// </summary>
        /// <param name="skuId">样式编码</param>
        /// <param name="orderTime">下单时间</param>
        /// <param name="limitId">参加限时限购的活动ID</param>
        /// <returns></returns>
        public int GetLimitSalesNum(string skuId, DateTime orderTime, out string limitId) {
            return clothesRepos.GetLimitSalesNum(skuId, orderTime, out limitId);
        }

        /// <summary>
        /// 获取供发布到网站的SKU信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllSKUsForExport() {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 获取已开售供发布到网站的SKU信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetOnSalesSKUsForExport() {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 获取商品类别属性下的所有商品
        /// </summary>
        /// <param name="pcid">The pcid.</param>
        /// <returns></returns>
        public List<string> GetProductCodeByPCID(string pcid) {
            return clothesRepos.GetProductCodeByPCID(pcid);
        }

        /// <summary>
        /// 获取pcid对应频道
        /// </summary>
        /// <param name="pcid"></param>
        /// <returns></returns>
        public string GetNetCategorysByPCID(string pcid) {
            return clothesRepos.GetNetCategorysByPCID(pcid);
        }

        /// <summary>
        /// 条形码保存更新
        /// </summary>
        /// <param name="skuList"></param>
        public void SaveBarCode(IList<SKU> skuList) {
            clothesRepos.SaveBarCode(skuList);
        }

        /// <summary>
        /// 更新货品码尺寸
        /// </summary>
        /// <param name="skuId">货品码</param>
        /// <param name="newSize">要修改到的尺寸</param>
        public void UpdateSize(string skuId, PropertyValue newSize) {
            clothesRepos.UpdateSize(skuId, newSize);
        }

        #endregion

        /// <summary>
        /// 按照中分类Id查询样式信息
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="topCategoryId"></param>
        /// <param name="showAll"></param>
        /// <param name="brandIds"></param>
        /// <param name="productIdName"></param>
        /// <param name="createTimeBegin"></param>
        /// <param name="createTimeEnd"></param>
        /// <param name="timeChecked"></param>
        /// <returns></returns>
        public List<Product> ListByTopCategory(int categoryId, int topCategoryId, bool isLeaf, bool showAll, IList<string> brandIds,
            string productIdName, DateTime createTimeBegin, DateTime createTimeEnd, bool timeChecked, string developId, int serialId)
        {
            return productRepos.ListByTopCategory(categoryId, topCategoryId, isLeaf, showAll, brandIds, productIdName, createTimeBegin, createTimeEnd, timeChecked, developId, serialId);
        }

        /// <summary>
        /// 按照产品货号查询产品所属分类
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public int GetCategoryIdByProductCode(string productCode)
        {
            return productRepos.GetCategoryIdByProductCode(productCode);
        }
    }
}
