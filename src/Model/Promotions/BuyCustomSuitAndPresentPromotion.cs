/*
 * Adds a CustomSuitSet to BuyAndPresentPromotion; the getter creates and keeps an empty set when
 * none was assigned, so it never returns null.
 */
using System;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    public class BuyCustomSuitAndPresentPromotion : BuyAndPresentPromotion
    {
        private CustomSuitSet customSuitSet;

        public CustomSuitSet CustomSuitSet
        {
            get { return customSuitSet ?? (customSuitSet = new CustomSuitSet()); }
            set { customSuitSet = value; }
        }
    }
}
