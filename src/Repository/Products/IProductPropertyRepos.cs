/*
 * Property storage contract for product categories: check, add and update properties, load and
 * save their values, and reorder both. It also checks whether a value is in use and completes
 * values from input text.
 */
using System.Collections.Generic;
using Selnotec.Domain.Model.Products;

namespace Selnotec.Domain.Repository.Products
{
    public interface IProductPropertyRepos
    {
        bool IsPropertyExists(int categoryId, string propName);
        void AddProperty(ProductProperty property, string recorder);
        void UpdateProperty(ProductProperty property);

        /// <summary>
        /// Both sort update methods take the same List&lt;KeyValuePair&lt;object, string&gt;&gt;
        /// shape, with an untyped key.
        /// </summary>
        void UpdatePropertySortNumber(List<KeyValuePair<object, string>> propertySort);
        IList<PropertyValue> GetValues(int propertyId);
        void SavePropertyValues(IList<PropertyValue> values, string recorder);
        void UpdatePropertyValueSortNumber(List<KeyValuePair<object, string>> propertySort);
        bool IsValueApplied(int valueId);
        List<ProductProperty> GetPropertiesByCategory(int categoryId);
        /// <summary>
        /// 商品属性输入补全
        /// </summary>
        /// <param name="inputVal"></param>
        /// <returns></returns>
        IList<PropertyValue> GetProValues(int propertyId, string inputVal);
    }
}
