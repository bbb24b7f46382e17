/*
 * Pairs an applied promotion's info with its present products; Presents creates an empty list on
 * first read instead of returning null.
 */
using System;
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Promotions
{
	[Serializable]
	public class PromotionApplied
	{
		private List<Product> presents;
		private PromotionInfo promotion;
		
		public PromotionInfo Promotion
		{
			get { return promotion; }
			set { promotion = value; }
		}
		
		public List<Product> Presents
		{
			get { return presents ?? (presents = new List<Product>()); }
			set { presents = value; }
		}
	}
}
