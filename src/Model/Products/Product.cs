/*
 * Serializable product entity holding identity, category, series, brand, several price figures,
 * display flags, property values and a sales flag. Most members are plain accessors. Name trims on
 * assignment, and SalesFlagValue converts the enum to and from a numeric string. Color scans the
 * property list, and BrandName falls back to an empty string. Copy produces a deep copy by a
 * BinaryFormatter round trip. The static helpers look up a sales flag's description by matching
 * the same numeric string form that SalesFlagValue uses.
 */
using System.Collections.Generic;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Selnotec.Services.Order;

namespace Selnotec.Domain.Model.Products
{
    /// <summary>
    /// 产品
    /// </summary>
    [Serializable]
    public class Product
    {
        private string id;
        private string name;
        private ProductCategory category;
        private ProductSeries series;
        private string intro;
        private string unit;
        private decimal vPrice;
        private decimal price;
        private decimal sPrice;
        private bool isShortInSize;
        private bool isSpecialOffer;
        private bool isOff;
        private bool isShow;
        private List<PropertyValue> properties;
        private SalesFlag salesFlag;
        private string developId;
        private Selnotec.Domain.Repository.Products.IPrice generalPrice;
        private int forOrder;
        private Brand brand;
        private int categoryId;
        private int productSerialCode;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Name
        {
            get { return name; }
            // Trims surrounding whitespace on assignment. Assigning null throws
            // NullReferenceException from Trim.
            set { name = value.Trim(); }
        }

        public Brand Brand
        {
            get { return brand; }
            set { brand = value; }
        }

        public ProductCategory Category
        {
            get { return category; }
            set { category = value; }
        }
        public ProductSeries Series
        {
            get { return series; }
            set { series = value; }
        }
        public string Intro
        {
            get { return intro; }
            set { intro = value; }
        }

        public string Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        public decimal VPrice
        {
            get { return vPrice; }
            set { vPrice = value; }
        }
        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }
        public decimal SPrice
        {
            get { return sPrice; }
            set { sPrice = value; }
        }

        public bool IsOff
        {
            get { return isOff; }
            set { isOff = value; }
        }

        public bool IsShortInSize
        {
            get { return isShortInSize; }
            set { isShortInSize = value; }
        }

        public bool IsSpecialOffer
        {
            get { return isSpecialOffer; }
            set { isSpecialOffer = value; }
        }

        public bool IsShow
        {
            get { return isShow; }
            set { isShow = value; }
        }

        public List<PropertyValue> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public SalesFlag SalesFlag
        {
            get { return salesFlag; }
            set { salesFlag = value; }
        }

        public string SalesFlagValue
        {
            // The getter returns the enum's hash code as text, which for an int-backed enum is its
            // numeric value, so a member with value 2 gives "2". The setter takes a member name or
            // a numeric string through Enum.Parse. An unknown name throws ArgumentException and
            // null throws ArgumentNullException.
            get { return salesFlag.GetHashCode().ToString(); }
            set { salesFlag = (SalesFlag)Enum.Parse(typeof(SalesFlag), value); }
        }

        public string DevelopId
        {
            get { return developId; }
            set { developId = value; }
        }

        /// <summary>
        /// Returns the first property value whose property type equals the numeric value of
        /// ProductProperty.PropertyType.Product. It returns null when properties is null or when
        /// nothing matches.
        /// </summary>
        public PropertyValue Color
        {
            get
            {
                if (properties == null)
                    return null;
                else
                {
                    foreach (PropertyValue p in properties)
                    {
                        if (Convert.ToInt16(ProductProperty.PropertyType.Product) == p.Propery.Type)
                        {
                            return p;
                        }
                    }
                    return null;
                }
            }
        }

        public Selnotec.Domain.Repository.Products.IPrice GeneralPrice
        {
            get { return generalPrice; }
            set { generalPrice = value; }
        }

        public int ForOrder
        {
            get { return forOrder; }
            set { forOrder = value; }
        }

        public string BrandName
        {
            get
            {
                // Gives an empty string rather than null when no brand is set.
                return this.Brand != null ? this.Brand.Name : string.Empty;
            }
        }

        /// <summary>
        /// Writes the whole object graph to memory and reads it back, so referenced objects such as
        /// brand, category, series, properties and the general price come back as new instances.
        /// Each of them must be serializable, or Serialize throws. Fields are restored directly, so
        /// the Name setter's trimming does not run.
        /// </summary>
        public Product Copy()
        {
            MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, this);
            // Rewinds so Deserialize reads from the start of what was just written. Without this
            // it would start at the end of the stream.
            stream.Position= 0;
            return (Product)formatter.Deserialize(stream);
        }

        public static IList<KeyValuePair<string, string>> GetSalesFlagDictionary()
        {
            // Pairs produced by EnumHelper.GetCachedDictionary for the SalesFlag enum.
            // GetSalesFlagDescription compares their keys against a flag's numeric string.
            return Selnotec.ERP.Common.EnumHelper.GetCachedDictionary(typeof(Selnotec.Services.Order.SalesFlag));
        }

        /// <summary>
        /// Linear search for the pair whose key equals the flag's hash-code string, the same form
        /// SalesFlagValue returns. It returns an empty string when no key matches.
        /// </summary>
        public static string GetSalesFlagDescription(SalesFlag flag)
        {
            foreach (KeyValuePair<string, string> item in GetSalesFlagDictionary())
            {
                if (item.Key == flag.GetHashCode().ToString())
                    return item.Value;
            }

            return string.Empty;
        }

        public int CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }

        public int ProductSerialCode
        {
            get { return productSerialCode; }
            set { productSerialCode = value; }
        }
    }
}
