using System.Collections.Generic;
using Selnotec.Common;
using Selnotec.Domain.Model.Orders;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
	/// <summary>
	/// 运算规则。
	/// </summary>
    /// <remarks>
    /// 如果拆分为多种，需要考虑 priority order。
    /// </remarks>
    public interface IRule
    {
        /// <summary>
        /// All constraints must hold for the rule to apply, and Actions run only when they do.
        /// </summary>
        List<IConstraint> Constraints { get; }
        /// <summary>
        /// 当该规则满足时，执行动作列表。Actions同时带有拆分订单商品的示意。
        /// </summary>
        List<IAction> Actions { get; }
        bool IsRepeatable { get; }
        /// <summary>
        /// Rules are ordered by priority; the factory uses values from 100 to 500 unless a
        /// promotion overrides them.
        /// </summary>
        int Priority { get; }
        void Target(ITarget target);
        void Act(IAct act);
        IConstraint Constraint(IConstraint constraint);
        void Apply(ICalculationContext context, Cart cart);
        void Suggest(ICalculationContext context, Cart cart);
        /// <summary>
        /// 满足条件。
        /// </summary>
        /// <remarks>
        /// 不受throwOnNotFit影响
        /// </remarks>
        /// <param name="context">上下文。</param>
        /// <returns>是否满足条件。</returns>
        bool Fit(ICalculationContext context);
        /// <summary>
        /// 满足条件。
        /// </summary>
        /// <param name="context">上下文。</param>
        /// <param name="throwOnNotFit">当不满足条件时是否抛出异常。默认为true。</param>
        /// <returns>是否满足条件。</returns>
        bool Fit(ICalculationContext context, bool throwOnNotFit);
        /// <summary>
        /// 部分匹配测试是否要给出建议。当前作用是：当购物车中已经添加了满减商品时，就不需要再给出建议，必须凑其他商品能打折的了。这就避免单品方案对订单的处理无限循环的问题。
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        bool PartialFit(ICalculationContext context);

		/// <summary>
		/// The promotion this rule was built from; the factory keys its cache by this promotion's
		/// Id.
		/// </summary>
		IPromotion Promotion { get; }
	}
}
