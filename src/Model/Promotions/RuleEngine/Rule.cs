/*
 * A promotion rule: a list of constraints the calculation context must satisfy, plus actions that
 * then act on the context and cart. The constructor creates one Action. Target and Act configure
 * that first action, and Constraint appends to the constraint list. Apply clears the context's
 * match lists, checks every constraint through Fit, and then runs each action. Suggest lets each
 * action record suggestions instead. PartialFit evaluates a separate list of relation constraints
 * on a copy of the context.
 */
using System;
using System.Collections.Generic;
using Common.Logging;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// 规则
    /// </summary>
    public class Rule : IRule
    {
        private readonly List<IAction> actions;
        private readonly List<IConstraint> constraints;
        /// <summary>
        /// Read only by PartialFit; Fit and Apply ignore these.
        /// </summary>
        private readonly List<IConstraint> relationConstraints;
        /// <summary>
        /// isRepeatable defaults to false until the property is set.
        /// </summary>
        private bool isRepeatable;
        /// <summary>
        /// Stored and exposed only; nothing in this class orders rules by it.
        /// </summary>
        private int priority;
        private readonly IPromotion promotion;

        /// <summary>
        ///根据优惠类型创建相应的规则
        /// </summary>
        /// <param name="promotion"></param>
        public Rule(IPromotion promotion)
        {
            this.promotion = promotion;
            constraints = new List<IConstraint>();
            relationConstraints = new List<IConstraint>();//专为关联限制而设定
            actions = new List<IAction>();
            // The default action sits at index 0, where Target and Act write. Actions added later
            // through the Actions list are run by Apply but are not configured by those two
            // methods.
            actions.Add(new Action());
        }

        /// <summary>
        /// 获取规则的关联限制
        /// </summary>
        public List<IConstraint> RelationConstraints
        {
            get { return relationConstraints; }
        }

        /// <summary>
        /// 规则的限制
        /// </summary>
        public List<IConstraint> Constraints
        {
            get { return constraints; }
        }

        /// <summary>
        /// 规则的行为
        /// </summary>
        public List<IAction> Actions
        {
            get { return actions; }
        }

        /// <summary>
        ///  优惠规则是否能重复使用
        /// </summary>
        public bool IsRepeatable
        {
            get { return isRepeatable; }
            set { isRepeatable = value; }
        }

        /// <summary>
        /// 优先级
        /// </summary>
        public int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        /// <summary>
        /// 规则的目标对象
        /// </summary> 
        public void Target(ITarget target)
        {
            actions[0].Target = target;
        }

        /// <summary>
        /// 规则的行为
        /// </summary>
        /// <param name="act"></param>
        public void Act(IAct act)
        {
            actions[0].Acts.Add(act);
        }

        /// <summary>
        /// 规则的限制条件
        /// </summary>
        /// <param name="constraint"></param>
        public IConstraint Constraint(IConstraint constraint)
        {
            constraints.Add(constraint);
            // Returns the constraint it was given, so the caller keeps a reference to what it
            // registered.
            return constraint;
        }

        /// <summary>
        /// 应用优惠规则
        /// </summary>
        /// <param name="context"></param>
        /// <param name="cart"> </param>
        public void Apply(ICalculationContext context, Cart cart)
        {
            // Constraints add matches while they are evaluated; for example,
            // BuyInSuitIdListConstraint fills CustomSuitMatches. Clearing first keeps matches left
            // by an earlier rule out of this one.
            context.Matches.Clear();
            context.CustomSuitMatches.Clear();
            // Fit runs here with throwing on, so a failing constraint raises
            // NotFitConstraintsException out of Apply instead of returning false. When this call
            // returns, it returns true.
            if (Fit(context))
            {
                //如果规则不允许重复使用，而且之前该规则已被执行（是否执行过有否专门标记，否则交给具体实现来判断），则报异常
                if (!isRepeatable && isApplied(context))
                {
                    throw new CannotApplyNoneRepeatableMoreThanOnceException(context);
                }
                //执行具体行为
                foreach (IAction act in actions)
                {
                    // Actions run in list order against the same context and cart.
                    act.Act(context, cart);
                }
            }
        }

        /// <summary>
        /// 获取建议
        /// </summary>
        /// <param name="context"></param>
        /// <param name="cart"> </param>
        public void Suggest(ICalculationContext context, Cart cart)
        {
            // Only PartialMatches is cleared here. Matches and CustomSuitMatches keep whatever the
            // last Apply left in them.
            context.PartialMatches.Clear();
            foreach (IAction act in actions)
            {
                act.Suggest(context, cart);
            }
        }

        /// <summary>
        /// 检查上下文是否符合规则
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public bool Fit(ICalculationContext context)
        {
            return Fit(context, true);
        }

        /// <summary>
        /// 检查上下文是否符合规则
        /// </summary>
        /// <param name="context"></param>
        /// <param name="throwOnNotFit"> </param>
        /// <returns></returns>
        public bool Fit(ICalculationContext context, bool throwOnNotFit)
        {
            // Constraints are checked in the order they were added, and the loop stops at the
            // first failure, so later constraints and their effects on the context do not happen.
            // An empty list fits any context.
            foreach (IConstraint constraint in constraints)
            {
                if (!constraint.Evaluate(context))
                {
                    if (throwOnNotFit)
                    {
                        // The exception carries both the context and the constraint that failed.
                        throw new NotFitConstraintsException(context, constraint);
                    }
                    logger.Debug(m => m("Context not fit rule."));
                    return false;
                }
            }
            logger.Debug(m => m("Context fit rule and try to apply the rule."));
            return true;
        }

        /// <summary>
        /// 判断上下文是否是部分满足关联促销的限制条件
        /// </summary>
        /// <param name="context">新的上下文</param>
        /// <returns>true表示匹配，false表示不匹配</returns>
        public bool PartialFit(ICalculationContext context)
        {
            //把操作放在新的对象，避免损坏原有的上下文对象
            ICalculationContext newContext = context.CopyContext();
            // One passing relation constraint is enough: it works as OR, not AND. Evaluation stops
            // at the first pass, and an empty relation list gives false.
            foreach (IConstraint constraint in relationConstraints)
            {
                if (constraint.Evaluate(newContext)) return true;
            }
            return false;
        }

        public IPromotion Promotion
        {
            get { return promotion; }
        }

        private static bool isApplied(ICalculationContext context)
        {
            return false;
        }

        private static readonly ILog logger = LogManager.GetLogger(typeof (Rule));
    }
}
