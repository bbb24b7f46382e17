using System;
using Selnotec.Common;

namespace Selnotec.Domain.Model.Promotions
{
    /// <summary>
    /// Occured when promotion change target incompatible with the original one when promotion's isOnline flag is ture.
    /// </summary>
    public class CannotChangePromotionException : DomainException
    {
        private IPromotion changeFrom;
        private IPromotion changeTo;

        public IPromotion ChangeFrom
        {
            get { return changeFrom; }
            set { changeFrom = value; }
        }

        public IPromotion ChangeTo
        {
            get { return changeTo; }
            set { changeTo = value; }
        }

        public CannotChangePromotionException(String message, IPromotion changeFrom, IPromotion changeTo)
            : base(message)
        {
            ChangeFrom = changeFrom;
            ChangeTo = changeTo;
        }
    }
}
