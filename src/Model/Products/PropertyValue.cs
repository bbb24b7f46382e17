/*
 * Holds one selectable value of a product property: its numeric id, display text, sort position
 * and a reference to the owning property. It can produce an independent copy of itself through
 * binary serialization. Neither constructor sets the owning property or sort number, so they stay
 * null and 0 until assigned.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Selnotec.Domain.Model.Products
{
    /// <summary>
    /// 属性值类
    /// </summary>
    [Serializable]
    public class PropertyValue
    {
        public PropertyValue()
        {
        }

        public PropertyValue(int pID, string pValue)
        {
            this.id = pID;
            this.val = pValue;
        }

        private ProductProperty property;
        private int id;
        private string val;
        private int sortNumber;

        /// <summary>
        /// 所属属性
        /// </summary>
        public ProductProperty Propery
        {
            get { return property; }
            set { property = value; }
        }
        /// <summary>
        /// 属性值ID
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 属性值
        /// </summary>
        public string Value
        {
            get { return val; }
            set { val = value; }
        }
        /// <summary>
        /// 属性值排序
        /// </summary>
        public int SortNumber
        {
            get { return sortNumber; }
            set { sortNumber = value; }
        }
        /// <summary>
        /// 拷贝
        /// 即深度拷贝；浅度拷贝用MemberwiseClone()
        /// </summary>
        /// <returns>新对象</returns>
        public PropertyValue Copy()
        {
            MemoryStream ms = new MemoryStream();
            BinaryFormatter f = new BinaryFormatter();
            // Serializing this instance writes the whole reachable object graph, including the
            // owning property and whatever it references. Every type in that graph must be marked
            // serializable, or BinaryFormatter throws.
            f.Serialize(ms, this);
            // Rewinding is needed because Deserialize reads from the current position, which is at
            // the end after writing.
            ms.Position = 0;
            return (PropertyValue)f.Deserialize(ms);
        }
        /// <summary>
        /// 属性值
        /// </summary>
        /// <returns>属性值</returns>
        public override string ToString()
        {
            return val;
        }

    }
}
