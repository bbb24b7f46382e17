/*
 * Applies and advertises a buy-and-discount promotion. Once enough qualifying units are in the
 * cart, every cart item in the promotion's discount set gets a fixed per-unit price cut. Act reads
 * the matches already held in the incoming context, then builds a fresh context sharing its cart,
 * promotion and rule to find the discountable items. Suggest tests each cart item against the
 * rule's constraints one at a time to decide which items show the message. Target and Acts throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Selnotec.Common;
using Selnotec.Domain.Model.Promotions.RuleEngine.Constraints;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
     internal class BuyAndDiscountAction : IAction
    {
        private readonly BuyAndDiscountPromotion bd;
        public BuyAndDiscountAction(BuyAndDiscountPromotion bd)
        {
            this.bd = bd;
        }

        #region IAction 成员

        public ITarget Target
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public List<IAct> Acts
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// 选择Buyset里的商品自动加减价要求Buyset里面出去类别的商品总数要大于1
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="cart">购物车</param>
        public void Act(ICalculationContext context, Cart cart)
        {
            int buyAmount = 0;
            foreach (CartItem pro in context.Matches)
            {
                buyAmount += pro.Product.Amount;
            }
            // Only the first criteria group's quantity is used. Because this is integer division,
            // 2 units bought against a required 3 gives 0 and nothing is discounted, while 3 or
            // more proceeds.
            if (buyAmount / bd.BuyCriteria.Groups[0].Amount <= 0)
                return;
            //调整商品售价，自动购物车购买的商品须是单一商品
            ICalculationContext newContext = new CalculationContext();
            newContext.Cart = context.Cart;
            newContext.Promotion = context.Promotion;
            newContext.Rule = context.Rule;
            decimal totalDis = 0.0M;
            for (int i = 0; i < cart.Items.Count; i++)
            {
                CartItem cartItem = cart.Items[i];
                IConstraint cons = new ProductListByProductSetConstraint(bd.DiscountSet, true);
                cons.Evaluate(newContext);
                // An item qualifies when it appears in newContext.Matches after the discount-set
                // constraint has evaluated that context.
                if (newContext.Matches.Contains(cartItem))
                {
                    // The discount is applied per unit. With Discount 5 and 2 units, the sale
                    // price drops by 5, and 10 is added to the total and recorded on the item.
                    cartItem.Product.SalePrice -= bd.Discount;
                    totalDis += bd.Discount * cartItem.Product.Amount;
                    cartItem.Promotees.Add(new PromotionInfo(bd) { Discount = bd.Discount * cartItem.Product.Amount });
                }
            }
            // The summed cut is added to the cart's running buy discount rather than replacing it.
            cart.BuyDiscount += totalDis;
        }
        /// <summary>
        /// 给出建议语Suggestion到购物车的CartSuggestMessage,以及到对应的具体CartItem里面
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="cart">购物车</param>
        public void Suggest(ICalculationContext context, Cart cart)
        {
            if (string.IsNullOrEmpty(bd.PreferentialMessage))
            {
                return;
            }
            ICalculationContext newContext = new CalculationContext();
            newContext.Cart = context.Cart;
            newContext.Promotion = context.Promotion;
            newContext.Rule = context.Rule;
            Suggestion suggestion = new Suggestion();
            bool isEffect = false;
            CartItem overNumCartItem = null;
            List<CartItem> cartItemList = new List<CartItem>();
            for (int i = 0; i < cart.Items.Count; i++)
            {
                CartItem cartItem = cart.Items[i];
                // Each constraint sees a throwaway cart holding only this item, so PartialFit
                // judges items one by one. Tag B collects items, while tag A keeps only the last
                // matching item.
                foreach (IConstraint constarint in newContext.Rule.Constraints)
                {
                    ICalculationContext ctx = new CalculationContext();
                    ctx.Cart = new Cart() { Items = new List<CartItem>() { cartItem } };
                    ctx.Promotion = context.Promotion;
                    if (constarint.PartialFit(ctx))
                    {
                        if (constarint.Tag == "B")
                            cartItemList.Add(cartItem);
                        else if (constarint.Tag == "A")
                            overNumCartItem = cartItem;
                        isEffect = true;
                    }
                }
            }
            //超出购买商品数量的特殊商品加上去。商品金额总数加超出数超出后才有A集合里面的商品提示
            if(overNumCartItem != null)
                if (cartItemList.Count == 0)
                    cartItemList.Add(overNumCartItem);
            // The A item receives the suggestion only when no B item was found. The suggestion
            // itself is merged from every constraint against the original context and is dropped
            // if empty.
            if (isEffect)
            {
                foreach (IConstraint item in newContext.Rule.Constraints)
                {
                    suggestion.Union(item.GetSuggestion(context));
                }
                if (suggestion.IsEmptySuggest)
                {
                    return;
                }               
                suggestion.Type = bd.GetType().Name;
                suggestion.Promotions.Add(new PromotionInfo(bd));
                suggestion.SuggestMessage = bd.PreferentialMessage;
                cart.Suggestions.Add(suggestion);
                foreach (CartItem item in cartItemList)
                {
                    item.Suggestions.Add(suggestion);
                }
            }                      
        }
        #endregion
    }
}
