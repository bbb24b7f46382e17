using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace Selnotec.Domain.Model.Products
{
    /// <summary>
    /// A configurable product attribute: its type, its input mode and its option values.
    /// </summary>
    [System.Serializable]
    public class ProductProperty
    {
        /// <summary>
        /// 单选（下拉列表）
        /// </summary>
        public const short DropDownListMode = 1;
        /// <summary>
        /// 多选
        /// </summary>
        public const short CheckBoxMode = 2;
        /// <summary>
        /// 单行文本
        /// </summary>
        public const short TextBoxMode = 3;
        /// <summary>
        /// 多行文本
        /// </summary>
        public const short MultiTextBoxMode = 4;

        /// <summary>
        /// 属性类型
        /// </summary>
        public enum PropertyType { 
            /// <summary>
            /// 产品系列属性
            /// </summary>
            ProductSerial = 1,
            /// <summary>
            /// 产品属性
            /// </summary>
            Product = 2, 
            /// <summary>
            /// 商品属性
            /// </summary>
            SKU = 3, 
            /// <summary>
            /// 其他属性
            /// </summary>
            Other = 4,
            /// <summary>
            /// 配饰属性
            /// </summary>
            Accesssory = 10}

        /// <summary>
        /// Filled lazily by InputModes, under a lock so that two first readers fill it once.
        /// </summary>
        private static readonly List<KeyValuePair<short, string>> inputModes = new List<KeyValuePair<short, string>>(); 

        private static readonly List<KeyValuePair<short, string>> propertyTypes = new List<KeyValuePair<short, string>>();

        /// <summary>
        /// 颜色 目前属性为 “颜色”
        /// </summary>
        public const string PROPERTY_COLOR = "颜色";
        /// <summary>
        /// 尺码 目前属性为 “尺码”
        /// </summary>
        public const string PROPERTY_SIZE = "尺码";
        /// <summary>
        /// 配饰 目前属性为 “配饰”
        /// </summary>
        public const string PROPERTY_ACC = "配饰";

        #region Private Fields
        /// <summary>
        /// The Id of the property
        /// </summary>
        private int id;

        /// <summary>
        /// The category in which the property is belongs to
        /// </summary>
        private ProductCategory category;

        /// <summary>
        /// Property name
        /// </summary>
        private string name;

        /// <summary>
        /// The Type of the property
        /// </summary>
        private short type;

        /// <summary>
        /// The input mode
        /// </summary>
        private short inputMode;

        /// <summary>
        /// Whether the property must be set on product 
        /// </summary>
        private bool required;
        /// <summary>
        /// 在订单备注栏中显示
        /// </summary>
        private bool displayOnOrder;

        /// <summary>
        /// Sort number
        /// </summary>
        private int sortNumber;

        /// <summary>
        /// 属性下的选项
        /// </summary>
        private IList<PropertyValue> options;

        /// <summary>
        /// The value of property
        /// Use this for Inputmode is TextBox
        /// </summary>
        private string inputValue;

        /// <summary>
        /// comment
        /// </summary>
        private string comment;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the Ide of the property
        /// </summary>
        /// <value>The id.</value>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        public ProductCategory Category
        {
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// Gets or sets the name of the property
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public short Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        /// <value>The name of the type.</value>
        public string TypeName
        {
            get
            {
                // Looks the code up in PropertyTypes. Accesssory (10) has no entry there, so it
                // gives an empty string.
                foreach (KeyValuePair<short, string> kv in PropertyTypes)
                    if (kv.Key == type) return kv.Value;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        public string DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        /// <summary>
        /// Gets or sets the input mode.
        /// </summary>
        /// <value>The input mode.</value>
        public short InputMode
        {
            get { return inputMode; }
            set { inputMode = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ProductProperty"/> is required.
        /// </summary>
        /// <value><c>true</c> if required; otherwise, <c>false</c>.</value>
        public bool Required
        {
            get { return required; }
            set { required = value; }
        }

        /// <summary>
        /// 显示在订单备注栏
        /// </summary>
        public bool DisplayOnOrder
        {
            get { return displayOnOrder; }
            set { displayOnOrder = value; }
        }

        /// <summary>
        /// Gets or sets the sort number.
        /// </summary>
        /// <value>The sort number.</value>
        public int SortNumber
        {
            get { return sortNumber; }
            set { sortNumber = value; }
        }

        /// <summary>
        /// Gets or sets the options.
        /// </summary>
        /// <value>The ap options.</value>
        public IList<PropertyValue> Options
        {
            get { return options; }
            set { options = value; }
        }

        /// <summary>
        /// Gets or sets the input value.
        /// </summary>
        /// <value>The input value.</value>
        public string InputValue
        {
            // Text modes return the stored text. Other modes join the option values, each followed
            // by a space; with no Options the result is empty.
            get
            {
                if (inputMode == TextBoxMode || inputMode == MultiTextBoxMode)
                {
                    return inputValue;
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (PropertyValue sp in options ?? new List<PropertyValue>())
                    {
                        sb.Append(sp.Value);
                        sb.Append(" ");
                    }
                    return sb.ToString();
                }
            }
            set { inputValue = value; }
        }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>The comment.</value>
        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }
        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductProperty"/> class.
        /// </summary>
        public ProductProperty()
        {
        }

        /// <summary>
        /// Copies this instance.
        /// </summary>
        /// <returns></returns>
        public ProductProperty Copy()
        {
            // A deep copy by binary serialization; everything reachable, including Category and
            // Options, must be serializable.
            MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, this);
            stream.Position = 0;

            return (ProductProperty)formatter.Deserialize(stream);
        }

        /// <summary>
        /// Gets the property types.
        /// </summary>
        /// <value>The property types.</value>
        public static List<KeyValuePair<short, string>> PropertyTypes
        {
            get
            {
                // Lists types 1 to 4 only, matching the PropertyType values apart from Accesssory.
                lock (propertyTypes)
                {
                    if (propertyTypes.Count == 0)
                    {
                        propertyTypes.Add(new KeyValuePair<short, string>((short)PropertyType.ProductSerial, "产品系列属性"));
                        propertyTypes.Add(new KeyValuePair<short, string>((short)PropertyType.Product, "产品属性"));
                        propertyTypes.Add(new KeyValuePair<short, string>((short)PropertyType.SKU, "商品属性"));
                        propertyTypes.Add(new KeyValuePair<short, string>((short)PropertyType.Other, "其他属性"));
                    }
                }
                return propertyTypes;
            }
        }

        /// <summary>
        /// Gets the input modes.
        /// </summary>
        /// <value>The input modes.</value>
        public static List<KeyValuePair<short, string>> InputModes
        {
            get
            {
                lock (inputModes)
                {
                    if (inputModes.Count == 0)
                    {
                        inputModes.Add(new KeyValuePair<short, string>(DropDownListMode, "单选（下拉列表）"));
                        inputModes.Add(new KeyValuePair<short, string>(CheckBoxMode, "多选"));
                        inputModes.Add(new KeyValuePair<short, string>(TextBoxMode, "单行文本"));
                        inputModes.Add(new KeyValuePair<short, string>(MultiTextBoxMode, "多行文本"));
                    }
                }
                return inputModes;
            }
        }

        /// <summary>
        /// The type of the data
        /// </summary>
        private string dataType = "nvarchar";
    }
}
