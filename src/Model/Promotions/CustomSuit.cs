/*
 * Holds one custom suit: its product list, a defined amount and price, a string id and a cart id,
 * the PromotionInfo values Promotee and Promoters, and a validation flag with an optional error.
 * Price, the discounted subtotal and ItemsCount are recomputed from the product list on every read
 * rather than stored. The collection getters and the Promotee getter create and keep empty
 * instances on first read.
 */
using System;
using System.Collections.Generic;
using Selnotec.Common;

namespace Selnotec.Domain.Model.Promotions
{
	[Serializable]
	public class CustomSuit
	{
		private int definedAmount;
        private InvalidCustomSuitException error;
        private string id;
        private int idInCart;
        private decimal definedPrice ;
		
        private PromotionInfo promotee;
        private List<PromotionInfo> promoters;
        private List<Product> suitItems;
        private bool isValidated;
        public List<Product> SuitItems
        {
            get { return suitItems ?? (suitItems = new List<Product>()); }
            set { suitItems = value; }
        }

        public int DefinedAmount
        {
            get { return definedAmount; }
            set { definedAmount = value; }
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public int IdInCart
        {
            get { return idInCart; }
            set { idInCart = value; }
        }

        /// <summary>
        /// Sums Price × Amount over the items; for example, 100 × 2 plus 50 × 1 gives 250.
        /// DefinedPrice is separate and not used here.
        /// </summary>
        public decimal Price
        {
            get
            {
                decimal price=0;
                suitItems.ForEach(delegate(Product product)
                                      {
                                          price += product.Price*product.Amount;
                                      });
                return price;
            }
        }

		/// <summary>
		/// Price minus the summed ReachDiscount of the items; with the 250 above and reach
		/// discounts of 20 and 10, the result is 220.
		/// </summary>
		public decimal DiscountedSubtotalWithoutReachDiscount
		{
            get
            {
                decimal reachDiscount=0;
                suitItems.ForEach(delegate(Product product)
                                  {
                                      reachDiscount += product.ReachDiscount;
                                  });
			    return Price - reachDiscount;
            }
		}

		public List<PromotionInfo> Promoters
		{
            get { return promoters ?? (promoters = new List<PromotionInfo>()); }
            set { promoters = value; }
		}

  		public PromotionInfo Promotee
		{
            get { return promotee ?? (promotee = new PromotionInfo()); }
            set { promotee = value; }
		}

        /// <summary>
        /// Internal, so only code in this assembly can read or set it.
        /// </summary>
        internal bool IsValidated
        {
            get { return isValidated; }
            set { isValidated = value; }
        }

        public InvalidCustomSuitException Error
        {
            get { return error; }
            set { error = value; }
        }

        /// <summary>
        /// Counts units, not lines: items with amounts 2 and 1 give 3.
        /// </summary>
        public int ItemsCount
        {
            get
            {
                int count = 0;
                suitItems.ForEach(delegate(Product product)
                {
                    count += product.Amount;
                });
                return count;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the defined price of this custom suit.
        /// </summary>
        public decimal DefinedPrice
        {
            get { return definedPrice; }
            set { definedPrice = value; }
        }
    }
}
