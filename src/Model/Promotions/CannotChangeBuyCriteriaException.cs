/*
 * A DomainException that carries the BuyCriteria being changed and the BuyCriteria it was to
 * become, alongside the message, so a handler can inspect both sides of a rejected change. The
 * constructor stores both through the settable properties.
 */
using Selnotec.Common;

namespace Selnotec.Domain.Model.Promotions
{
    public class CannotChangeBuyCriteriaException : DomainException
    {
        public CannotChangeBuyCriteriaException(string message, BuyCriteria changeFrom, BuyCriteria changeTo)
            : base(message)
        {
            ChangeFrom = changeFrom;
            ChangeTo = changeTo;
        }

        private BuyCriteria changeFrom;
        public BuyCriteria ChangeFrom
        {
            get { return changeFrom; }
            set { changeFrom = value; }
        }
        private BuyCriteria changeTo;
        public BuyCriteria ChangeTo
        {
            get { return changeTo; }
            set { changeTo = value; }
        }
    }
}
