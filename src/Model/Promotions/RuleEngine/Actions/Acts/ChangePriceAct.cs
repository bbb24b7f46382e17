/*
 * An empty IAct implementation with no members of its own.
 */
using Selnotec.Domain.Model.Promotions.RuleEngine;

namespace Selnotec.Domain.Model.Promotions.RuleEngine.Actions.Acts
{
    public class ChangePriceAct : IAct
    {
    }
}
