/*
 * Rule constraint that limits a promotion to buyers whose MediumId is in a list. An empty list
 * admits everyone, including carts with no buyer.
 */
using System;
using System.Collections.Generic;
using Selnotec.Util.Extensions;

namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    public class MediumIdConstraint : Constraint
    {
        private List<string> mediumIds;

        public MediumIdConstraint(List<string> mediumIds)
        {
            this.mediumIds = mediumIds;
        }

        public override bool Evaluate(ICalculationContext context)
        {

            if (mediumIds.Count == 0)
            {
                return true;
            }
            else if (context.Cart.Buyer == null || string.IsNullOrEmpty(context.Cart.Buyer.MediumId))
            {
                return false;
            }

            // Only the buyer's id is lowercased, so list entries must already be lowercase: buyer
            // "ABC" matches an entry "abc" but never an entry "ABC".
            return mediumIds.Contains(context.Cart.Buyer.MediumId.ToLower());
        }
    }
}
