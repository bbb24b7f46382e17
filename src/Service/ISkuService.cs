using System.Collections.Generic;
using System.Data;
using Selnotec.Domain.Model.Products;
using Selnotec.Domain.Model.Products.Services.DTO;
using Selnotec.ERP.Common.Data;

namespace Selnotec.Domain.Service
{
    /// <summary>
    /// 货品服务
    /// </summary>
    public interface ISkuService
    {
        /// <summary>
        /// 查看单个货品
        /// </summary>
        /// <param name="skuId">货品ID</param>
        /// <returns>货品</returns>
        SKU ViewItem(string skuId);

        /// <summary>
        /// 根据查询参数取得商品[Paging used]
        /// </summary>
        /// <param name="args">查询参数</param>
        /// <param name="privList">权限列表</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageNo">当前页</param>
        /// <param name="records">总记录数</param>
        /// <param name="pages">总页数</param>
        /// <returns></returns>
        IList<SKU> Paging(ProductQueryArgumentsDTO args, string privList, int pageSize, int pageNo, out int records, out int pages);

        /// <summary>
        /// 依据查询条件查询，并分页
        /// </summary>
        /// <param name="args">查询参数</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageNo">当前页</param>
        /// <param name="records">总记录数</param>
        /// <param name="pages">总页数</param>
        /// <returns></returns>
        DataSet PagingByCondition(ProductQueryArgumentsDTO args, int pageSize, int pageNo, out int records, out int pages);

        /// <summary>
        /// Returns one page of sales detail from the report data for the period from beginTime to
        /// endTime.
        /// </summary>
        DataTable QuerySalesDetailFromReport(ProductQueryArgumentsDTO args, System.DateTime beginTime, System.DateTime endTime, PagingInfo pageInfo);
        

        /// <summary>
        /// Same as QuerySalesDetailFromReport, but limited to the data allowed by privList.
        /// </summary>
        DataTable QuerySalesDetailFromReportPriv(ProductQueryArgumentsDTO args, System.DateTime beginTime, System.DateTime endTime, string privList, PagingInfo pageInfo);


        /// <summary>
        /// 从Report中查到所有查询情况
        /// </summary>
        /// <param name="args"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        DataTable QuerySalesDetailFromReport(ProductQueryArgumentsDTO args, System.DateTime beginTime, System.DateTime endTime);
        
        /// <summary>
        /// Returns sales detail for export without paging, limited by privList.
        /// </summary>
        DataTable ExportSalesDetailFromReport(ProductQueryArgumentsDTO args, System.DateTime beginTime, System.DateTime endTime, string privList);

        /// <summary>
        /// 货品是否在类目下
        /// </summary>
        /// <param name="skuId"></param>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        bool IsUnderCategory(string skuId, int categoryId);

        /// <summary>
        /// 据货品代码列表获取货品信息
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        DataSet GetBySkuIds(IList<string> ids);

        /// <summary>
        /// Returns one page of SKU data for the given product codes. The counts come back in
        /// records and pages.
        /// </summary>
        DataSet GetByProductCodes(string[] productCodes, int pageSize, int pageNo, out int records, out int pages);

        /// <summary>
        /// 查询货品列表中是否有急速送的商品
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        bool ContainsRushingProducts(IList<string> ids);

        /// <summary>
        /// 获得所有的商品导出销售状态
        /// </summary>
        /// <returns></returns>
        DataTable GetAllSKUsForExport();

        /// <summary>
        /// 获得所有的在售商品导出销售状态
        /// </summary>
        /// <returns></returns>
        DataTable GetOnSalesSKUsForExport();

        /// <summary>
        /// 取得所有商品类别
        /// </summary>
        /// <param name="skuId"></param>
        /// <returns></returns>
        List<string> GetNetCategorys(string skuId);

        /// <summary>
        /// 当前是否处于限购时间[用于判断此skuId是否相应某一有效的满足购物车中某一张交易单的商品限购活动]
        /// </summary>
        /// <param name="skuId">商品ID</param>
        /// <param name="orderTime">订单生成时间</param>
        /// <returns>true:是;false:否</returns>
        bool IsLimitPurchase(string skuId, System.DateTime orderTime);

        /// <summary>
        /// 更新货品码尺寸
        /// </summary>
        /// <param name="skuId">货品码</param>
        /// <param name="newSize">要修改到的尺寸</param>
        void UpdateSize(string skuId, PropertyValue newSize);

        /// <summary>
        /// 某一货品码，在某一日期的限购数量
        /// </summary>
        /// <param name="skuId">货品码</param>
        /// <param name="orderTime">订单生成时间</param>
        /// <param name="limitId">返回的限购活动id</param>
        /// <returns>最大购买数量</returns>
        int GetLimitSalesNum(string skuId, System.DateTime orderTime, out string limitId);

        /// <summary>
        /// 保存条码
        /// </summary>
        /// <param name="skuList"></param>
        void SaveBarCode(IList<SKU> skuList);
    }
}
