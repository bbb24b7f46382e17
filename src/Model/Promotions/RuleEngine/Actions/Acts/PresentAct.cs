/*
 * Act type with no members of its own beyond implementing IAct.
 */
namespace Selnotec.Domain.Model.Promotions.RuleEngine.Actions.Acts
{
    public class PresentAct : IAct
    {
    }
}
