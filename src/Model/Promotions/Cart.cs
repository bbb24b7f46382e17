/*
 * Holds one shopping cart's contents and promotion results: ordinary items, auto suits, custom
 * suits and presents, along with several discount amounts, freight values and suggestions. Totals
 * and counts are computed on each read by walking those collections, while the discount fields are
 * set from outside and summed by Discount. Presents carry an Index. Assigning RemovedPresents
 * sorts that list and seeds maxPresentIndex. AddPresent and AddSuggest then reuse a matching
 * removed present's Index, or hand out the next index. The Share methods spread a discount across
 * products through Product.ShareDiscount and collect any leftover in errorAmount.
 */
using System;
using System.Collections.Generic;
using Selnotec.Domain.Model.Promotions.RuleEngine;
using Selnotec.Util.Extensions;
using Selnotec.Util.Extensions.Collections;
using System.Collections;
using Common.Logging;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    public class Cart
    {
        private Customer buyer;

        private List<CartItem> autoSuits;

        private List<CustomSuit> customSuits;

        private Decimal discount = 0;

        private Decimal reachDiscount = 0;

        private Decimal vipDiscount = 0;

        private Decimal buyDiscount = 0;

        private Decimal moreBuyBoreDiscount = 0;

        private Decimal freight = 0;

        private List<CartItem> items;

        private List<Present> presents;

        private List<PromotionInfo> promotees;

        private List<Present> removedPresents;

        private DateTime updateTime;

        private List<Suggestion> suggestions;

        private decimal errorAmount;

        /// <summary>
        /// Starts at -1 rather than 0 until FreeFreightBalance is assigned.
        /// </summary>
        private decimal freeFreightBalance = -1;

        /// <summary>
        /// Highest present index handed out so far, and it is incremented before use. With the
        /// initial 0 the first new present gets Index 1. After an empty RemovedPresents is assigned
        /// it is -1, so the first new present gets 0.
        /// </summary>
        private int maxPresentIndex = 0;
        #region properties
        #region dicounts

        /// <summary>
        /// 购买满XXX元优惠
        /// </summary>
        public decimal BuyDiscount
        {
            get { return buyDiscount; }
            set { buyDiscount = value; }
        }
        /// <summary>
        /// 返回多买多优惠
        /// </summary>
        public decimal MoreBuyBoreDiscount
        {
            get { return moreBuyBoreDiscount; }
            set { moreBuyBoreDiscount = value; }
        }
        public Customer Buyer
        {
            // Never returns null. The first read with no buyer set stores a default Customer with
            // Level "Normal" and MediumId "none", so later reads get that same object.
            get { return buyer ?? (buyer = new Customer { Level = "Normal", MediumId = "none" }); }
            set { buyer = value; }
        }

        private int givenPoint;
        public int GivenPoint
        {
            get { return givenPoint; }
            set { givenPoint = value; }
        }
        public List<CartItem> Items
        {
            // Like the other lazy list properties, a null backing field is replaced by a new empty
            // list on read. Assigning null therefore gives an empty list on the next read.
            get { return items ?? (items = new List<CartItem>()); }
            set { items = value; }
        }

        public List<Present> Presents
        {
            get { return presents ?? (presents = new List<Present>()); }
            set { presents = value; }
        }

        public List<Suggestion> Suggestions
        {
            get { return suggestions ?? (suggestions = new List<Suggestion>()); }
            set { suggestions = value; }
        }

        public List<Present> SortedPresents
        {
            // sortPresent sorts in place and returns the same list, so reading this reorders
            // Presents itself by ascending Index rather than giving a sorted copy.
            get { return sortPresent(Presents); }
        }

        public List<PromotionInfo> Promotees
        {
            get { return promotees ?? (promotees = new List<PromotionInfo>()); }
            set { promotees = value; }
        }

        public List<CustomSuit> CustomSuits
        {
            get { return customSuits ?? (customSuits = new List<CustomSuit>()); }
            set { customSuits = value; }
        }

        public decimal Freight
        {
            get { return freight; }
            set { freight = value; }
        }

        public decimal FreeFreightBalance
        {
            get { return freeFreightBalance; }
            set { freeFreightBalance = value; }
        }

        public DateTime UpdateTime
        {
            get { return updateTime; }
            set { updateTime = value; }
        }

        public List<CartItem> AutoSuits
        {
            get { return autoSuits ?? (autoSuits = new List<CartItem>()); }
            set { autoSuits = value; }
        }

        //改算法 减去套装和赠品的折扣
        public decimal Discount
        {
            get
            {
                // Computed on every read from the separate discount fields plus SuitDiscount and
                // PresentDiscount. It changes only when one of those is set.
                return reachDiscount + vipDiscount + moreBuyBoreDiscount
                    + buyDiscount + SuitDiscount + PresentDiscount;
            }
        }

        public decimal PresentDiscount
        {
            get {
                decimal ret = 0.0m;
                foreach (var present in Presents)
                {
                    // Each selected present adds OriginalPrice minus Price of its chosen product,
                    // e.g. original 30 and price 0 add 30. IsInCart is not checked here, unlike in
                    // ProductCount and GetDiscountedProductTotal.
                    if (present.IsSelected)
                    {
                        ret += present.Selected.SelectedProduct.OriginalPrice - present.Selected.SelectedProduct.Price;
                    }
                }
                return ret;
            }
        }

        public decimal ReachDiscount
        {
            get { return reachDiscount; }
            set { reachDiscount = value; }
        }

        public decimal VIPDiscount
        {
            get { return vipDiscount; }
            set { vipDiscount = value; }
        }

        private decimal suitDiscount;
        public decimal SuitDiscount
        {
            get { return suitDiscount; }
            set { suitDiscount = value; }
        }

        public decimal DiscountErrorAmount
        {
            // Sum of the remainders the Share methods could not place on products, plus anything
            // passed to AddErrorAmount.
            get { return errorAmount; }
        }

        public void AddErrorAmount(decimal errorAmount)
        {
            this.errorAmount += errorAmount;
        }
        #endregion

        /// <summary>
        /// OPC用物品数
        /// </summary>
        public int ProductCount
        {
            get 
            {
                // Adds product Amount for items and auto suits and DefinedAmount for each custom
                // suit. A present's chosen product Amount is added only if the present is both
                // selected and in the cart. For example, two items of amount 1, one suit defined
                // as 3 and one such present of amount 1 give 6.
                int count = 0;
                foreach (var cartItem in Items)
                {
                    count += cartItem.Product.Amount;
                }
                foreach (var cartItem in AutoSuits)
                {
                    count += cartItem.Product.Amount;
                }
                foreach (CustomSuit suit in CustomSuits)
                {
                    //inner customSuit should have Amount.
                    count += suit.DefinedAmount;
                }
                foreach (Present present in Presents)
                {
                    if (present.IsSelected && present.IsInCart)
                    {
                        count += present.Selected.SelectedProduct.Amount;
                    }
                }
                return count;
            }
        }

        public decimal GetDiscountedProductTotal()
        {
            // Uses the same four sources as ProductCount. It sums DiscountedSubtotal for items and
            // auto suits, each custom suit's Price, and the chosen product's Price for presents
            // that are selected and in the cart.
            decimal total = 0m;
            foreach (var cartItem in Items)
            {
                total += cartItem.DiscountedSubtotal;
            }
            foreach (var cartItem in AutoSuits)
            {
                total += cartItem.DiscountedSubtotal;
            }
            foreach (CustomSuit suit in CustomSuits)
            {
                total += suit.Price;
            }
            foreach (Present present in Presents)
            {
                if (present.IsSelected && present.IsInCart)
                {
                    total += present.Selected.SelectedProduct.Price;
                }
            }
            return total;
        }

        public decimal GetDiscountedProductTotalWithoutReachDiscount()
        {
            // Adds the reach discount back onto the discounted total, e.g. a total of 180 with
            // ReachDiscount 20 gives 200.
            return GetDiscountedProductTotal() + ReachDiscount;
        }

        public List<Present> RemovedPresents
        {
            get { return removedPresents ?? (removedPresents = new List<Present>()); }
            set 
            { 
                removedPresents = value;
                // Sorting first puts the highest Index last, so the last element gives
                // maxPresentIndex. An empty list sets it to -1, making the next new present's
                // Index 0.
                sortPresent(removedPresents);
                maxPresentIndex = removedPresents.Count != 0 ?
                    removedPresents[removedPresents.Count - 1].Index : -1;
            }
        }
        #endregion
        private static List<Present> sortPresent(List<Present> list)
        {
            // Orders by ascending Index in place. List.Sort is not stable, so presents with equal
            // Index may end up in either order.
            list.Sort(delegate(Present x, Present y) { return x.Index - y.Index; });
            return list;
        }
        public void AddSuggest(Suggestion suggestionToBeAdded)
        {
            // Every present in the suggestion's preferentials gets an Index before the suggestion
            // is stored. A matching removed present's Index is reused when there is one, and that
            // removed present stays in RemovedPresents.
            if (suggestionToBeAdded.Preferentials.Count > 0)
            {
                foreach(var pre in suggestionToBeAdded.Preferentials)
                {
                    if(pre.Presents.Count>0)
                    {
                        pre.Presents.ForEach(present => AddSuggestPresent(present));
                    }
                }
            }
            Suggestions.Add(suggestionToBeAdded);

        }
        #region add removal

        

        protected void AddSuggestPresent(Present presentToBeAdded)
        {
            // Passing false means a match only lends its Index. The removed present is not taken
            // out and its selection is not copied.
            var isPickResult = pickRemovedPresent(presentToBeAdded,false);
            if (!isPickResult)
            {
                maxPresentIndex++;
                presentToBeAdded.Index = maxPresentIndex;
            }
        }
        public void AddPresent(Present presentToBeAdded)
        {
            // The object returned by CloneBySerialization, not the argument, is the one given an
            // Index and selection and added to Presents.
            Present cloned = presentToBeAdded.CloneBySerialization();
            // On a match the clone takes over the removed present's Index, Selected and IsInCart,
            // and that removed entry is dropped. Otherwise the clone gets the next
            // maxPresentIndex.
            bool isPickResult = pickRemovedPresentAndFillSelectedInfo(cloned);
            if (!isPickResult)
            {
                maxPresentIndex++;
                cloned.Index = maxPresentIndex;
            }
            Presents.Add(cloned);
        }

        public void AddPresents(List<Present> presentsToBeAdded)
        {
            // Presents are added in list order, so unmatched ones receive consecutive indexes in
            // that order.
            presentsToBeAdded.ForEach(present => AddPresent(present));
        }


        protected bool pickRemovedPresent(Present presentNeedToAdd, bool fillSelectedInfo)
        {
           // The first lookup reads through the property, which leaves the field non-null for the
           // later direct uses. It looks for a removed present from the same promotee whose chosen
           // product lies in one of the new present's selection option sets. The promotee test
           // comes first in the &&, so the price and amount reset inside the lambda runs only on
           // the candidate that is returned. That reset happens even when fillSelectedInfo is
           // false.
           int selectedIndex = RemovedPresents.FindIndex(selectedPresentCandidate =>
                        selectedPresentCandidate.Promotee.Id.Equals(presentNeedToAdd.Promotee.Id) &&
                        presentNeedToAdd.SelectionOptions.Exists(criteria =>
                        {
                            // A removed present with no selection or no chosen SKU cannot match by
                            // product; the fallback lookup handles it.
                            if (selectedPresentCandidate.Selected == null || string.IsNullOrEmpty(selectedPresentCandidate.Selected.SKU))
                            {
                                return false;
                            }
                            var  matched = criteria.CriteriaSet.Contains(selectedPresentCandidate.Selected.SelectedProduct);
                            if (matched)
                            {
                                SelectedPresent selected = selectedPresentCandidate.Selected;
                                //吧价格设成优惠前价格，这里使用了离线促销数据
                                //因为赠品可以选择的商品跟一扯商品用了同一个Specific field来存储信息
                                //所以这里通过设定价格，来区分
                                selected.SelectedProduct.SalePrice = criteria.Price;
                                //restore amount
                                selected.SelectedProduct.Amount = 1;
                            }
                            return matched;
                        }));

           // Fallback: a removed present with no selection or no SKU that has the same Id as the
           // present being added.
           if (selectedIndex < 0)
           {
               //fill selected info
               selectedIndex = removedPresents.FindIndex(selectedPresentCandidate => (selectedPresentCandidate.Selected == null || string.IsNullOrEmpty(selectedPresentCandidate.Selected.SKU)) &&
                    selectedPresentCandidate.Id == presentNeedToAdd.Id );
           }
            
            if(selectedIndex>-1)
            {
                Present pulledPresent = removedPresents[selectedIndex];
                //restore original position
                presentNeedToAdd.Index = pulledPresent.Index;
                // Only the filling path removes the matched entry from RemovedPresents. The
                // non-filling path leaves it there, so it can match again later.
                if (fillSelectedInfo)
                {
                    presentNeedToAdd.Selected = pulledPresent.Selected;
                    presentNeedToAdd.IsInCart = pulledPresent.IsInCart;
                    removedPresents.RemoveAt(selectedIndex);
                }
                return true;
            }else
            {
                return false;
            }

        }
        
        protected bool pickRemovedPresentAndFillSelectedInfo(Present presentNeedToAdd)
        {
            return pickRemovedPresent(presentNeedToAdd, true);
        }
        #endregion

        #region discount ploy
        /// <summary>
        /// Spreads sharedDiscount over the products of Items, CustomSuits' SuitItems and AutoSuits;
        /// presents are left out. The remainder from Product.ShareDiscount is passed to
        /// RemainderAdjustment, and if that returns false the remainder is added to errorAmount.
        /// </summary>
        public void ShareDiscount(Decimal sharedDiscount)
        {
            List<Product> allProducts = GetAllNormalProducts();
            Decimal remainder = Product.ShareDiscount(allProducts, sharedDiscount, DiscountType.Others);
            bool isAdjusted = Product.RemainderAdjustment(allProducts, remainder, DiscountType.Others);
            if(!isAdjusted)
            {
                errorAmount += remainder;
            }

        }

        /// <summary>
        /// Collects products in this order: items, then custom suit members, then auto suits. The
        /// Share methods hand this list to Product.ShareDiscount in that order.
        /// </summary>
        private List<Product> GetAllNormalProducts()
        {
            var productsInCart = new List<Product>();
            List<Product> productsInCartItems = Items.ToList().ConvertAll(item => item.Product);
            productsInCart.AddRange(productsInCartItems);
            var productsInCustomSuits = new List<Product>();
            CustomSuits.ForEach(customSuit => productsInCustomSuits.AddRange(customSuit.SuitItems));
             
            productsInCart.AddRange(productsInCustomSuits);
            List<Product> productsInCartAutoSuits = AutoSuits.ToList().ConvertAll(item => item.Product);
            productsInCart.AddRange(productsInCartAutoSuits);
            return productsInCart;
        }

        /// <summary>
        /// Same flow as ShareDiscount, tagged DiscountType.VIPDiscount.
        /// </summary>
        public void ShareVIPDiscount(Decimal sharedDiscount)
        {
            List<Product> products = GetAllNormalProducts();
            Decimal remainder = Product.ShareDiscount(products, sharedDiscount, DiscountType.VIPDiscount);
            bool isAdjusted = Product.RemainderAdjustment(products, remainder, DiscountType.VIPDiscount);
            if (!isAdjusted)
            {
                errorAmount += remainder;
            }
        }

        /// <summary>
        /// Same flow as ShareDiscount, tagged DiscountType.ReachDiscount.
        /// </summary>
        public void ShareReachDiscount(Decimal sharedDiscount)
        {
            List<Product> products = GetAllNormalProducts();
            Decimal remainder = Product.ShareDiscount(products, sharedDiscount, DiscountType.ReachDiscount);
            bool isAdjusted = Product.RemainderAdjustment(products, remainder, DiscountType.ReachDiscount);
            if (!isAdjusted)
            {
                errorAmount += remainder;
            }
        }

        /// <summary>
        /// Only the given items' products take part, with the same remainder handling as the
        /// whole-cart overload.
        /// </summary>
        public void ShareDiscount(ICollection<CartItem> items, Decimal discount)
        {
            List<Product> products = items.ToList().ConvertAll(item => item.Product);
            Decimal remainder = Product.ShareDiscount(products, discount, DiscountType.Others);
            bool isAdjusted = Product.RemainderAdjustment(products, remainder, DiscountType.Others);
            if(!isAdjusted)
            {
                errorAmount += remainder;
            }

        }

        /// <summary>
        /// VIP variant of the item-limited overload.
        /// </summary>
        public void ShareVIPDiscount(ICollection<CartItem> items, Decimal discount)
        {
            List<Product> products = items.ToList().ConvertAll(item => item.Product);
            Decimal remainder = Product.ShareDiscount(products, discount, DiscountType.VIPDiscount);
            bool isAdjusted = Product.RemainderAdjustment(products, remainder, DiscountType.VIPDiscount);
            if (!isAdjusted)
            {
                errorAmount += remainder;
            }
        }

        /// <summary>
        /// Reach variant of the item-limited overload.
        /// </summary>
        public void ShareReachDiscount(ICollection<CartItem> items, Decimal discount)
        {
            List<Product> products = items.ToList().ConvertAll(item => item.Product);
            Decimal remainder = Product.ShareDiscount(products, discount, DiscountType.ReachDiscount);
            bool isAdjusted = Product.RemainderAdjustment(products, remainder, DiscountType.ReachDiscount);
            if (!isAdjusted)
            {
                errorAmount += remainder;
            }

        }
        #endregion
    }
}
