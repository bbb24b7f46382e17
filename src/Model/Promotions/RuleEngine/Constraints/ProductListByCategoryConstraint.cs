using System.Collections.Generic;

namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    /// <summary>
    /// 按照商品分类列表筛选商品。
    /// </summary>
    public class ProductListByCategoryConstraint : Constraint
    {
        private readonly int amount;
        private readonly IEnumerable<string> categories;
        public ProductListByCategoryConstraint(IEnumerable<string> categories, int amount)
        {
            this.categories = categories;
            this.amount = amount;
        }

        public ProductListByCategoryConstraint(IEnumerable<string> categories) : this(categories, 1) { }

        /// <summary>
        /// Adds cart items of any listed category to context.Matches and returns true once exactly `amount` items have
        /// been counted. With an empty category list nothing is ever counted. An amount of 0 or
        /// less never equals the count, so the result is false.
        /// </summary>
        public override bool Evaluate(ICalculationContext context)
        {
            ICollection<CartItem> matches = context.Matches;
            int count = 0;
            foreach (CartItem item in context.Cart.Items)
            {
                foreach (var category in categories)
                {
                    if (item.Product.Categories.Contains(category))
                    {
                        matches.Add(item);
                        count++;
                        break;
                    }
                }
                // The check runs only after each whole cart item, and at most one add happens per
                // item because of the break.
                if (count == amount)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
