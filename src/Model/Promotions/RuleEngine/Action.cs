using System.Collections.Generic;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// The action a Rule starts with: it keeps the target and acts set on the rule, and its Act and
    /// Suggest change nothing.
    /// </summary>
    public class Action : IAction
    {
        private readonly List<IAct> acts = new List<IAct>();

        public ITarget Target { get; set; }

        public List<IAct> Acts
        {
            get { return acts; }
        }

        public void Act(ICalculationContext context, Cart cart)
        {
        }

        public void Suggest(ICalculationContext context, Cart cart)
        {
        }
    }
}
