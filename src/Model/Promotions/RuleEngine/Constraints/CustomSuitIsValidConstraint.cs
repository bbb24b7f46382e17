/*
 * Rule-engine check that walks the cart's custom suits belonging to one CustomSuitPromotion and
 * records problems on each suit rather than in its result. Each matching suit is marked validated,
 * and its item count is compared with promotion.Amount. The suit then runs through an And chain of
 * per-criteria constraints, and the product amounts left in context.Matches are totalled and
 * compared with Amount again.
 */
using System;
using Common.Logging;
using Selnotec.Domain.Model.Promotions.RuleEngine;


namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints {
    public class CustomSuitIsValidConstraint : Constraint {
        private static readonly ILog logger = LogManager.GetLogger(typeof(CustomSuitIsValidConstraint));
        private readonly CustomSuitPromotion promotion;

        public CustomSuitIsValidConstraint(CustomSuitPromotion promotion)
        {
            this.promotion = promotion;
        }

        public override bool Evaluate(ICalculationContext context) {
            logger.Trace(m => m("Evaluate CustomSuitIsValidConstraint for promiton(id:{0},name:{1})...", promotion.Id, promotion.Name));
            logger.Trace("Validating every CustomSuit in cart...");
            foreach (var customSuit in context.Cart.CustomSuits) {
                if (customSuit.Id != promotion.Id) {
                    logger.Trace(m => m("Bypass CustomSuit(id:{0},{1})", customSuit.Id, customSuit.IdInCart));
                    continue;
                }

                logger.Trace(m => m("Being validate CustomSuit(id:{0},{1}) set IsValidated to true.", customSuit.Id, customSuit.IdInCart));
                // Set before any check, so a suit that then fails still reads as validated, with
                // the reason in Error.
                customSuit.IsValidated = true;

                // A count mismatch records the error and skips the criteria pass for this suit.
                if (customSuit.ItemsCount != promotion.Amount) {
                    string message = String.Format("CustomSuit(id:{0},{1}) expected {2} items but was {3}.", customSuit.Id, customSuit.IdInCart, promotion.Amount, customSuit.ItemsCount);
                    customSuit.Error = new InvalidCustomSuitException(null, customSuit, message);
                    logger.Info(m => m(message));

                    continue;
                }

                logger.Trace("Evaluate using expression (True & criteria & criteria & criteria ... ).");
                // Starting from an always-true constraint keeps the chain usable when Criterias is
                // empty. The Evaluate result is not used; only what it leaves in context.Matches
                // matters.
                IConstraint expression = new AlwaysTrueConstraint();
                foreach (CustomSuitPromotionCriteria criteria in this.promotion.Criterias) {
                    expression = expression.And(new CustomSuitPromotionCriteriaConstraint(criteria, customSuit));
                }
                expression.Evaluate(context);
                logger.Trace("Expression evaluation complete.");

                int totalMatchesProductAmount = 0;
                foreach (var item in context.Matches) {
                    totalMatchesProductAmount += item.Product.Amount;
                }
                // Matches are cleared after each suit so they are not added into the next suit's
                // total. For example, with Amount 3, matches totalling 2 still mark the suit
                // invalid.
                context.Matches.Clear();
                logger.Trace("Clear context matches for next evaluation.");
                if (totalMatchesProductAmount != promotion.Amount) {
                    string message = String.Format("CustomSuit(id:{0},{1}) expected {2} valid items but was {3}.", customSuit.Id, customSuit.IdInCart, promotion.Amount, totalMatchesProductAmount);
                    customSuit.Error = new InvalidCustomSuitException(null, customSuit, message);
                    logger.Info(m => m(message));

                }

            }

            logger.Trace("Evaluated CustomSuitIsValidConstraint.");
            // Always returns true; callers see failures only through each suit's Error.
            return true;
        }
    }
}
