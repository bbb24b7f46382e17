/*
 * An IPrice that pairs a money amount with a point count. Both are fixed by the constructor and
 * are read-only afterwards through Money and Point.
 */
namespace Selnotec.Domain.Model.Products
{
	/// <summary>
	/// 领域行为 金额与积分价格
	/// </summary>
	public class MoneyAndPointPrice : Selnotec.Domain.Repository.Products.IPrice
	{
		private int purchaseWithPoint;

		private decimal purchaseWithPrice;

		public MoneyAndPointPrice(decimal price, int point)
		{
			this.purchaseWithPrice = price;
			this.purchaseWithPoint = point;
		}

		public int Point
		{
			get
			{
				return purchaseWithPoint;
			}
		}

		public decimal Money
		{
			get
			{
				return purchaseWithPrice;
			}
		}
	}
}
