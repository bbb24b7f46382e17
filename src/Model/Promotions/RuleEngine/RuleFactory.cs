/*
 * Turns promotion objects into rule engine rules. CreateRuleByPromotion checks a per-factory
 * dictionary keyed by promotion Id; on a miss it builds the rule and stores it.
 * CreateRulesByPromotions calls the builder directly and caches nothing. The builder picks a
 * branch by runtime type, sets a default priority, and attaches constraints, relation constraints
 * and a replacement first action. It then applies the promotion's medium ids and its own priority
 * if positive, and on present-bearing promotions it rewrites each present's Id and Promotee.
 */
using System.Collections.Generic;
using Selnotec.Domain.Model.Promotions.RuleEngine.Constraints;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// 规则工厂实现类。
    /// </summary>
    /// <remarks>
    /// 使用一个<see cref="Dictionary&lt;K,V&gt;"/>来作为规则的缓存。
    /// </remarks>
    public class RuleFactory : IRuleFactory
    {
        /// <summary>
        /// A cached rule is returned for any promotion sharing that Id, even when it is a different
        /// object. promotion.Id is read before building, so the builder's null branch is not
        /// reached from here.
        /// </summary>
        public IRule CreateRuleByPromotion(IPromotion promotion)
        {
            IRule cachedRule = getCached(promotion.Id);
            if (cachedRule != null)
            {
                return cachedRule;
            }
            else
            {
                Rule newRule = createRuleByPromotion(promotion);
                indecingRules(newRule);
                return newRule;
            }
        }

        /// <summary>
        /// Lazy: each enumeration builds fresh Rule objects, neither reads nor fills the cache, and
        /// stamps the present Ids again. A null element yields a rule whose actions are cleared.
        /// </summary>
        public IEnumerable<IRule> CreateRulesByPromotions(IEnumerable<IPromotion> promotions)
        {
            foreach (IPromotion promotion in promotions)
            {
                yield return createRuleByPromotion(promotion);
            }
        }

        /// <summary>
        /// Lives as long as this factory and is never pruned.
        /// </summary>
        private readonly Dictionary<string, IRule> rulesKeyByPromontionId = new Dictionary<string, IRule>();

        private IRule getCached(string id)
        {
            if(rulesKeyByPromontionId.ContainsKey(id))
            {
                return rulesKeyByPromontionId[id];
            }

            return null;
        }

        /// <summary>
        /// Keys by the Id of the rule's Promotion, overwriting any entry already under that Id.
        /// </summary>
        private void indecingRules(IRule rule)
        {
            rulesKeyByPromontionId[rule.Promotion.Id] = rule;
        }

        /// <summary>
        /// The is-checks run in order and the first match wins, so a type passing several checks
        /// takes the earlier branch. Assigning Actions[0] replaces the first entry of the list the
        /// new Rule already holds; List indexing throws if that list is empty. Any other non-null
        /// type throws NotSupportedException naming its runtime type.
        /// </summary>
        private static Rule createRuleByPromotion(IPromotion promotion)
        {
            Rule rule = new Rule(promotion);
            if (promotion == null)
            {
                rule.Actions.Clear();    // return empty rule.
            }
            else if (promotion is CustomSuitPromotion)
            {
                // Default priorities: 100 here, 200 for more-buy-more-discount, 301 for custom
                // suit and present, 300 for buy-and-present and buy-and-discount, 400 for
                // reach-and-present, 450 for reach-and-discount and 500 for freight-free.
                rule.Priority = 100;
                CustomSuitPromotion csp = (CustomSuitPromotion)promotion;
                rule.Constraint(new CustomSuitIsValidConstraint(csp));
                rule.Actions.Clear();    // return empty rule.
            }
            else if (promotion is MoreBuyMoreDiscountPromotion)
            {
                rule.Priority = 200;
                MoreBuyMoreDiscountPromotion mbmdp = (MoreBuyMoreDiscountPromotion)promotion;
                IConstraint constraint = new ProductListByProductSetConstraint(mbmdp.BuySet, true);
                rule.Constraint(constraint);
                // A second, separate instance with the same arguments goes into
                // RelationConstraints instead of reusing the one passed to Constraint.
                rule.RelationConstraints.Add(new ProductListByProductSetConstraint(mbmdp.BuySet, true));
                rule.Actions[0] = new MoreBuyMoreDiscountAction(mbmdp);
            }
            else if (promotion is BuyCustomSuitAndPresentPromotion)
            {
                rule.Priority = 301;
                var bcsap = (BuyCustomSuitAndPresentPromotion)promotion;
                foreach (BuyCriteriaGroup criteriaGroup in bcsap.BuyCriteria.Groups)
                {
                    rule.RelationConstraints.Add(new ProductListByProductSetConstraint(criteriaGroup.CriteriaSet));
                }
                // With no buy groups the buy side is AlwaysTrueConstraint, so only the suit list
                // constraint limits the rule. The buy-and-present branch adds
                // BuyCriteriaConstraint even for zero groups.
                if(bcsap.BuyCriteria.Groups.Count == 0)
                {
                    rule.Constraints.Add(new AlwaysTrueConstraint());
                }
                else
                {
                    rule.Constraints.Add(new BuyCriteriaConstraint(bcsap.BuyCriteria));
                }
                rule.Constraints.Add(new BuyInSuitIdListConstraint(bcsap.CustomSuitSet.SelfSuitIds, bcsap.CustomSuitSet.Amount));
                rule.Actions[0] = new BuyCustomSuitAndPresentAction(bcsap);
                int presentIndex = 0;
                // Stamps each present's Id as the promotion Id, a backtick and an index from 0, so
                // Id P7 with three presents gives P7`0, P7`1 and P7`2. It also points each
                // present's Promotee at this promotion, mutating the promotion's own presents on
                // every build.
                bcsap.Presents.ForEach(present =>
                                           {
                                               present.Id = string.Format("{0}`{1}", bcsap.Id, presentIndex++);
                                               present.Promotee = new PromotionInfo(bcsap);
                                           });
            }
            else if (promotion is BuyAndPresentPromotion)
            {
                rule.Priority = 300;
                var bap = (BuyAndPresentPromotion)promotion;
                foreach (BuyCriteriaGroup criteriaGroup in bap.BuyCriteria.Groups)
                {
                    rule.RelationConstraints.Add(new ProductListByProductSetConstraint(criteriaGroup.CriteriaSet));
                }
                rule.Constraints.Add(new BuyCriteriaConstraint(bap.BuyCriteria));
                rule.Actions[0] = new BuyAndPresentAction(bap);
                int presentIndex = 0;
                bap.Presents.ForEach(present =>
                                         {
                                             present.Id = string.Format("{0}`{1}", bap.Id, presentIndex++);
                                             present.Promotee = new PromotionInfo(bap);
                                         });
            }
            else if (promotion is ReachAndPresentPromotion)
            {
                rule.Priority = 400;
                var rap = (ReachAndPresentPromotion)promotion;
                IConstraint reachConstraint;
                // An empty BuySet makes the reach test an order total check against rap.Reach;
                // otherwise Reach is passed together with BuySet to
                // ProductListByProductSetAndAmountConstraint.
                if (rap.BuySet.IsEmpty)
                {
                    reachConstraint = new OrderTotalAmountConstraint(rap.Reach);
                    rule.RelationConstraints.Add(new OrderTotalAmountConstraint(0.001m));// 订单无商品，只有换购商品时，此条件成立；
                }
                else
                {
                    reachConstraint = new ProductListByProductSetAndAmountConstraint(rap.Reach, rap.BuySet);
                    rule.RelationConstraints.Add(new ProductListByProductSetConstraint(rap.BuySet, false));// 订单无商品，只有满减商品时，此条件成立；
                }
                rule.Constraints.Add(reachConstraint);
                rule.Actions[0] = new ReachAndPresentAction(rap);
                int presentIndex = 0;
                rap.Presents.ForEach(present =>
                                         {
                                             present.Id = string.Format("{0}`{1}", rap.Id, presentIndex++);
                                             present.Promotee = new PromotionInfo(rap);
                                         });
            }
            else if (promotion is BuyAndDiscountPromotion)
            {
                rule.Priority = 300;
                var bad = (BuyAndDiscountPromotion)promotion;
                foreach (BuyCriteriaGroup criteriaGroup in bad.BuyCriteria.Groups)
                {
                    rule.RelationConstraints.Add(new ProductListByProductSetConstraint(criteriaGroup.CriteriaSet));
                }
                rule.Constraint(new BuyCriteriaConstraint(bad.BuyCriteria) { Tag = "A" });
                rule.Constraints.Add(new ProductListByProductSetConstraint(bad.DiscountSet) { Tag = "B" });   // 通过tag来标识次约束是用来满足购买条件以决定执行actions还是全满足规则。
                rule.Actions[0] = new BuyAndDiscountAction(bad);
            }
            else if (promotion is ReachAndDiscountPromotion)
            {
                rule.Priority = 450;
                var rad = (ReachAndDiscountPromotion)promotion;
                IConstraint reachConstraint;
                if (rad.BuySet.IsEmpty)
                {
                    // Both reach constraints here use the fixed threshold 0.001m rather than a
                    // value read from the promotion.
                    reachConstraint = new OrderTotalAmountConstraint(0.001m);
                    rule.RelationConstraints.Add(new OrderTotalAmountConstraint(0.001m));// 订单无商品，只有换购商品时，此条件成立；
                }
                else
                {
                    reachConstraint = new ProductListByProductSetAndAmountConstraint(0.001m, rad.BuySet);
                    rule.RelationConstraints.Add(new ProductListByProductSetConstraint(rad.BuySet, false));	// 订单无商品，只有满减商品时，此条件成立；
                }
                rule.Constraints.Add(reachConstraint);
                rule.Actions[0] = new OrderTotalAmountMinusAction(rad);
            }
            else if (promotion is ReachAndFreightFreePromotion)
            {
                rule.Priority = 500;
                var rafp = (ReachAndFreightFreePromotion)promotion;
                IConstraint reachConstraint = new OrderTotalAmountConstraint(rafp.Reach);
                rule.Constraints.Add(reachConstraint);
                rule.Actions[0] = new FreightFreeAction();
            }
            else
            {
                throw new System.NotSupportedException(string.Format("Your promotion type \"{0}\" is not supported right now.", promotion.GetType()));
            }

            if (promotion != null)
            {
                // Runs for every non-null promotion after its branch; a null or empty ForMediumIds
                // list adds nothing.
                if (promotion.ForMediumIds != null && promotion.ForMediumIds.Count > 0)//订单渠道
                {
                    rule.Constraint(new MediumIdConstraint(promotion.ForMediumIds));
                }
                // Zero or negative keeps the branch default: a freight-free promotion with
                // Priority 0 stays at 500, while Priority 120 replaces it.
                if (promotion.Priority > 0)//优先级
                {
                    rule.Priority = promotion.Priority;
                }
            }
            return rule;
        }
    }
}
