/*
 * An IApplyingContext that exposes a calculation context and a global context as its two
 * properties.
 */
using Selnotec.Domain.Model.Promotions.RuleEngine;

namespace Selnotec.Domain.Service
{
    /// <summary>
    /// 行为应用上下文
    /// </summary>
    public class ApplyingContext : IApplyingContext
    {
        /// <summary>
        /// 计算上下文
        /// </summary>
        public ICalculationContext Calculation
        {
            get { throw new System.NotImplementedException(); }
            set { throw new System.NotImplementedException(); }
        }

        /// <summary>
        /// 全局上下文
        /// </summary>
        public IGlobalContext Global
        {
            get { throw new System.NotImplementedException(); }
            set { throw new System.NotImplementedException(); }
        }
    }
}
