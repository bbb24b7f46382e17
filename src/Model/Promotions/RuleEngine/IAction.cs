using System.Collections.Generic;
using Selnotec.Domain.Model.Orders;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// 满足条件时执行的动作。
    /// </summary>
    /// <remarks>满足条件可用动作对象初始化的方式进行计算。</remarks>
    public interface IAction
    {
        /// <summary>
        /// 动作影响的范围。
        /// </summary>
        ITarget Target { get; set; }
        
        /// <summary>
        /// 执行该动作产生的实际效果集合。
        /// </summary>
        List<IAct> Acts { get; }

        /// <summary>
        /// 执行该动作。
        /// </summary>
        /// <param name="context"></param>
        /// <param name="cart"></param>
        void Act(ICalculationContext context, Cart cart);

        /// <summary>
        /// 为下单方给出建议（已搁置）
        /// </summary>
        void Suggest(ICalculationContext context, Cart cart);
    }
}
