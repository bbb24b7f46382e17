/*
 * Checks every custom suit in the cart and collects the problems instead of stopping at the first.
 * A suit that is not validated gets a new InvalidCustomSuitException, and a validated suit with a
 * stored Error contributes that Error. If anything was collected, all of it is thrown together in
 * one InvalidCustomSuitsException; otherwise Evaluate returns true, so it never returns false.
 */
using System.Collections.Generic;

using Common.Logging;

namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    /// <summary>
    /// 约束业务规则用定制套装是否都合法的条件，如果不合法则引发一个异常。
    /// </summary>
    /// <remarks>
    /// CustomSuitsAreValidConstraint
    /// </remarks>
    public class CustomSuitsAreValidConstraint : Constraint
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(CustomSuitsAreValidConstraint));

        #region IConstraint Members

        /// <summary>
        /// 评估是否符合约束条件, 如果不通过则引发`InvalidCustomSuitsException`。
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>
        /// 	<c>true</c> 满足条件.<br/>
        /// 	<c>false</c> 不满足条件.
        /// </returns>
        public override bool Evaluate(ICalculationContext context)
        {
            logger.Trace("Evaluate CustomSuitsAreValidConstraint...");
            var exceptions = new List<InvalidCustomSuitException>();
            context.Cart.CustomSuits.ForEach(customSuit =>
            {
                if(!customSuit.IsValidated)
                {
                    logger.Trace(m => m("CustomSuit(id:{0},{1}) is not validated so implies this suit does not exsits nor online.", customSuit.Id
                        , customSuit.IdInCart));
                    exceptions.Add(new InvalidCustomSuitException(customSuit
                                                 , string.Format("CustomSuit(id:{0},{1}) does not exists nor online!"
                                                                 , customSuit.Id, customSuit.IdInCart)));
                    // This return ends only the current suit's lambda, so a non-validated suit is
                    // never also checked for Error and adds at most one exception; the loop
                    // continues with the next suit.
                    return;
                }
                if (customSuit.Error!=null)
                {
                    logger.Trace(m => m("CustomSuit(id:{0},{1}) is validated and has error: [{2}].", customSuit.Id
                        , customSuit.IdInCart
                        , customSuit.Error.Message));
                    exceptions.Add(customSuit.Error);
                    return;
                }
            });
            // A cart with no custom suits collects nothing and passes.
            if (exceptions.Count>0)
            {
                throw new InvalidCustomSuitsException(exceptions);
            }
            logger.Trace("CustomSuits are validated and are all valid!");
            return true;
        }

        #endregion
    }
}
