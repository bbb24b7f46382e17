/*
 * Applies a buy-more-pay-less promotion whose PriceTable maps a unit count to a bundle price. Act
 * pulls the matched lines out of cart.Items, sorts them by price from highest to lowest, and
 * merges neighbouring lines with the same SKU and price. It then picks, among the levels the
 * matched quantity reaches, the one with the lowest price per unit. If no level is reached, the
 * lines go back to the cart and a suggestion is posted. Otherwise every line is repriced at the
 * level's average unit price, the cent difference is settled, the lines move to cart.AutoSuits,
 * and the saving is added to cart.MoreBuyBoreDiscount.
 */
using System;
using System.Collections.Generic;
using Selnotec.Domain.Model;
using Selnotec.Util.Extensions.Collections;
using Selnotec.Util.Extensions;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    ///  买得越多越便宜促销动作
    /// </summary>
    internal class MoreBuyMoreDiscountAction : IAction
    {
        /// <summary>
        /// Source of PriceTable and PreferentialMessage, set once by the constructor.
        /// </summary>
        private MoreBuyMoreDiscountPromotion mbmd = null;
        /// <summary>
        /// 构造买得越多越便宜促销动作
        /// </summary>
        /// <param name="m"></param>
        public MoreBuyMoreDiscountAction(MoreBuyMoreDiscountPromotion m)
        {
            mbmd = m;
        }

        #region IAction 成员

        public ITarget Target
        {
            get
            {
                throw new NotImplementedException();
            }
            set { throw new NotImplementedException(); }
        }

        public List<IAct> Acts
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// 买得越多越便宜促销执行动作的函数。
        /// </summary>
        /// <param name="context"></param>
        /// <param name="cart"></param>
        public void Act(ICalculationContext context, Cart cart)
        {
            int bn = 0; //购物车商品总数
            // Counts matched units by Product.Amount, not lines.
            bn += getMatchItemsCount(context);

            //增加排序功能和合并商品行
            List<CartItem> discountList = new List<CartItem>();
            for (int i = 0; i < cart.Items.Count; i++)
            {
                if (context.Matches.Contains(cart.Items[i]))
                {
                    discountList.Add(cart.Items[i]);
                    // RemoveAt shifts later lines down, so i is stepped back to avoid skipping the
                    // next line.
                    cart.Items.RemoveAt(i--);
                }
            }
            //排序
            discountList.Sort(
                delegate(CartItem x, CartItem y)
                {
                    // Comparing y to x sorts by Product.Price from highest to lowest, which places
                    // equal prices next to each other for the merge.
                    return y.Product.Price.CompareTo(x.Product.Price);
                });
            //合并商品行
            discountList = mergeCartItemsBySameSKU(discountList).ToList();

            int me = getMaxDiscountLevel2(bn);
            // Level 0 means no PriceTable entry is reached. The lines are then appended back to
            // cart.Items unchanged, and a suggestion is posted instead.
            if (me == 0)
            {
                cart.Items.AddRange(discountList);
                Suggest(context, cart);
            }
            else
            {
                applyRecursively2(cart, discountList, bn);
            }
        }

        /// <summary>
        /// 推荐优惠
        /// </summary>
        /// <param name="context"></param>
        /// <param name="cart"></param>
        public void Suggest(ICalculationContext context, Cart cart)
        {
            // Nothing is suggested without matches or without a configured message.
            if (context.Matches.Count == 0 || string.IsNullOrEmpty(mbmd.PreferentialMessage))
                return;
            // One Suggestion instance is shared by every matched line and by the cart.
            Suggestion suggestion = new Suggestion();
            suggestion.Type = mbmd.GetType().Name;
            suggestion.Promotions.Add(new PromotionInfo(mbmd));
            suggestion.SuggestMessage = mbmd.PreferentialMessage;
            foreach (CartItem item in context.Matches)
            {
                item.Suggestions.Add(suggestion);
            }
            cart.Suggestions.Add(suggestion);
        }
        #endregion

        /// <summary>
        /// Merges runs of adjacent lines whose SKU and Price equal the current line's, adding later
        /// amounts into the current line's Product.Amount and dropping the later lines. E.g. [A at
        /// 50 x1, A at 50 x2, B at 40 x1] becomes [A at 50 x3, B at 40 x1].
        /// </summary>
        private static IEnumerable<CartItem> mergeCartItemsBySameSKU(List<CartItem> list)
        {
            CartItem t = new CartItem();
            foreach (CartItem item in list)
            {
                if (t.Product.SKU == item.Product.SKU && t.Product.Price == item.Product.Price)
                {
                    t.Product.Amount += item.Product.Amount;
                }
                else
                {
                    // An empty SKU on the current line lets the first item replace the starting
                    // new CartItem without that placeholder being yielded.
                    if (string.IsNullOrEmpty(t.Product.SKU))
                    {
                        t = item;
                        continue;
                    }
                    CartItem t1 = t;
                    t = item;
                    yield return t1;
                }
            }
            // The last current line is only yielded after the loop ends.
            yield return t;
        }

        /// <summary>
        /// 获得适中商品
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private static int getMatchItemsCount(ICalculationContext context)
        {
            int count = 0;
            foreach (CartItem item in context.Matches)
            {
                count += item.Product.Amount;
            }
            return count;
        }
        /// <summary>
        /// 促销力度优先
        /// </summary>
        /// <param name="cart"></param>
        /// <param name="discountList"></param>
        /// <param name="buyCount"></param>
        private void applyRecursively(Cart cart, List<CartItem> discountList, int buyCount)
        {
            // Takes the largest reached level and builds one group of exactly that many units with
            // prepareGroup. It prices the group by spreading the bundle price, moves it to
            // AutoSuits and subtracts its units from buyCount.
            int level = getMaxDiscountLevel(buyCount);

            if (level == 0)
            {
                cart.Items.AddRange(discountList);
                return;
            }
            List<CartItem> group = prepareGroup(discountList, level);
            List<CartItem> itemgroup = applyDiscount(group, level);

            int groupbuyCount = 0;
            foreach (CartItem item in itemgroup)
            {
                groupbuyCount += item.Product.Amount;
            }
            buyCount -= groupbuyCount;
            putInAutoSuit(cart, itemgroup);

            if (buyCount > 0)
            {
                applyRecursively2(cart, discountList, level);
            }
        }

        /// <summary>
        /// 将指定商品行列表转移到自动套装集合中
        /// </summary>
        /// <param name="cart"></param>
        /// <param name="items"></param>
        private static void putInAutoSuit(Cart cart, List<CartItem> items)
        {
            // Remove finds nothing for lines Act already pulled out of cart.Items; each item is
            // still appended to cart.AutoSuits.
            items.ForEach(delegate(CartItem item)
            {
                cart.Items.Remove(item);
                cart.AutoSuits.Add(item);
            });
        }

        /// <summary>
        /// 优惠力度最大
        /// </summary>
        /// <param name="cart"></param>
        /// <param name="discountList"></param>
        /// <param name="buyCount"></param>
        private void applyRecursively2(Cart cart, List<CartItem> discountList, int buyCount)
        {
            // This gate uses the largest reached key, while applyDiscount2 works out the
            // cheapest-per-unit level again from the same buyCount.
            int level = getMaxDiscountLevel(buyCount);

            if (level == 0)
            {
                cart.Items.AddRange(discountList);
                return;
            }
            // All remaining lines form one group, which is repriced and then moved to AutoSuits.
            List<CartItem> itemgroup = applyDiscount2(cart, discountList, buyCount);

            putInAutoSuit(cart, itemgroup);
        }

        /// <summary>
        /// 优惠最多的方案
        /// </summary>
        /// <param name="cart"></param>
        /// <param name="group"></param>
        /// <param name="buyCount"></param>
        /// <returns></returns>
        private List<CartItem> applyDiscount2(Cart cart, List<CartItem> group, int buyCount)
        {
            int level = getMaxDiscountLevel2(buyCount);
            decimal mdprice = mbmd.PriceTable[level]; //该优惠级别的优惠价钱
            // Math.Round on decimal rounds to two places with banker's rounding.
            decimal avgprice = Math.Round(mdprice / level, 2);//均摊价保留两位小数
            decimal total = 0; //系统计算优惠金额
            // Units beyond the level are charged the average price, e.g. PriceTable {3: 100} with
            // 4 units gives avgprice 33.33 and total2 = 33.33 × 1 + 100 = 133.33.
            decimal total2 = avgprice * (buyCount - level) + mdprice; //实际优惠金额

            if (group.Count == 1)
            {
                CartItem item = group[0];
                item.Promotees.Add(new PromotionInfo(mbmd)
                    { Discount = (item.Product.SalePrice - avgprice) * item.Product.Amount });
                item.Promoters.Add(new PromotionInfo(mbmd));
                total += item.Product.SalePrice * item.Product.Amount;
                item.Product.SalePrice = avgprice;
            }
            else
            {
                foreach (CartItem item in group)
                {
                    // total sums the old SalePrice × Amount before SalePrice is overwritten, and
                    // each line's discount is its per-unit drop to avgprice times its amount.
                    total += item.Product.SalePrice * item.Product.Amount;
                    item.Promotees.Add(new PromotionInfo(mbmd)
                        { Discount = (item.Product.SalePrice - avgprice) * item.Product.Amount });
                    item.Promoters.Add(new PromotionInfo(mbmd));
                    item.Product.SalePrice = avgprice;
                }
            }

            // Settles the cent difference between the new line totals and total2.
            doingAdjustment(group, total2);
            // Adds the saving, old total minus new total, to the cart.
            cart.MoreBuyBoreDiscount += total - total2;
            return group;

        }

        /// <summary>
        /// 总价平摊的方案
        /// </summary>
        /// <param name="group"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        private List<CartItem> applyDiscount(List<CartItem> group, int level)
        {
            decimal price = 0;
            decimal total = mbmd.PriceTable[level];
            // A single line may hold several bundles, so its amount must be a multiple of level
            // and the bundle price is scaled, e.g. level 2, price 100 and 4 units give total 200.
            if (group.Count == 1)
            {
                if (group[0].Product.Amount % level != 0)
                {
                    throw new Exception("group[0].Product.Amount % level != 0");
                }
                total = total * (group[0].Product.Amount / level);
            }
            foreach (CartItem item in group)
            {
                price += item.Product.Amount * item.Product.Price;
            }
            // The bundle total is spread in proportion to list Price, e.g. 4 units at 60 give
            // price 240, rate 0.8333… and SalePrice 50.00, and the adjustment then finds no error.
            decimal rate = total / price;
            for (int i = 0; i < group.Count; i++)
            {
                CartItem item = group[i];
                item.Product.SalePrice = Math.Round(item.Product.Price * rate, 2);
                item.Promotees.Add(new PromotionInfo(mbmd) { Discount = total });
                item.Promoters.Add(new PromotionInfo(mbmd));
            }

            doingAdjustment(group, total);

            return group;
        }

        /// <summary>
        /// 计算差错
        /// </summary>
        /// <param name="group"></param>
        /// <param name="total"></param>
        private void doingAdjustment(List<CartItem> group, decimal total)
        {
            decimal priceTotal = 0;
            foreach (CartItem item in group)
            {
                priceTotal += item.Product.Amount * item.Product.SalePrice;
            }
            // error is the target total minus the sum of Amount × SalePrice after rounding.
            decimal error = total - priceTotal;
            if (error != 0)
            {
                // A line with Amount 1 can absorb any cent difference in its unit price exactly.
                int index = group.FindIndex(
                    delegate(CartItem item)
                    {
                        return item.Product.Amount == 1;
                    });
                if (index == -1)
                {
                    // Without such a line, the first line takes the difference only if it divides
                    // into whole cents per unit. Otherwise the negated difference goes to
                    // AddErrorAmount, e.g. bundle 100 over one 3-unit line at 33.33 leaves 0.01,
                    // and 0.01 / 3 is not whole cents.
                    if (Math.Round(error / group[0].Product.Amount, 2) == (error / group[0].Product.Amount))
                    {
                        index = 0;
                    }
                    else
                    {
                        group[0].AddErrorAmount(0 - error);
                    }
                }
                if (index >= 0)
                {
                    CartItem item = group[index];
                    item.Product.SalePrice += Math.Round(error / item.Product.Amount, 2);
                    // Only the first promotion entry's discount is lowered by the error, to match
                    // the adjusted price.
                    if (item.Promotees.Count > 0)
                        item.Promotees[0].Discount -= error;
                }
            }
        }

        /// <summary>
        /// 创建一个可以最大适应 买N得M 的集合
        /// </summary>
        /// <param name="list"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        private List<CartItem> prepareGroup(List<CartItem> list, int level)
        {
            // Gathers exactly level units from the front of list: whole lines that fit are moved
            // out, and the line that overflows is split by cloning its product. E.g. with level 3
            // and amounts [2, 5], the 2-unit line moves, a 1-unit clone is made and the original
            // keeps 4.
            List<CartItem> group = new List<CartItem>(); //构造新的商品列表

            int groupAmount = 0;
            for (int i = 0; i < list.Count; i++)
            {
                CartItem cartItem = list[i];
                int itemAmount = cartItem.Product.Amount;
                if (groupAmount + itemAmount < level)
                {
                    group.Add(cartItem);
                    list.RemoveAt(i--);
                    groupAmount += itemAmount;
                    continue;
                }
                if (groupAmount + itemAmount == level)
                {
                    group.Add(cartItem);
                    list.RemoveAt(i);
                    return group;
                }
                int amountTaken = 0;
                if (groupAmount == 0)
                {
                    // While the group is empty, the largest multiple of level in this line is
                    // taken, e.g. 7 units at level 3 take 6 and leave 1.
                    amountTaken = level * (itemAmount / level);
                }
                else
                {
                    amountTaken = level - groupAmount;
                }
                CartItem item = new CartItem();
                Product p = cartItem.Product.CloneBySerialization();
                p.Amount = amountTaken;
                item.Product = p;
                cartItem.Product.Amount -= amountTaken;
                cartItem.Product.LineId = 0;
                if (cartItem.Product.Amount == 0)
                {
                    // A line whose units are all taken leaves the list.
                    list.RemoveAt(i);
                }
                group.Add(item);
                return group;
            }
            // Reached only when list runs out before level units are gathered.
            throw new Exception("Can not prepare group, but should be!");
        }
        /// <summary>
        /// 获取优惠力度最大的优惠级别
        /// </summary>
        /// <param name="buyCount"></param>
        /// <returns></returns>
        private int getMaxDiscountLevel2(int buyCount)
        {
            // Among PriceTable keys no greater than buyCount, picks the one with the lowest price
            // per unit, or returns 0 when none qualifies. E.g. {2: 180, 3: 240} with 3 units: 240
            // / 3 = 80 beats 180 / 2 = 90, so 3 is returned.
            int discountLevel = 0;
            decimal price = 0.00M;
            decimal tempprice = 0.00M;
            // One path scans the table's entries and the other counts down from buyCount, probing
            // each count. On a tie, the counting-down path keeps the larger count it finds first.
            if (buyCount > mbmd.PriceTable.Count + 1)
            {
                foreach (KeyValuePair<int, decimal> dict in mbmd.PriceTable)
                {
                    if (dict.Key <= buyCount)
                    {

                        tempprice = dict.Value / dict.Key;
                        // A price of 0 marks that no candidate has been found yet.
                        if (price == 0 || tempprice < price)
                        {
                            price = tempprice;
                            discountLevel = dict.Key;
                        }
                    }
                }
            }
            else
            {
                for (int i = buyCount; i > 0; i--)
                {
                    if (mbmd.PriceTable.ContainsKey(i))
                    {
                        tempprice = mbmd.PriceTable[i] / i;
                        if (price == 0 || tempprice < price)
                        {
                            price = tempprice;
                            discountLevel = i;
                        }
                    }
                }
            }
            return discountLevel;
        }
        private int getMaxDiscountLevel(int buyCount)
        {
            // Counts down from buyCount to the first key present, giving the largest reached
            // level, e.g. keys {2, 5} give 2 for 4 units and 0 for 1 unit.
            int i = buyCount;
            while (!mbmd.PriceTable.ContainsKey(i))
            {
                if (i == 0) return 0;
                i--;
            }
            return i;
        }
    }
}
