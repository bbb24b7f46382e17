/*
 * Null-object target whose Each returns itself, so iterating it yields the same target.
 */
using Selnotec.Common;

namespace Selnotec.Domain.Model.Promotions.RuleEngine.Actions.Targets
{
    public class NullTarget : ITarget
    {
        public ITarget Each()
        {
            return this;
        }
    }
}
