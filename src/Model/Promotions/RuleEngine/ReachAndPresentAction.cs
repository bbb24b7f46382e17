/*
 * Applies a reach-and-present promotion. Act marks the cart items whose product matches the
 * context's matches and adds the promotion's presents to the cart. Suggest merges every rule
 * constraint's suggestion and, if anything remains, attaches the message and a present list.
 * Target and Acts throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Selnotec.Util.Extensions;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    internal class ReachAndPresentAction : IAction
    {
        private readonly ReachAndPresentPromotion rp;
        public ReachAndPresentAction(ReachAndPresentPromotion rp)
        {
            this.rp = rp;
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

        public void Act(ICalculationContext context, Cart cart)
        {
            //标记购物车满足赠品促销的商品. 因为不同的促销活动赠送同一种赠品并退货的话，直接让购物车的优惠价格减去赠品
            //市场价是不科学的，因此采用这种方式来处理退货时候的导购。
            for (int i = 0; i < cart.Items.Count; i++)
            {
                // Matching is by product id, so every cart line of a matched product is marked. A
                // product that appears several times in the matches is marked that many times.
                foreach (CartItem item in context.Matches)
                {
                    if (cart.Items[i].Product.Id == item.Product.Id)
                    {
                        cart.Items[i].Promoters.Add(new PromotionInfo(rp));
                    }
                }
            }
            // Presents are added once per call, however many items matched.
            cart.AddPresents(rp.Presents);

        }
#endregion
        /// <summary>
        /// 给出商品建议
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="cart">购物车</param>
        public void Suggest(ICalculationContext context, Cart cart)
        {
            if (string.IsNullOrEmpty(rp.PreferentialMessage))
                return;
            ICalculationContext newContext = new CalculationContext();
            newContext.Cart = context.Cart;
            newContext.Promotion = context.Promotion;
            newContext.Rule = context.Rule;
            Suggestion suggestion = new Suggestion();
            foreach (IConstraint item in newContext.Rule.Constraints)
            {
                suggestion.Union(item.GetSuggestion(context));
            }
            // An empty merged suggestion means no constraint produced anything to say, so the cart
            // is left untouched.
            if (suggestion.IsEmptySuggest)
            {
                return;
            }
            //气氛烘托
            suggestion.Type = rp.GetType().Name;
            suggestion.SuggestMessage = rp.PreferentialMessage;
            suggestion.Promotions.Add(new PromotionInfo(rp));
            // The presents are passed through CloneBySerialization before being attached to the
            // suggestion's preferential.
            suggestion.Preferentials.Add(new Preferential() { Presents = rp.Presents.CloneBySerialization() });
            cart.AddSuggest(suggestion);
        }
    }
}
