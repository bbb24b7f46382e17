/*
 * Carries the state that one rule evaluation shares: the cart, the current promotion and rule, a
 * price difference, and three match collections that constraints fill as they run.
 * ProductListByProductSetConstraint adds to Matches or PartialMatches, and VIPCustomerConstraint
 * adds to Matches, so the collections accumulate across every constraint evaluated against the
 * same context. CopyContext yields a context that shares the cart, promotion and rule but has
 * fresh, empty match collections and a zero price, so a new evaluation starts without earlier
 * matches.
 */
using System.Collections.Generic;


namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// 计算用环境对象.
    /// </summary>
    public class CalculationContext : ICalculationContext
    {
        #region Fields

        private Cart cart;
        private decimal price;
        private IPromotion promotion;
        private IRule rule;

        #endregion
        #region Properties

        public ICollection<CustomSuit> CustomSuitMatches
        {
            get { return customSuitMatches; }
            set { customSuitMatches = value; }
        }

        public ICollection<CartItem> PartialMatches
        {
            get { return partialMatches; }
            set { partialMatches = value; }
        }

        public ICollection<CartItem> Matches
        {
            get { return matches; }
            set { matches = value; }
        }

        /// <summary>
        /// 获取或设置当前优惠
        /// </summary>
        public IPromotion Promotion
        {
            get { return promotion; }
            set { promotion = value; }
        }

        /// <summary>
        /// 获取或设置当前规则引擎应用的规则
        /// </summary>
        public IRule Rule
        {
            get { return rule; }
            set { rule = value; }
        }

        /// <summary>
        /// 获取或设置用定制套装折扣需要抵扣的差额
        /// </summary>
        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }

        /// <summary>
        /// 获取所有赠品的价格(注意！这个数字是所有赠品+数量的价格和，而不是一个赠品的价格！)
        /// </summary>
        public decimal GetAllPresentsPrice()
        {
            // Sums price times amount over each present's selected product; presents of 10 × 2 and
            // 5 × 1 give 25. Cart must be set first, and every present needs a selection, since
            // both are dereferenced directly.
            decimal sum = 0m;
            foreach (Present present in cart.Presents)
            {
                Product selectedProduct = present.Selected.SelectedProduct;
                sum += (selectedProduct.Price * selectedProduct.Amount);
            }
            return sum;
        }

        /// <summary>
        /// 获取或设置当前购物车
        /// </summary>
        public Cart Cart
        {
            get { return cart; }
            set { cart = value; }
        }

        #endregion

        #region IContext Members

        public ICalculationContext CopyContext()
        {
            ICalculationContext context = new CalculationContext();
            context.Cart = this.Cart;
            context.Promotion = Promotion;
            context.Rule = this.Rule;
            return context;
        }

        #endregion
        

        /// <summary>
        /// Initialized at construction so constraints can Add without a null check; a setter can
        /// swap in another collection, which later constraints then fill.
        /// </summary>
        private ICollection<CartItem> matches = new List<CartItem>();
        private ICollection<CustomSuit> customSuitMatches = new List<CustomSuit>();
        private ICollection<CartItem> partialMatches = new List<CartItem>();
    }
}
