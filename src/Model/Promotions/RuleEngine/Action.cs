namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// Empty type with no members.
    /// </summary>
    public class Action
    {
    }
}
