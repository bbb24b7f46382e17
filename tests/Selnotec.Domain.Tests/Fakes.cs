/*
 * Test doubles for the domain services. A DispatchProxy fake logs every interface call and answers
 * from scripts. In-memory promotion and discount repositories, a point service, and a unit-of-work
 * pair record how they were used. Shop wires these into a PromotionService and builds carts,
 * products, sets and presents. Tests change the public fields to shape each case and read the
 * recorded lists back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Selnotec.Domain.Model.Promotions;
using Selnotec.Domain.Model.Promotions.RuleEngine;
using Selnotec.Domain.Repository;
using Selnotec.Domain.Repository.Promotions;
using Selnotec.Services;
using Selnotec.Services.Promotions;

namespace Selnotec.Domain.Tests
{
    /// <summary>
    /// A fake of any repository or service interface the caller hands in: it records each call and
    /// answers with what the test set for that member name, else with the default of its type.
    /// </summary>
    public class Fake : DispatchProxy
    {
        /// <summary>
        /// The member name and arguments of each call, kept in call order; overloads share one
        /// name.
        /// </summary>
        public readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();
        /// <summary>
        /// Keyed by member name only, so one answer serves every overload of that name.
        /// </summary>
        public readonly Dictionary<string, Func<object[], object>> Answers = new Dictionary<string, Func<object[], object>>();

        public static T Of<T>(out Fake fake) where T : class
        {
            T proxy = Create<T, Fake>();
            // Create returns an object that is both a T and a Fake, so the cast through object
            // hands the test the recorder behind the interface.
            fake = (Fake)(object)proxy;
            return proxy;
        }

        public Fake Answer(string member, Func<object[], object> answer)
        {
            Answers[member] = answer;
            return this;
        }

        public object[] Call(string member)
        {
            // Single throws unless the member was called exactly once, which makes this both a
            // lookup and a check.
            return Calls.Where(c => c.Key == member).Select(c => c.Value).Single();
        }

        public string[] Names
        {
            get { return Calls.Select(c => c.Key).ToArray(); }
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add(new KeyValuePair<string, object[]>(method.Name, args));
            ParameterInfo[] parameters = method.GetParameters();
            // A value-type out parameter left null is given its type's default, so a value can be
            // handed back to the caller. IsOut is tested before type is used, because
            // GetElementType is null for parameters that are not passed by reference.
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType.GetElementType();
                if (parameters[i].IsOut && args[i] == null && type.IsValueType)
                    args[i] = Activator.CreateInstance(type);
            }
            Func<object[], object> answer;
            if (Answers.TryGetValue(method.Name, out answer))
                return answer(args);
            // With no answer set, value types get their default and reference types and void get
            // null.
            return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }

    public class InMemoryPromotionRepos : IPromotionRepos
    {
        public readonly Dictionary<string, IPromotion> Promotions = new Dictionary<string, IPromotion>();

        /// <summary>
        /// Returns a copy, so saving promotions while looping over the result leaves the loop
        /// intact.
        /// </summary>
        public IEnumerable<IPromotion> GetAll() { return Promotions.Values.ToList(); }

        public IPromotion GetPromotionById(string promotionId)
        {
            IPromotion promotion;
            return Promotions.TryGetValue(promotionId, out promotion) ? promotion : null;
        }

        /// <summary>
        /// Saving an Id that is already stored replaces that promotion.
        /// </summary>
        public void Save(IPromotion promotion) { Promotions[promotion.Id] = promotion; }

        public string SaveToXml() { throw new NotSupportedException(); }

        public void LoadFromXml(string xml) { throw new NotSupportedException(); }
    }

    public class DiscountRepos : IVIPAndMediumDiscountRepos
    {
        /// <summary>
        /// Keys 1 and 2 match VIP and SVIP in the Level enum. SVIP pays 80% here, so
        /// ProcessCartTests expects 20 off a line of 100.
        /// </summary>
        public Dictionary<int, decimal> VipDiscounts = new Dictionary<int, decimal> { { 1, 0.9m }, { 2, 0.8m } };
        /// <summary>
        /// Tests set this field and TenPayDiscount to turn the TenPay case on.
        /// </summary>
        public string TenPaySourceId = string.Empty;
        public decimal TenPayDiscount;

        public Dictionary<int, decimal> GetAllVipDiscountList() { return VipDiscounts; }

        public string GetTenPaySourceId() { return TenPaySourceId; }

        public decimal GetTenPayDiscount() { return TenPayDiscount; }
    }

    /// <summary>
    /// Gives one point per whole yuan of the price, and records the sale type and level it was asked with.
    /// </summary>
    public class PointService : IPointManageService
    {
        public readonly List<string> Asked = new List<string>();

        public int GetProductPoint(string productId, decimal price, string productSaleType, string customerLevel)
        {
            Asked.Add(productId + ":" + productSaleType + ":" + customerLevel);
            // The cast truncates, so a price of 90.9 gives 90 points.
            return (int)price;
        }
    }

    public class UnitOfWorkFactory : IUnitOfWorkFactory
    {
        public readonly List<UnitOfWork> Created = new List<UnitOfWork>();

        /// <summary>
        /// Goes through the definition overload, so calls to either overload are added to Created.
        /// </summary>
        public IUnitOfWork GetInstance() { return GetInstance(UnitOfWorkDefinition.DefaultDefinition); }

        /// <summary>
        /// The definition is not used; every call gives a new UnitOfWork.
        /// </summary>
        public IUnitOfWork GetInstance(IUnitOfWorkDefinition definition)
        {
            UnitOfWork unitOfWork = new UnitOfWork();
            Created.Add(unitOfWork);
            return unitOfWork;
        }
    }

    public class UnitOfWork : IUnitOfWork
    {
        /// <summary>
        /// Set by Complete and Dispose, so tests can check that the service finished and released
        /// its unit of work.
        /// </summary>
        public bool Completed;
        public bool Disposed;

        public void Complete() { Completed = true; }

        public void Dispose() { Disposed = true; }
    }

    /// <summary>
    /// Builds what the jobs take: a promotion service over in-memory fakes, online promotions and cart lines.
    /// </summary>
    public class Shop
    {
        public readonly InMemoryPromotionRepos Repos = new InMemoryPromotionRepos();
        public readonly DiscountRepos Discounts = new DiscountRepos();
        public readonly PointService Points = new PointService();
        public readonly PromotionService Service;

        public Shop()
        {
            Service = new PromotionService(Repos, new RuleFactory(), Discounts, Points);
        }

        public T Online<T>(T promotion) where T : IPromotion
        {
            // An unset EndTime is DateTime's minimum, so it is moved one day ahead.
            if (promotion.EndTime == default(DateTime))
                promotion.EndTime = DateTime.Now.AddDays(1);
            // The promotion is stored first and then switched online by its Id.
            Service.ConstantAdd(promotion);
            Service.MakePromotionOnline(promotion.Id);
            return promotion;
        }

        public static Cart Cart(string level, params CartItem[] items)
        {
            // MediumId is "none" unless a test sets another value, as the TenPay test does.
            Cart cart = new Cart { UpdateTime = DateTime.Now, Buyer = new Customer { Level = level, MediumId = "none" } };
            cart.Items.AddRange(items);
            return cart;
        }

        public static CartItem Line(string id, decimal salePrice, int amount, string category = "C1")
        {
            return new CartItem { Product = Product(id, salePrice, amount, category) };
        }

        public static Product Product(string id, decimal salePrice, int amount = 1, string category = "C1")
        {
            // OriginalPrice starts equal to SalePrice, and SKU is the id with "-S" added.
            return new Product { Id = id, SKU = id + "-S", SalePrice = salePrice, OriginalPrice = salePrice, Amount = amount, Categories = new List<string> { category } };
        }

        public static ProductSet Set(params string[] productIds)
        {
            return new ProductSet { ProductIds = productIds.ToList() };
        }

        public static Present Present(string presentProductId, decimal price = 0m)
        {
            // One selection option: the given product at the given price, which is 0 by default.
            return new Present { SelectionOptions = new List<PresentCriteria> { new PresentCriteria { CriteriaSet = Set(presentProductId), Price = price } } };
        }
    }
}
