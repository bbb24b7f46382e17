using System;
using System.Collections.Generic;
using Selnotec.Domain.Repository.Supplier;
using Selnotec.Domain.Service;

namespace Selnotec.Domain.Model.Suppliers
{
    /// <summary>
    /// 领域服务 - 供应商充值
    /// </summary>
    public class SupplierInvoiceService : ISupplierInvoiceService
    {
        /// <summary>
        /// 仓储
        /// </summary>
        private readonly ISupplierInvoiceRepos repos;

        /// <summary>
        /// The repository is stored without a null check, and every method below forwards to it.
        /// </summary>
        public SupplierInvoiceService(ISupplierInvoiceRepos repos)
        {
            this.repos = repos;
        }


        /// <summary>
        /// 给供应商充值
        /// </summary>
        /// <param name="invoice">充值记录</param>
        public void Add(SupplierInvoice invoice)
        {
            // Null is checked first because every later check dereferences the invoice. The checks
            // run in this order, so the first one that fails decides which exception is thrown.
            if (invoice == null) throw new ArgumentNullException("invoice");
            if (invoice.Amount <= 0) throw new ArgumentException("发票金额必须为正数");
            if (string.IsNullOrWhiteSpace(invoice.Recorder)) throw new ArgumentException("录入人不能为空");
            // Supplier ids start at 1, so 0 means no supplier was given.
            if (invoice.SupplierId < 1) throw new ArgumentException("供应商ID未提供");
            if (string.IsNullOrWhiteSpace(invoice.InvoiceNo)) throw new ArgumentException("发票编号不能为空");

            this.repos.Add(invoice);


        }
        /// <summary>
        /// 更新供应商充值
        /// </summary>
        /// <param name="invoice">充值记录</param>
        public int Update(SupplierInvoice invoice)
        {
            if (invoice == null) throw new ArgumentNullException("invoice");
            // Unlike Add, no field checks run before the update. The repository's return value is
            // passed back unchanged.
            return repos.Update(invoice);
         }



        /// <summary>
        /// 查询供应商的充值列表
        /// </summary>
        /// <param name="supplierId">供应商</param>
        /// <param name="invoiceNo">充值编号</param>
        /// <param name="invoiceAmount">充值金额</param>
        /// <param name="BeginTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <param name="status">状态</param>
        /// <param name="chooseTime">是否按发票时间查询 是:1 否:0 </param>
        /// <returns></returns>
        public System.Collections.Generic.IList<SupplierInvoice> Query(int supplierId, string invoiceNo, decimal invoiceAmount, DateTime beginTime, DateTime endTime, int status, bool chooseTime)
        {
            // Without a time filter, the range is widened to fixed bounds, so the repository
            // always receives a range.
            if (chooseTime == false)
            {
                beginTime = Convert.ToDateTime("2007-1-1");
                endTime = Convert.ToDateTime("2050-1-1");
            }

            // The end moves to midnight after the end date so that whole day is included. For
            // example, 15:00 on the 10th becomes 00:00 on the 11th. The start drops its time part.
            return this.repos.Query(supplierId, invoiceNo, invoiceAmount, beginTime.Date, endTime.Date.AddDays(1), status);
        }

        /// <summary>
        /// 查询供应商是否存在剩余未结算金额的发票
        /// </summary>
        /// <param name="supplierId"></param>
        public IList<SupplierInvoice> GetThatHaveTheBalance(int supplierId)
        {
            return this.repos.GetThatHaveTheBalance(supplierId);
        }

        /// <summary>
        /// 检测发票是否存在
        /// </summary>
        /// <param name="invoiceId"></param>
        private void ValidateInvoice(int invoiceId)
        {
            // Only a null result counts as missing.
            SupplierInvoice invoice = this.GetModel(invoiceId);
            if (invoice == null) throw new Exception("此发票不存在");
        }

        /// <summary>
        /// 审批发票
        /// </summary>
        /// <param name="invoiceId"></param>
        /// <param name="approver"></param>
        public void Approve(int invoiceId, string approver)
        {
            this.ValidateInvoice(invoiceId);
            // Approval writes the approved state. The existence check runs first, so an unknown id throws
            // instead of updating nothing.
            repos.UpdateState(invoiceId, SupplierInvoice.STATE_APPROVED, approver);

        }

        /// <summary>
        /// 取消审批
        /// </summary>
        /// <param name="invoiceId"></param>
        /// <param name="approver"></param>
        public void Cancel(int invoiceId, string approver)
        {
            this.ValidateInvoice(invoiceId);
            // Cancelling writes the cancelled state, after the same existence check as Approve.
            repos.UpdateState(invoiceId, SupplierInvoice.STATE_CANCEL, approver);
        }
        /// <summary>
        /// 根据id获取发票
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public SupplierInvoice GetModel(int id)
        {
            return this.repos.GetModel(id);
        }
        /// <summary>
        /// 获得需要结算既审批完成包括部分结算的发票
        /// </summary>
        /// <returns></returns>
        public IList<SupplierInvoice> GetUnapproved()
        {
            return this.repos.GetUnapproved();
        }

        public void UpdateBalance(IList<SupplierInvoice> invoices)
        {
            this.repos.UpdateBalance(invoices);
        }

        public bool checkInvoiceNoRepeated(string invoiceNo)
        {
            return this.repos.checkInvoiceNoRepeated(invoiceNo);
        }
    }
}
