/*
 * Passes when the cart holds at least a given number of custom suits whose ids are in a list. Each
 * matching suit is added to the context's CustomSuitMatches as it is counted. A null or empty id
 * list matches every suit in the cart. The single-argument constructor requires one match.
 */
using System.Collections.Generic;
using Common.Logging;
using Selnotec.Util.Extensions.Collections;

namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    /// <summary>
    /// 对指定方案ID的购买数量限制
    /// </summary>
    public class BuyInSuitIdListConstraint : Constraint
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(BuyInSuitIdListConstraint));
        private readonly int amount;
        private readonly IList<string> suitIds;

        public BuyInSuitIdListConstraint(IList<string> suitIds)
            : this(suitIds, 1)
        {}

        /// <summary>
        /// 购买指定数量包含指定方案ID中的某一数量
        /// </summary>
        /// <param name="suitIds"></param>
        /// <param name="amount"></param>
        public BuyInSuitIdListConstraint(IList<string> suitIds, int amount)
        {
            this.suitIds = suitIds;
            this.amount = amount;
        }

        public override bool Evaluate(ICalculationContext context)
        {
            logger.Trace(m => m("Evaluate BuyInSuitIdListConstraint(amount:{0},suits:[{1}])...", this.amount, string.Join(",",this.suitIds.ToList().ToArray())));
            //所有方案的数量总和
            int count = 0;
            bool result;
            // A zero or negative amount fails at once, before any suit is examined or added to the
            // context.
            if(this.amount <= 0)
            {
                result = false;
            }
            else
            {
                foreach (CustomSuit suit in context.Cart.CustomSuits)
                {
                    // The null-or-empty test runs for each suit, so with no ids every suit counts.
                    // For example, three suits and amount 2 give a count of 3 and a result of
                    // true.
                    if (this.suitIds == null || this.suitIds.Count == 0)
                    {
                        logger.Trace(m => m("Find matching any CustomSuit."));
                        context.CustomSuitMatches.Add(suit);
                        ++count;
                    }
                    else if (this.suitIds.Contains(suit.Id))
                    {
                        logger.Trace(m => m("Find matching CustomSuit(id:{0},{1}).", suit.Id, suit.IdInCart));
                        context.CustomSuitMatches.Add(suit);
                        ++count;
                    }
                }
                // Matches stay in the context even when the total falls short. For example, one
                // matching suit against amount 2 leaves that suit in CustomSuitMatches and still
                // returns false.
                result = count >= this.amount;
            }
            logger.Trace(m => m("Evaluate BuyInSuitIdListConstraint to {0}({1} >= {2}).", result, count, this.amount));
            return result;
        }
    }
}
