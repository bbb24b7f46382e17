using System;
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Products
{
    /// <summary>
    /// 领域模型 - 产品类别 
    /// </summary>
    [Serializable]
    public class ProductCategory
    {
        /// <summary>
        /// 服务产品根分类Id
        /// </summary>
        public const int ServiceProductRootCategoryId = 1;
        /// <summary>
        /// 服务产品Id
        /// </summary>
        public const int ServiceProductCategoryId = 2;
        #region 属性

        /// <summary>
        /// 产品类别编号
        /// </summary>
        private int id;

        /// <summary>
        /// 产品类别编号
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        private string name;

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 父类别
        /// </summary>
        private ProductCategory parent;

        /// <summary>
        /// 父类别
        /// </summary>
        public ProductCategory Parent
        {
            // Null for a category with no parent. Setting it does not touch TopParent, so moving a
            // category means assigning both.
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// 顶级父类别
        /// </summary>
        private ProductCategory topParent;

        /// <summary>
        /// 顶级父类别
        /// </summary>
        public ProductCategory TopParent
        {
            // Stored rather than found by walking Parent, so it can disagree with Parent if only
            // one of them is assigned.
            get { return topParent; }
            set { topParent = value; }
        }

        /// <summary>
        /// 是否底级类别
        /// </summary>
        private bool isBottom;

        /// <summary>
        /// 是否底级类别
        /// </summary>
        public bool IsBottom
        {
            // Set by the caller. It is not derived from whether any category has this one as its
            // Parent.
            get { return isBottom; }
            set { isBottom = value; }
        }

        /// <summary>
        /// 该类别下所有属性
        /// </summary>
        private List<ProductProperty> properties;
        /// <summary>
        /// 该类别下所有属性
        /// </summary>
        public List<ProductProperty> Properties
        {
            // Returns the stored list itself, so it is null until assigned, and changes made
            // through it reach this category.
            get { return properties; }
            set { properties = value; }
        }
        #endregion
    }
}
