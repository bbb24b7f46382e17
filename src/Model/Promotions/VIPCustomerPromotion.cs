/*
 * A promotion holding a table from string keys to decimal values, created empty on first read.
 * ChangeTo runs the base checks and copies, then takes the new table only while the promotion has
 * never been online. IsRelatedProduct always returns false.
 */
using Selnotec.DataStructure.Collections;

namespace Selnotec.Domain.Model.Promotions
{
	public class VIPCustomerPromotion : PromotionBase
	{
		private SerializableDictionary<string, decimal> vipDiscountTable;

		public SerializableDictionary<string, decimal> VIPDiscountTable
		{
			get {
                return vipDiscountTable ?? (vipDiscountTable = new SerializableDictionary<string, decimal>());
			}
			set { vipDiscountTable = value; }
		}

		public override void ChangeTo(IPromotion promotion)
		{
			base.ChangeTo(promotion);
			var changeTo = (VIPCustomerPromotion) promotion;
			if (!IsEverOnline)
			{
				vipDiscountTable = changeTo.vipDiscountTable;
			}
		}

	    public override bool IsRelatedProduct(Product product)
		{
			return false;
		}
    }
}
