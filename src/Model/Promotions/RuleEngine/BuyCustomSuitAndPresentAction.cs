/*
 * Applies a buy-custom-suit-and-get-presents promotion. Act first works out how many full suit
 * sets the context's matched custom suits make. If there is no buy-criteria group, that count is
 * the number of present batches; if there is exactly one, the smaller of it and the full product
 * batches is used, and more groups are rejected. Matched cart lines and every matched custom suit
 * are then tagged with the promotion, and the presents are added once per batch, capped at one
 * when repeated presents are off. Target and Acts throw, and Suggest does nothing.
 */
using Common.Logging;
using System;
using System.Collections.Generic;
using Selnotec.Domain.Model;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// 买套装送礼品
    /// </summary>
    internal class BuyCustomSuitAndPresentAction : IAction
    {

        #region 公共属性
        protected static readonly ILog logger = LogManager.GetLogger(typeof(BuyCustomSuitAndPresentAction));

        /// <summary>
        /// Source of the suit set, the buy criteria, the presents and the repeat flag; Act only
        /// reads it.
        /// </summary>
        private readonly BuyCustomSuitAndPresentPromotion buyCustomSuitAndPresentPromotion;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="buyCustomSuitAndPresentPromotion"></param>
        public BuyCustomSuitAndPresentAction(BuyCustomSuitAndPresentPromotion buyCustomSuitAndPresentPromotion)
        {
            this.buyCustomSuitAndPresentPromotion = buyCustomSuitAndPresentPromotion;
        }
        #endregion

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
        /// 执行动作
        /// </summary>
        /// <param name="context"></param>
        /// <param name="cart"></param>
        public void Act(ICalculationContext context, Cart cart)
        {
            // Read up front but checked only after the suit amount, so a bad suit amount is
            // reported first.
            int groupCount = buyCustomSuitAndPresentPromotion.BuyCriteria.Groups.Count;
            
            int presentBatchCount = 0;
            int suitAmount = buyCustomSuitAndPresentPromotion.CustomSuitSet.Amount;
            // Guards the division below, which would throw DivideByZeroException on zero.
            if (suitAmount <= 0)
            {
                logger.Error(string.Format("Promotion(id:{0},name:{1}) defination is invalid: {2}!",
                    buyCustomSuitAndPresentPromotion.Id,
                    buyCustomSuitAndPresentPromotion.Name,
                    "套装数量不能<=0"));
                return;
            }
            // Counts custom-suit entries, not units: with CustomSuitSet.Amount 2 and 5 matched
            // suits this gives 2 full sets.
            int matchSuitAmount =context.CustomSuitMatches.Count / suitAmount ;

            // More than one group is logged and rejected before any promoter is added.
            if (groupCount > 1)
            {
                logger.Error(string.Format("Promotion(id:{0},name:{1}) defination is invalid: !Other({2}) than 1 BuyCriteriaGroup is configured",
                    buyCustomSuitAndPresentPromotion.Id,
                    buyCustomSuitAndPresentPromotion.Name,groupCount));
                
                return ;
            }
            else if (groupCount == 0)
            {
               // With no buy criteria, the suit sets alone decide the batches.
               presentBatchCount = matchSuitAmount;
            }
            else 
            {
                int matchProductAmount = 0;
                int buyCriteriaProductAmount = buyCustomSuitAndPresentPromotion.BuyCriteria.Groups[0].Amount;
                if (buyCriteriaProductAmount < 1)
                {
                    logger.Error(string.Format("Promotion(id:{0},name:{1}) defination is invalid: {2}!",
                        buyCustomSuitAndPresentPromotion.Id,
                        buyCustomSuitAndPresentPromotion.Name,
                        "条件商品数量不能为零"));
                    return;
                }
                foreach (CartItem match in context.Matches)
                {
                    matchProductAmount += match.Product.Amount;
                }
                // Example: criteria Amount 2 with 5 matched units gives 2 product batches, and 3
                // suit sets give min(2, 3) = 2. Whichever of products and suits runs out first
                // limits the presents.
                presentBatchCount = matchProductAmount / buyCriteriaProductAmount;
                presentBatchCount = Math.Min(presentBatchCount, matchSuitAmount);
            }

            //添加促销信息
            addPromotersForMatches(cart, context);
            

            //如果不支持multiple则最多送一份赠品
            if (!buyCustomSuitAndPresentPromotion.IsSupportMoreBuyMorePresent)
            {
                // Any positive count becomes 1, and zero stays zero.
                presentBatchCount = presentBatchCount > 1 ? 1 : presentBatchCount;
            }
            for (int i = 0; i < presentBatchCount; i++)
            {
                cart.AddPresents(buyCustomSuitAndPresentPromotion.Presents);
            }
        }

        /// <summary>
        /// 推荐优惠
        /// </summary>
        /// <param name="context"></param>
        /// <param name="cart"></param>
        public void Suggest(ICalculationContext context, Cart cart)
        {
            //do nothing
        }
        #endregion


        /// <summary>
        /// 购买商品行添加促销数据
        /// </summary>
        /// <param name="cart"></param>
        /// <param name="context"></param>
        private void addPromotersForMatches(Cart cart, ICalculationContext context)
        {
            for (int i = 0; i < cart.Items.Count; i++)
            {
                CartItem cartItem = cart.Items[i];
                foreach (CartItem matchCartItem in context.Matches)
                {
                    if (cartItem.Product.Id == matchCartItem.Product.Id)
                    {
                        cartItem.Promoters.Add(new PromotionInfo(buyCustomSuitAndPresentPromotion));
                    }
                }
            }
            // Each matched custom suit is tagged once, even when no batch was earned.
            foreach (CustomSuit matchCustomSuit in context.CustomSuitMatches)
            {
                matchCustomSuit.Promoters.Add(new PromotionInfo(buyCustomSuitAndPresentPromotion));
            }
        }
    }
}
