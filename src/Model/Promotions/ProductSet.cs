/*
 * Describes which products a promotion covers: explicit product ids, category ids and product ids
 * for category change, plus a free-for-swap flag. Each list getter creates an empty list when none
 * is set. Contains accepts a product matched by any of the three lists, and Merge appends another
 * set's lists. ChangeOnlinedTo lets an online set only grow. Removing any id or turning off swap
 * support throws CannotChangeProductSetException; otherwise it adopts the other set's lists.
 */
using System;
using System.Collections.Generic;
using Iesi.Collections.Generic;
using Selnotec.Domain.Model.Products;
using Selnotec.Util.Extensions.Collections;
using Selnotec.Util.Extensions;

namespace Selnotec.Domain.Model.Promotions
{
    ///<summary>
    /// 指定优惠活动的范围
    /// <example>
    /// ProductIds =  '01.02.04.05.100'
    /// CategoryIds = '27.28.29.30'
    /// </example>
    ///</summary> 
    [Serializable]
    public class ProductSet
    {
        private List<string> categoryIds;
        private bool isSupportFreeForSwap;
        private List<string> productIds;
        private List<string> productIdsForCategoryChange;

        public List<string> ProductIds
        {
            get { return productIds ?? (productIds = new List<string>()); }
            set { productIds = value; }
        }

        public List<string> CategoryIds
        {
            get { return categoryIds ?? (categoryIds = new List<string>()); }
            set { categoryIds = value; }
        }

        public bool IsSupportFreeForSwap
        {
            get { return isSupportFreeForSwap; }
            set { isSupportFreeForSwap = value; }
        }

        /// <summary>
        /// True only when all three lists are empty. IsSupportFreeForSwap is not considered, and
        /// reading this creates any list that was null.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return ProductIds.Count == 0
                    && CategoryIds.Count == 0
                    && ProductIdsForCategoryChange.Count == 0;
            }
        }

        public List<string> ProductIdsForCategoryChange
        {
            get { return productIdsForCategoryChange ?? (productIdsForCategoryChange = new List<string>()); }
            set { productIdsForCategoryChange = value; }
        }

        /// <summary>
        /// Matches if the product's id is in either id list or any defined category id is in
        /// product.Categories. For example, CategoryIds {"27"} matches a product whose Categories
        /// contains "27". The category check runs on every call, before the id checks.
        /// </summary>
        public bool Contains(Product product)
        {
            var isInCategories = CategoryIds.Exists(definedCategoryId => product.Categories.Contains(definedCategoryId));
            return ProductIdsForCategoryChange.Contains(product.Id) ||
                   ProductIds.Contains(product.Id) || isInCategories;

        }

        /// <summary>
        /// Appends without removing duplicates, so ids [a] merged with [a, b] become [a, a, b]. The
        /// argument's lists are not changed, and a null argument throws NullReferenceException.
        /// </summary>
        public void Merge(ProductSet productSet)
        {
            ProductIds.AddRange(productSet.ProductIds);
            CategoryIds.AddRange(productSet.CategoryIds);
            ProductIdsForCategoryChange.AddRange(productSet.ProductIdsForCategoryChange);
        }

        public override string ToString()
        {
            // Doubled braces print as literal braces, so the result looks like
            // {ids:01.02,cats:27,idsForCatChange:}.
            return string.Format("{{ids:{0},cats:{1},idsForCatChange:{2}}}"
                , string.Join(".", ProductIds.ToArray())
                , string.Join(".", CategoryIds.ToArray())
                , string.Join(".", ProductIdsForCategoryChange.ToArray()));
        }

        /// <summary>
        /// Each list is checked as the set difference old minus new, so additions pass and removals
        /// fail. For example, old ProductIds {1, 2} and new {2, 3} leave {1}, and the exception
        /// names 1. Checks run in order: product ids, category ids, category-change ids, then the
        /// swap flag. The first failure throws.
        /// </summary>
        public void ChangeOnlinedTo(ProductSet set)
        {
            HashedSet<string> oldProductIds = new HashedSet<string>(ProductIds);
            HashedSet<string> newProductIds = new HashedSet<string>(set.ProductIds);
            var removedProductIds = oldProductIds - newProductIds;
            if (removedProductIds.Count > 0)
            {
                throw new CannotChangeProductSetException(
                    string.Format("Can not remove product id(s) {0} from disount set for onlined promotion."
                                  , string.Join(",", removedProductIds.ToList().ToArray())), this, set);
            }
            HashedSet<string> oldCategoryIds = new HashedSet<string>(CategoryIds);
            HashedSet<string> newCategoryIds = new HashedSet<string>(set.CategoryIds);
            var removedCategoryIds = oldCategoryIds - newCategoryIds;
            if (removedCategoryIds.Count > 0)
            {
                throw new CannotChangeProductSetException(
                    string.Format("Can not remove category id(s) {0} from disount set for onlined promotion."
                                  , string.Join(",", removedCategoryIds.ToList().ToArray())), this, set);
            }
            HashedSet<string> oldProductIdsForCategoryChange = new HashedSet<string>(ProductIdsForCategoryChange);
            HashedSet<string> newProductIdsForCategoryChange = new HashedSet<string>(set.ProductIdsForCategoryChange);
            var removedProductIdsForCategoryChange = oldProductIdsForCategoryChange - newProductIdsForCategoryChange;
            if (removedProductIdsForCategoryChange.Count > 0)
            {
                throw new CannotChangeProductSetException(
                    string.Format("Can not remove product id(s) for tracking category change {0} from disount set for onlined promotion."
                                  , string.Join(",", removedProductIdsForCategoryChange.ToList().ToArray())), this, set);
            }
            // Swap support may go from false to true, but not from true to false.
            if (IsSupportFreeForSwap && !set.IsSupportFreeForSwap)
            {
                throw new CannotChangeProductSetException("Can not change \"free for swap support\" to false for onlined promotion."
                    , this, set);
            }
            // Assignments happen only after every check has passed, so a rejected change leaves
            // this set untouched.
            IsSupportFreeForSwap = set.IsSupportFreeForSwap;
            // Takes the other set's lists by reference, not by copy.
            ProductIds = set.ProductIds;
            CategoryIds = set.CategoryIds;
            ProductIdsForCategoryChange = set.ProductIdsForCategoryChange;
        }
    }
}
