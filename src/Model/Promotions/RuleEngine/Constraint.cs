/*
 * Abstract base for rule-engine constraints: subclasses supply Evaluate, and the helper methods
 * wrap this instance in Not, And or Or constraint objects so conditions can be combined. By
 * default, a partial fit is just a full evaluation and the suggestion is empty.
 */
namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// 约束
    /// </summary>
    public abstract class Constraint : IConstraint
    {
        private string tag;
        public abstract bool Evaluate(ICalculationContext context);

        public string Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        #region Helpers

        public virtual IConstraint Not()
        {
            return new NotConstraint(this);
        }

        /// <summary>
        /// The helpers only build a new constraint object, with this instance passed before the
        /// argument; nothing is evaluated here.
        /// </summary>
        public virtual IConstraint And(IConstraint constraint)
        {
            return new AndConstraint(this, constraint);
        }

        public virtual IConstraint Or(IConstraint constraint)
        {
            return new OrConstraint(this, constraint);
        }

        #endregion

        #region Suggestions

        /// <summary>
        /// Unless overridden, a partial fit runs exactly the same test as Evaluate.
        /// </summary>
        public virtual bool PartialFit(ICalculationContext context)
        {
            return Evaluate(context);
        }

        public virtual Suggestion GetSuggestion(ICalculationContext context)
        {
            return new Suggestion();
        }

        #endregion
    }
}
