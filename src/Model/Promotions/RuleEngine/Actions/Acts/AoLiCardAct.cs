/*
 * Implements IAct while declaring no members of its own.
 */
namespace Selnotec.Domain.Model.Promotions.RuleEngine.Actions.Acts
{
    public class AoLiCardAct : IAct
    {
    }
}
