/*
 * Decides whether the cart holds enough units of products from one product set for the current
 * promotion, and reports how many are still missing when it does not. Evaluate and GetSuggestion
 * walk the cart items with the same three filters: they skip items this promotion already
 * promoted, items whose special offer the promotion disallows, and items outside the set. Evaluate
 * collects the items that pass into the context's Matches, and GetSuggestion collects them into
 * PartialMatches. The quantity needed is amount, counted in each product's Amount, and matchAll
 * decides whether Evaluate stops at the item that reaches it or keeps gathering every eligible
 * item.
 */
using Common.Logging;
using System.Collections.Generic;
using System.Linq;


namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    /// <summary>
    /// 按指定产品集合(某些产品)评估规则是否满足约束条件.
    /// 以下评估满足可以应用于此规则的商品
    /// </summary>
    public class ProductListByProductSetConstraint : Constraint
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ProductListByProductSetConstraint));
        /// <summary>
        /// Minimum total unit count; the shorter constructors default it to 1.
        /// </summary>
        private readonly int amount;
        /// <summary>
        /// False unless given; when true, matching continues past the threshold so every eligible
        /// item lands in Matches.
        /// </summary>
        private readonly bool matchAll;
        private readonly ProductSet set;

        #region Class Constructor

        public ProductListByProductSetConstraint(ProductSet set) : this(set, 1)
        {
        }

        public ProductListByProductSetConstraint(ProductSet set, bool matchAll) : this(set, 1, matchAll)
        {
        }

        public ProductListByProductSetConstraint(ProductSet set, int amount) : this(set, amount, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductListByProductSetConstraint"/> class.
        /// </summary>
        /// <param name="set">The set.</param>
        /// <param name="amount">The number of item(amount property of CartItem) what about to match be greater than or
        /// equal.</param>
        /// <param name="matchAll">if set to <c>true</c> match all. 1. means once matched an amount in amount property of
        /// CartItem,will break this calculation.</param>
        public ProductListByProductSetConstraint(ProductSet set, int amount, bool matchAll)
        {
            this.matchAll = matchAll;
            this.set = set;
            this.amount = amount;
        }

        #endregion

        #region IConstraint Members

        /// <summary>
        /// 满足条件,评估可以应用于本规则的商品(CartItem),并放入
        /// CalculationContext.Matches(ICollection&lt;CartItem).
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public override bool Evaluate(ICalculationContext context)
        {
            logger.Trace(m => m("Evaluate ProductListByProductSetConstraints(amount:{0},matchAll:{1},set:{2})...", amount,
                matchAll, set));
            // Adds to the context's existing collection, so items placed there by earlier
            // constraints on the same context stay.
            ICollection<CartItem> matches = context.Matches;
            var matchedAmount = 0;
            var hasMatchedAll = false;
            foreach (CartItem item in context.Cart.Items)
            {
                logger.Trace(
                    m =>
                    m("ProductListByProductSetConstraints matching CartItem(id:{0},catIds:[{1}])...", item.Product.Id,
                        string.Join(",", item.Product.Categories.ToArray())));
                // The checks run in this order, and any failure skips the item without counting
                // its units.
                if (thisItemIsAlreadyBePromoterOfThisPromotion(item,context.Promotion.Id))
                {
                    logger.Trace("ProductListByProductSetConstraints No-match! Already promoted!");
                    continue;
                }
                if (!context.Promotion.isAllowWithSpecialOfferFor(item.Product))
                {
                    logger.Trace(m => m("ProductListByProductSetConstraints No-match! SpecialOffer({0}) not allowed{1}!",
                        item.Product.SpecialOfferType,context.Promotion.AllowedSpecialOfferType));
                    continue;
                }
                if (!set.Contains(item.Product))
                {
                    logger.Trace("ProductListByProductSetConstraints No-match! Product doesn't contain in set!");
                    continue;
                }
                logger.Trace("ProductListByProductSetConstraints Match! Add to context!");
                matches.Add(item);
                // Counts units, not items: a single item with Amount 3 meets an amount of 2 on its
                // own.
                matchedAmount += item.Product.Amount;
                // Example with amount 3, matchAll false and eligible items of Amount 1 and 2:
                // after the first item 1 < 3; after the second 3 >= 3, so true is returned and
                // later items are neither examined nor added.
                hasMatchedAll = matchedAmount >= amount;
                if (hasMatchedAll && !matchAll)
                {
                    logger.Trace("Evaluated ProductListByProductSetConstraints to True.");
                    return true;
                }
            }
            logger.Trace(m => m("Evaluated ProductListByProductSetConstraints to {0}.", hasMatchedAll));
            // Reached when matchAll is true or the threshold was never met. With matchAll true and
            // enough units, the result is true after every eligible item was added; a cart with no
            // eligible item gives false.
            return hasMatchedAll;
        }

        /// <summary>
        /// 这个购物项是否已经被此促销优惠应用.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="id">The promotion id.</param>
        /// <returns></returns>
        static bool thisItemIsAlreadyBePromoterOfThisPromotion(CartItem item, string id)
        {
            var alreadyPromoted = false;
            // Stops at the first promoter whose Id equals the promotion id; an item with no
            // promoters counts as not yet promoted.
            foreach (var pm in item.Promoters)
            {
                if (pm.Id.Equals(id))
                {
                    alreadyPromoted = true;
                    break;
                }
            }
            return alreadyPromoted;
        }

        /// <summary>
        /// 当不满足条件时,提供建模信息(告诉用户要满足优惠要求还得购买什么).
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public override Suggestion GetSuggestion(ICalculationContext context)
        {
            logger.Trace(m => m("GetSuggestion ProductListByProductSetConstraints(amount:{0},matchAll:{1},set:{2})...", amount,
                matchAll, set));
            // Writes to PartialMatches instead of Matches, so gathering a suggestion leaves
            // Evaluate's results untouched.
            ICollection<CartItem> matches = context.PartialMatches;
            var matchedAmount = 0;
            var disAmount = 0;
            var hasMatchedAll = false;
            foreach (CartItem item in context.Cart.Items)
            {
                logger.Trace(
                    m =>
                    m("ProductListByProductSetConstraints matching CartItem(id:{0},catIds:[{1}])...", item.Product.Id,
                        string.Join(",", item.Product.Categories.ToArray())));
                if (thisItemIsAlreadyBePromoterOfThisPromotion(item,context.Promotion.Id))
                {
                    logger.Trace("ProductListByProductSetConstraints No-match! Already promoted!");
                    continue;
                }
                if (!context.Promotion.isAllowWithSpecialOfferFor(item.Product))
                {
                    logger.Trace(m => m("ProductListByProductSetConstraints No-match! SpecialOffer({0}) not allowed{1}!",
                        item.Product.SpecialOfferType, context.Promotion.AllowedSpecialOfferType ));
                    continue;
                }
                if (!set.Contains(item.Product))
                {
                    logger.Trace("ProductListByProductSetConstraints No-match! Product doesn't contain in set!");
                    continue;
                }
                logger.Trace("ProductListByProductSetConstraints Match! Add to context!");
                matches.Add(item);
                matchedAmount += item.Product.Amount;
                if (matchedAmount >= amount && !matchAll)
                {
                    logger.Trace("Evaluated ProductListByProductSetConstraints to True.");
                    disAmount = 0;
                }
            }
            // Unlike in Evaluate, the loop never stops early, so matchedAmount counts every
            // eligible unit. Example: amount 5 with eligible items of Amount 1 and 2 gives 5 - 3 =
            // 2, a Suggestion with one Discrepancy asking for 2 more from set and tagged with this
            // constraint's Tag. Five or more units give 0 or less and an empty Suggestion.
            disAmount = amount - matchedAmount;
            logger.Trace(m => m("Not Evaluated and Suggest ProductListByProductSetConstraints to {0}.", disAmount));
            return disAmount <= 0
                       ? new Suggestion()
                       : new Suggestion
                             {
                                 Discrepancies =
                                     {
                                         new Discrepancy
                                             {Amount = disAmount, BuySet = set, Tag = Tag}
                                     }
                             };
        }

        #endregion
    }
}
