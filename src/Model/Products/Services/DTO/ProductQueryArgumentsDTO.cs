/*
 * Carries the criteria for a product query. These include category, property filters, a price
 * range, code and name text, warehouse, sales flag, serial id, product type, id lists, several
 * exclusion flags, and clothing barcode, color and size. Fields are plain values with defaults.
 * Only Code and Name change their input, doubling each single quote, which is how a quote is
 * written inside a quoted SQL string literal.
 */
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Products.Services.DTO
{
    public class ProductQueryArgumentsDTO
    {
        private int categoryId;

        /// <summary>
        /// Null until assigned, because no empty dictionary is created here.
        /// </summary>
        private Dictionary<int, int> props;

        /// <summary>
        /// MinPrice and MaxPrice both default to 0 and are not compared with each other here.
        /// </summary>
        private decimal minPrice;

        private decimal maxPrice;

        private string code;

        private string name;

        /// <summary>
        /// Starts at 0 unless a caller sets OrderAmount.
        /// </summary>
        private int orderAmount = 0;

        /// <summary>
        /// 是否获取赠品
        /// </summary>
        private bool includePresent = true;

        /// <summary>
        /// 仓库编号
        /// </summary>
        private string houseCode;

        /// <summary>
        /// 是否包含已下架产品
        /// </summary>
        private bool showOffShelves=false;

        /// <summary>
        /// 销售类型
        /// </summary>
        private int salesFlag = 0;

        /// <summary>
        /// 产品SN号
        /// </summary>
        private int productSerialId = -1;

        /// <summary>
        /// 产品类型
        /// </summary>
        private string productType;

        /// <summary>
        /// Null by default, so a caller must assign a list before adding ids through ProductIds.
        /// </summary>
        private List<string> productIds = null;

        /// <summary>
        /// Null by default, like productIds. NetCategoryIds returns null until a list is assigned.
        /// </summary>
        private List<string> netCategoryIds = null;

        /// <summary>
        /// 是否去除断码
        /// </summary>
        private bool isRemoveDuanMa = false;

        /// <summary>
        /// 是否去除特惠
        /// </summary>
        private bool isRemoveSpecialPrice = false;

        /// <summary>
        /// 是否去除限时特价
        /// </summary>
        private bool isRemoveTimeLimited = false;

        /// <summary>
        /// 是否去除民工底价
        /// </summary>
        private bool isRemoveSpecialPromotion = false;
        /// <summary>
        /// 服裝BarCode
        /// </summary>
        private string clothesBarCode;
        /// <summary>
        /// 颜色
        /// </summary>
        private string color;
        /// <summary>
        /// 尺码
        /// </summary>
        private string size;

        public int CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }

        public Dictionary<int, int> Props
        {
            get { return props; }
            set { props = value; }
        }

        public decimal MinPrice
        {
            get { return minPrice; }
            set { minPrice = value; }
        }
        public decimal MaxPrice
        {
            get { return maxPrice; }
            set { maxPrice = value; }
        }

        /// <summary>
        /// Doubles every single quote, so O'Neil is stored and returned as O''Neil. Assigning a
        /// value read back from the getter doubles the quotes again, turning O''Neil into
        /// O''''Neil. Assigning null throws NullReferenceException from Replace.
        /// </summary>
        public string Code
        {
            get { return code; }
            set
            {
                code = value;
                code = code.Replace("'", "''");
            }
        }
        /// <summary>
        /// Same quote doubling as Code: the getter returns the escaped text, and null throws
        /// NullReferenceException.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                name = name.Replace("'", "''");
            }
        }

        public int OrderAmount
        {
            get { return orderAmount; }
            set { orderAmount = value; }
        }

        public string HouseCode
        {
            get { return houseCode; }
            set { houseCode = value; }
        }

        public bool ShowOffShelves
        {
            get { return showOffShelves; }
            set { showOffShelves = value; }
        }

        public bool IncludePresent
        {
            get { return includePresent; }
            set { includePresent = value; }
        }

        /// <summary>
        /// Kept as a plain int and defaults to 0. No enum conversion happens here.
        /// </summary>
        public int SalesFlag
        {
            get { return salesFlag; }
            set { salesFlag = value; }
        }

        public List<string> ProductIds
        {
            get { return productIds; }
            set { productIds = value; }
        }

        public string ProductType
        {
            get { return productType; }
            set { productType = value; }
        }

        public List<string> NetCategoryIds
        {
            get { return netCategoryIds; }
            set { netCategoryIds = value; }
        }

        public bool IsRemoveDuanMa
        {
            get { return isRemoveDuanMa; }
            set { isRemoveDuanMa = value; }
        }
        public bool IsRemoveSpecialPrice
        {
            get { return isRemoveSpecialPrice; }
            set { isRemoveSpecialPrice = value; }
        }
        public bool IsRemoveTimeLimited
        {
            get { return isRemoveTimeLimited; }
            set { isRemoveTimeLimited = value; }
        }
        public bool IsRemoveSpecialPromotion
        {
            get { return isRemoveSpecialPromotion; }
            set { isRemoveSpecialPromotion = value; }
        }
        /// <summary>
        /// Defaults to -1 rather than 0.
        /// </summary>
        public int ProductSerialId
        {
            get { return productSerialId; }
            set { productSerialId = value; }
        }

        public string ClothesBarCode
        {
            get { return clothesBarCode; }
            set { clothesBarCode = value; }
        }

        public string Color
        {
            get { return color; }
            set { color = value; }
        }

        public string Size
        {
            get { return size; }
            set { size = value; }
        }
    }
}
