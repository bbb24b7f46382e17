/*
 * Defines the state shared while rules are evaluated: the cart under calculation, full and partial
 * item matches, custom suit matches, the resulting price, and the promotion and rule being
 * applied. CopyContext returns a copy whose collections are new but whose elements are the same
 * references, so matches added to the copy do not appear in the original's collections.
 */
using System.Collections.Generic;
using Selnotec.Domain.Model.Orders;
using Selnotec.Domain.Model.Products;
using Selnotec.Domain.Model.Promotions.RuleEngine.Actions;
using Selnotec.Domain.Model.Promotions.RuleEngine.Constraints;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// 计算上下文。
    /// </summary>
    public interface ICalculationContext
    {
        /// <summary>
        /// 完全匹配的商品列表。（规则匹配主体）
        /// </summary>
        ICollection<CartItem> Matches { get; set; }
        /// <summary>
        /// 完全匹配的方案商品列表。（规则匹配主体）
        /// </summary>
        ICollection<CustomSuit> CustomSuitMatches { get; set; }
        /// <summary>
        /// 部分匹配的商品列表。（规则匹配次要部分，用来描述条件未满足的情况）
        /// </summary>
        ICollection<CartItem> PartialMatches { get; set; }
        /// <summary>
        /// 需要计算的目标购物车。
        /// </summary>
        Cart Cart { get; set; }
        /// <summary>
        /// 商品的最终价格。
        /// </summary>
        decimal Price { get; set; }

		/// <summary>
		/// Settable, so the code driving evaluation records the promotion and rule currently
		/// applied alongside the cart and matches.
		/// </summary>
		IPromotion Promotion { get; set; }
		IRule Rule { get; set; }

		decimal GetAllPresentsPrice();
		/// <summary>
		/// 创建一个副本。浅副本的可变状态存储数组都是新的，而元素是对前一个对象的引用。
		/// </summary>
		/// <returns></returns>
    	ICalculationContext CopyContext();
    }
}
