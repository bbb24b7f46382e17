/*
 * Drives PromotionService.ProcessCart end to end over the in-memory Shop, with one promotion type
 * or discount source per test. Each test checks the figures left on the cart, its lines, its suits
 * and its presents. xUnit builds a new class instance per test, so each test gets a fresh Shop.
 * The few tests that need a second, separate setup make their own Shop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotec.Domain.Model.Promotions;
using Xunit;

namespace Selnotec.Domain.Tests
{
    public class ProcessCartTests
    {
        readonly Shop shop = new Shop();

        [Fact]
        public void ReachAndDiscountForVipBuyerGivesLinePricesDiscountsAndTotal()
        {
            ReachAndDiscountPromotion reach = new ReachAndDiscountPromotion { Id = "R1" };
            reach.ReachAndDiscountTable.Add(200m, 20m);
            shop.Online(reach);
            // A at 150 x 2 and B at 80 x 1 total 380. VIP pays 90%, so 30 and 8 come off, leaving
            // 342, which reaches the 200 tier.
            Cart cart = Shop.Cart("VIP", Shop.Line("A", 150m, 2), Shop.Line("B", 80m, 1));

            shop.Service.ProcessCart(cart);

            Assert.Equal(38m, cart.VIPDiscount);
            Assert.Equal(20m, cart.ReachDiscount);
            Assert.Equal(new[] { 30m, 8m }, cart.Items.Select(i => i.VIPDiscount));
            Assert.Equal(20m, cart.Items.Sum(i => i.ReachDiscount));
            // After VIP, A costs 135 and B costs 72. The 20 reach discount fits 7.89 off each A
            // unit (15.78) and the remaining 4.22 off B, giving 127.11 and 67.78.
            Assert.Equal(new[] { 127.11m, 67.78m }, cart.Items.Select(i => i.Product.Price));
            // 380 less 38 less 20 is 322.
            Assert.Equal(322m, cart.Items.Sum(i => i.DiscountedSubtotal));
            Assert.Contains(cart.Promotees, p => p.Id == "R1" && p.Discount == 20m);
        }

        [Fact]
        public void ReachAndDiscountOnBuySetTakesTheHighestTierReachedBySetLinesOnly()
        {
            ReachAndDiscountPromotion reach = new ReachAndDiscountPromotion { Id = "R1", BuySet = Shop.Set("A") };
            reach.ReachAndDiscountTable.Add(100m, 10m);
            reach.ReachAndDiscountTable.Add(200m, 30m);
            reach.ReachAndDiscountTable.Add(300m, 50m);
            shop.Online(reach);
            // Only A counts toward the set. Its 240 reaches the 200 tier for 30, whereas adding
            // B's 500 would have reached the 300 tier.
            Cart cart = Shop.Cart("Normal", Shop.Line("A", 120m, 2), Shop.Line("B", 500m, 1));

            shop.Service.ProcessCart(cart);

            Assert.Equal(30m, cart.ReachDiscount);
            Assert.Equal(new[] { 30m, 0m }, cart.Items.Select(i => i.ReachDiscount));
            // The 30 falls on A's two units, 15 each, so 120 becomes 105.
            Assert.Equal(105m, cart.Items[0].Product.Price);
            Assert.Equal("R1", Assert.Single(cart.Items[0].Promotees).Id);
        }

        [Fact]
        public void MoreBuyMoreDiscountMovesTheTierReachedIntoAutoSuits()
        {
            MoreBuyMoreDiscountPromotion promotion = new MoreBuyMoreDiscountPromotion { Id = "M1", BuySet = Shop.Set("A") };
            promotion.PriceTable.Add(3, 200m);
            shop.Online(promotion);
            // Three A at 100 match the 3-unit tier priced at 200.
            Cart cart = Shop.Cart("Normal", Shop.Line("A", 100m, 3));

            shop.Service.ProcessCart(cart);

            // The matched units leave Items and move to AutoSuits.
            Assert.Empty(cart.Items);
            CartItem suit = Assert.Single(cart.AutoSuits);
            Assert.Equal(3, suit.Product.Amount);
            // 200 over 3 units is 66.67 each, rounded to cents, and 300 less 200 gives the 100
            // discount.
            Assert.Equal(66.67m, suit.Product.Price);
            Assert.Equal(100m, cart.MoreBuyBoreDiscount);

            Cart alreadyShared = Shop.Cart("Normal", Shop.Line("A", 100m, 2));
            // ShareDiscount is applied to this line before the cart is processed.
            Product.ShareDiscount(new[] { alreadyShared.Items[0].Product }, 20m);
            // The new tier is added to the same object that Online was given.
            promotion.PriceTable.Add(2, 150m);
            shop.Service.ProcessCart(alreadyShared);

            // The suit's SalePrice is the 2-unit tier price of 150 split over two units.
            Assert.Equal(75m, Assert.Single(alreadyShared.AutoSuits).Product.SalePrice);
        }

        static BuyAndPresentPromotion BuyTwoGetPresent(bool moreBuyMorePresent)
        {
            // Buying two A earns one present of G at price 0.
            BuyAndPresentPromotion promotion = new BuyAndPresentPromotion { Id = "BP", IsSupportMoreBuyMorePresent = moreBuyMorePresent };
            promotion.BuyCriteria.Groups.Add(new BuyCriteriaGroup { Amount = 2, CriteriaSet = Shop.Set("A") });
            promotion.Presents.Add(Shop.Present("G"));
            return promotion;
        }

        [Fact]
        public void BuyAndPresentGivesAPresentPerBatchOnlyWhenMoreBuyMorePresentIsSupported()
        {
            shop.Online(BuyTwoGetPresent(true));
            // Five A make two whole batches of two; the fifth unit earns nothing.
            Cart batches = Shop.Cart("Normal", Shop.Line("A", 10m, 5));
            Cart below = Shop.Cart("Normal", Shop.Line("A", 10m, 1));

            shop.Service.ProcessCart(batches);
            shop.Service.ProcessCart(below);

            Assert.Equal(2, batches.Presents.Count);
            // Each present carries the promotion id followed by `0.
            Assert.All(batches.Presents, p => Assert.Equal("BP`0", p.Id));
            // A single A is below the batch size of two.
            Assert.Empty(below.Presents);
        }

        [Fact]
        public void BuyAndPresentGivesOneBatchWithoutMoreBuyMorePresent()
        {
            shop.Online(BuyTwoGetPresent(false));
            Cart cart = Shop.Cart("Normal", Shop.Line("A", 10m, 5));

            shop.Service.ProcessCart(cart);

            // Without more-buy-more-present, the five A earn one present, not two.
            Assert.Single(cart.Presents);
        }

        static CustomSuitPromotion SuitOfTwo(string id)
        {
            // A suit of two items for 150, needing at least one of T1 or T2 and one P1.
            CustomSuitPromotion suit = new CustomSuitPromotion { Id = id, Amount = 2, Price = 150m };
            suit.Criterias.Add(new CustomSuitPromotionCriteria { Name = "tops", CriteriaSet = Shop.Set("T1", "T2"), Min = 1 });
            suit.Criterias.Add(new CustomSuitPromotionCriteria { Name = "pants", CriteriaSet = Shop.Set("P1"), Min = 1 });
            return suit;
        }

        static CustomSuit CartSuit(string id, int idInCart)
        {
            // T1 at 100 and P1 at 80 make 180 before the suit price is applied.
            return new CustomSuit { Id = id, IdInCart = idInCart, SuitItems = new List<Product> { Shop.Product("T1", 100m), Shop.Product("P1", 80m) } };
        }

        [Fact]
        public void CustomSuitDiscountIsSuitPriceLessDefinedPriceSharedOverItsItems()
        {
            shop.Online(SuitOfTwo("S1"));
            Cart cart = Shop.Cart("Normal");
            cart.CustomSuits.Add(CartSuit("S1", 1));

            shop.Service.ProcessCart(cart);

            CustomSuit suit = Assert.Single(cart.CustomSuits);
            // 180 less the suit price of 150.
            Assert.Equal(30m, cart.SuitDiscount);
            Assert.Equal(150m, suit.Price);
            Assert.Equal(150m, suit.DefinedPrice);
            Assert.Equal("S1", suit.Promotee.Id);
        }

        [Fact]
        public void UnknownCustomSuitThrowsInvalidCustomSuits()
        {
            Cart cart = Shop.Cart("Normal");
            cart.CustomSuits.Add(CartSuit("NoSuchSuit", 1));

            // No promotion is online under this suit's id, so processing throws.
            Assert.Throws<InvalidCustomSuitsException>(() => shop.Service.ProcessCart(cart));
        }

        [Fact]
        public void BuyCustomSuitAndPresentGivesPresentsWhenEnoughSuitsOfItsSetAreInTheCart()
        {
            shop.Online(SuitOfTwo("S1"));
            // The present needs two suits from the S1 set.
            BuyCustomSuitAndPresentPromotion promotion = new BuyCustomSuitAndPresentPromotion { Id = "BCS", CustomSuitSet = new CustomSuitSet { Amount = 2, SelfSuitIds = new List<string> { "S1" } } };
            promotion.Presents.Add(Shop.Present("G"));
            shop.Online(promotion);
            Cart two = Shop.Cart("Normal");
            two.CustomSuits.Add(CartSuit("S1", 1));
            two.CustomSuits.Add(CartSuit("S1", 2));
            Cart one = Shop.Cart("Normal");
            one.CustomSuits.Add(CartSuit("S1", 1));

            shop.Service.ProcessCart(two);
            shop.Service.ProcessCart(one);

            // Two S1 suits meet the set's amount of two; one suit does not.
            Assert.Equal("BCS`0", Assert.Single(two.Presents).Id);
            Assert.Empty(one.Presents);

            // A separate Shop, so BCS is not online there.
            Shop zeroAmount = new Shop();
            zeroAmount.Online(SuitOfTwo("S1"));
            // This promotion shares CustomSuitSet with BCS and adds a buy group of amount 0 over
            // A.
            BuyCustomSuitAndPresentPromotion zero = new BuyCustomSuitAndPresentPromotion { Id = "BCZ", CustomSuitSet = promotion.CustomSuitSet };
            zero.BuyCriteria.Groups.Add(new BuyCriteriaGroup { Amount = 0, CriteriaSet = Shop.Set("A") });
            zero.Presents.Add(Shop.Present("G"));
            zeroAmount.Online(zero);
            Cart withA = Shop.Cart("Normal", Shop.Line("A", 10m, 1));
            withA.CustomSuits.Add(CartSuit("S1", 1));
            withA.CustomSuits.Add(CartSuit("S1", 2));
            zeroAmount.Service.ProcessCart(withA);

            // Even with two S1 suits and an A line, this promotion gives no present and leaves A
            // with no promoter.
            Assert.Empty(withA.Presents);
            Assert.Empty(withA.Items[0].Promoters);
        }

        [Fact]
        public void ReachAndPresentReachesOnItsBuySetAndOnTheWholeOrderWhenTheSetIsEmpty()
        {
            ReachAndPresentPromotion onSet = new ReachAndPresentPromotion { Id = "RS", Reach = 100m, BuySet = Shop.Set("A") };
            onSet.Presents.Add(Shop.Present("G"));
            ReachAndPresentPromotion onOrder = new ReachAndPresentPromotion { Id = "RO", Reach = 150m };
            onOrder.Presents.Add(Shop.Present("H"));
            shop.Online(onSet);
            shop.Online(onOrder);
            // Set only: A's 120 reaches RS's 100, while the order total of 120 stays below RO's
            // 150.
            Cart setOnly = Shop.Cart("Normal", Shop.Line("A", 60m, 2));
            // Whole order: A's 60 misses RS's 100, while 160 over the whole order reaches RO's
            // 150.
            Cart order = Shop.Cart("Normal", Shop.Line("A", 60m, 1), Shop.Line("B", 100m, 1));

            shop.Service.ProcessCart(setOnly);
            shop.Service.ProcessCart(order);

            Assert.Equal("RS`0", Assert.Single(setOnly.Presents).Id);
            Assert.Equal("RO`0", Assert.Single(order.Presents).Id);
        }

        [Fact]
        public void BuyAndDiscountTakesTheDiscountOffDiscountSetLinesOnceTheBuyCriteriaAreMet()
        {
            BuyAndDiscountPromotion promotion = new BuyAndDiscountPromotion { Id = "BD", Discount = 10m, DiscountSet = Shop.Set("B") };
            promotion.BuyCriteria.Groups.Add(new BuyCriteriaGroup { Amount = 1, CriteriaSet = Shop.Set("A") });
            shop.Online(promotion);
            // A meets the buy group, so each of B's two units loses 10: 20 off in all, and 50
            // becomes 40.
            Cart cart = Shop.Cart("Normal", Shop.Line("A", 100m, 1), Shop.Line("B", 50m, 2));
            Cart withoutBuy = Shop.Cart("Normal", Shop.Line("B", 50m, 2));

            shop.Service.ProcessCart(cart);
            shop.Service.ProcessCart(withoutBuy);

            Assert.Equal(20m, cart.BuyDiscount);
            Assert.Equal(new[] { 100m, 40m }, cart.Items.Select(i => i.Product.SalePrice));
            // Without A in the cart, B keeps its price.
            Assert.Equal(0m, withoutBuy.BuyDiscount);
        }

        [Fact]
        public void ReachAndFreightFreeClearsFreightAtTheReachAndSuggestsTheShortfallBelowIt()
        {
            shop.Online(new ReachAndFreightFreePromotion { Id = "F1", Reach = 100m });
            Cart reached = Shop.Cart("Normal", Shop.Line("A", 120m, 1));
            // The 120 line reaches 100, so the freight of 10 becomes the promotion's discount.
            reached.Freight = 10m;
            Cart below = Shop.Cart("Normal", Shop.Line("A", 60m, 1));
            below.Freight = 10m;

            shop.Service.ProcessCart(reached);
            shop.Service.ProcessCart(below);

            Assert.Equal(0m, reached.Freight);
            Assert.Contains(reached.Promotees, p => p.Id == "F1" && p.Discount == 10m);
            Assert.Equal(10m, below.Freight);
            // 60 is 40 short of 100, and the suggestion message quotes that 40.
            Assert.Equal(40m, below.FreeFreightBalance);
            Assert.Contains(below.Suggestions, s => s.SuggestMessage == "还差 40元 免运费");
        }

        [Fact]
        public void VipRateComesFromTheLevelTableAndSpecialProductsAreLeftOut()
        {
            Product special = Shop.Product("B", 100m);
            // The special offer type keeps B out of the VIP rate.
            special.SpecialOfferType = "SpecialPrice";
            Cart cart = Shop.Cart("SVIP", Shop.Line("A", 100m, 1), new CartItem { Product = special });

            shop.Service.ProcessCart(cart);

            // SVIP pays 80% in DiscountRepos, so A's 100 becomes 80, while B stays at 100.
            Assert.Equal(20m, cart.VIPDiscount);
            Assert.Equal(new[] { 80m, 100m }, cart.Items.Select(i => i.Product.Price));
        }

        [Fact]
        public void TenPayMediumDiscountAppliesToBuyersFromThatMedium()
        {
            shop.Discounts.TenPaySourceId = "TenPay";
            shop.Discounts.TenPayDiscount = 0.95m;
            Cart cart = Shop.Cart("Normal", Shop.Line("A", 200m, 1));
            // This differs in case from the source id TenPay, yet the test expects the discount,
            // so the match ignores case.
            cart.Buyer.MediumId = "tenpay";

            shop.Service.ProcessCart(cart);

            // 200 at 95% is 190, and the 10 off is recorded under Reserved050.
            Assert.Equal(190m, cart.Items[0].Product.Price);
            Assert.Contains(cart.Promotees, p => p.Id == "Reserved050" && p.Discount == 10m);

            Shop noChannel = new Shop();
            // With no source id, even a buyer from tenpay gets no medium discount.
            noChannel.Discounts.TenPaySourceId = null;
            noChannel.Discounts.TenPayDiscount = 0.95m;
            Cart unmatched = Shop.Cart("Normal", Shop.Line("A", 200m, 1), Shop.Line("B", 80m, 1));
            unmatched.Buyer.MediumId = "tenpay";

            noChannel.Service.ProcessCart(unmatched);

            Assert.Equal(new[] { 200m, 80m }, unmatched.Items.Select(i => i.Product.Price));
            Assert.DoesNotContain(unmatched.Promotees, p => p.Id == "Reserved050");
        }

        [Fact]
        public void GivenPointsAreAskedPerLineWithSaleTypeAndLevel()
        {
            Cart cart = Shop.Cart("VIP", Shop.Line("A", 100m, 2));

            shop.Service.ProcessCart(cart);

            // One call is made for the line, not one per unit, with the sale type given by name
            // and the level by number (VIP is 1).
            Assert.Equal(new[] { "A:Normal:1" }, shop.Points.Asked);
            // PointService turns the VIP price of 90 into 90 points a unit, and two units give 180
            // for the cart.
            Assert.Equal(90, cart.Items[0].Product.GivenPoint);
            Assert.Equal(180, cart.GivenPoint);
        }

        [Fact]
        public void ExcludedAndNotYetOnlinePromotionsAreNotApplied()
        {
            ReachAndDiscountPromotion reach = new ReachAndDiscountPromotion { Id = "R1" };
            reach.ReachAndDiscountTable.Add(10m, 5m);
            shop.Online(reach);
            Cart excluded = Shop.Cart("Normal", Shop.Line("A", 100m, 1));
            Cart earlier = Shop.Cart("Normal", Shop.Line("A", 100m, 1));
            // This cart's UpdateTime is a day earlier than the moment R1 was put online.
            earlier.UpdateTime = DateTime.Now.AddDays(-1);

            // R1 is passed in the excluded list.
            shop.Service.ProcessCart(excluded, new List<string> { "R1" });
            shop.Service.ProcessCart(earlier);

            Assert.Equal(0m, excluded.ReachDiscount);
            Assert.Equal(0m, earlier.ReachDiscount);
        }

        [Fact]
        public void CartCarryingAPresentNobodyChoseCanBeProcessedAgain()
        {
            shop.Online(BuyTwoGetPresent(false));
            Cart cart = Shop.Cart("Normal", Shop.Line("A", 10m, 2));
            shop.Service.ProcessCart(cart);
            Present carried = Assert.Single(cart.Presents);
            // No option of the present has been chosen.
            Assert.Null(carried.Selected);
            Cart next = Shop.Cart("Normal", Shop.Line("A", 10m, 2));
            // The next cart carries the first cart's present list over unchanged.
            next.Presents = cart.Presents;

            shop.Service.ProcessCart(next);

            // Reprocessing keeps the unchosen present rather than dropping it.
            Assert.Equal(carried.Index, Assert.Single(next.Presents).Index);
            Assert.Empty(next.RemovedPresents);
        }
    }
}
