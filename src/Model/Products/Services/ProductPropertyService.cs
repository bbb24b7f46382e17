/*
 * Service for product properties and their values. It forwards reads, existence checks and sort
 * updates straight to the injected repository, and runs its own checks before writes. Adding a
 * property validates it, then rejects a name already present in the same category; updating
 * validates but skips that duplicate check. Saving values validates each one before handing the
 * whole list to the repository in a single call. The repository is the only state and is set once
 * in the constructor.
 */
using System;
using System.Collections.Generic;
using Selnotec.Domain.Repository.Products;
using Selnotec.Domain.Service;

namespace Selnotec.Domain.Model.Products.Services
{
    public class ProductPropertyService : IProductPropertyService
    {
        private readonly IProductPropertyRepos repos;
        /// <summary>
        /// 属性 服务
        /// </summary>
        /// <param name="repos"></param>
        public ProductPropertyService(IProductPropertyRepos repos)
        {
            this.repos = repos;
        }

        #region IProductPropertyService 成员
        /// <summary>
        /// 获取属性所有属性值
        /// </summary>
        /// <param name="propertyId">属性ID</param>
        /// <returns>属性值集合</returns>
        public IList<PropertyValue> GetValues(int propertyId)
        {
            return repos.GetValues(propertyId);
        }
        /// <summary>
        /// 属性是否存在
        /// </summary>
        /// <param name="propName">属性名称</param>
        /// <param name="categoryId">类目ID</param>
        /// <returns></returns>
        public bool IsPropertyExists(int categoryId, string propName)
        {
            return repos.IsPropertyExists(categoryId, propName);
        }
        /// <summary>
        /// 新增属性
        /// </summary>
        /// <param name="property">属性对象</param>
        public void AddProperty(ProductProperty property, string recorder)
        {
            ValidateProperty(property);
            // A property with no category is looked up under category id 0. The duplicate
            // exception is thrown before anything is passed to the repository.
            if (IsPropertyExists(null == property.Category ? 0 : property.Category.Id, property.Name))
            {
                throw new Exception("此属性已经创建过了。");
            }
            // recorder is only passed on to the repository; this service does not inspect it.
            repos.AddProperty(property, recorder);
        }

        /// <summary>
        /// Name is trimmed before the emptiness test, so a whitespace-only name such as "  " is
        /// rejected as well as an empty one.
        /// </summary>
        private static void ValidateProperty(ProductProperty property)
        {
            if (null == property)
            {
                throw new ArgumentNullException("property");
            }
            if (String.IsNullOrEmpty(property.Name.Trim()))
            {
                throw new Exception("属性名称不能为空");
            }
        }
        /// <summary>
        /// 更新属性
        /// </summary>
        /// <param name="property">属性</param>
        public void UpdateProperty(ProductProperty property)
        {
            ValidateProperty(property);
            repos.UpdateProperty(property);
        }

        /// <summary>
        /// 重新排列属性序号
        /// </summary>
        /// <param name="propertySort"></param>
        public void SortProperty(List<KeyValuePair<object, string>> propertySort)
        {
            // Each pair is handed to the repository unchanged; this layer does not check the keys
            // or the sort strings.
            repos.UpdatePropertySortNumber(propertySort);
        }
        /// <summary>
        /// 删除属性
        /// </summary>
        /// <param name="id">属性ID</param>
        public void DeleteProperty(int id)
        {
        }

        /// <summary>
        /// Besides the same trim-then-empty rule for the text, a value must be attached to a
        /// property whose id is positive, so a property with id 0 fails here.
        /// </summary>
        private static void ValidatePropertyValue(PropertyValue propertyValue)
        {
            if (null == propertyValue)
                throw new ArgumentNullException("propertyValue");
            if (String.IsNullOrEmpty(propertyValue.Value.Trim()))
                throw new Exception("属性值不能为空");
            if (propertyValue.Propery == null || propertyValue.Propery.Id <= 0)
                throw new ArgumentException("属性不能为空");
        }

        /// <summary>
        /// 添加或更新属性值
        /// </summary>
        /// <param name="values">属性值</param>
        public void SavePropertyValue(IList<PropertyValue> values,string recorder)
        {
            foreach (var value in values)
            {
                
                // Entries that are null, or whose Value is null, skip validation and are still
                // included in the list passed to the repository.
                if (value != null && value.Value != null)
                    ValidatePropertyValue(value);
            }
            repos.SavePropertyValues(values, recorder);
        }
        /// <summary>
        /// 重新排列属性值序号
        /// </summary>
        /// <param name="propertyValueSort"></param>
        public void SortPropertyValue(List<KeyValuePair<object, string>> propertyValueSort)
        {
            repos.UpdatePropertyValueSortNumber(propertyValueSort);
        }
        /// <summary>
        /// 删除属性值
        /// </summary>
        /// <param name="id">属性值ID</param>
        public void DeletePropertyValue(int id)
        {
        }
        /// <summary>
        /// 属性是否被商品引用
        /// </summary>
        /// <param name="valueId"></param>
        /// <returns></returns>
        public bool IsValueApplied(int valueId)
        {
            return repos.IsValueApplied(valueId);
        }
        /// <summary>
        /// 根据类目获取属性集合
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public List<ProductProperty> GetPropertiesByCategory(int categoryId)
        {
            return repos.GetPropertiesByCategory(categoryId);
        } 

        /// <summary>
        /// 输入属性值后，查出属性值
        /// </summary>
        /// <param name="propertyId">属性ID</param>
        /// <param name="inputVal">输入框内属性值</param>
        /// <returns>属性值集合</returns>
        public IList<PropertyValue> GetPropertyVluesById(int propertyId, string inputVal)
        {
            // The typed input text is forwarded together with the property id, and the repository
            // decides how the two are matched.
            return repos.GetProValues(propertyId, inputVal);
        }
        #endregion
    }
}
