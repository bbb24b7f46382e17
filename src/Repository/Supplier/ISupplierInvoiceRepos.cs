using System;
using System.Collections.Generic;
using Selnotec.Domain.Model.Suppliers;

namespace Selnotec.Domain.Repository.Supplier
{
    /// <summary>
    /// Repository for supplier invoices (change slips). Status changes go through UpdateState, not
    /// through Update.
    /// </summary>
    public interface ISupplierInvoiceRepos
    {
        /// <summary>
        /// 添加供应商的变动单
        /// </summary>
        /// <param name="invoice">实体模型</param>
        void Add(SupplierInvoice invoice);

        /// <summary>
        /// 更新供应商变动单信息
        /// </summary>
        /// <param name="invoice">变动单实体模型</param>
        /// <returns></returns>
        Int32 Update(SupplierInvoice invoice);

        /// <summary>
        /// 查询符合条件的变动单的列表
        /// </summary>
        /// <param name="supplierId">供应商id</param>
        /// <param name="invoiceNo">变动单单号</param>
        /// <param name="invoiceAmount">变动单金额查询条件</param>
        /// <param name="beginTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="status">状态</param>
        /// <returns></returns>
        IList<SupplierInvoice> Query(int supplierId, string invoiceNo, decimal invoiceAmount, DateTime beginTime, DateTime endTime, int status);

        /// <summary>
        /// 获取未审批的变动单
        /// </summary>
        /// <returns></returns>
        IList<SupplierInvoice> GetUnapproved();

        /// <summary>
        /// 获取有余额的采购单 
        /// </summary>
        /// <param name="supplierId">供应商id</param>
        /// <returns></returns>
        IList<SupplierInvoice> GetThatHaveTheBalance(int supplierId);

        /// <summary>
        /// 按主键查询实体
        /// </summary>
        /// <param name="id">供应商变动单Id</param>
        /// <returns></returns>
        SupplierInvoice GetModel(int id);

        /// <summary>
        /// 更新变动单审核状态
        /// </summary>
        /// <param name="invoiceId"></param>
        /// <param name="state"></param>
        /// <param name="approver"></param>
        void UpdateState(int invoiceId, Int16 state, string approver);

        /// <summary>
        /// 冲销采购单的余额
        /// </summary>
        /// <param name="invoices"></param>
        void UpdateBalance(IList<SupplierInvoice> invoices);

        /// <summary>
        /// 判断该单号是否已经存在
        /// </summary>
        /// <param name="invoiceNo"></param>
        /// <returns></returns>
        Boolean checkInvoiceNoRepeated(string invoiceNo);

    }
}
