/*
 * A mutable order line: product id and name, suit id and row number, unit, size, the amounts
 * ordered, returned and distributed, an after-sales value, sell price, premium id and a
 * back-reference to its Order. All properties are plain get/set over their fields. Equals and
 * GetHashCode use only the Order and the product id.
 */
namespace Selnotec.Domain.Model
{
	public class OrderItem
	{
		private int afterSales;
		private int distributeAmount;
		private Order order;
		private int orderAmount;
		private int premiumID;
		private string productId;
		private string productName;
		private int returnsNum;
		private decimal sellPrice;
		private string size;
		private string suitId;
		private int suitRowNumber;
		private string unit;

		public Order Order
		{
			get { return order; }
			set { order = value; }
		}

		public string ProductId
		{
			get { return productId; }
			set { productId = value; }
		}

		public int SuitRowNumber
		{
			get { return suitRowNumber; }
			set { suitRowNumber = value; }
		}

		public string SuitId
		{
			get { return suitId; }
			set { suitId = value; }
		}

		public string ProductName
		{
			get { return productName; }
			set { productName = value; }
		}

		public string Unit
		{
			get { return unit; }
			set { unit = value; }
		}

		public int OrderAmount
		{
			get { return orderAmount; }
			set { orderAmount = value; }
		}

		public decimal SellPrice
		{
			get { return sellPrice; }
			set { sellPrice = value; }
		}

		public int PremiumID
		{
			get { return premiumID; }
			set { premiumID = value; }
		}

		public string Size
		{
			get { return size; }
			set { size = value; }
		}

		public int AfterSales
		{
			get { return afterSales; }
			set { afterSales = value; }
		}

		public int ReturnsNum
		{
			get { return returnsNum; }
			set { returnsNum = value; }
		}

		public int DistributeAmount
		{
			get { return distributeAmount; }
			set { distributeAmount = value; }
		}

		public override bool Equals(object obj)
		{
			// The exact GetType check means an instance of a subclass never equals a plain
			// OrderItem, and null is never equal.
			if (obj == null || this.GetType() != obj.GetType()) return false;
            OrderItem item = (OrderItem)obj;
            // Quantities, prices and size are ignored, so two lines for the same product in the
            // same order but with different sizes compare equal.
            return (order == item.order) && (this.productId == item.productId);
		}

		public override int GetHashCode()
		{
			// Built from the same Order reference and product id that Equals compares.
			return (order == null ? 0 : order.GetHashCode()) ^ (productId == null ? 0 : productId.GetHashCode());
		}
	}
}
