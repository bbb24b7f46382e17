/*
 * Implements free freight. Act zeroes the cart's freight and its remaining free-freight balance,
 * and records the removed freight as the discount of a cart-level promotion entry. Suggest merges
 * the gaps reported by the rule's constraints and keeps a suggestion only when it is the smallest
 * remaining gap recorded on the cart.
 */
using System;
using System.Collections.Generic;
using Selnotec.Domain.Model;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// 免运费
    /// </summary>
    internal class FreightFreeAction : IAction
    {
        #region IAction 成员

        public ITarget Target
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public List<IAct> Acts
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public void Act(ICalculationContext context, Cart cart)
        {
            // Captured before zeroing, so the promotion entry reports the freight actually waived.
            decimal previousFreight=cart.Freight;
            cart.Freight = 0;
            cart.FreeFreightBalance=0;
            cart.Promotees.Add(new PromotionInfo(context.Promotion) { Discount = previousFreight });
        }

        public void Suggest(ICalculationContext context, Cart cart)
        {
            Suggestion tempSuggestion = new Suggestion();
            foreach (IConstraint constraint in context.Rule.Constraints)
            {
                tempSuggestion.Union(constraint.GetSuggestion(context));
            }
            if (!tempSuggestion.IsEmptySuggest)
            {
                tempSuggestion.Type = typeof(ReachAndFreightFreePromotion).Name;
                tempSuggestion.SuggestMessage = "还差 " + tempSuggestion.Discrepancies[0].Money + "元 免运费";
                // A balance of -1 is treated as none recorded yet. Otherwise the suggestion is
                // kept only when its gap is smaller, e.g. a balance of 30 and a gap of 12 records
                // 12 and adds this suggestion.
                if (cart.FreeFreightBalance == -1 || cart.FreeFreightBalance > tempSuggestion.Discrepancies[0].Money)
                {
                    cart.FreeFreightBalance = tempSuggestion.Discrepancies[0].Money;
                    cart.Suggestions.Add(tempSuggestion);
                }
            }
        }
        #endregion
    }
}
