/*
 * Represents one product line during promotion calculation and spreads order-level discounts
 * across lines. Price is SalePrice less a per-unit shared discount that ShareDiscount and
 * RemainderAdjustment raise and ResetSharedDiscount clears, and Discount measures Price against
 * OriginalPrice. ShareDiscount splits a discount in proportion to line value and returns what
 * rounding left unallocated, the kind of amount RemainderAdjustment then places on one line. Both
 * methods also add the line totals they allot to ReachDiscount or VIPDiscount when given that
 * discount type.
 */
using System;
using System.Collections.Generic;
using Common.Logging;
using Selnotec.Util.Extensions.Collections;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    public class Product
    {
        private static readonly ILog logger = LogManager.GetLogger( typeof(Product) );

        private int amount;
        private List<string> categories;
        private string id;
        private decimal originalPrice;
        private decimal point;
        private decimal salePrice;
        private decimal sharedDiscount;
        private string sku;
        private string specialOfferType;
        private decimal vipDiscount;
        private decimal reachDiscount;
        private long lineId;
		public long LineId
		{
			get { return lineId; }
			set { lineId = value; }
		}

		public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public int Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public decimal Price
        {
            // Per-unit price after shared discounts; since sharedDiscount is per unit, a line's
            // value is Price times Amount.
            get { return SalePrice - sharedDiscount; }
        }

        public bool IsSpecial
        {
            get
            {
                if ( string.IsNullOrEmpty( this.SpecialOfferType ) )
                {
                    return false;
                }
                
                // Enum.Parse throws ArgumentException when the text is not a SpecialOfferType name
                // or number; the flag test then returns true if either the SpecialPrice or the
                // MoneyPoint bit is set.
                SpecialOfferType sot = (SpecialOfferType)Enum.Parse( typeof(SpecialOfferType), this.SpecialOfferType );
                if ( (sot & ( Promotions.SpecialOfferType.SpecialPrice | Promotions.SpecialOfferType.MoneyPoint )) != 0 )
                {
                    return true;
                }
                
                return false;
            }
        }

        public decimal OriginalPrice
        {
            get { return originalPrice; }
            set { originalPrice = value; }
        }

        public List<string> Categories
        {
            get { return categories ?? ( categories = new List<string>() ); }
            set { categories = value; }
        }

        public string SKU
        {
            get { return sku; }
            set { sku = value; }
        }

        public string SpecialOfferType
        {
            get { return specialOfferType; }
            set { specialOfferType = value; }
        }

        public decimal SalePrice
        {
            get { return salePrice; }
            set { salePrice = value; }
        }

        public decimal Discount
        {
            // Covers both the gap from original to sale price and any shared discount; it is
            // negative when Price exceeds OriginalPrice.
            get { return originalPrice - Price; }
        }
        public decimal VIPDiscount
        {
            get { return vipDiscount; }
            set { vipDiscount = value; }
        }
        public decimal ReachDiscount
        {
            get { return reachDiscount; }
            set { reachDiscount = value ; }
        }

        public decimal Point
        {
            get { return point; }
            set { point = value; }
        }

        public int GivenPoint { get; set; }

        public int GivenPointSubtotal { get; set; }

        /// <summary>
        /// 分摊折扣
        /// </summary>
        /// <param name="products">产品</param>
        /// <param name="discount">折扣</param>
        /// <returns>剩余折扣</returns>
        public static decimal ShareDiscount(IEnumerable<Product> products, decimal discount)
        {
            return ShareDiscount(products, discount, DiscountType.Others);
        }
        /// <summary>
        /// 分摊折扣
        /// </summary>
        /// <param name="products">产品</param>
        /// <param name="discount">折扣</param>
        /// <returns>剩余折扣</returns>
        public static decimal ShareDiscount(IEnumerable<Product> products, decimal discount, DiscountType discountType)
        {
            // The products are enumerated three times (total, sharing, logging), so they must
            // yield the same objects each time; changes are written onto those objects.
            decimal total = 0;

            foreach ( Product product in products)
            {
                total += product.Price * product.Amount;
            }

            decimal totalSharedDiscount = 0;

            // ratio is the share of value kept; a total of zero makes this division throw
            // DivideByZeroException.
            decimal ratio = 1 - discount / total;

            foreach ( Product product in products)
            {
                decimal oldSalePrice = product.Price;
                // Each unit's cut is Price times discount/total, rounded to cents with
                // Math.Round's default banker's rounding. Example: three lines at 10.00, quantity
                // 1, discount 10.00: total 30.00, each cut rounds 3.333… to 3.33, so 9.99 is
                // shared.
                product.sharedDiscount += Math.Round(product.Price * (1 - ratio), 2);

                // Line total actually taken off, measured from Price before and after, so it
                // equals the rounded cut times Amount.
                decimal sd = (oldSalePrice - product.Price) * product.Amount;
                totalSharedDiscount += sd;
                // Other discount types change only sharedDiscount.
                switch (discountType)
                {
                    case DiscountType.ReachDiscount:
                        product.reachDiscount += sd;
                        break;
                    case DiscountType.VIPDiscount:
                        product.vipDiscount += sd;
                        break;
                }
            }
            // What rounding left unallocated, positive or negative; in the example above 10.00 −
            // 9.99 = 0.01.
            decimal remainder = discount - totalSharedDiscount;
            

            logger.Trace( m => m( "Share discount {0} on products({1}) using ratio {2} remaind {3}."
                , discount
                , string.Join( ";", products.ToList().ConvertAll<string>( p => string.Format( "id({0}),price({1})", p.Id, p.Price ) ).ToArray() )
                , ratio
                , remainder ) );
            return remainder;
        }
        /// <summary>
        /// 1个的优先调（数量比较多的）
        /// </summary>
        /// <param name="products">产品</param>
        /// <param name="remainder">剩余额</param>
        /// <returns>是否分配成功</returns>
        public static bool RemainderAdjustment(IEnumerable<Product> products, decimal remainder)
        {
            return RemainderAdjustment(products, remainder, DiscountType.Others);
        }
        /// <summary>
        /// 1个的优先调（数量比较多的）
        /// </summary>
        /// <param name="products">产品</param>
        /// <param name="remainder">剩余额</param>
        /// <returns>是否分配成功</returns>
        public static bool RemainderAdjustment(IEnumerable<Product> products, decimal remainder, DiscountType discountType)
        {
            List<Product> productList = products.ToList();
            // A line with quantity 1 takes the whole remainder exactly, with no rounding, so that
            // branch always succeeds; the first such line is used.
            int index = productList.FindIndex(product => product.Amount == 1);
            if (index == -1)
            {
                // With no single-unit line the last line takes it, split per unit; an empty list
                // leaves index at -1 so productList[-1] throws ArgumentOutOfRangeException, and a
                // last line with Amount 0 makes the division below throw.
                index = productList.Count - 1;
                Product product = productList[index];

                decimal oldSalePrice = product.Price;
                
                // Example: a remainder of 0.03 over a quantity of 2 rounds to 0.02 each, and 0.04
                // does not equal 0.03; then nothing is changed and the result is false.
                if (Math.Round(remainder / product.Amount, 2) * product.Amount != remainder)
                {
                    // 分配不成功 直接false
                    return false;
                }
                // Example: remainder 0.04 on quantity 2 adds 0.02 per unit, and sd becomes 0.04.
                product.sharedDiscount += Math.Round(remainder / product.Amount, 2);
                decimal sd = (oldSalePrice - product.Price) * product.Amount;
                switch (discountType)
                {
                    case DiscountType.ReachDiscount:
                        product.reachDiscount += sd;
                        break;
                    case DiscountType.VIPDiscount:
                        product.vipDiscount += sd;
                        break;
                }
            }
            else
            {
                Product product = productList[index];
                // With quantity 1 the per-unit and line amounts are equal, so remainder goes
                // unchanged into both sharedDiscount and the typed total.
                product.sharedDiscount += remainder;
                switch (discountType)
                {
                    case DiscountType.ReachDiscount:
                        product.reachDiscount += remainder;
                        break;
                    case DiscountType.VIPDiscount:
                        product.vipDiscount += remainder;
                        break;
                }
            }

            return true;
        }

        public void ResetSharedDiscount()
        {
            // Clears only the shared discount, returning Price to SalePrice; ReachDiscount and
            // VIPDiscount keep what earlier sharing added.
            sharedDiscount = 0;
        }
    }
}
