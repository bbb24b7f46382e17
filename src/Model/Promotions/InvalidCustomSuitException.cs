/*
 * Domain exception for an invalid custom suit. It carries the suit and, when known, the promotion
 * criteria it was checked against, so handlers can inspect both.
 */
using Selnotec.Common;

namespace Selnotec.Domain.Model.Promotions
{
    public class InvalidCustomSuitException : DomainException
    {
        private readonly CustomSuitPromotionCriteria criteria;
        private readonly CustomSuit suit;

        public InvalidCustomSuitException(CustomSuitPromotionCriteria criteria, CustomSuit suit, string message) : base(message)
        {
            this.criteria = criteria;
            this.suit = suit;
        }

        /// <summary>
        /// The shorter constructors all route through the three-argument one and pass null for
        /// whichever of criteria or message they leave out, so Criteria may be null.
        /// </summary>
        public InvalidCustomSuitException(CustomSuit customSuit)
            : this(null, customSuit, null)
        {
        }

        public InvalidCustomSuitException(CustomSuit customSuit, string message)
            : this(null, customSuit, message)
        {
        }

        public InvalidCustomSuitException(CustomSuitPromotionCriteria promotionCriteria, CustomSuit customSuit)
            : this(promotionCriteria, customSuit, null)
        {
        }

        public CustomSuitPromotionCriteria Criteria
        {
            get { return criteria; }
        }

        public CustomSuit Suit
        {
            get { return suit; }
        }
    }
}
