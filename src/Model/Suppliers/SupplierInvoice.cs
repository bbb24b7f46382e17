/*
 * Supplier invoice record with amounts, a running balance and an approval state, mostly held as
 * plain properties. Deduct is the only method that changes a money value itself, and it checks the
 * amount and the balance before subtracting. StateName turns the numeric State into a display
 * label. Amount, TaxAmount, PayAmount, UseMoney and Balance are stored independently, and nothing
 * here keeps them consistent with one another.
 */
using System;

namespace Selnotec.Domain.Model.Suppliers
{
    /// <summary>
    ///  供应商账目明细
    /// </summary>
    public class SupplierInvoice
    {
        /// <summary>
        /// 账目明细状态-未审批
        /// </summary>
        public const short STATE_UNAPPROVED = 0;

        /// <summary>
        /// 账目明细状态-已审批
        /// </summary>
        public const short STATE_APPROVED = 1;

        /// <summary>
        ///  账目明细状态-已作废
        /// </summary>
        public const short STATE_CANCEL = -1;

        private int invoiceId;
        private int supplierId;
        private string supplierName;
        private string invoiceNo;
        private DateTime invoiceDate;
        private decimal amount;
        private decimal taxAmount;
        /// <summary>
        /// Deduct subtracts from this field. The Balance setter writes it directly without Deduct's
        /// checks, so a negative value can be stored that way.
        /// </summary>
        private decimal balance;

        private decimal payAmount;

        /// <summary>
        /// 当前使用金额（已做账目支付的金额）
        /// </summary>
        public decimal UseMoney
        {
            get { return useMoney; }
            set { useMoney = value; }
        }
        /// <summary>
        /// Deduct leaves this value and PayAmount unchanged.
        /// </summary>
        private decimal useMoney;


        /// <summary>
        /// 备注
        /// </summary>
        /// <remarks>存储格式[錄入 时间]+录入人:备注内容</remarks>
        private string remarks;

        private string recorder;
        private DateTime recordTime;
        /// <summary>
        /// Meant to hold one of the STATE_ constants: 0 for unapproved, 1 for approved, -1 for
        /// cancelled. A new invoice starts at 0, the default for short.
        /// </summary>
        private short state;
        private string approver;
        /// <summary>
        /// Nullable, unlike RecordTime, so the approval time can be absent; it starts as null.
        /// </summary>
        private Nullable<DateTime> approveTime;

        #region Properties

        public int InvoiceId
        {
            get { return invoiceId; }
            set { invoiceId = value; }
        }

        public int SupplierId
        {
            get { return supplierId; }
            set { supplierId = value; }
        }

        public string SupplierName
        {
            get { return supplierName; }
            set { supplierName = value; }
        }

        public string InvoiceNo
        {
            get { return invoiceNo; }
            set { invoiceNo = value; }
        }

        public DateTime InvoiceDate
        {
            get { return invoiceDate; }
            set { invoiceDate = value; }
        }

        public decimal Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public decimal TaxAmount
        {
            get { return taxAmount; }
            set { taxAmount = value; }
        }

        public decimal Balance
        {
            get { return balance; }
            set { balance = value; }
        }

        public decimal PayAmount
        {
            get { return payAmount; }
            set { payAmount = value; }
        }

        public string Remarks
        {
            get { return remarks; }
            set { remarks = value; }
        }


        public string Recorder
        {
            get { return recorder; }
            set { recorder = value; }
        }

        public DateTime RecordTime
        {
            get { return recordTime; }
            set { recordTime = value; }
        }

        /// <summary>
        /// 账目明细状态
        /// </summary>
        /// <value>The state.</value>
        /// <remarks>值参考：STATE_</remarks>
        public short State
        {
            get { return state; }
            set { state = value; }
        }

        public string Approver
        {
            get { return approver; }
            set { approver = value; }
        }

        public Nullable<DateTime> ApproveTime
        {
            get { return approveTime; }
            set { approveTime = value; }
        }

        /// <summary>
        /// 账目明细状态名称
        /// </summary>
        public string StateName
        {
            get
            {
                // The short field matches the short constants directly, so a state of -1 yields
                // "已作废".
                switch (state)
                {
                    case STATE_UNAPPROVED:
                        return "未审核";
                    case STATE_APPROVED:
                        return "已审核";
                    case STATE_CANCEL:
                        return "已作废";
                    // Any other value, such as 2, yields an empty string rather than an exception.
                    default:
                        return string.Empty;
                }
            }
        }

        #endregion

        /// <summary>
        /// 扣减账目
        /// </summary>
        /// <param name="deductAmount">需要扣减的金额</param>
        /// <exception cref="System.Exception">
        /// 需要扣减的金额小于0
        /// </exception>
        /// <exception cref="System.Exception">
        /// 账目余额不足
        /// </exception>
        public void Deduct(decimal deductAmount)
        {
            // Zero and negative amounts are rejected, so Deduct(0) throws.
            if (deductAmount <= 0) throw new Exception("扣减的金额必须是正数");
            // Deducting exactly the balance is allowed. With Balance 100, Deduct(30) leaves 70 and
            // Deduct(70) then leaves 0. A further Deduct(0.01) throws here.
            if (this.balance < deductAmount) throw new Exception("当前发票余额不足");
            this.balance -= deductAmount;
        }
    }
}
