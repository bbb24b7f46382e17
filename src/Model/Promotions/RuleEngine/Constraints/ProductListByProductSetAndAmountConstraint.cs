/*
 * Threshold constraint over a ProductSet. Evaluate sums the discounted subtotals of the items the
 * set matches and passes when the sum reaches the threshold. GetSuggestion sums the partial
 * matches instead and reports how much money is still missing for that set.
 */
using System.Collections.Generic;


namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    public class ProductListByProductSetAndAmountConstraint : Constraint
    {
        readonly decimal reach;
        readonly ProductSet set;

        public ProductListByProductSetAndAmountConstraint(decimal reach, ProductSet set)
        {
            this.reach = reach;
            this.set = set;
        }

        public override bool Evaluate(ICalculationContext context)
        {
            if (reach == 0)
            {
                return false;
            }
            // Matches is cleared first, so the sum covers only the items refilled by
            // ProductListByProductSetConstraint.
            context.Matches.Clear();
            IConstraint productListConstraint = new ProductListByProductSetConstraint(set, true);
            productListConstraint.Evaluate(context);
            decimal total = 0;
            foreach (CartItem cartItem in context.Matches)
            {
                total += cartItem.DiscountedSubtotal;
            }
            context.Price = total;
            
            return total >= reach;
        }

        /// <summary>
        /// Returns an empty Suggestion when reach is 0, when the total already reaches it, or when
        /// nothing partially matches (total 0). Otherwise it returns one Discrepancy for the set.
        /// For example, reach 200 with partial subtotals 70 and 50 gives Money 80. The inner
        /// constraint's own suggestion is discarded, and only PartialMatches is read.
        /// </summary>
        public override Suggestion GetSuggestion(ICalculationContext context)
        {
            if(reach==0)
            {
                return new Suggestion();
            }
            context.PartialMatches.Clear();
            IConstraint productListConstraint = new ProductListByProductSetConstraint(set,true);
            productListConstraint.GetSuggestion(context);
            decimal total = 0;
            foreach (CartItem cartItem in context.PartialMatches)
            {
                total += cartItem.DiscountedSubtotal;
            }
            // Overwrites any Price that Evaluate set on the same context.
            context.Price = total;
            
            if (total >= reach || total==0) return new Suggestion();
            return new Suggestion
            {
                Discrepancies = new List<Discrepancy>
                {
                    new Discrepancy
                    {
                        BuySet = set,
                        Money = reach - total
                    }
                }
            };
        }
    }
}
