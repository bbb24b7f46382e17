/*
 * Works out promotion prices, discounts and reward points for shopping carts, and keeps the stored
 * promotions that drive them. Stored promotions that are online at a given time are turned into
 * rules by the rule factory. Fixed internal rules are added for custom-suit validation, VIP levels
 * and a medium discount. The list is sorted by the comparer and each rule is fitted and applied to
 * the cart in turn, which changes the cart in place. Return re-runs only the promotions already
 * recorded on a cart. The management methods load a promotion from the repository, change it and
 * save it back.
 */
using System;
using System.Collections.Generic;
using Common.Logging;
using Selnotec.Domain.Repository.Promotions;
using Selnotec.Domain.Service;
using Selnotec.Util.Extensions.Collections;
using Selnotec.Domain.Model.Promotions.RuleEngine.Constraints;
using Selnotec.Domain.Model.Promotions.RuleEngine;
using Selnotec.Util.Extensions;
using Selnotec.Services.Order;
using Selnotec.Services.Customers.DTO;
using Selnotec.Services.Promotions;

namespace Selnotec.Domain.Model.Promotions
{
    /// <summary>
    /// Promotion Domain Service.
    /// </summary>
    public class PromotionService: 
    IPromotionService, 
        IPromotionSuggestionService, 
        IPromotionProcessCartService,
        IPromotionManagementService, 
        IPromotionReturingService,
        ICustomSuitPromotionService
    {
        /// <summary>
        /// One static logger is shared by every instance; the delegate overloads used below build
        /// their message text only when that log level is enabled.
        /// </summary>
        protected static readonly ILog logger = LogManager.GetLogger(typeof(PromotionService));
        

        /// <summary>
        /// Sets the order in which processCartUsingRules runs the rules; the shorter constructor
        /// passes a new RuleComparer.
        /// </summary>
        readonly IComparer<IRule> ruleComparer;
        /// <summary>
        /// Builds the executable rules from stored promotions, for cart processing, returns and
        /// partial-fit suggestions.
        /// </summary>
        readonly IRuleFactory ruleFactory;
        /// <summary>
        /// 积分管理服务
        /// </summary>
        protected readonly IPointManageService pointManageService;
        #region
        /// <summary>
        /// Default ctor.
        /// </summary>
        public PromotionService(IPromotionRepos promotionRepos, IRuleFactory ruleFactory, Repository.Promotions.IVIPAndMediumDiscountRepos vipAndMediumDiscountRepos, IPointManageService pointManageService)
            : this(promotionRepos, ruleFactory, vipAndMediumDiscountRepos, new RuleComparer(), pointManageService)
        { 
            
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public PromotionService(IPromotionRepos promotionRepos, IRuleFactory ruleFactory, Repository.Promotions.IVIPAndMediumDiscountRepos vipAndMediumDiscountRepos, IComparer<IRule> ruleComparer, IPointManageService pointManageService)
        {
            // Both repositories go through their public setters, so they can also be replaced
            // after construction.
            VIPAndMediumDiscountRepos = vipAndMediumDiscountRepos;
            PromotionRepos = promotionRepos;
            this.ruleFactory = ruleFactory;
            this.ruleComparer = ruleComparer;
            // Null is tolerated here: getGivenPoints then leaves the cart's points unchanged.
            this.pointManageService = pointManageService;
        }

        /// <summary>
        /// Backing field of PromotionRepos; every lookup, listing and save in this class goes
        /// through the property.
        /// </summary>
        IPromotionRepos promotionRepos;
        /// <summary>
        /// Promotion repos
        /// </summary>
        public IPromotionRepos PromotionRepos
        {
            // No caching: every call site queries the repository again.
            get { return promotionRepos; }
            set { promotionRepos = value; }
        }

        /// <summary>
        /// Backing field for the repository that supplies the VIP level discounts and the medium
        /// source id and discount.
        /// </summary>
        Repository.Promotions.IVIPAndMediumDiscountRepos vipAndMediumDiscountRepos;
        /// <summary>
        /// VIPAndMedium repos
        /// </summary>
	    public Repository.Promotions.IVIPAndMediumDiscountRepos VIPAndMediumDiscountRepos
	    {
            // Read each time a VIP or medium rule is built, so a replaced repository takes effect
            // on the next cart.
            get { return vipAndMediumDiscountRepos; }
            set { vipAndMediumDiscountRepos = value; }
        }

        /// <summary>
        /// 获取VIP的优惠明细
        /// </summary>
        public System.Collections.Generic.IDictionary<string, decimal> GetVIPSVIPPrice(Product product)
        {
            // Prices a copy of the product for a VIP buyer; the caller's product is not changed.
            Product productVIP = getVipPrice(Services.Customers.DTO.Level.VIP, product);
            // When the VIP result is flagged special, no level breakdown is returned, and the SVIP
            // price is never computed.
            if (productVIP.IsSpecial)
            {
                return null;
            }
            decimal levelVIP = productVIP.Price;
            // A second, separate one-item cart is priced for the SVIP level.
            decimal leveSVIP = getVipPrice(Services.Customers.DTO.Level.SVIP, product).Price;

            // Keys are the enum names of the two levels, for example the string form of Level.VIP.
            return new Dictionary<string, decimal>() 
                {
                    { Services.Customers.DTO.Level.VIP.ToString(), levelVIP},
                    { Services.Customers.DTO.Level.SVIP.ToString(), leveSVIP }
                };
        }

        /// <summary>
        /// 获取VIP的优惠明细
        /// </summary>
        private Product getVipPrice(Services.Customers.DTO.Level customerLevel, Product product)
        {
            // Copies the fields the rules read. Categories is cloned by serialization, so rule
            // actions that change the list cannot reach the caller's product.
            Product productForProcess = new Product()
            {
                Amount = product.Amount,
                Categories = product.Categories.CloneBySerialization<List<string>>(),
                Id = product.Id,
                OriginalPrice = product.OriginalPrice,
                Point = product.Point,
                SalePrice = product.SalePrice,
                SKU = product.SKU,
                SpecialOfferType = product.SpecialOfferType
            };

            // The buyer carries only a level, stored as the enum name, which the VIP constraint
            // and action work from.
            Cart cart = new Cart()
            {
                UpdateTime = DateTime.Now,
                Buyer = new Customer()
                {
                    Level = customerLevel.ToString()
                }
            };
            CartItem cartitem = new CartItem()
            {
                Product = productForProcess
            };
            cart.Items.Add(cartitem);

            // Only the VIP rule is run, so the price reflects the level discount alone and no
            // other promotion.
            List<IRule> rules = new List<IRule>();
            addRuleForVIPCustomerPromotion(rules);
            Cart processedCart = processCartUsingRules(cart, rules);
            // The cart was built with exactly one item, so index 0 is that item after processing.
            return processedCart.Items[0].Product;
        }

        /// <summary>
        /// i.e. Suggest less items based on single product.
        /// </summary>
        /// <param name="product">one single product</param>
        /// <returns>suggestion</returns>
        public IList<Suggestion> SuggestBasedOnSingleProduct(Product product)
        {
            // Changes the caller's product before the partial-fit checks below; callers see Amount
            // as 1 and the overwritten SalePrice afterwards.
            product.Amount = 1;
            product.SalePrice = 0.001m;
            // Chains three steps: rules that partly fit the single-product cart, their promotions,
            // then one Suggestion per promotion type name.
            return new List<Suggestion>(constructSuggestionEnumFromIPromotionEnum(getPromotionsByRules(GetPartialFitRules(product))));
        }

        /// <summary>
        /// 获取某商品相关促销。
        /// </summary>
        /// <param name="product">某商品</param>
        /// <returns>商品相关促销列表</returns>
        public IList<PromotionInfo> GetRelatedPromotions(Product product)
        {
            // An empty exclusion list and the current time give every promotion online right now.
            IEnumerable<IPromotion> promotions = getAllCurrentPromotionsExcept(new List<string>(), DateTime.Now);
            List<PromotionInfo> result = new List<PromotionInfo>();
            foreach (IPromotion promotion in promotions)
            {
                //只显示有声明促销语
                if (!string.IsNullOrEmpty(promotion.PreferentialMessage))
                {
                    // IsRelatedProduct decides the link to the product; promotions without a
                    // preferential message were already skipped.
                    if (promotion.IsRelatedProduct(product))
                    {
                        result.Add(new PromotionInfo(promotion));
                    }
                }
            }

            // Sorts newest first. For example, starts of day 5 and day 3 give a positive diff for
            // A=day 3 and B=day 5, so B comes first.
            result.Sort(delegate(PromotionInfo promotionInfoA, PromotionInfo promotionInfoB)
            {
                // The tick difference is a long and only its sign is returned, so a large gap
                // cannot overflow an int result.
                long diff = promotionInfoB.StartTime.Ticks - promotionInfoA.StartTime.Ticks;
                if (diff > 0)
                    return 1;
                else if (diff < 0)
                    return -1;
                else
                    return 0;
            });

            return result;
        }

        /// <summary>
        /// i.e.  Suggest more items based on category.
        /// </summary>
        /// <param name="categoryId">category id</param>
        /// <returns>suggestion</returns>
        public IList<Suggestion> SuggestBasedOnProductCategory(string categoryId)
        {
            return new List<Suggestion>();
        }

        /// <summary>
        /// Process cart
        /// </summary>
        public Cart ProcessCart(Cart cart)
        {
            // Same as the overload below with nothing excluded.
            return ProcessCart(cart, new List<string>());
        }

        /// <summary>
        /// Sets each line's GivenPoint and GivenPointSubtotal and the cart total GivenPoint. Each
        /// line's points come from the point service for its product id, price, sale type and buyer
        /// level. For example, 5 points at amount 3 gives a subtotal of 15, which is added to the
        /// total. Items, AutoSuits, CustomSuits and Presents are each skipped when null. Buyer must
        /// be set when any line is present.
        /// </summary>
        private Cart getGivenPoints(Cart cart)
        {
            // Without a point service the cart comes back untouched, keeping any GivenPoint values
            // it already had.
            if (pointManageService == null)
            {
                return cart;
            }
            // tempSum accumulates the subtotals across all four groups; tempPoint is reused per
            // line.
            int tempSum = 0;
            int tempPoint = 0;
            if (cart.Items != null)
            {
                //计算Product产生的积分
                foreach (CartItem item in cart.Items)
                {
                    // The buyer level string is parsed to the Level enum and turned back into its
                    // name, so the service receives an enum name.
                    tempPoint = pointManageService.GetProductPoint(item.Product.Id, item.Product.Price,
                        getProductSaleType(item.Product.SpecialOfferType).ToString(),
                        (cart.Buyer.Level).ToEnumValue<Level>().ToString());

                    item.Product.GivenPoint = tempPoint;
                    //计算小计
                    item.Product.GivenPointSubtotal = tempPoint * item.Product.Amount;

                    tempSum += item.Product.GivenPointSubtotal;
                }
            }
            if (cart.AutoSuits != null)
            {
                //计算AutoSuits产生的积分
                foreach (CartItem item in cart.AutoSuits)
                {
                    tempPoint = pointManageService.GetProductPoint(item.Product.Id, item.Product.Price,
                        getProductSaleType(item.Product.SpecialOfferType).ToString(),
                    (cart.Buyer.Level).ToEnumValue<Level>().ToString());

                    item.Product.GivenPoint = tempPoint;
                    //计算小计
                    item.Product.GivenPointSubtotal = tempPoint * item.Product.Amount;

                    tempSum += item.Product.GivenPointSubtotal;
                }
            }
            if (cart.CustomSuits != null)
            {
                //计算CustomSuits中的Product产生的积分
                foreach (CustomSuit customSuit in cart.CustomSuits)
                {
                    foreach (Product product in customSuit.SuitItems)
                    {
                        // Suit members are always priced as the CustomeSuit sale type, whatever
                        // their own special-offer type is.
                        tempPoint = pointManageService.GetProductPoint(product.Id,
                            product.Price, ProductSaleType.CustomeSuit.ToString(), (cart.Buyer.Level).ToEnumValue<Level>().ToString());

                        product.GivenPoint = tempPoint;
                        product.GivenPointSubtotal = tempPoint * product.Amount;

                        tempSum += product.GivenPointSubtotal;
                    }
                }
            }
            if (cart.Presents != null)
            {
                //计算Presents中的选中的Present的积分
                foreach (Present present in cart.Presents)
                {
                    // Only a present that is in the cart and selected, and has a chosen product
                    // with a non-empty SKU, earns points.
                    if (present.IsInCart && present.IsSelected &&
                        present.Selected != null && !string.IsNullOrEmpty(present.Selected.SKU))
                    {
                        tempPoint = pointManageService.GetProductPoint(present.Selected.SelectedProduct.Id,
                            present.Selected.SelectedProduct.Price,
                          getProductSaleType(present.Selected.SelectedProduct.SpecialOfferType).ToString(),
                          (cart.Buyer.Level).ToEnumValue<Level>().ToString());

                        // Points are written both on the selection and on its selected product;
                        // the selection's subtotal is the one added to the total.
                        present.Selected.GivenPoint = tempPoint;
                        present.Selected.GivenPointSubtotal = tempPoint * present.Selected.SelectedProduct.Amount;
                        present.Selected.SelectedProduct.GivenPoint = tempPoint;
                        present.Selected.SelectedProduct.GivenPointSubtotal = tempPoint * present.Selected.SelectedProduct.Amount;

                        tempSum += present.Selected.GivenPointSubtotal;
                    }
                }
            }
            // Assigned on every path past the null service check, so a cart with no lines ends
            // with 0.
            cart.GivenPoint = tempSum;
            return cart;
        }

        /// <summary>
        /// 获取商品售卖类型
        /// </summary>
        public static ProductSaleType getProductSaleType(string productSpecialOfferType)
        { 
            //null直接返回普通类型
            if (string.IsNullOrEmpty(productSpecialOfferType))
                return ProductSaleType.Normal;

            // Enum.Parse throws for a name that SpecialOfferType does not define.
            SpecialOfferType type = (SpecialOfferType)Enum.Parse(typeof(SpecialOfferType), productSpecialOfferType);

            // The value is tested as bit flags: any one of these six bits makes the product
            // Special. For example, "Clearance" gives Special, and a name with none of these bits
            // gives Normal.
            if ((type & (
                SpecialOfferType.SpecialPrice |
                SpecialOfferType.TimeLimited |
                SpecialOfferType.ShotInSize |
                SpecialOfferType.TimeAmountLimited |
                SpecialOfferType.MoneyPoint |
                SpecialOfferType.Clearance)) != 0)
                return ProductSaleType.Special;
            
            return ProductSaleType.Normal;
        }
        
        /// <summary>
        /// Process cart excluding the given promotions.
        /// </summary>
        /// <param name="cart"></param>
        /// <param name="excludePromotionIds"></param>
        public Cart ProcessCart(Cart cart, IList<string> excludePromotionIds)
        {
            // Only promotions online at the cart's own UpdateTime are turned into rules, minus the
            // excluded ids. The list is materialized because the internal rules are appended and
            // the list is then sorted.
            List<IRule> allRules = new List<IRule>(
                ruleFactory.CreateRulesByPromotions(
                    getAllCurrentPromotionsExcept(excludePromotionIds, cart.UpdateTime)
                )
            );

            // Logs the rule count before the internal rules are added, so it counts stored
            // promotions only.
            logger.Debug(delegate(FormatMessageHandler m)
                    {
                        m("ProcessCart load {0} online rules and excluded ({1}).",
                            allRules.Count,
                            string.Join(",", excludePromotionIds.ToList().ToArray()));
                    });

            // Adds three internal rules on top of the stored ones; their places in the run come
            // from ruleComparer.
            addRuleForCustomSuitsValidation(allRules);

            addRuleForVIPCustomerPromotion(allRules);
            addRuleForMediumDiscountPromotion(allRules);
            
            // processCartUsingRules changes the cart in place and returns the same instance.
            Cart processedCart = processCartUsingRules(cart, allRules);

            // Points are computed after the rules have set the final prices.
            return getGivenPoints(cart);
        }  

        /// <summary>
        /// 获取下一个选择
        /// </summary>
        /// <param name="customSuitPromotionId"></param>
        public IList<CustomSuitPromotionCriteria> NextCustomSuitItemChoices(
            string customSuitPromotionId,
            IList<Product> selectedItems)
        {
            List<CustomSuitPromotionCriteria> result = new List<CustomSuitPromotionCriteria>();
            // The cast throws when the id belongs to a different promotion type.
            CustomSuitPromotion promotion = (CustomSuitPromotion)PromotionRepos.GetPromotionById(customSuitPromotionId);
            // A suit that already holds Amount or more selections has no further choices. Here the
            // selections are counted as list entries.
            if (promotion.Amount <= selectedItems.Count)
            {
                return result;
            }
            // Per criteria name, the summed Amount of the selected products that each criteria set
            // contains.
            IDictionary<string, int> dictionary = determineSelectedAmountInCriterias(promotion, selectedItems);
            foreach (CustomSuitPromotionCriteria criteria in promotion.Criterias)
            {
                // A criteria is offered when one more unit in it would still leave a suit that can
                // be completed within its limits.
                if (canBeNextChoise(criteria, dictionary, promotion))
                {
                    result.Add(criteria);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取当前可用的自定义套装
        /// </summary>
        public IList<CustomSuitPromotion> GetAllCurrentVisibleCustomSuits()
        {
            // Visible and online at this moment. GetPromotions loads and sorts every promotion
            // before filtering by type.
            return GetPromotions<CustomSuitPromotion>()
                .ToList()
                .FindAll(delegate(CustomSuitPromotion promotion)
                    {
                        return promotion.Visible && promotion.IsOnlineWhen(DateTime.Now); 
                    });
        }

        /// <summary>
        /// Get CustomSuits based on a given 'example'.
        /// </summary>
        /// <param name="fuzzyExample"></param>
        /// <returns>CustomSuits</returns>
        public IList<CustomSuitPromotion> GetCustomSuitsByFuzzyExample(CustomSuitPromotion fuzzyExample)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Note: Don't call this if GetPromotion<T> will be called again immediatly, call GetPromotion<T>() directly instead.
        /// </summary>
        public IList<IPromotion> GetAllPromotions()
        {
            // Loads every promotion, then sorts a copy of the list.
            IEnumerable<IPromotion> allPromotions = PromotionRepos.GetAll();
            List<IPromotion> sortedPromotions = allPromotions.ToList();
            sortedPromotions.Sort(delegate(IPromotion x, IPromotion y)
            {
                // Promotions with no start time (default DateTime) come first.
                if (x.StartTime == default(DateTime) && y.StartTime != default(DateTime))
                {
                    return -1;
                }
                if (x.StartTime != default(DateTime) && y.StartTime == default(DateTime))
                {
                    return 1;
                }
                else
                {
                    // Otherwise start times run latest first. Equal starts, including two
                    // defaults, fall back to ascending Id, so the order is stable across calls.
                    int result = y.StartTime.CompareTo(x.StartTime);
                    if (result == 0)
                    {//开始时间相同时，用ID排序
                        result = x.Id.CompareTo(y.Id);
                    }
                    return result;
                }
            });
            return sortedPromotions;
        }

        /// <summary>
        /// Get Promotions by type specified
        /// </summary>
        /// <typeparam name="T">promotion type</typeparam>
        public IList<T> GetPromotions<T>() where T : IPromotion
        { 
            // Reuses the full load and sort, so the result keeps that order for the promotions of
            // type T.
            List<IPromotion> promotions = GetAllPromotions().ToList();
            // Filters by runtime type and then casts, so promotions of types derived from T are
            // included.
            List<T> result = 
                promotions.FindAll(p=>p is T)
                    .ConvertAll<T>(p => (T)p);
            return result;
        }

        /// <summary>
        /// Get Promotion by specified type with id given.
        /// if promotion with given id is not of type T, then null returns
        /// </summary>
        public T GetPromotion<T>(string id) where T : IPromotion
        {
            IPromotion promotion = PromotionRepos.GetPromotionById(id);
            // A missing promotion (null) also fails the type test, so both cases give default(T).
            return promotion is T ? (T)promotion : default(T);
        }

        /// <summary>
        /// Cascade the promotions in some way, based on the result of calling by Marketing System.
        /// </summary>
        /// <remarks>
        /// Probably only adapt to Category Tree maintaining, no need to appear in the Interface, just put here for reference.
        /// </remarks>
        public void MaintainPromotionsOnCategoryChange(string changingCategoryId, string moveTo, CategoryChangeType type, List<string> affectedProductIds)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Make promotion online
        /// </summary>
        /// <param name="id"></param>
        public void MakePromotionOnline(string id)
        {
            // GetPromotionById followed by Save; the online state change itself is done by the
            // promotion.
            IPromotion promotion = PromotionRepos.GetPromotionById(id);
            promotion.MakePromotionOnline();
            PromotionRepos.Save(promotion);
        }

        /// <summary>
        /// Make promotion offline.
        /// </summary>
        /// <param name="id"></param>
        public void MakePromotionOffline(string id)
        {
            IPromotion promotion = PromotionRepos.GetPromotionById(id);
            promotion.MakePromotionOffLine();
            PromotionRepos.Save(promotion);
        }

        /// <summary>
        /// 增加Promotion，存在发布
        /// </summary>
        /// <param name="promotion"></param>
        public string ConstantAdd(IPromotion promotion)
        {
            // A promotion with the same id already in the repository makes the add fail before
            // anything is saved.
            if (GetPromotion<IPromotion>(promotion.Id) != null)
            {
                throw new Repository.AlreadyExistsException<IPromotion>(promotion);
            }

            PromotionRepos.Save(promotion);
            return promotion.Id;
        }

        /// <summary>
        /// 只更新PromotionInfo包含的基本属性
        /// </summary>
        /// <param name="promotionInfo"></param>
        public void UpdatePromotionInfo(PromotionInfo promotionInfo)
        {
            // Only the six listed fields are copied onto the stored promotion; rules, times and
            // all other fields keep their persisted values.
            IPromotion persistedOBJ = PromotionRepos.GetPromotionById(promotionInfo.Id);
            persistedOBJ.Description = promotionInfo.Description;
            persistedOBJ.IconUrl = promotionInfo.IconUrl;
            persistedOBJ.ImageSets = promotionInfo.ImageSets;
            persistedOBJ.MemoSets = promotionInfo.MemoSets;
            persistedOBJ.Name = promotionInfo.Name;
            persistedOBJ.Visible = promotionInfo.Visible;

            PromotionRepos.Save(persistedOBJ);
        }

        /// <summary>
        /// Update promotion store it into database.
        /// </summary>
        public void UpdatePromotion(IPromotion promotion)
        {
            logger.Trace(delegate(FormatMessageHandler m)
            {
                m("Updating promotion(id:{0})", promotion.Id);
            });
            // Works on a serialized clone, so the instance returned by the repository is not
            // changed before Save; ChangeTo decides which values are taken from the argument.
            IPromotion persistedPromotion = PromotionRepos.GetPromotionById(promotion.Id).CloneBySerialization<IPromotion>();
            persistedPromotion.ChangeTo(promotion);
            PromotionRepos.Save(persistedPromotion);
        }


        /// <summary>
        /// 获取可以交换赠品的商品类,如果不能交换返回null
        /// </summary>
        /// <param name="promotionId"></param>
        /// <param name="product"></param>
        public ProductSet GetFreeForChangeProductSets(string promotionId, Product product)
        {
            // Each promotion type has its own branch. MoreBuyMoreDiscount and ReachAndDiscount
            // return their BuySet itself, and only when swapping is supported; otherwise they fall
            // through to null. The three other branches always return a set, which may be empty.
            IPromotion promotion = PromotionRepos.GetPromotionById(promotionId);
            if (promotion is MoreBuyMoreDiscountPromotion)
            {
                ProductSet productSet = (promotion as MoreBuyMoreDiscountPromotion).BuySet;
                if (productSet.IsSupportFreeForSwap)
                    return productSet;
            }
            else if (promotion is BuyAndPresentPromotion)
            {
                ProductSet productSet = new ProductSet();
                List<Present> presents = (promotion as BuyAndPresentPromotion).Presents;
                presents.ForEach(
                    present => present.SelectionOptions.ForEach(
                    delegate(PresentCriteria criteria)
                    {
                        // A present criteria set counts only when it contains the product and
                        // supports swapping; all such sets are merged.
                        if (criteria.CriteriaSet.Contains(product) && criteria.CriteriaSet.IsSupportFreeForSwap)
                        {
                            productSet.Merge(criteria.CriteriaSet);
                        }
                    }));

                List<BuyCriteriaGroup> buyCriteriaGroups = (promotion as BuyAndPresentPromotion).BuyCriteria.Groups;
                buyCriteriaGroups.ForEach(delegate(BuyCriteriaGroup buyCriteriaGroup)
                    {
                        if (buyCriteriaGroup.CriteriaSet.Contains(product) && buyCriteriaGroup.CriteriaSet.IsSupportFreeForSwap)
                        {
                            productSet.Merge(buyCriteriaGroup.CriteriaSet);
                        }
                    });
                return productSet;
            }
            else if (promotion is BuyAndDiscountPromotion)
            {
                ProductSet productSet = new ProductSet();
                // The discount set is merged whenever it supports swapping, whether or not it
                // contains the product; the buy groups below need both.
                if ((promotion as BuyAndDiscountPromotion).DiscountSet.IsSupportFreeForSwap)
                    productSet.Merge((promotion as BuyAndDiscountPromotion).DiscountSet);
                List<BuyCriteriaGroup> buyCriteriaGroups = (promotion as BuyAndDiscountPromotion).BuyCriteria.Groups;
                buyCriteriaGroups.ForEach(delegate(BuyCriteriaGroup buyCriteriaGroup)
                {
                    if (buyCriteriaGroup.CriteriaSet.Contains(product) && buyCriteriaGroup.CriteriaSet.IsSupportFreeForSwap)
                    {
                        productSet.Merge(buyCriteriaGroup.CriteriaSet);
                    }
                });
                return productSet;
            }
            else if (promotion is ReachAndPresentPromotion)
            {
                ProductSet productSet = new ProductSet();
                // The buy set here must contain the product as well as support swapping.
                if ((promotion as ReachAndPresentPromotion).BuySet.Contains(product) && (promotion as ReachAndPresentPromotion).BuySet.IsSupportFreeForSwap)
                    productSet.Merge((promotion as ReachAndPresentPromotion).BuySet);
                List<Present> presents = (promotion as ReachAndPresentPromotion).Presents;
                presents.ForEach(
                 present => present.SelectionOptions.ForEach(
                 delegate(PresentCriteria criteria)
                 {
                     if (criteria.CriteriaSet.Contains(product) && criteria.CriteriaSet.IsSupportFreeForSwap)
                     {
                         productSet.Merge(criteria.CriteriaSet);
                     }
                 }));
                return productSet;
            }
            else if (promotion is ReachAndDiscountPromotion)
            {
                ProductSet productSet = (promotion as ReachAndDiscountPromotion).BuySet;
                if (productSet.IsSupportFreeForSwap)
                    return productSet;
            }
            return null;
        }

        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="cart"></param>
        public Cart Return(Cart cart)
        {
            // Collecting the ids also clears every item's Promotees on the passed cart, and this
            // runs before the clone, so the clone has them cleared as well.
            List<string> usedPromotionIdsInCart = getUsedPromotionIdsInCart(cart);
            Cart cartAfterReturn = cart.CloneBySerialization<Cart>();
            // Only promotions already recorded on the cart are re-run; ids no longer in the
            // repository are skipped.
            IEnumerable<IPromotion> promotions = getPromotionsByIds(usedPromotionIdsInCart);
            IEnumerable<IRule> allRules = ruleFactory.CreateRulesByPromotions(promotions);
            List<IRule> rules = allRules.ToList();
            addRuleForCustomSuitsValidation(rules);
            // Processing the original cart with only those rules shows which presents it still
            // earns. Presents no longer earned stay in RemovedPresents.
            var cartBeforeReturn = processCartUsingRules(cart, rules);

            // Presents listed in RemovedPresents become regular items at original price. They are
            // added to the processed cart and also to the returned cart below.
            List<CartItem> buyPresents = changeRemovedPresentsToNormalItem(cartBeforeReturn);
            // The returned cart takes the present list from the processed original instead of its
            // own cloned presents.
            cartAfterReturn.Presents.Clear();
            cartAfterReturn.Presents.AddRange(cartBeforeReturn.Presents);
            cartAfterReturn.Items.AddRange(buyPresents); 

            // The VIP rule is added after the first pass, so only the second pass on the returned
            // cart gets the level discount. The medium rule is not added in either pass.
            addRuleForVIPCustomerPromotion(rules);
            processCartUsingRules(cartAfterReturn, rules);
            
            // Points are based on the returned cart after its second pass.
            return getGivenPoints(cartAfterReturn);
        }

        /// <summary>
        /// Builds an internal VIP promotion from the repository's discount table. The int keys are
        /// cast to Level and used by name, for example a key that maps to Level.VIP becomes the
        /// "VIP" entry. A name already in the table is skipped, so the earlier entry is kept.
        /// </summary>
        void addRuleForVIPCustomerPromotion(List<IRule> rules)
        {
            VIPCustomerPromotion promotion = new VIPCustomerPromotion();
            promotion.Id = "Reserved010";
            promotion.Name = "For private internal use for vip customer discount.";

            Dictionary<int, decimal> vipDiscounts = VIPAndMediumDiscountRepos.GetAllVipDiscountList();
            foreach (KeyValuePair<int, decimal> item in vipDiscounts)
            {
                if (promotion.VIPDiscountTable.ContainsKey(((Level)item.Key).ToString()))
                    continue;
                promotion.VIPDiscountTable.Add(((Level)item.Key).ToString(), item.Value);
            }
            // The rule's first action is replaced by the VIP action, and its constraint is the VIP
            // customer check.
            Rule rule = new Rule(promotion);
            rule.Priority = 350;
            rule.Constraint(new VIPCustomerConstraint(promotion));
            rule.Actions[0] = new VIPCustomerAction(promotion);
            rules.Add(rule);
        }

        /// <summary>
        /// Adds a medium-discount rule only when the repository has both a source id and a non-zero
        /// discount; otherwise the rule list is left unchanged.
        /// </summary>
        void addRuleForMediumDiscountPromotion(List<IRule> rules)
        {
            MediumDiscountPromotion promotion = new MediumDiscountPromotion();
            promotion.Id = "Reserved050";
            promotion.Name = "For private internal use for medium customer discount.";

            string sourceId = VIPAndMediumDiscountRepos.GetTenPaySourceId();
            decimal discount = VIPAndMediumDiscountRepos.GetTenPayDiscount();
            if (string.IsNullOrEmpty(sourceId) || discount == 0)
                return;

            // The source id is stored lower-cased, so the table has a single key in that form.
            promotion.MediumDiscountTable.Add(sourceId.ToLower(), discount);
            Rule rule = new Rule(promotion);
            rule.Priority = 600;
            rule.Constraint(new MediumDiscountConstraint(promotion));
            rule.Actions[0] = new MediumDiscountAction(promotion);
            rules.Add(rule);
        }

        /// <summary>
        /// Turns every present listed in RemovedPresents into a cart item for its selected product,
        /// with SalePrice reset to OriginalPrice and the shared discount cleared. The item objects
        /// are appended to this cart's Items and also returned, so the caller can add the same
        /// objects to another cart. Each removed present must have a Selected entry.
        /// </summary>
        static List<CartItem> changeRemovedPresentsToNormalItem(Cart cart)
        {
            List<CartItem> buyPresents = cart.RemovedPresents.ConvertAll<CartItem>(delegate(Present removedPresent)
            {
                CartItem item = new CartItem();
                item.Product = removedPresent.Selected.SelectedProduct;
                item.Product.SalePrice = item.Product.OriginalPrice;
                item.Product.ResetSharedDiscount();
                cart.Items.Add(item);
                return item;
            });
            return buyPresents;
        }

        /// <summary>
        /// A validation-only rule: its actions are cleared, so it can only pass or fail through the
        /// custom-suit constraint and never changes prices itself.
        /// </summary>
        static void addRuleForCustomSuitsValidation(List<IRule> rules)
        {
            IPromotion fakePromotion = new PromotionInfo();
            fakePromotion.Id = "Reserved001";
            fakePromotion.Name = "For private internal use for validate all CustomSuits.";
            Rule rule = new Rule(fakePromotion);
            rule.Priority = 150;
            rule.Constraint(new CustomSuitsAreValidConstraint());
            rule.Actions.Clear();
            rules.Add(rule);
        }

        /// <summary>
        /// Counts, per criteria name, the summed Amount of the selected products each criteria set
        /// contains. A product that matches two criteria counts toward both. Criteria sharing a
        /// name share one counter.
        /// </summary>
        static IDictionary<string, int> determineSelectedAmountInCriterias(CustomSuitPromotion suit, IList<Product> selectedItems)
        {
            IDictionary<string, int> dict = new Dictionary<string, int>();
            suit.Criterias.ForEach(delegate(CustomSuitPromotionCriteria criteria)
            {
                if (!dict.ContainsKey(criteria.Name))
                {
                    dict[criteria.Name] = 0;
                }
                selectedItems.ToList().ForEach(
                    delegate(Product product)
                    {
                        if (criteria.CriteriaSet.Contains(product))
                        {
                            dict[criteria.Name] += product.Amount;
                        }
                    });
            });
            return dict;
        }

        /// <summary>
        /// Works on a serialized copy, so trying one candidate does not change the counts used for
        /// the next. The candidate's name must already be a key, which
        /// determineSelectedAmountInCriterias ensures.
        /// </summary>
        static bool canBeNextChoise(CustomSuitPromotionCriteria criteriaCandidate, IDictionary<string, int> selectedCriterias, CustomSuitPromotion promotion)
        {
            IDictionary<string, int> newDictionary = selectedCriterias.CloneBySerialization<IDictionary<string, int>>();
            newDictionary[criteriaCandidate.Name] = newDictionary[criteriaCandidate.Name] + 1;
            return IsValidSuitWithNextChoise(newDictionary, promotion);
        }

        /// <summary>
        /// A suit is still feasible when its total does not exceed Amount and the units still
        /// needed for the minimums fit in the remaining slots. Example: Amount 3, A has Min 1 and
        /// Max 2, B has Min 1. A=2 and B=0 passes (1 needed, 1 slot), but A=3 fails both tests.
        /// </summary>
        static bool IsValidSuitWithNextChoise(IDictionary<string, int> dictionary, CustomSuitPromotion promotion)
        {
            int amountNow = 0;
            int amountNeedToAdd = 0;
            foreach (CustomSuitPromotionCriteria criteria in promotion.Criterias)
            {
                int dictValue = dictionary[criteria.Name];
                amountNow += dictValue;
                int temp = criteria.Min - dictValue;
                amountNeedToAdd += temp > 0 ? temp : 0;
            }
            if (amountNow > promotion.Amount || amountNeedToAdd > (promotion.Amount - amountNow))
            {
                return false;
            }
            foreach (CustomSuitPromotionCriteria criteria in promotion.Criterias)
            {
                int dictValue = dictionary[criteria.Name];
                // A Max of 0 means the criteria has no upper limit.
                if (criteria.Max != 0 &&  dictValue > criteria.Max)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Lazy: each enumeration queries the repository again for each id and skips ids that
        /// return null.
        /// </summary>
        IEnumerable<IPromotion> getPromotionsByIds(IEnumerable<string> ids)
        {
            foreach (string id in ids)
            {
                IPromotion promotion = PromotionRepos.GetPromotionById(id);
                if (promotion != null)
                {
                    yield return promotion;
                }
            }
            yield break;
        }

        /// <summary>
        /// Lazy filter over the full repository list: a promotion is kept when it is online at the
        /// given time and its id is not excluded.
        /// </summary>
        IEnumerable<IPromotion> getAllCurrentPromotionsExcept(ICollection<string> excludePromotionIds, DateTime time)
        {
            foreach (var item in PromotionRepos.GetAll())
            {
                if (item.IsOnlineWhen(time) && !excludePromotionIds.Contains(item.Id))
                {
                    yield return item;
                }
            }
            yield break;
        }

        /// <summary>
        /// Yields each rule's promotion in rule order, including duplicates.
        /// </summary>
        static IEnumerable<IPromotion> getPromotionsByRules(IEnumerable<IRule> rules)
        {
            foreach (var item in rules)
            {
                yield return item.Promotion;
            }
        }

        /// <summary>
        /// Gathers distinct promotion ids from the suits, item promotees, presents and cart
        /// promotees, in that order of first appearance. As a side effect, each item's Promotees
        /// list is emptied.
        /// </summary>
        static List<string> getUsedPromotionIdsInCart(Cart cart)
        {
            List<string> usedPromotionIdsInCart = new List<string>();

            foreach (var suit in cart.CustomSuits)
            {
                if (!usedPromotionIdsInCart.Contains(suit.Id))
                {
                    usedPromotionIdsInCart.Add(suit.Id);
                }
            }

            foreach (var item in cart.Items)
            {
                foreach (var promotee in item.Promotees)
                {
                    if (!usedPromotionIdsInCart.Contains(promotee.Id))
                    {
                        usedPromotionIdsInCart.Add(promotee.Id);
                    }
                }
                item.Promotees.Clear();
            }

            foreach (var present in cart.Presents)
            {
                if (!usedPromotionIdsInCart.Contains(present.Promotee.Id))
                {
                    usedPromotionIdsInCart.Add(present.Promotee.Id);
                }
            }

            foreach (var promotee in cart.Promotees)
            {
                if (!usedPromotionIdsInCart.Contains(promotee.Id))
                {
                    usedPromotionIdsInCart.Add(promotee.Id);
                }
            }
            return usedPromotionIdsInCart;
        }

        /// <summary>
        /// Sorts the passed list in place, so the caller's list order changes. Custom-suit
        /// discounts are applied first, then every present is moved out to RemovedPresents before
        /// the rules run.
        /// </summary>
        Cart processCartUsingRules(Cart cart, List<IRule> allRules)
        {
            allRules.Sort(ruleComparer);
            applyCustomSuitDiscount(cart);
            
            // Presents now starts empty and RemovedPresents holds the previous list, so whatever
            // is in Presents after the loop comes from this run.
            cart.RemovedPresents = cart.Presents;
            cart.Presents = new List<Present>(); 

            logger.Debug(m => m("Moved {0} presents from cart.Presents to cart.RemovedPresents.", cart.RemovedPresents.Count));

            foreach (IRule rule in allRules)
            {
                logger.Debug(m => m("Process {0} rule(id:{1},name:{2})",
                    rule.IsRepeatable ? "repeatable" : "non-repeatable",
                    rule.Promotion.Id,
                    rule.Promotion.Name));
                // A rule that does not fit leaves a suggestion and stops. A repeatable rule is
                // applied again on a fresh context until it no longer fits; a non-repeatable one
                // is applied at most once.
                do
                {
                    logger.Trace("Creating new context...");
                    ICalculationContext context = new CalculationContext();
                    context.Cart = cart;
                    context.Promotion = rule.Promotion;
                    context.Rule = rule;
                    if (!rule.Fit(context, false))
                    {
                        rule.Suggest(context, cart);
                        break;
                    }
                    rule.Apply(context, cart);
                } while (rule.IsRepeatable);
            }
            return cart;
        }

        /// <summary>
        /// Throws before any discount is applied when a suit's id is not a stored custom suit, or
        /// when a suit has a Price of 0. Each exception lists every offending suit. Otherwise each
        /// suit's discount is Price minus the promotion's price, spread over its items and added to
        /// SuitDiscount.
        /// </summary>
        void applyCustomSuitDiscount(Cart cart)
        {
            List<CustomSuit> invalidCustomSuits = cart.CustomSuits.FindAll(suit => GetPromotion<CustomSuitPromotion>(suit.Id) == null);
            if (invalidCustomSuits.Count > 0)
            {
                throw new InvalidCustomSuitsException(
                    invalidCustomSuits.ConvertAll<InvalidCustomSuitException>(suit => new InvalidCustomSuitException(suit, string.Format("No such CustomSuit(id:{0})!", suit.Id))));
            }

            List<CustomSuit> incompleteCustomSuits = cart.CustomSuits.FindAll(suit => suit.Price == 0);
            if (incompleteCustomSuits.Count > 0)
            {
                throw new InvalidCustomSuitsException(
                    incompleteCustomSuits.ConvertAll<InvalidCustomSuitException>(suit => new InvalidCustomSuitException(suit, string.Format("CustomSuit(id:{0},price:{1}) incomplete!", suit.Id, suit.Price))));
            }

            foreach (CustomSuit suit in cart.CustomSuits)
            {
                logger.Debug(m => m("Apply disount to CustomSuit({0},{1}).", suit.Id, suit.IdInCart));
                fillCustionSuitInfo(suit);
                // Example: a suit with a Price of 300 and a defined price of 250 gives a discount
                // of 50, which is spread over SuitItems.
                decimal customSuitTotalDiscount = suit.Price - suit.DefinedPrice;
                decimal sharedAvgDiscount = Product.ShareDiscount(suit.SuitItems, customSuitTotalDiscount);
                // When the remainder cannot be adjusted on the items, the shared average is
                // recorded on the cart as an error amount instead.
                if (!Product.RemainderAdjustment(suit.SuitItems, sharedAvgDiscount))
                {
                    cart.AddErrorAmount(sharedAvgDiscount);
                }
                cart.SuitDiscount += customSuitTotalDiscount;
            }
        }

        /// <summary>
        /// Copies the suit promotion's Amount and Price onto the suit and records it as the
        /// promotee. The id was checked in applyCustomSuitDiscount, so the lookup returns a
        /// promotion.
        /// </summary>
        void fillCustionSuitInfo(CustomSuit suit)
        {
            CustomSuitPromotion promotion = GetPromotion<CustomSuitPromotion>(suit.Id);
            suit.DefinedAmount = promotion.Amount;
            suit.DefinedPrice = promotion.Price;
            suit.Promotee = new PromotionInfo(promotion);
        }

        /// <summary>
        /// Groups promotions by runtime type name into one Suggestion per type. Each Suggestion
        /// holds a PromotionInfo for every promotion of that type, in input order.
        /// </summary>
        static IEnumerable<Suggestion> constructSuggestionEnumFromIPromotionEnum(IEnumerable<IPromotion> promotions)
        {
            Dictionary<string, Suggestion> suggestionDictionary = new Dictionary<string, Suggestion>();
            foreach (IPromotion promotion in promotions)
            {
                Suggestion suggestion = new Suggestion();
                string typeName = promotion.GetType().Name;
                if (suggestionDictionary.ContainsKey(typeName))
                {
                    suggestion = suggestionDictionary[typeName];
                }
                else
                {
                    suggestion.Type = typeName;
                }
                suggestion.Promotions.Add(new PromotionInfo(promotion));
                suggestionDictionary[typeName] = suggestion;
            }
            // The keys are copied to a list, and each suggestion is yielded once per type name.
            List<string> keys = new List<string>(suggestionDictionary.Keys);
            foreach (var key in keys)
            {
                Suggestion suggestion = suggestionDictionary[key];
                yield return suggestion;
            }
        }

        /// <summary>
        /// Lazy: for each rule built from the promotions online now, a fresh one-item cart with the
        /// given product is partly fitted. A new cart per rule keeps one rule's check from
        /// affecting the next.
        /// </summary>
        IEnumerable<IRule> GetPartialFitRules(Product product)
        {
            foreach (var item in ruleFactory.CreateRulesByPromotions(getAllCurrentPromotionsExcept(new string[0], DateTime.Now)))
            {
                ICalculationContext context = new CalculationContext();
                //构建仅含有testItem的购物车进行fit计算。
                CartItem testItem = new CartItem();
                testItem.Product = product;
                Cart fakeCart = new Cart();
                fakeCart.Items.Add(testItem);

                context.Cart = fakeCart;
                context.Promotion = item.Promotion;
                context.Rule = item;
                if (item.PartialFit(context))
                {
                    yield return item;
                }
            }
            yield break;
        }

        #endregion //Implementation of IPromotionService
    }
}
