/*
 * Bundles a rule-engine calculation context and a global context, both settable, into one object.
 */
using Selnotec.Domain.Model.Promotions.RuleEngine;

namespace Selnotec.Domain.Service
{
    /// <summary>
    /// 应用上下文. 预留
    /// </summary>
    public interface IApplyingContext
    {
        ICalculationContext Calculation { get; set; }

        IGlobalContext Global { get; set; }
    }
}
