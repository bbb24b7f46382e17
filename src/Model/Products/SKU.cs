/*
 * Holds one sellable product variant: identity, name, unit, colour and size, prices, status and
 * visibility flags, property values, barcode and point figures. Most members are plain
 * field-backed properties, and only the Id and Product setters and the FinalPrice getter add
 * logic. Setting Id regenerates BarCode, and setting Product fills Price and Name from the product
 * only where they are still unset. FinalPrice returns the lower of the market and display prices.
 * Those setters read or overwrite other fields, so the order in which an initializer or mapper
 * assigns properties changes the result.
 */
using System;
using System.Collections.Generic;
using Iesi.Collections.Generic;
using Selnotec.Common;

namespace Selnotec.Domain.Model.Products
{
    /// <summary>
    /// 作为商品购物车的单位（满足其中条件的商品才可以放入购物车）
    /// </summary>
    public class SKU
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        private string id;
        /// <summary>
        /// 商品名称
        /// </summary>
        private string name;
        /// <summary>
        /// 商品SPU
        /// </summary>
        private Product product;
        /// <summary>
        /// 商品颜色
        /// </summary>
        private string color;
        /// <summary>
        /// 数量单位
        /// </summary>
        private string unit;
        /// <summary>
        /// 商品尺码
        /// </summary>
        private string size;
        /// <summary>
        /// 商品市场价
        /// </summary>
        private decimal price;
        /// <summary>
        /// 商品陈列价
        /// </summary>
        private decimal sPrice;
        /// <summary>
        /// 商品状态
        /// </summary>
        private ProductStatus status;
        /// <summary>
        /// Starts as true, so a new SKU reports IsOff until it is explicitly set to false.
        /// </summary>
        private bool isOff = true;

        /// <summary>
        /// 商品是否展示
        /// </summary>
        private bool isShow;

        private DateTime? onlineTime;

        /// <summary>
        /// 属性列表
        /// </summary>
        private IList<PropertyValue> properties;

        /// <summary>
        /// 商品条形码
        /// </summary>
        private string barCode;

        /// <summary>
        /// 下架时间
        /// </summary>
        private DateTime? purchaseTime;

        /// <summary>
        /// 积分序列
        /// </summary>
        private int points;
        /// <summary>
        /// 赠送积分序列
        /// </summary>
        private int presentPoint;
        /// <summary>
        /// 商品历史下架次数
        /// </summary>
        private int purchaseNum;
        /// <summary>
        /// 商品积分兑换产生的金额
        /// </summary>
        private decimal moneyWithPointExchange;

        /// <summary>
        /// Nullable and stored without validation; assigning it does not touch the PurchaseNum
        /// counter.
        /// </summary>
        public DateTime? PurchaseTime
        {
            get { return purchaseTime; }
            set { purchaseTime = value; }
        }

        /// <summary>
        /// 商品历史下架次数
        /// </summary>
        public int PurchaseNum
        {
            get { return purchaseNum; }
            set { purchaseNum = value; }
        }
        /// <summary>
        /// Each non-null, non-empty assignment replaces barCode with ProductBarCode.Generate(id),
        /// while assigning null or empty keeps the previous barcode. A later BarCode assignment
        /// overrides the generated value, and setting Id again afterwards overwrites that manual
        /// barcode.
        /// </summary>
        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                if (!string.IsNullOrEmpty(id))
                {
                    barCode = ProductBarCode.Generate(id);
                }
            }
        }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        /// <summary>
        /// 积分格式划算（转化后的钱）
        /// </summary>
        public decimal MoneyWithPointExchange
        {
            get { return moneyWithPointExchange; }
            set { moneyWithPointExchange = value; }
        }

        /// <summary>
        /// SPU
        /// </summary>
        public Product Product
        {
            // Copies product.Price only when price is still 0 and the product's price is positive,
            // and copies product.Name only when name is null or empty. Example: a SKU at price 0
            // given a product priced 120 gets 120, but one already at 99 keeps 99. Assigning Price
            // or Name after Product overrides the copied values, and assigning null just clears
            // the reference.
            get { return product; }
            set
            {
                product = value;
                if (product != null)
                {
                    if (price == 0 && product.Price > 0)
                        price = product.Price;
                    if (string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(product.Name))
                        name = product.Name;
                }
            }
        }
        /// <summary>
        /// 颜色
        /// </summary>
        public string Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// 尺码
        /// </summary>
        public string Size
        {
            get { return size; }
            set
            {
                size = value;
            }
        }
        /// <summary>
        /// 市场价
        /// </summary>
        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }
        /// <summary>
        /// 陈列价
        /// </summary>
        public decimal SPrice
        {
            get { return sPrice; }
            set { sPrice = value; }
        }
        /// <summary>
        /// 最终价格
        /// </summary>
        public decimal FinalPrice
        {
            // Computed on each read as the lower of sPrice and price. With Price 199 and SPrice
            // 159 it returns 159, and with SPrice left at 0 it returns 0.
            get
            {
                return sPrice < price ? sPrice : price;
            }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public ProductStatus Status
        {
            get { return status; }
            set { status = value; }
        }
        /// <summary>
        /// 是否下架
        /// </summary>
        public bool IsOff
        {
            get { return isOff; }
            set { isOff = value; }
        }
        /// <summary>
        /// 是否可以访问该商品
        /// </summary>
        public bool IsShow
        {
            get { return isShow; }
            set { isShow = value; }
        }

        public DateTime? OnlineTime
        {
            get { return onlineTime; }
            set { onlineTime = value; }
        }

        /// <summary>
        /// 属性列表
        /// </summary>
        public IList<PropertyValue> Properties
        {
            // Returns the stored list reference itself, so callers that mutate it change this
            // SKU's properties; it is null until assigned.
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>
        /// 商品条形码
        /// </summary>
        public string BarCode
        {
            get { return barCode; }
            set { barCode = value; }
        }

        /// <summary>
        /// 积分序列
        /// </summary>
        public int Points
        {
            get { return points; }
            set { points = value; }
        }

        /// <summary>
        /// 赠送积分序列
        /// </summary>
        public int PresentPoint
        {
            get { return presentPoint; }
            set { presentPoint = value; }
        }
    }
}
