/*
 * Unit tests for the promotion domain model, each building small products, carts and promotions
 * and asserting one rule. They cover how a product set may be changed once online, how membership
 * and constraint matching work, how a discount is spread over unit prices and a leftover cent
 * settled, special-offer and time-window checks, how constraints combine, and how a promotion's
 * URL is copied into display positions. Contexts are built fresh per evaluation because
 * constraints record matched lines into the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotec.Domain.Model.Promotions;
using Selnotec.Domain.Model.Promotions.RuleEngine;
using Selnotec.Domain.Model.Promotions.RuleEngine.Constraints;
using Xunit;

namespace Selnotec.Domain.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Each replacement set drops exactly one part of the original: product ids, category ids,
        /// category-change ids, then swap support. Any such removal must throw.
        /// </summary>
        [Fact]
        public void ChangeOnlinedSetRefusesRemovingIdsOrSwapSupport()
        {
            ProductSet set = new ProductSet { ProductIds = { "A" }, CategoryIds = { "C1" }, ProductIdsForCategoryChange = { "X" }, IsSupportFreeForSwap = true };

            Assert.Throws<CannotChangeProductSetException>(() => set.ChangeOnlinedTo(new ProductSet { CategoryIds = { "C1" }, ProductIdsForCategoryChange = { "X" }, IsSupportFreeForSwap = true }));
            Assert.Throws<CannotChangeProductSetException>(() => set.ChangeOnlinedTo(new ProductSet { ProductIds = { "A" }, ProductIdsForCategoryChange = { "X" }, IsSupportFreeForSwap = true }));
            Assert.Throws<CannotChangeProductSetException>(() => set.ChangeOnlinedTo(new ProductSet { ProductIds = { "A" }, CategoryIds = { "C1" }, IsSupportFreeForSwap = true }));
            Assert.Throws<CannotChangeProductSetException>(() => set.ChangeOnlinedTo(new ProductSet { ProductIds = { "A" }, CategoryIds = { "C1" }, ProductIdsForCategoryChange = { "X" } }));
        }

        /// <summary>
        /// The starting set lacks category-change ids and swap support, so the change adds to every
        /// part at once.
        /// </summary>
        [Fact]
        public void ChangeOnlinedSetTakesAddedIds()
        {
            ProductSet set = new ProductSet { ProductIds = { "A" }, CategoryIds = { "C1" } };

            set.ChangeOnlinedTo(new ProductSet { ProductIds = { "A", "B" }, CategoryIds = { "C1", "C2" }, ProductIdsForCategoryChange = { "X" }, IsSupportFreeForSwap = true });

            Assert.Equal(new[] { "A", "B" }, set.ProductIds);
            Assert.Equal(new[] { "C1", "C2" }, set.CategoryIds);
            // Product X is built with category C9, which the set does not list, so the match must
            // come from the category-change ids taken over in the change.
            Assert.True(set.Contains(Shop.Product("X", 1m, 1, "C9")));
            Assert.True(set.IsSupportFreeForSwap);
        }

        [Fact]
        public void SetContainsAProductByIdOrByOneOfItsCategories()
        {
            ProductSet set = new ProductSet { ProductIds = { "A" }, CategoryIds = { "027" } };

            Assert.True(set.Contains(Shop.Product("A", 1m, 1, "C9")));
            Assert.True(set.Contains(new Product { Id = "B", Categories = new List<string> { "C9", "027" } }));
            // Category "27" does not match "027": categories compare as exact strings, with no
            // numeric reading.
            Assert.False(set.Contains(Shop.Product("B", 1m, 1, "27")));
        }

        [Fact]
        public void CategoryListConstraintMatchesOnlyItemsOfItsCategories()
        {
            // Line A (category C2) should be skipped and line B (C1) kept, so exactly one match is
            // recorded in the context.
            ICalculationContext context = new CalculationContext { Cart = Shop.Cart("Normal", Shop.Line("A", 10m, 1, "C2"), Shop.Line("B", 10m, 1, "C1")) };

            Assert.True(new ProductListByCategoryConstraint(new[] { "C1" }).Evaluate(context));
            Assert.Equal("B", Assert.Single(context.Matches).Product.Id);
        }

        /// <summary>
        /// Lines total 100 + 2 × 50 = 200, so a 30 discount splits evenly: 15 on each line. A drops
        /// to 85, and B's 15 is spread over two units, 7.5 each, giving 42.5. Nothing is left over.
        /// </summary>
        [Fact]
        public void ShareDiscountCutsEachUnitPriceInProportion()
        {
            List<Product> products = new List<Product> { Shop.Product("A", 100m), Shop.Product("B", 50m, 2) };

            decimal remainder = Product.ShareDiscount(products, 30m, DiscountType.ReachDiscount);

            Assert.Equal(0m, remainder);
            Assert.Equal(new[] { 85m, 42.5m }, products.Select(p => p.Price));
            Assert.Equal(new[] { 15m, 15m }, products.Select(p => p.ReachDiscount));
        }

        /// <summary>
        /// Three units at 10 take 10 off as 3.33 each, which leaves 0.01 undistributed.
        /// </summary>
        [Fact]
        public void RemainderGoesToAQuantityOneProductElseIsSpreadOverTheLastWhenItDividesEvenly()
        {
            List<Product> withSingle = new List<Product> { Shop.Product("A", 10m, 3), Shop.Product("B", 10m) };
            List<Product> onlyTriple = new List<Product> { Shop.Product("A", 10m, 3) };
            decimal remainder = Product.ShareDiscount(onlyTriple, 10m);

            Assert.Equal(0.01m, remainder);
            // A quantity-one product can absorb a single cent, so B drops from 10 to 9.99.
            Assert.True(Product.RemainderAdjustment(withSingle, 0.01m));
            Assert.Equal(9.99m, withSingle[1].Price);
            // A cent cannot be split evenly over three units, so the adjustment is refused. Three
            // cents can: each unit loses one more, 6.67 becoming 6.66.
            Assert.False(Product.RemainderAdjustment(onlyTriple, remainder));
            Assert.True(Product.RemainderAdjustment(onlyTriple, 0.03m));
            Assert.Equal(6.66m, onlyTriple[0].Price);
        }

        /// <summary>
        /// Offer types are comma-separated flag strings. A product carrying both TimeLimited and
        /// Clearance passes only when the promotion allows both, or allows anything.
        /// </summary>
        [Fact]
        public void SpecialOfferProductIsAllowedOnlyWhenAllItsFlagsAreAllowed()
        {
            BuyAndDiscountPromotion unrestricted = new BuyAndDiscountPromotion();
            BuyAndDiscountPromotion timeLimitedOnly = new BuyAndDiscountPromotion { AllowedSpecialOfferType = "TimeLimited" };
            BuyAndDiscountPromotion both = new BuyAndDiscountPromotion { AllowedSpecialOfferType = "TimeLimited, Clearance" };
            Product product = new Product { SpecialOfferType = "TimeLimited, Clearance" };

            Assert.True(unrestricted.isAllowWithSpecialOfferFor(product));
            Assert.False(timeLimitedOnly.isAllowWithSpecialOfferFor(product));
            Assert.True(both.isAllowWithSpecialOfferFor(product));
            // Products with "None", no type, or "SpecialPrice" are expected to pass even under a
            // TimeLimited-only promotion.
            Assert.True(timeLimitedOnly.isAllowWithSpecialOfferFor(new Product { SpecialOfferType = "None" }));
            Assert.True(timeLimitedOnly.isAllowWithSpecialOfferFor(new Product()));
            Assert.True(timeLimitedOnly.isAllowWithSpecialOfferFor(new Product { SpecialOfferType = "SpecialPrice" }));
        }

        /// <summary>
        /// Both bounds are inclusive; one tick past the end is already offline.
        /// </summary>
        [Fact]
        public void PromotionIsOnlineFromItsStartToItsEndBothIncluded()
        {
            DateTime start = new DateTime(2026, 1, 1);
            DateTime end = new DateTime(2026, 1, 31);
            BuyAndDiscountPromotion promotion = new BuyAndDiscountPromotion { StartTime = start, EndTime = end };

            Assert.True(promotion.IsOnlineWhen(start));
            Assert.True(promotion.IsOnlineWhen(end));
            Assert.False(promotion.IsOnlineWhen(end.AddTicks(1)));
            // A promotion with no start time set is not online at the start date.
            Assert.False(new BuyAndDiscountPromotion { EndTime = end }.IsOnlineWhen(start));
            // DateTime.MinValue as the query time is rejected with an ArgumentException rather
            // than answered.
            Assert.Throws<ArgumentException>(() => promotion.IsOnlineWhen(DateTime.MinValue));
        }

        /// <summary>
        /// Gives each evaluation its own context with a single line A. Matches are recorded into
        /// the context, so sharing one would mix results between assertions.
        /// </summary>
        static ICalculationContext Context()
        {
            return new CalculationContext { Cart = Shop.Cart("Normal", Shop.Line("A", 10m, 1)), Promotion = new BuyAndDiscountPromotion { Id = "P" } };
        }

        [Fact]
        public void NotNegatesAndEachWrapNegatesAgain()
        {
            IConstraint always = new AlwaysTrueConstraint();

            Assert.False(always.Not().Evaluate(Context()));
            Assert.True(always.Not().Not().Evaluate(Context()));
            Assert.True(new AlwaysFalseConstraint().Not().Evaluate(Context()));
        }

        /// <summary>
        /// Whether the product-set constraint ran is read off its side effect. When it is
        /// evaluated, line A lands in Matches; when skipped, Matches stays empty.
        /// </summary>
        [Fact]
        public void AndAndOrStopAtTheFirstOperandThatDecides()
        {
            IConstraint matchA = new ProductListByProductSetConstraint(Shop.Set("A"));
            ICalculationContext andFalse = Context();
            ICalculationContext orTrue = Context();
            ICalculationContext orFalse = Context();
            ICalculationContext andTrue = Context();

            // False decides an And, and true decides an Or, so in these two cases the second
            // operand must not run.
            Assert.False(new AlwaysFalseConstraint().And(matchA).Evaluate(andFalse));
            Assert.True(new AlwaysTrueConstraint().Or(matchA).Evaluate(orTrue));
            Assert.True(new AlwaysFalseConstraint().Or(matchA).Evaluate(orFalse));
            Assert.True(new AlwaysTrueConstraint().And(matchA).Evaluate(andTrue));

            Assert.Empty(andFalse.Matches);
            Assert.Empty(orTrue.Matches);
            Assert.Single(orFalse.Matches);
            Assert.Single(andTrue.Matches);
        }

        /// <summary>
        /// Position is a comma-separated flag list. Suggestion fills SuggestUrl, SingleProductPage
        /// fills ProductRelatedPromotionUrl, and an unflagged position such as the promotee URL
        /// stays null.
        /// </summary>
        [Fact]
        public void PromotionInfoCopiesTheUrlIntoEachPositionFlagged()
        {
            BuyAndDiscountPromotion promotion = new BuyAndDiscountPromotion { Id = "P", PromotionUrl = "http://shop/p", PromotionUrlPosition = "Suggestion, SingleProductPage" };

            PromotionInfo info = new PromotionInfo(promotion);

            // Type holds the promotion's class name.
            Assert.Equal("BuyAndDiscountPromotion", info.Type);
            Assert.Equal("http://shop/p", info.SuggestUrl);
            Assert.Equal("http://shop/p", info.ProductRelatedPromotionUrl);
            Assert.Null(info.PromoteeUrl);
        }
    }
}
