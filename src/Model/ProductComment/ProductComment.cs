/*
 * A plain data holder for one customer's product review: the order and product it refers to, the
 * SKU, customer id and name, title and text, four integer scores, a display flag, the post time
 * and a good-review flag. Every property is a direct get/set of its backing field, with no checks
 * and no derived values. Unset fields keep their defaults: null strings, 0 for the ids and scores,
 * false for both flags, and DateTime.MinValue for the post time.
 */
using System;

namespace Selnotec.Domain.Model.ProductComment
{
    public class ProductComment
    {
        private string orderId;
        /// <summary>
        /// 订单ID,证明是真实用户评价
        /// </summary>
        public string OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }

        private string productId;
        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId
        {
            get { return productId; }
            set { productId = value; }
        }

        private string sku;
        /// <summary>
        /// SKU
        /// </summary>
        public string SKU
        {
            get { return sku; }
            set { sku = value; }
        }

        /// <summary>
        /// CustomerId is an int, unlike the string order and product ids, so it reads 0 until set
        /// rather than null.
        /// </summary>
        private int customerId;
        /// <summary>
        /// 用户ID
        /// </summary>
        public int CustomerId
        {
            get { return customerId; }
            set { customerId = value; }
        }

        private string title;
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set { title = value; }
        }

        private string content;
        /// <summary>
        /// 具体主题内容
        /// </summary>
        public string Content
        {
            get { return content; }
            set { content = value; }
        }

        /// <summary>
        /// The scores, this one and the three below, accept any int; nothing here limits them to a
        /// range.
        /// </summary>
        private int colligationScore;
        /// <summary>
        /// 综合评分
        /// </summary>
        public int ColligationScore
        {
            get { return colligationScore; }
            set { colligationScore = value; }
        }

        private int appearanceScore;
        /// <summary>
        /// 外观评分
        /// </summary>
        public int AppearanceScore
        {
            get { return appearanceScore; }
            set { appearanceScore = value; }
        }

        private int comfortScore;
        /// <summary>
        /// 舒适度评分
        /// </summary>
        public int ComfortScore
        {
            get { return comfortScore; }
            set { comfortScore = value; }
        }

        private int sizeMatchGrade;
        /// <summary>
        /// 尺码符合度
        /// </summary>
        public int SizeMatchGrade
        {
            get { return sizeMatchGrade; }
            set { sizeMatchGrade = value; }
        }

        private string customerName;
        /// <summary>
        /// 用户名
        /// </summary>
        public string CustomerName
        {
            get { return customerName; }
            set { customerName = value; }
        }

        /// <summary>
        /// Starts false, so a new instance reads as not displayed until the flag is set.
        /// </summary>
        private bool isDisplay;
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsDisplay
        {
            get { return isDisplay; }
            set { isDisplay = value; }
        }

        /// <summary>
        /// Stays DateTime.MinValue until assigned, since the field has no initializer.
        /// </summary>
        private System.DateTime postTime;
        /// <summary>
        /// 提交时间
        /// </summary>
        public DateTime PostTime
        {
            get { return postTime; }
            set { postTime = value; }
        }

        private bool isGood;
        /// <summary>
        /// 是否是好评，评论转换为review时再进行赋值，此属性只是暂时放置的一个值
        /// </summary>
        public bool IsGood
        {
            get { return isGood; }
            set { isGood = value; }
        }
    }
}
