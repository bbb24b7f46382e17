/*
 * Unit tests for the product side of the domain: ProductService, the category, property and series
 * services, ProtectivePriceService, and model behaviour such as SKU bar codes, deep copies and
 * PriceCollection. Each service is built over Fake objects from Fake.Of, which record every call
 * by member name with its arguments and reply through functions registered with Answer. Tests then
 * assert on Calls, Names and Call(name), and on the UnitOfWork objects handed out by a
 * UnitOfWorkFactory, checking both the order of repository writes and whether each unit of work
 * was completed and disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Selnotec.Domain.Model.Accounts;
using Selnotec.Domain.Model.Products;
using Selnotec.Domain.Model.Products.Services;
using Selnotec.Domain.Repository.Accounts;
using Selnotec.Domain.Repository.Products;
using Selnotec.Services;
using Selnotec.Services.Order;
using Xunit;

namespace Selnotec.Domain.Tests
{
    /// <summary>
    /// ProductService tests share one service whose three repository properties are Fake recorders,
    /// so a test can see which repository member was reached and with what.
    /// </summary>
    public class ProductServiceTests
    {
        readonly Fake productRepos;
        readonly Fake clothesRepos;
        readonly Fake statusRepos;
        /// <summary>
        /// Collects every UnitOfWork the service opens, so tests can check the Completed and
        /// Disposed flags after a call.
        /// </summary>
        readonly UnitOfWorkFactory unitOfWorkFactory = new UnitOfWorkFactory();
        readonly ProductService service = new ProductService();

        public ProductServiceTests()
        {
            // Fake.Of hands back the object to plug into the service and, through out, the
            // recorder for it; the recorder is what the asserts read.
            service.ProductRepos = Fake.Of<IProductRepos>(out productRepos);
            service.ClothesRepos = Fake.Of<IClothesRepos>(out clothesRepos);
            service.StatusRepos = Fake.Of<IProductStatusRepos>(out statusRepos);
            // xUnit builds a new instance for every test, so each test starts with fresh fakes and
            // a fresh factory. Registering the factory under this key is what lets the Update
            // tests find their unit of work in unitOfWorkFactory.Created.
            ServiceLocator.Register("adoNetUnitOfWorkFactory", unitOfWorkFactory);
        }

        [Fact]
        public void CreateRefusesAnEmptyListAndHandsTheRestOn()
        {
            List<Product> products = new List<Product> { new Product { Id = "P1" } };
            List<SKU> items = new List<SKU>();

            // An empty product list is refused with a plain Exception before anything is written;
            // the non-empty call below must then reach the repository with the same list, SKU list
            // and user unchanged.
            Exception empty = Assert.Throws<Exception>(() => service.Create(new List<Product>(), items, "me"));
            service.Create(products, items, "me");

            Assert.Equal("添加的产品不能为空", empty.Message);
            Assert.Equal(new object[] { products, items, "me" }, productRepos.Call("Create"));
        }

        [Fact]
        public void UpdatesRefuseAProductWithoutId()
        {
            // A null Id and an empty Id are both refused with ArgumentNullException, and neither
            // reaches the repository.
            Assert.Throws<ArgumentNullException>(() => service.UpdateServiceProduct(new Product()));
            Assert.Throws<ArgumentNullException>(() => service.Update(new Product { Id = "" }, null));
            Assert.Empty(productRepos.Calls);
        }

        [Fact]
        public void UpdateWritesProductAndColourInOneCompletedUnitOfWork()
        {
            Product product = new Product { Id = "P1" };
            PropertyValue colour = new PropertyValue(5, "红");

            service.Update(product, colour);

            // The product row is written before its colour, and the colour call is keyed by the
            // product's Id ("P1"), not by the product object.
            Assert.Equal(new[] { "Update", "UpdateColor" }, productRepos.Names);
            Assert.Equal(new object[] { "P1", colour }, productRepos.Call("UpdateColor"));
            UnitOfWork unitOfWork = Assert.Single(unitOfWorkFactory.Created);
            // Both writes share a single unit of work, which must be completed and then disposed.
            Assert.True(unitOfWork.Completed && unitOfWork.Disposed);
        }

        [Fact]
        public void UpdateLeavesTheUnitOfWorkUncompletedWhenAWriteThrows()
        {
            // Making the second write throw shows that a failure leaves the unit of work
            // uncompleted but still disposed, so nothing is committed.
            productRepos.Answer("UpdateColor", args => { throw new InvalidOperationException("db down"); });

            Assert.Throws<InvalidOperationException>(() => service.Update(new Product { Id = "P1" }, new PropertyValue()));

            UnitOfWork unitOfWork = Assert.Single(unitOfWorkFactory.Created);
            Assert.False(unitOfWork.Completed);
            Assert.True(unitOfWork.Disposed);
        }

        [Fact]
        public void EmptyCodesAndListsAreAnsweredWithoutTheRepository()
        {
            // Each blank input gets its answer without a repository call: an empty code gives
            // null, a null list throws, and an empty list is reported as holding no rushing
            // products.
            Assert.Null(service.View(""));
            Assert.Throws<ArgumentNullException>(() => service.UpdateIsOff(null));
            Assert.False(service.ContainsRushingProducts(new List<string>()));
            Assert.Empty(productRepos.Calls);
            Assert.Empty(clothesRepos.Calls);
        }

        /// <summary>
        /// Builds a value for a reflected parameter or return type: for parameter index 0 a string
        /// is "s0", an int 1 and a decimal 0.5m. By-ref and void give null. An interface becomes a
        /// List&lt;&gt; over the interface's generic arguments, so an IList&lt;T&gt; gets an empty
        /// List&lt;T&gt;; any other type needs a parameterless constructor.
        /// </summary>
        static object Sample(Type type, int seed)
        {
            if (type.IsByRef || type == typeof(void)) return null;
            if (type == typeof(string)) return "s" + seed;
            if (type == typeof(int)) return seed + 1;
            if (type == typeof(bool)) return true;
            if (type == typeof(decimal)) return seed + 0.5m;
            if (type == typeof(DateTime)) return new DateTime(2026, 1, 1).AddDays(seed);
            if (type == typeof(string[])) return new[] { "s" + seed };
            if (type.IsInterface) return Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments()));
            return Activator.CreateInstance(type);
        }

        [Fact]
        public void OtherMembersHandTheirArgumentsAndResultsOnUnchanged()
        {
            // Members with logic of their own are left out here because they do more than pass
            // through; they have their own tests above.
            string[] ownLogic = { "Create", "UpdateServiceProduct", "Update", "View", "ContainsRushingProducts", "GetAllBrand", "GetAllSKUsForExport", "GetOnSalesSKUsForExport" };
            // Service members whose repository counterpart has another name map from the service
            // name to the repository name.
            Dictionary<string, string> renamed = new Dictionary<string, string> { { "ViewItem", "View" }, { "IsLimitPurchase", "IsLimitSales" } };
            Fake[] fakes = { productRepos, clothesRepos, statusRepos };
            // DeclaredOnly keeps inherited members out, and IsSpecialName drops property
            // accessors, so only the service's own public methods are walked.
            IEnumerable<MethodInfo> members = typeof(ProductService).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(m => !m.IsSpecialName && !ownLogic.Contains(m.Name));

            foreach (MethodInfo member in members)
            {
                string reposMember = renamed.ContainsKey(member.Name) ? renamed[member.Name] : member.Name;
                // Seed 99 keeps the reply distinct from every argument, which is built with its
                // parameter index as seed, so a returned argument can't pass for the result.
                object result = Sample(member.ReturnType, 99);
                foreach (Fake fake in fakes)
                {
                    // Clearing each recorder before a member runs lets the Assert.Single below
                    // count only that member's calls.
                    fake.Calls.Clear();
                    // Every fake answers the expected name, so the test does not need to know
                    // which repository the member uses.
                    fake.Answer(reposMember, args => result);
                }
                object[] arguments = member.GetParameters().Select((p, i) => Sample(p.ParameterType, i)).ToArray();

                object returned = member.Invoke(service, arguments);

                // Exactly one call across all three repositories: the member must delegate once,
                // to the mapped name.
                KeyValuePair<string, object[]> call = Assert.Single(fakes.SelectMany(f => f.Calls));
                Assert.Equal(reposMember, call.Key);
                // Null arguments, such as those for out parameters, are skipped at the same
                // positions on both sides; the rest must reach the repository as they were passed.
                Assert.Equal(arguments.Where(a => a != null), call.Value.Where((a, i) => arguments[i] != null));
                Assert.Equal(result, returned);
            }
        }
    }

    /// <summary>
    /// Tests for the category, property and series services, each built over its own recording Fake
    /// repository.
    /// </summary>
    public class ProductCatalogueServiceTests
    {
        [Fact]
        public void CategoryCreateThrowsWhenTheRepositoryLeavesTheIdZero()
        {
            Fake repos;
            ProductCategoryService service = new ProductCategoryService(Fake.Of<IProductCategoryRepos>(out repos));
            // The first Create succeeds because the answer sets the category Id to 9; once answers
            // are cleared the Id stays 0 and the service reports that with the refusal message.
            repos.Answer("Create", args => { ((ProductCategory)args[0]).Id = 9; return null; });
            service.Create(new ProductCategory(), "me");
            repos.Answers.Clear();

            Exception refused = Assert.Throws<Exception>(() => service.Create(new ProductCategory(), "me"));

            Assert.Equal("该类别下已经有产品，不能再新建子类！", refused.Message);
        }

        [Fact]
        public void AddPropertyRefusesAnEmptyNameOrOneTheCategoryHas()
        {
            Fake repos;
            ProductPropertyService service = new ProductPropertyService(Fake.Of<IProductPropertyRepos>(out repos));
            // The repository says a name already exists only for the colour name, so the size
            // property is the one that may be added.
            repos.Answer("IsPropertyExists", args => (string)args[1] == "颜色");
            ProductProperty size = new ProductProperty { Name = "尺码", Category = new ProductCategory { Id = 3 } };

            // A whitespace-only name is refused as well as an empty one.
            Assert.Throws<Exception>(() => service.AddProperty(new ProductProperty { Name = "  " }, "me"));
            Assert.Throws<Exception>(() => service.AddProperty(new ProductProperty { Name = "颜色" }, "me"));
            service.AddProperty(size, "me");

            // The existence check for the size property is expected as the second recorded call,
            // and it passes the category Id (3) and the name.
            Assert.Equal(new object[] { 3, "尺码" }, repos.Calls[1].Value);
            Assert.Equal(new object[] { size, "me" }, repos.Call("AddProperty"));
        }

        [Fact]
        public void SavePropertyValueRefusesAnEmptyValueOrAnUnsavedPropertyBeforeWritingAny()
        {
            Fake repos;
            ProductPropertyService service = new ProductPropertyService(Fake.Of<IProductPropertyRepos>(out repos));
            PropertyValue good = new PropertyValue(1, "红") { Propery = new ProductProperty { Id = 4 } };
            List<PropertyValue> values = new List<PropertyValue> { good };

            // A value that is only a space is refused even though the other value in the list is
            // valid.
            Assert.Throws<Exception>(() => service.SavePropertyValue(new List<PropertyValue> { good, new PropertyValue(2, " ") { Propery = good.Propery } }, "me"));
            // A value without a Propery is refused with ArgumentException; together with the
            // empty-calls check this shows the whole list is checked before any value is written.
            Assert.Throws<ArgumentException>(() => service.SavePropertyValue(new List<PropertyValue> { good, new PropertyValue(3, "蓝") }, "me"));
            Assert.Empty(repos.Calls);
            service.SavePropertyValue(values, "me");

            Assert.Equal(new object[] { values, "me" }, repos.Call("SavePropertyValues"));
        }

        [Fact]
        public void SeriesCreateAnswersTrueWhenTheNameExistsAndAddsOnlyANewOne()
        {
            Fake repos;
            ProductSeriesService service = new ProductSeriesService(Fake.Of<IProductSeriesRepos>(out repos));
            // Only the name of the first series counts as existing, so the second Create is the
            // only one expected to reach Add.
            repos.Answer("IsExists", args => (string)args[0] == "经典款");
            ProductSeries fresh = new ProductSeries(0, "新款") { Category = new ProductCategory { Id = 2 } };

            // Create answers true when the name is already taken and false after adding a new
            // series.
            Assert.True(service.Create(new ProductSeries(0, "经典款") { Category = new ProductCategory { Id = 2 } }, "me"));
            Assert.False(service.Create(fresh, "me"));

            Assert.Equal(new object[] { fresh, "me" }, repos.Call("Add"));
        }
    }

    /// <summary>
    /// Tests for ProtectivePriceService, which refunds each listed row into its user's virtual
    /// account and reports each row whose Refunded answer is true through a callback.
    /// </summary>
    public class ProtectivePriceServiceTests
    {
        [Fact]
        public void EachRowIsRefundedIntoTheUsersAccountInItsOwnCompletedUnitOfWork()
        {
            Fake dal;
            Fake accounts;
            UnitOfWorkFactory unitOfWorkFactory = new UnitOfWorkFactory();
            // The account starts at 10, so after refunds of 12.5 × 3 = 37.5 and 5 × 1 = 5 the
            // balance must be 52.5.
            VirtualAccount account = new VirtualAccount("42", 10m);
            var rows = new List<ProtectivePrice> { new ProtectivePrice("P1", 12.5m, 3, 42, 900L, 1), new ProtectivePrice("P2", 5m, 1, 42, 901L, 2) };
            var service = new ProtectivePriceService(Fake.Of<ProtectivePriceService.IProtectivePriceDalService>(out dal), Fake.Of<IAccountRepos>(out accounts), unitOfWorkFactory);
            // Refunded answers true only for 1, so only the first row is confirmed; the second
            // row's unit of work must be left uncompleted.
            dal.Answer("List", args => rows).Answer("Refunded", args => (int)args[0] == 1);
            // Both rows belong to user "42", so both refunds land in the same account object.
            accounts.Answer("GetByUserId", args => (string)args[0] == "42" ? account : null);
            List<int> calledBack = new List<int>();

            service.Do(autoId => calledBack.Add(autoId));

            Assert.Equal(52.5m, account.Balance);
            Assert.Equal(new[] { 37.5m, 5m }, account.Logs.Select(l => l.Amount));
            AccountLog log = account.Logs[0];
            Assert.True(log.DepositDirection);
            Assert.Equal("900", log.FormCode);
            // The remark carries the order, product, unit price and quantity of the row, and
            // FormCode carries the order number as text.
            Assert.Equal("价保回退金额。订单:900商品:P1价保单价:12.5数量:3", log.Remark);
            // Each row saves the account on its own, giving two saves for two rows.
            Assert.Equal(2, accounts.Names.Count(n => n == "SaveOrCreate"));
            Assert.Equal(new[] { "List", "Refunded", "Refunded" }, dal.Names);
            Assert.Equal(new[] { 1 }, calledBack);
            // One unit of work per row: the confirmed row's is completed, the other is not, and
            // both are disposed.
            Assert.Equal(new[] { true, false }, unitOfWorkFactory.Created.Select(u => u.Completed));
            Assert.All(unitOfWorkFactory.Created, u => Assert.True(u.Disposed));
        }

        [Fact]
        public void AnEmptyListChangesNothing()
        {
            Fake dal;
            Fake accounts;
            UnitOfWorkFactory unitOfWorkFactory = new UnitOfWorkFactory();
            var service = new ProtectivePriceService(Fake.Of<ProtectivePriceService.IProtectivePriceDalService>(out dal), Fake.Of<IAccountRepos>(out accounts), unitOfWorkFactory);
            dal.Answer("List", args => new List<ProtectivePrice>());

            // With no rows the callback must never run, no account is touched and no unit of work
            // is opened.
            service.Do(autoId => Assert.Fail("no callback"));

            Assert.Empty(accounts.Calls);
            Assert.Empty(unitOfWorkFactory.Created);
        }
    }

    /// <summary>
    /// Tests for model types: SKU bar codes, deep copies, enum descriptions, property input values
    /// and PriceCollection counting.
    /// </summary>
    public class ProductModelTests
    {
        [Fact]
        public void SettingSkuIdGeneratesItsThirteenDigitBarCode()
        {
            SKU sku = new SKU { Id = "1A234BCD" };

            // Setting Id fills BarCode with the thirteen-digit code for that id.
            Assert.Equal("1102341112134", sku.BarCode);
            // The spaced id gives the same code, so spaces in the input are ignored; null gives an
            // empty string and a seven-character id throws.
            Assert.Equal("1102341112134", ProductBarCode.Generate("1A23 4BCD"));
            Assert.Equal("", ProductBarCode.Generate(null));
            Assert.Throws<Exception>(() => ProductBarCode.Generate("1A234BC"));
        }

        [Fact]
        public void CopiesAreDeep()
        {
            ProductProperty colour = new ProductProperty { Id = 4, Name = "颜色", Category = new ProductCategory { Id = 2 }, Options = new List<PropertyValue> { new PropertyValue(1, "红") } };
            PropertyValue red = new PropertyValue(1, "红") { Propery = colour };
            Product product = new Product { Id = "P1", Name = "衬衫", Category = colour.Category, Properties = new List<PropertyValue> { red } };

            // Each Copy must rebuild nested objects rather than share them, while the copied
            // values stay equal.
            Product productCopy = product.Copy();
            ProductProperty colourCopy = colour.Copy();
            PropertyValue redCopy = red.Copy();

            Assert.Equal("衬衫", productCopy.Name);
            Assert.NotSame(product.Category, productCopy.Category);
            Assert.Equal("红", productCopy.Properties[0].Value);
            Assert.NotSame(colour.Options, colourCopy.Options);
            Assert.Equal("红", colourCopy.Options[0].Value);
            Assert.NotSame(red.Propery, redCopy.Propery);
            Assert.Equal("颜色", redCopy.Propery.Name);
        }

        [Fact]
        public void SalesFlagDescriptionComesFromItsDescriptionAttribute()
        {
            Assert.Equal("正常", Product.GetSalesFlagDescription(SalesFlag.Normal));
            // A value with no matching enum member has no description attribute, so an empty
            // string comes back.
            Assert.Equal(string.Empty, Product.GetSalesFlagDescription((SalesFlag)7));
        }

        [Fact]
        public void PropertyInputValueAndTypeNameFollowItsModeAndType()
        {
            // In text-box mode InputValue returns what was set.
            ProductProperty text = new ProductProperty { InputMode = ProductProperty.TextBoxMode, InputValue = "纯棉", Type = 2 };
            // In check-box mode the set InputValue is ignored and the value is built from the
            // options.
            ProductProperty choice = new ProductProperty { InputMode = ProductProperty.CheckBoxMode, InputValue = "ignored", Type = 10, Options = new List<PropertyValue> { new PropertyValue(1, "红"), new PropertyValue(2, "蓝") } };

            Assert.Equal("纯棉", text.InputValue);
            Assert.Equal("产品属性", text.TypeName);
            // Each option value is followed by a space, so two options give "红 蓝 " with a trailing
            // space.
            Assert.Equal("红 蓝 ", choice.InputValue);
            // Type 2 has a name and type 10 has none, which yields an empty string.
            Assert.Equal(string.Empty, choice.TypeName);
        }

        [Fact]
        public void PriceCollectionKeepsCountWithItsContents()
        {
            MoneyPrice first = new MoneyPrice(1m);
            // Tracing the calls: [1, 2], then Add gives [1, 2, 3], Insert at 0 gives [4, 1, 2, 3],
            // and RemoveAt(1) drops the first price, leaving [4, 2, 3].
            PriceCollection prices = new PriceCollection(first, new MoneyPrice(2m));

            prices.Add(new MoneyPrice(3m));
            prices.Insert(0, new MoneyPrice(4m));
            prices.RemoveAt(1);
            // The first price is already gone, so Remove reports false; removing the 4 at index 0
            // then leaves [2, 3].
            Assert.False(prices.Remove(first));
            Assert.True(prices.Remove(prices[0]));

            // Count must follow PriceList after every kind of change, Clear included.
            Assert.Equal(prices.PriceList.Count, prices.Count);
            Assert.Equal(2, prices.Count);
            prices.Clear();
            Assert.Equal(prices.PriceList.Count, prices.Count);
        }
    }
}
