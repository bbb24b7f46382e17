/*
 * A rule-engine constraint that holds when cart items whose product id starts with one of the
 * given masks add up to at least the required amount. Evaluate walks the cart in order. It skips
 * items whose special offer type the promotion does not allow, and items that already list this
 * promotion among their promoters. It records each counted item in the context's Matches. The
 * shorter constructors default amount to 1 and matchAll to false. With matchAll set, the walk
 * covers the whole cart instead of stopping once the amount is reached.
 */
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    /// <summary>
    /// 商品遮罩求和约束
    /// </summary>
    public class ProductListByMaskConstraint:Constraint
    {
        /// <summary>
        /// 数量
        /// </summary>
        private readonly int amount; 
        //表示这个约束需要多少个match的。
        private readonly IEnumerable<string> masks; //每个计算数量的掩码

        /// <summary>
        /// 是否匹配全部
        /// </summary>
        private readonly bool matchAll; 

        /// <summary>
        /// 初始化类<see cref="ProductListByMaskConstraint"/>类的新实例 掩码列表
        /// </summary>
        /// <param name="masks">掩码IList</param>
        public ProductListByMaskConstraint(IEnumerable<string> masks)
            :this (masks, 1)
        {}

        /// <summary>
        /// 初始化类<see cref="ProductListByMaskConstraint"/>类的新实例 掩码列表参数及是否匹配所有
        /// </summary>
        /// <param name="masks">掩码IList</param>
        /// <param name="matchAll">是否匹配所有</param>
        public ProductListByMaskConstraint(IEnumerable<string> masks, bool matchAll)
            : this(masks, 1, matchAll)
        { }

        /// <summary>
        /// 初始化类<see cref="ProductListByMaskConstraint"/>类的新实例 掩码列表参数及数量
        /// </summary>
        /// <param name="masks">掩码列表</param>
        /// <param name="amount">数量</param>
        public ProductListByMaskConstraint(IEnumerable<string> masks,int amount)
            :this (masks,amount,false)
        {}

        /// <summary>
        /// 初始化类<see cref="ProductListByMaskConstraint"/>类的新实例 掩码列表参数,掩码数量参数及是否匹配全部
        /// </summary>
        /// <param name="masks">掩码列表</param>
        /// <param name="amount">数量</param>
        /// <param name="matchAll">是否匹配所有</param>
        public ProductListByMaskConstraint(IEnumerable<string> masks, int amount,bool matchAll)
        {
            this.matchAll = matchAll;
            this.masks = masks;
            this.amount = amount;
        }

        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool Evaluate(ICalculationContext context)
        {
            // Matches is the context's own collection, so items are added to it even when Evaluate
            // ends up returning false.
            ICollection<CartItem> matchedItems = context.Matches;
            int actualAmount = 0;//实际的数量
            bool isMatched = false;
            foreach (CartItem item in context.Cart.Items)
            {
                if(!context.Promotion.isAllowWithSpecialOfferFor(item.Product))
                {
                    continue;
                }
                foreach (string mask in masks)
                {
                    // Masks are prefixes; the break below makes an item count once even when
                    // several masks fit it.
                    if (!item.Product.Id.StartsWith(mask) || thisItemIsAlreadyBePromoterOfThisPromotion(item,context.Promotion.Id)) continue;

                    matchedItems.Add(item);
                    // Adds product units, not one per line: amounts of 2 and 2 reach a required 3
                    // on the second item.
                    actualAmount += item.Product.Amount;
                    break;
                }
                // Updated only for items that pass the offer-type check, so an empty cart, or one
                // where every item is skipped, returns false even when amount is 0.
                isMatched = actualAmount >= this.amount;
                if (isMatched && !this.matchAll)
                {
                    return true;
                }
            }
            
            return isMatched;
        }

        /// <summary>
        /// True when any promoter on the item carries this promotion's id, so an item already
        /// promoting this promotion is not counted again.
        /// </summary>
        private static bool thisItemIsAlreadyBePromoterOfThisPromotion(CartItem item, string id)
        {
            foreach (var promoter in item.Promoters)
            {
                if(promoter.Id.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
