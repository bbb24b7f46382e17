/*
 * Applies a buy-N-get-presents promotion. It checks that the promotion has exactly one
 * buy-criteria group with a positive amount, tags the matching cart lines with the promotion, then
 * adds the promotion's presents to the cart once per full batch of matched units. Matched lines
 * come from context.Matches, so the rule engine must fill them before Act runs. Target and Acts
 * throw, and Suggest offers nothing.
 */
using Common.Logging;
using System;
using System.Collections.Generic;
using Selnotec.Domain.Model;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// 买N件商品送M件商品
    /// </summary>
    internal class BuyAndPresentAction : IAction
    {
        
        #region 公共属性
        protected static readonly ILog logger = LogManager.GetLogger(typeof(BuyAndPresentAction));

        /// <summary>
        /// Supplies the buy criteria, the presents and the flag for repeated presents; Act only
        /// reads it.
        /// </summary>
        private readonly BuyAndPresentPromotion buyAndPresentPromotion;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="buyAndPresentPromotion"></param>
        public BuyAndPresentAction(BuyAndPresentPromotion buyAndPresentPromotion)
        {
            this.buyAndPresentPromotion = buyAndPresentPromotion;
        }
        #endregion

        #region IAction 成员

        /// <summary>
        /// This action works from its promotion alone, so reading or setting Target, or reading
        /// Acts, throws NotSupportedException; callers may only use Act and Suggest.
        /// </summary>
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

            int groupCount = buyAndPresentPromotion.BuyCriteria.Groups.Count;

            // Only Groups[0].Amount defines the batch size, so any other group count logs an error
            // and returns before any line is tagged or any present is added.
            if (groupCount != 1)
            {
                logger.Error(string.Format("Promotion(id:{0},name:{1}) defination is invalid: {2}!",
                    buyAndPresentPromotion.Id,
                    buyAndPresentPromotion.Name,
                    "条件商品不能为空"));
                return;
            }

            int buyCriteriaProductAmount = buyAndPresentPromotion.BuyCriteria.Groups[0].Amount;
            // An amount of zero would make the batch division below throw DivideByZeroException,
            // so it is rejected here.
            if (buyCriteriaProductAmount < 1)
            {
                logger.Error(string.Format("Promotion(id:{0},name:{1}) defination is invalid: {2}!",
                    buyAndPresentPromotion.Id,
                    buyAndPresentPromotion.Name,
                    "条件商品数量不能为零"));
                return;
            }

            //添加促销信息
            addPromotersForMatches(cart, context);

            // Counts units, not lines: a matched line with Product.Amount 4 adds 4.
            int matchAmount = 0;
            foreach (CartItem match in context.Matches)
            {
                matchAmount += match.Product.Amount ;
            }
            
            // Integer division keeps only full batches, e.g. Amount 3 with 7 matched units gives 2
            // batches. With 2 units it gives 0, yet the lines were already tagged above.
            int presentBatchCount = matchAmount / buyCriteriaProductAmount;

            //如果不支持multiple则最多送一份赠品
            if (!buyAndPresentPromotion.IsSupportMoreBuyMorePresent)
            {
                presentBatchCount = presentBatchCount>1?1:presentBatchCount;
            }
            for (int i = 0; i < presentBatchCount; i++)
            {
                cart.AddPresents(buyAndPresentPromotion.Presents);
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
        private void addPromotersForMatches(Cart cart,ICalculationContext context)
        {
            // A cart line gets one PromotionInfo for each match entry that shares its product Id,
            // so two match entries with the same Id add two entries to that line.
            for (int i = 0; i <  cart.Items.Count; i++)
            {
                CartItem cartItem = cart.Items[i];
                foreach (CartItem matchCartItem in context.Matches)
                {
                    if (cartItem.Product.Id == matchCartItem.Product.Id)
                    {

                        cartItem.Promoters.Add(new PromotionInfo(buyAndPresentPromotion));
                    }
                }
            }
        }
    }
}
