/*
 * Holds a list of products with a decimal total adjustment; ReturnList creates an empty list on
 * first read instead of returning null.
 */
using System;
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Promotions
{
	[Serializable]
	public class ReturnInfo
	{
		private List<Product> returnList;
		private decimal totalAdjust;
		
		public decimal TotalAdjust
		{
			get { return totalAdjust; }
			set { totalAdjust = value; }
		}
		
		public List<Product> ReturnList
		{
			get { return returnList ?? (returnList = new List<Product>()); }
			set { returnList = value; }
		}
	}
}
