using System.Linq;
using Selnotec.Domain.Model.Promotions;
using Xunit;

namespace Selnotec.Domain.Tests
{
    public class ProcessCartTests
    {
        [Fact]
        public void ReachAndDiscountForVipBuyerGivesLinePricesDiscountsAndTotal()
        {
            Shop shop = new Shop();
            ReachAndDiscountPromotion reach = new ReachAndDiscountPromotion { Id = "R1" };
            reach.ReachAndDiscountTable.Add(200m, 20m);
            shop.Online(reach);
            Cart cart = Shop.Cart("VIP", Shop.Line("A", 150m, 2), Shop.Line("B", 80m, 1));

            shop.Service.ProcessCart(cart);

            Assert.Equal(38m, cart.VIPDiscount);
            Assert.Equal(20m, cart.ReachDiscount);
            Assert.Equal(new[] { 30m, 8m }, cart.Items.Select(i => i.VIPDiscount));
            Assert.Equal(20m, cart.Items.Sum(i => i.ReachDiscount));
            Assert.Equal(new[] { 127.11m, 67.78m }, cart.Items.Select(i => i.Product.Price));
            Assert.Equal(322m, cart.Items.Sum(i => i.DiscountedSubtotal));
            Assert.Contains(cart.Promotees, p => p.Id == "R1" && p.Discount == 20m);
        }
    }
}
