/*
 * Builds an in-memory promotion store and member discount table, puts one reach-and-discount
 * promotion online, runs a VIP cart through PromotionService.ProcessCart, and prints each line's
 * prices and discounts with the cart totals. The two repository classes are the caller's side of
 * the service. The service reads promotions through IPromotionRepos and the level rates through
 * IVIPAndMediumDiscountRepos.
 */
using System;
using System.Collections.Generic;
using Selnotec.Domain.Model.Promotions;
using Selnotec.Domain.Model.Promotions.RuleEngine;
using Selnotec.Domain.Repository.Promotions;

namespace ProcessCartExample
{
    /// <summary>
    /// The caller's promotion store: here a dictionary in memory.
    /// </summary>
    class InMemoryPromotionRepos : IPromotionRepos
    {
        /// <summary>
        /// Keyed by promotion Id, so one id holds at most one promotion.
        /// </summary>
        private readonly Dictionary<string, IPromotion> promotions = new Dictionary<string, IPromotion>();

        public IEnumerable<IPromotion> GetAll() { return promotions.Values; }

        public IPromotion GetPromotionById(string promotionId)
        {
            IPromotion promotion;
            return promotions.TryGetValue(promotionId, out promotion) ? promotion : null;
        }

        /// <summary>
        /// Saving a promotion whose Id is already stored replaces the earlier one.
        /// </summary>
        public void Save(IPromotion promotion) { promotions[promotion.Id] = promotion; }

        public string SaveToXml() { throw new NotSupportedException(); }

        public void LoadFromXml(string xml) { throw new NotSupportedException(); }
    }

    /// <summary>
    /// The caller's member discounts: level 1 (VIP) pays 90%, level 2 (SVIP) 85%; no TenPay channel.
    /// </summary>
    class InMemoryVIPAndMediumDiscountRepos : IVIPAndMediumDiscountRepos
    {
        public Dictionary<int, decimal> GetAllVipDiscountList()
        {
            return new Dictionary<int, decimal> { { 1, 0.9m }, { 2, 0.85m } };
        }

        public string GetTenPaySourceId() { return string.Empty; }

        public decimal GetTenPayDiscount() { return 0m; }
    }

    class Program
    {
        static void Main()
        {
            var repos = new InMemoryPromotionRepos();
            // The fourth argument is null here, while the tests' Shop passes a point service in
            // that place.
            var service = new PromotionService(repos, new RuleFactory(), new InMemoryVIPAndMediumDiscountRepos(), null);

            var reach = new ReachAndDiscountPromotion { Id = "R200", Name = "满200减20", EndTime = DateTime.Now.AddDays(30) };
            reach.ReachAndDiscountTable.Add(200m, 20m);
            // The promotion is added first and then switched online by its Id, the same order that
            // the tests' Shop.Online uses.
            service.ConstantAdd(reach);
            service.MakePromotionOnline("R200");

            var cart = new Cart { UpdateTime = DateTime.Now, Buyer = new Customer { Level = "VIP" } };
            // The lines total 150 x 2 + 80 = 380. ProcessCartTests runs the same cart and expects
            // 38 off for VIP and 20 off for reaching 200, leaving 322.
            cart.Items.Add(Line("P001", "P001-M", 150m, 2));
            cart.Items.Add(Line("P002", "P002-L", 80m, 1));

            service.ProcessCart(cart);

            decimal total = 0m;
            foreach (CartItem item in cart.Items)
            {
                Console.WriteLine("{0} x{1}: sale {2:0.00}, price {3:0.00}, VIP -{4:0.00}, reach -{5:0.00}, subtotal {6:0.00}",
                    item.Product.SKU, item.Product.Amount, item.Product.SalePrice, item.Product.Price,
                    item.VIPDiscount, item.ReachDiscount, item.DiscountedSubtotal);
                // The cart total is summed here from the lines' discounted subtotals.
                total += item.DiscountedSubtotal;
            }
            Console.WriteLine("VIPDiscount {0:0.00}, ReachDiscount {1:0.00}, total {2:0.00}", cart.VIPDiscount, cart.ReachDiscount, total);
        }

        static CartItem Line(string id, string sku, decimal salePrice, int amount)
        {
            return new CartItem
            {
                Product = new Product { Id = id, SKU = sku, SalePrice = salePrice, OriginalPrice = salePrice, Amount = amount, Categories = new List<string> { "C1" } }
            };
        }
    }
}
