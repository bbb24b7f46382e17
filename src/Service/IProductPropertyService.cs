using System.Collections.Generic;
using Selnotec.Domain.Model.Products;

namespace Selnotec.Domain.Service
{
    /// <summary>
    /// Service for product attributes and their values. Properties belong to categories and are
    /// inherited by child categories.
    /// </summary>
    public interface IProductPropertyService
    {
        /// <summary>
        /// 根据属性Id获取属性值
        /// </summary>
        /// <param name="propertyId"></param>
        /// <returns></returns>
        IList<PropertyValue> GetValues(int propertyId);

        /// <summary>
        /// 判断属性是否存在
        /// </summary>
        /// <param name="categoryId">属性类目Id</param>
        /// <param name="propName">属性名称</param>
        /// <returns>true：属性存在</returns>
        bool IsPropertyExists(int categoryId, string propName);

        /// <summary>
        /// 新建属性
        /// </summary>
        /// <param name="property"></param>
        /// <param name="recorder"></param>
        void AddProperty(ProductProperty property, string recorder);

        /// <summary>
        /// 修改属性
        /// </summary>
        /// <param name="property"></param>
        void UpdateProperty(ProductProperty property);

        /// <summary>
        /// 属性排序
        /// </summary>
        /// <param name="propertySort"></param>
        void SortProperty(List<KeyValuePair<object, string>> propertySort);
        /// <summary>
        /// 删除属性
        /// </summary>
        /// <param name="id"></param>
        void DeleteProperty(int id);

        /// <summary>
        /// 保存属性值
        /// </summary>
        /// <param name="values">属性值</param>
        /// <param name="recorder">建立人</param>
        void SavePropertyValue(IList<PropertyValue> values, string recorder);

        /// <summary>
        /// 属性值排序
        /// </summary>
        /// <param name="propertyValueSort">属性值</param>
        void SortPropertyValue(List<KeyValuePair<object, string>> propertyValueSort);

        /// <summary>
        /// 删除属性值
        /// </summary>
        /// <param name="id"></param>
        void DeletePropertyValue(int id);

        /// <summary>
        /// 判断属性值是否已应用
        /// </summary>
        /// <param name="valueId">属性值id</param>
        /// <returns></returns>
        bool IsValueApplied(int valueId);

        /// <summary>
        /// 根据商品所属类目获取父、本类目所有属性
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        List<ProductProperty> GetPropertiesByCategory(int categoryId);

        /// <summary>
        /// 根据属性Id和输入值获取属性值
        /// </summary>
        /// <param name="propertyId"></param>
        /// <param name="inputVal"></param>
        /// <returns></returns>
        IList<PropertyValue> GetPropertyVluesById(int propertyId, string inputVal);
    }
}
