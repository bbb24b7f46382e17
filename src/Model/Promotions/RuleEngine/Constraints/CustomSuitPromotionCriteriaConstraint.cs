/*
 * Checks one custom suit against one custom-suit criteria. The suit's products go into a separate
 * temporary cart, and a ProductListByProductSetConstraint built from the criteria's CriteriaSet is
 * run over it. Every match is copied into the caller's context, and the matched amounts are
 * compared with the criteria's Min and Max.
 */
using Common.Logging;
using Selnotec.Util.Extensions;

namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    public class CustomSuitPromotionCriteriaConstraint : Constraint
    {
        private readonly CustomSuitPromotionCriteria criteria;
        private readonly CustomSuit customSuit;
        private static readonly ILog logger = LogManager.GetLogger(typeof(CustomSuitPromotionCriteriaConstraint));

        public CustomSuitPromotionCriteriaConstraint(CustomSuitPromotionCriteria criteria, CustomSuit customSuit)
        {
            this.criteria = criteria;
            this.customSuit = customSuit;
        }

        public override bool Evaluate(ICalculationContext context)
        {
            logger.Trace(m => m("Evaluate CustomSuitPromotionCriteriaConstraint(criteria:{0},CustomSuit:(id:{1},{2}))...", 
                    criteria.Name, customSuit.Id, customSuit.IdInCart) );

            IConstraint productEvaluator = new ProductListByProductSetConstraint(criteria.CriteriaSet, true);

            logger.Trace("Creating new context for validate products in suit...");
            // A fresh context with an empty Cart keeps the suit's matching apart from the real
            // cart. Only Promotion and Rule are carried over.
            var customSuitContext = new CalculationContext();
            customSuitContext.Cart = new Cart();
            customSuitContext.Promotion = context.Promotion;
            customSuitContext.Rule = context.Rule;

            foreach (var product in customSuit.SuitItems)
            {
                var productTobeAdd = new CartItem();
                // Each cart item gets the CloneBySerialization result rather than the suit's own
                // product object.
                productTobeAdd.Product = product.CloneBySerialization();
                customSuitContext.Cart.Items.Add(productTobeAdd);
            }

            // The Boolean result is not used; only the Matches it records in the temporary context
            // matter.
            productEvaluator.Evaluate(customSuitContext);
            var matchCount = 0;
            foreach (var matchProduct in customSuitContext.Matches)
            {
                context.Matches.Add(matchProduct);
                // Sums Amount rather than counting entries: two matches with amounts 1 and 3 give
                // 4.
                matchCount += matchProduct.Product.Amount;
            }
            logger.Trace(m=>m("Found {0} matches.",matchCount));
     
            // A Min or Max of 0 turns that bound off. With Min 2 and Max 3, a count of 4 fails;
            // with Min 0 and Max 0, any count fits.
            bool isCustomSuitFit = ensureNotOverMax(matchCount) && ensureNotBlowMin(matchCount);
            if (!isCustomSuitFit)
            {
                var message = string.Format("Customsuit(id:{0},{1}) match count({2}) does not fit criteria(name:{3},min:{4},max:{5}).",
                    customSuit.Id, customSuit.IdInCart, matchCount, criteria.Name, criteria.Min, criteria.Max );
                customSuit.Error = new InvalidCustomSuitException(criteria, customSuit, message);
                logger.Info(m=>m(message) );
            }
            
            logger.Trace("Evaluated CustomSuitPromotionCriteriaConstraint.");
         
            // Always true. A suit outside the bounds is reported through customSuit.Error instead,
            // and its matches are still copied to the context.
            return true;
        }

        private bool ensureNotBlowMin(int matchCount)
        {
            return criteria.Min == 0 || !(matchCount < criteria.Min);
        }

        private bool ensureNotOverMax(int matchCount)
        {
            return criteria.Max == 0 || !(matchCount > criteria.Max);
        }
    }
}
