/*
 * Declares a discount kind enum and two [Flags] enums whose bit values combine with bitwise OR.
 */
using System;
using Selnotec.Common;

namespace Selnotec.Domain.Model.Promotions
{
    public enum DiscountType
    {
        ReachDiscount = 0,
        VIPDiscount = 1,
        Others = 2,
    }

    [Flags]
    public enum SpecialOfferType
    {
        /// <summary>
        /// 127 equals 1+2+4+8+16+32+64, so All sets every defined offer bit.
        /// </summary>
        All = 127,
        None = 0,
        SpecialPrice = 1,
        SpecialPromotion = 2,
        TimeLimited = 4,
        ShotInSize = 8,
        TimeAmountLimited = 16,
        MoneyPoint = 32,
        Clearance = 64,
    }

	[Flags]
	public enum PromotionUrlPosition
	{
		None = 0,
		Suggestion = 1,
		Promotee = 2,
		SingleProductPage = 4,
	}
}
