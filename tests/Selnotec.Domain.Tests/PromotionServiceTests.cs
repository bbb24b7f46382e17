/*
 * Unit tests for the promotion service, run through a Shop helper that owns the service and a
 * promotion repository and can put promotions online. The tests build buy-and-present,
 * buy-and-discount, more-buy-more-discount and custom-suit promotions over product sets, and check
 * cart returns, free-swap sets, member prices, suggestions, ordering of promotion lists, and which
 * changes to an online promotion are accepted or refused with CannotChangePromotionException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotec.Domain.Model.Promotions;
using Selnotec.Domain.Repository;
using Selnotec.Util.Extensions;
using Xunit;

namespace Selnotec.Domain.Tests
{
    public class PromotionServiceTests
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test starts with its own shop and an empty
        /// set of promotions.
        /// </summary>
        readonly Shop shop = new Shop();

        /// <summary>
        /// Buying two of product A earns a present from G, with more-buy-more-present switched on.
        /// </summary>
        static BuyAndPresentPromotion BuyTwoGetPresent()
        {
            BuyAndPresentPromotion promotion = new BuyAndPresentPromotion { Id = "BP", IsSupportMoreBuyMorePresent = true, PreferentialMessage = "买二送一" };
            promotion.BuyCriteria.Groups.Add(new BuyCriteriaGroup { Amount = 2, CriteriaSet = Shop.Set("A") });
            promotion.Presents.Add(Shop.Present("G"));
            return promotion;
        }

        /// <summary>
        /// Buying one A makes products in set B cheaper by a Discount of 10.
        /// </summary>
        static BuyAndDiscountPromotion BuyAGetBCheaper(string id = "BD")
        {
            BuyAndDiscountPromotion promotion = new BuyAndDiscountPromotion { Id = id, Discount = 10m, DiscountSet = Shop.Set("B") };
            promotion.BuyCriteria.Groups.Add(new BuyCriteriaGroup { Amount = 1, CriteriaSet = Shop.Set("A") });
            return promotion;
        }

        [Fact]
        public void ReturnTurnsAPresentNoLongerEarnedIntoANormalLineAtItsOriginalPrice()
        {
            shop.Online(BuyTwoGetPresent());
            Cart order = Shop.Cart("Normal", Shop.Line("A", 50m, 4));
            // Processing the cart for four A's creates the presents, and each one is then given G
            // at 30 as its selection.
            shop.Service.ProcessCart(order);
            foreach (Present present in order.Presents)
            {
                Product chosen = Shop.Product("G", 30m);
                present.Selected = new SelectedPresent { SKU = chosen.SKU, SelectedProduct = chosen };
            }
            Cart afterReturn = Shop.Cart("Normal", Shop.Line("A", 50m, 2));
            // Only two A's remain after the return, but the presents chosen for the original cart
            // are carried over.
            afterReturn.Presents = order.Presents;

            Cart result = shop.Service.Return(afterReturn);

            Assert.True(Assert.Single(result.Presents).IsSelected);
            Assert.Equal(new[] { "A", "G" }, result.Items.Select(i => i.Product.Id));
            // The present no longer earned becomes a normal line for G at its own price, so the
            // total is 2 × 50 for A plus 30 for G = 130.
            Assert.Equal(30m, result.Items[1].Product.Price);
            Assert.Equal(130m, result.Items.Sum(i => i.DiscountedSubtotal));
        }

        [Fact]
        public void FreeForChangeProductSetsComeFromSwappableSetsOnly()
        {
            MoreBuyMoreDiscountPromotion swappable = new MoreBuyMoreDiscountPromotion { Id = "M1", BuySet = Shop.Set("A") };
            swappable.BuySet.IsSupportFreeForSwap = true;
            shop.Online(swappable);
            shop.Online(new MoreBuyMoreDiscountPromotion { Id = "M2", BuySet = Shop.Set("A") });
            BuyAndPresentPromotion presents = BuyTwoGetPresent();
            presents.Presents[0].SelectionOptions[0].CriteriaSet = new ProductSet { ProductIds = { "G", "H" }, IsSupportFreeForSwap = true };
            shop.Online(presents);

            // M1's buy set allows free swaps, so that same set object comes back; M2's set does
            // not, so the answer is null.
            Assert.Same(swappable.BuySet, shop.Service.GetFreeForChangeProductSets("M1", Shop.Product("A", 1m)));
            Assert.Null(shop.Service.GetFreeForChangeProductSets("M2", Shop.Product("A", 1m)));
            // For the present promotion, a product in the swappable present selection set gets
            // that set back, while a product outside it gets an empty set, not null.
            Assert.Equal(new[] { "G", "H" }, shop.Service.GetFreeForChangeProductSets("BP", Shop.Product("G", 1m)).ProductIds);
            Assert.True(shop.Service.GetFreeForChangeProductSets("BP", Shop.Product("A", 1m)).IsEmpty);
        }

        [Fact]
        public void VipAndSvipPricesComeFromTheLevelTableAndNoneForSpecialProducts()
        {
            Product special = Shop.Product("B", 100m);
            special.SpecialOfferType = "MoneyPoint";

            IDictionary<string, decimal> prices = shop.Service.GetVIPSVIPPrice(Shop.Product("A", 100m));

            // A product at 100 gets a VIP price of 90 and an SVIP price of 80.
            Assert.Equal(90m, prices["VIP"]);
            Assert.Equal(80m, prices["SVIP"]);
            // A product with a special offer type gets no price table at all.
            Assert.Null(shop.Service.GetVIPSVIPPrice(special));
        }

        [Fact]
        public void SuggestBasedOnSingleProductGroupsThePromotionsItCanTakePartInByType()
        {
            shop.Online(BuyTwoGetPresent());
            shop.Online(BuyAGetBCheaper("BD1"));
            shop.Online(BuyAGetBCheaper("BD2"));
            shop.Online(new MoreBuyMoreDiscountPromotion { Id = "M1", BuySet = Shop.Set("C") });
            // Product A is bought by BP, BD1 and BD2 but not by M1, whose buy set is C.
            Product product = Shop.Product("A", 100m, 3);

            IList<Suggestion> suggestions = shop.Service.SuggestBasedOnSingleProduct(product);

            // The suggestions are compared after sorting, so the order of the suggestions and of
            // the promotions inside them does not matter; both discount promotions share one
            // suggestion because they have the same type.
            Assert.Equal(new[] { "BD1,BD2", "BP" }, suggestions.Select(s => string.Join(",", s.Promotions.Select(p => p.Id).OrderBy(id => id))).OrderBy(ids => ids));
            Assert.Contains(suggestions, s => s.Type == "BuyAndDiscountPromotion" && s.Promotions.Count == 2);
            // The service leaves the product's Amount at 1 although it was created with 3.
            Assert.Equal(1, product.Amount);
        }

        [Fact]
        public void RelatedPromotionsHaveAMessageRelateToTheProductAndComeNewestFirst()
        {
            BuyAndDiscountPromotion older = BuyAGetBCheaper("OLD");
            older.PreferentialMessage = "older";
            shop.Online(older);
            // Moving the start time back after going online makes OLD the older of the two.
            older.StartTime = DateTime.Now.AddHours(-1);
            BuyAndDiscountPromotion newer = BuyAGetBCheaper("NEW");
            newer.PreferentialMessage = "newer";
            shop.Online(newer);
            // SILENT has no preferential message, and BP's sets do not hold B, so neither may
            // appear in the list.
            shop.Online(BuyAGetBCheaper("SILENT"));
            shop.Online(BuyTwoGetPresent());

            IList<PromotionInfo> related = shop.Service.GetRelatedPromotions(Shop.Product("B", 10m));

            Assert.Equal(new[] { "NEW", "OLD" }, related.Select(p => p.Id));
        }

        [Fact]
        public void AllPromotionsListThoseNeverOnlineFirstThenNewestFirstThenById()
        {
            // Z is added without going online, so it comes first; BP is onlined last and so is the
            // newest; A and B share a start time and fall back to Id order.
            shop.Service.ConstantAdd(BuyAGetBCheaper("Z"));
            shop.Online(BuyAGetBCheaper("B")).StartTime = DateTime.Now.AddHours(-1);
            shop.Online(BuyAGetBCheaper("A")).StartTime = DateTime.Now.AddHours(-1);
            shop.Online(BuyTwoGetPresent());

            Assert.Equal(new[] { "Z", "BP", "A", "B" }, shop.Service.GetAllPromotions().Select(p => p.Id));
            // The typed list keeps the same order and drops promotions of other types.
            Assert.Equal(new[] { "Z", "A", "B" }, shop.Service.GetPromotions<BuyAndDiscountPromotion>().Select(p => p.Id));
            Assert.Same(shop.Repos.Promotions["BP"], shop.Service.GetPromotion<BuyAndPresentPromotion>("BP"));
            // Asking for an existing Id with the wrong type gives null instead of throwing.
            Assert.Null(shop.Service.GetPromotion<BuyAndDiscountPromotion>("BP"));
        }

        [Fact]
        public void ConstantAddRefusesAnIdAlreadyThere()
        {
            shop.Service.ConstantAdd(BuyAGetBCheaper());

            // A second promotion with the same Id is refused.
            Assert.Throws<AlreadyExistsException<IPromotion>>(() => shop.Service.ConstantAdd(BuyAGetBCheaper()));
        }

        [Fact]
        public void PromotionGoesOnlineOnceAndOfflineEndsIt()
        {
            BuyAndDiscountPromotion promotion = shop.Online(BuyAGetBCheaper());
            Assert.True(promotion.IsOnlineWhen(DateTime.Now));

            // Making an already online promotion online again is refused.
            Assert.Throws<CannotMakePromotionOnlineWitchAlreadyMadeOfflineException>(() => shop.Service.MakePromotionOnline("BD"));
            shop.Service.MakePromotionOffline("BD");

            // After going offline the promotion is no longer online a moment later.
            Assert.False(promotion.IsOnlineWhen(DateTime.Now.AddSeconds(1)));
        }

        [Fact]
        public void UpdatePromotionInfoCopiesOnlyTheBasicFields()
        {
            shop.Service.ConstantAdd(BuyAGetBCheaper());

            shop.Service.UpdatePromotionInfo(new PromotionInfo { Id = "BD", Name = "新名", Description = "说明", Visible = false, Discount = 99m });

            BuyAndDiscountPromotion stored = (BuyAndDiscountPromotion)shop.Repos.Promotions["BD"];
            Assert.Equal("新名", stored.Name);
            Assert.Equal("说明", stored.Description);
            Assert.False(stored.Visible);
            // Discount keeps its original 10 because only Name, Description and Visible are
            // copied.
            Assert.Equal(10m, stored.Discount);
        }

        [Fact]
        public void UpdateOfAnOnlinedPromotionTakesAddedIdsAndRefusesRemovedIdsOrAnotherDiscount()
        {
            shop.Online(BuyAGetBCheaper());
            // Serialization clones let the update differ from the stored promotion without sharing
            // its lists.
            BuyAndDiscountPromotion added = ((BuyAndDiscountPromotion)shop.Repos.Promotions["BD"]).CloneBySerialization();
            added.DiscountSet.ProductIds.Add("C");
            BuyAndDiscountPromotion removed = added.CloneBySerialization();
            // Cloned from the updated version, this one holds only C, so B has been taken away.
            removed.DiscountSet.ProductIds.Remove("B");
            BuyAndDiscountPromotion discount = added.CloneBySerialization();
            // Same products as the stored promotion, but the discount changes from 10 to 5.
            discount.Discount = 5m;

            shop.Service.UpdatePromotion(added);

            Assert.Equal(new[] { "B", "C" }, ((BuyAndDiscountPromotion)shop.Repos.Promotions["BD"]).DiscountSet.ProductIds);
            Assert.Throws<CannotChangePromotionException>(() => shop.Service.UpdatePromotion(removed));
            Assert.Throws<CannotChangePromotionException>(() => shop.Service.UpdatePromotion(discount));
        }

        [Fact]
        public void UpdateOfAnOnlinedPromotionReadsAnUnsetAllowedSpecialOfferTypeAsAll()
        {
            shop.Online(BuyAGetBCheaper());
            BuyAndDiscountPromotion narrowed = ((BuyAndDiscountPromotion)shop.Repos.Promotions["BD"]).CloneBySerialization();
            // Unset on the stored promotion means all types are allowed, so naming one type
            // narrows it and is refused, while an update that leaves it unset is accepted.
            narrowed.AllowedSpecialOfferType = "TimeLimited";
            BuyAndDiscountPromotion same = ((BuyAndDiscountPromotion)shop.Repos.Promotions["BD"]).CloneBySerialization();
            same.Name = "renamed";

            shop.Service.UpdatePromotion(same);

            Assert.Equal("renamed", shop.Repos.Promotions["BD"].Name);
            Assert.Throws<CannotChangePromotionException>(() => shop.Service.UpdatePromotion(narrowed));
        }

        [Fact]
        public void MediumIdsAreCheckedOnlyOnceThePromotionHasBeenOnline()
        {
            // The promotion has never been online, so its media list can be replaced freely.
            shop.Service.ConstantAdd(BuyAGetBCheaper("NEVER"));
            BuyAndDiscountPromotion forMedium = BuyAGetBCheaper("NEVER");
            forMedium.ForMediumIds = new List<string> { "m1" };
            BuyAndDiscountPromotion onlined = BuyAGetBCheaper("ON");
            onlined.ForMediumIds = new List<string> { "m1", "m2" };
            shop.Online(onlined);
            BuyAndDiscountPromotion dropped = onlined.CloneBySerialization();
            // m1 is dropped here, which an onlined promotion refuses.
            dropped.ForMediumIds = new List<string> { "m2", "m3" };
            BuyAndDiscountPromotion kept = onlined.CloneBySerialization();
            // Keeping m1 and m2 and adding m3 is accepted.
            kept.ForMediumIds.Add("m3");

            shop.Service.UpdatePromotion(forMedium);
            shop.Service.UpdatePromotion(kept);

            Assert.Equal(new[] { "m1" }, shop.Repos.Promotions["NEVER"].ForMediumIds);
            Assert.Equal(new[] { "m1", "m2", "m3" }, shop.Repos.Promotions["ON"].ForMediumIds);
            Assert.Throws<CannotChangePromotionException>(() => shop.Service.UpdatePromotion(dropped));
        }

        static CustomSuitPromotion SuitOfThree(string id)
        {
            // A suit of three items for 200, taking one or two tops and at least one pants.
            CustomSuitPromotion suit = new CustomSuitPromotion { Id = id, Amount = 3, Price = 200m };
            suit.Criterias.Add(new CustomSuitPromotionCriteria { Name = "tops", CriteriaSet = Shop.Set("T"), Min = 1, Max = 2 });
            suit.Criterias.Add(new CustomSuitPromotionCriteria { Name = "pants", CriteriaSet = Shop.Set("P"), Min = 1 });
            return suit;
        }

        [Fact]
        public void NextCustomSuitItemChoicesKeepEachCriterionsMinAndMaxAndTheSuitsAmount()
        {
            shop.Service.ConstantAdd(SuitOfThree("S"));

            // With one top both criteria are still open; a single line holding two tops reaches
            // the tops maximum of 2, so only pants remain.
            IList<CustomSuitPromotionCriteria> afterOneTop = shop.Service.NextCustomSuitItemChoices("S", new List<Product> { Shop.Product("T", 1m) });
            IList<CustomSuitPromotionCriteria> afterTwoTops = shop.Service.NextCustomSuitItemChoices("S", new List<Product> { Shop.Product("T", 1m, 2) });
            // One top and two pants make three items, the suit's Amount, so no further choice is
            // offered.
            IList<CustomSuitPromotionCriteria> full = shop.Service.NextCustomSuitItemChoices("S", new List<Product> { Shop.Product("T", 1m), Shop.Product("P", 1m), Shop.Product("P", 1m) });

            Assert.Equal(new[] { "tops", "pants" }, afterOneTop.Select(c => c.Name));
            Assert.Equal(new[] { "pants" }, afterTwoTops.Select(c => c.Name));
            Assert.Empty(full);
        }

        [Fact]
        public void CurrentVisibleCustomSuitsAreOnlineAndVisible()
        {
            shop.Online(SuitOfThree("ON"));
            CustomSuitPromotion hidden = SuitOfThree("HIDDEN");
            hidden.Visible = false;
            shop.Online(hidden);
            shop.Service.ConstantAdd(SuitOfThree("NEVER"));

            // HIDDEN is online but not visible and NEVER was never online, so only ON is listed.
            Assert.Equal(new[] { "ON" }, shop.Service.GetAllCurrentVisibleCustomSuits().Select(p => p.Id));
        }
    }
}
