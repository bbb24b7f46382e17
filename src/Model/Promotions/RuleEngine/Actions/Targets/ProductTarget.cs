/*
 * Target whose Each returns the same instance.
 */
using Selnotec.Common;
using Selnotec.Domain.Model.Promotions.RuleEngine.Constraints;

namespace Selnotec.Domain.Model.Promotions.RuleEngine.Actions.Targets
{
    public class ProductTarget : ITarget
    {
        public ITarget Each()
        {
            return this;
        }
    }
}
