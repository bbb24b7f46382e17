/*
 * Plain data holder for one warehouse receiving record. It stores the purchase order and product
 * it belongs to, the two counts, who recorded it, when, and the destination location. It has no
 * behaviour and performs no checks, so nothing ties Broken to Quality or rejects empty codes.
 */
using System;

namespace Selnotec.Domain.Model.Purchase
{
    /// <summary>
    /// 入库单表Model
    /// </summary>
    public class Warehousing
    {
        private long id;
        private string purchaseCode;
        private string productCode;
        private int quality;
        private int broken;
        private string createBy;
        private DateTime createTime;
        private long locationID;
        /// <summary>
        /// 标识
        /// </summary>
        public long Id
        {
            set { id = value; }
            get { return id; }
        }
        /// <summary>
        /// 采购单号
        /// </summary>
        public string PurchaseCode
        {
            set { purchaseCode = value; }
            get { return purchaseCode; }
        }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string ProductCode
        {
            set { productCode = value; }
            get { return productCode; }
        }
        /// <summary>
        /// 数量
        /// </summary>
        public int Quality
        {
            set { quality = value; }
            get { return quality; }
        }
        /// <summary>
        /// 残次数量
        /// </summary>
        public int Broken
        {
            set { broken = value; }
            get { return broken; }
        }
        /// <summary>
        /// 经手人
        /// </summary>
        public string CreateBy
        {
            set { createBy = value; }
            get { return createBy; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            set { createTime = value; }
            get { return createTime; }
        }
        /// <summary>
        /// 目的库位ID
        /// </summary>
        public long LocationID
        {
            set { locationID = value; }
            get { return locationID; }
        }

        /// <summary>
        /// The parameterless form leaves the strings null and the numbers zero.
        /// </summary>
        public Warehousing()
        {
        }

        /// <summary>
        /// Sets everything except Id and CreateTime, which stay 0 and DateTime.MinValue until
        /// assigned.
        /// </summary>
        public Warehousing(string purchaseCode, string productCode, int quality, int broken, string createBy, long locationID)
        {
            this.purchaseCode = purchaseCode;
            this.productCode = productCode;
            this.quality = quality;
            this.broken = broken;
            this.createBy = createBy;
            this.locationID = locationID;
        }
    }
}
