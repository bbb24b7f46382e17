/*
 * Serializable data object for one product series: id, name, owning category, brand id, dev style
 * id and the property values attached to it. It performs no checks; its properties store and
 * return values as given.
 */
using System;
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Products
{
    [Serializable]
    public class ProductSeries
    {
        public const string Style = "Style";

        private int id;
        private string name;
        private string devStyleId;
        private ProductCategory category;
        private List<PropertyValue> properties;
        
        public ProductSeries() {}

        /// <summary>
        /// Sets only id and name; category, properties and the other fields stay null.
        /// </summary>
        public ProductSeries(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string DevStyleId
        {
            get { return devStyleId; }
            set { devStyleId = value; }
        }
        public ProductCategory Category
        {
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// 获取或设置与此系列相关的属性
        /// </summary>
        /// <value>The properties.</value>
        public List<PropertyValue> Properties
        {
            // Not lazily created, unlike the lists on other models: returns null until a list is
            // assigned.
            get { return properties; }
            set { properties = value; }
        }

        public string BrandId { get; set; }
    }
}
