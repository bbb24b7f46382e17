/*
 * Abstract ITarget for the order scope; each derived target implements Each to return another
 * ITarget.
 */
using Selnotec.Domain.Model.Promotions.RuleEngine;

namespace Selnotec.Domain.Model.Promotions.RuleEngine.Actions.Targets
{
    /// <summary>
    /// 使Action的应用范围=订单.
    /// </summary>
    public abstract class OrderTarget : ITarget
    {
        public abstract ITarget Each();
    }
}
