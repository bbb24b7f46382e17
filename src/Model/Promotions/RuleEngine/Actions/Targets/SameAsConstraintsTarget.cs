namespace Selnotec.Domain.Model.Promotions.RuleEngine.Actions.Targets
{
    /// <summary>
    /// Apply the act on same targets of the first constraint.
    /// </summary>
    public class SameAsConstraintsTarget : ITarget
    {
        public ITarget Each()
        {
            return this;
        }
    }
}
