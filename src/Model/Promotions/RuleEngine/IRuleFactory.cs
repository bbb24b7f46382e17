/*
 * Contract for turning promotions into rules, one at a time or as a sequence.
 */
using System.Collections.Generic;
using Selnotec.Domain.Model.Promotions.RuleEngine.Actions;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// 规则工厂。
    /// </summary>
    /// <remarks>可以依据一个IList<<see cref="IPromotion"/>>创建一个IList<<see cref="IRule"/>>。</remarks>
    public interface IRuleFactory
    {
        IRule CreateRuleByPromotion(IPromotion promotion);
        /// <summary>
        /// Returns an IEnumerable, so an implementation may build rules lazily as the caller
        /// enumerates.
        /// </summary>
        IEnumerable<IRule> CreateRulesByPromotions(IEnumerable<IPromotion> promotions);
    }
}
