/*
 * Plain data holder for one row of a minimum protection price table: product code, cashback
 * amount, quantity, operator, form number and sequence id. Each value sits in a property backed by
 * its own field, and no setter validates anything.
 */
namespace Selnotec.Domain.Model.Products
{
    /// <summary>
    /// 最低保护价表
    /// </summary>
    public class ProtectivePrice
    {
        #region properties
        private string productCode;
        /// <summary>
        /// 商品编码
        /// </summary>
        public string ProductCode
        {
            get { return productCode; }
            set { productCode = value; }
        }
        private decimal returnPrice;
        /// <summary>
        /// 返现金额
        /// </summary>
        public decimal ReturnPrice
        {
            get { return returnPrice; }
            set { returnPrice = value; }
        }
        private int amount;
        /// <summary>
        /// 数量
        /// </summary>
        public int Amount
        {
            get { return amount; }
            set { amount = value; }
        }
        private int userId;
        /// <summary>
        /// 操作员
        /// </summary>
        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }
        private long formCode;
        /// <summary>
        /// 单据号
        /// </summary>
        public long FormCode
        {
            get { return formCode; }
            set { formCode = value; }
        }
        private int autoId;
        /// <summary>
        /// 序列号
        /// </summary>
        public int AutoId
        {
            get { return autoId; }
            set { autoId = value; }
        }
        #endregion
        /// <summary>
        /// Leaves every field at its default (null code, zero numbers), for callers that fill the
        /// properties afterwards.
        /// </summary>
        public ProtectivePrice()
        {

        }
        /// <summary>
        /// Assigns all six arguments straight to the backing fields in parameter order, without
        /// going through the setters and without checks, so a null code or a negative amount is
        /// stored as given.
        /// </summary>
        public ProtectivePrice(string pProductCode, decimal pReturnPrice, int pAmount, int pUserId, long pFormCode, int pAutoId)
        {
            productCode = pProductCode;
            returnPrice = pReturnPrice;
            amount = pAmount;
            userId = pUserId;
            formCode = pFormCode;
            autoId = pAutoId;
        }
    }
}
