/*
 * Orders rules by ascending Priority: priorities 1 and 3 give -2, so the priority-1 rule sorts
 * first.
 */
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    public class RuleComparer : Comparer<IRule>
    {
        #region IComparer<IRule> Members

        public override int Compare(IRule x, IRule y)
        {
            return x.Priority - y.Priority;
        }

        #endregion
    }
}
