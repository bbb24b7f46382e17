/*
 * Unit tests for back-office domain services and entities: account transfers, supplier invoice
 * checks and state changes, order item equality, disabling stock locations, and purchase receipts.
 * The services get their repository as a Fake proxy. Each test scripts answers by member name and
 * then checks the recorded calls, their order and their arguments. Entities are tested directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotec.Domain.Model.Accounts;
using Selnotec.Domain.Model.Purchase;
using Selnotec.Domain.Model.Stock;
using Selnotec.Domain.Model.Suppliers;
using Selnotec.Domain.Repository.Accounts;
using Selnotec.Domain.Repository.Purchase;
using Selnotec.Domain.Repository.Supplier;
using Xunit;

namespace Selnotec.Domain.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with fresh accounts and
        /// an empty call log.
        /// </summary>
        readonly Fake repos;
        readonly AccountService service;
        readonly VirtualAccount from = new VirtualAccount("u1", 100m);
        readonly VirtualAccount to = new VirtualAccount("u2", 5m);

        public AccountTests()
        {
            service = new AccountService(Fake.Of<IAccountRepos>(out repos));
            // Any id other than "a1" is answered with the receiving account, so "a2" needs no
            // answer of its own.
            repos.Answer("GetById", args => (string)args[0] == "a1" ? from : to);
        }

        [Fact]
        public void TransferSavesBothAccountsWithTheirNewBalances()
        {
            // Moving exactly the whole balance is allowed: 100 leaves 0 and raises the other
            // account from 5 to 105.
            service.Transfer("a1", "a2", 100m);

            Assert.Equal(0m, from.Balance);
            Assert.Equal(105m, to.Balance);
            // Both accounts are saved, the sender first.
            Assert.Equal(new object[] { from, to }, repos.Calls.Where(c => c.Key == "SaveOrCreate").Select(c => c.Value[0]));
        }

        [Fact]
        public void TransferOverTheBalanceThrowsAndSavesNothing()
        {
            // One cent over the balance throws before either account is changed or saved.
            Assert.Throws<InsufficientBalanceException>(() => service.Transfer("a1", "a2", 100.01m));

            Assert.Equal(100m, from.Balance);
            Assert.DoesNotContain("SaveOrCreate", repos.Names);
        }
    }

    public class SupplierInvoiceTests
    {
        readonly Fake repos;
        readonly SupplierInvoiceService service;

        public SupplierInvoiceTests()
        {
            service = new SupplierInvoiceService(Fake.Of<ISupplierInvoiceRepos>(out repos));
        }

        static SupplierInvoice Invoice()
        {
            return new SupplierInvoice { Amount = 100m, Recorder = "me", SupplierId = 1, InvoiceNo = "F001" };
        }

        [Fact]
        public void AddRefusesEachMissingFieldInTurnAndHandsTheRestOn()
        {
            // Each invalid invoice fixes the fault of the one before it, so the next check in
            // order is reached: amount, recorder, supplier id, then invoice number. A single space
            // counts as blank.
            SupplierInvoice invoice = Invoice();
            Assert.Throws<ArgumentNullException>(() => service.Add(null));
            Assert.Equal("发票金额必须为正数", Assert.Throws<ArgumentException>(() => service.Add(new SupplierInvoice { Recorder = " " })).Message);
            Assert.Equal("录入人不能为空", Assert.Throws<ArgumentException>(() => service.Add(new SupplierInvoice { Amount = 1m, Recorder = " " })).Message);
            Assert.Equal("供应商ID未提供", Assert.Throws<ArgumentException>(() => service.Add(new SupplierInvoice { Amount = 1m, Recorder = "me", InvoiceNo = " " })).Message);
            Assert.Equal("发票编号不能为空", Assert.Throws<ArgumentException>(() => service.Add(new SupplierInvoice { Amount = 1m, Recorder = "me", SupplierId = 1, InvoiceNo = " " })).Message);
            // None of the refusals reached the repository.
            Assert.Empty(repos.Calls);

            service.Add(invoice);

            // The repository receives the very same invoice object, not a copy.
            Assert.Same(invoice, repos.Call("Add")[0]);
        }

        [Fact]
        public void QueryWithoutChooseTimeAsksForTheFixedRange()
        {
            // When chooseTime is false the passed dates are ignored. The repository gets a fixed
            // range and no flag.
            service.Query(3, "F", 10m, DateTime.Now, DateTime.Now, 1, false);

            Assert.Equal(new object[] { 3, "F", 10m, new DateTime(2007, 1, 1), new DateTime(2050, 1, 2), 1 }, repos.Call("Query"));
        }

        [Fact]
        public void QueryWithChooseTimeDropsTheStartsTimeOfDayAndIncludesTheEndDay()
        {
            // A start at 9:30 is cut back to its own midnight. An end at 15:00 becomes the next
            // day's midnight, so the whole end day falls within the range.
            service.Query(3, "F", 10m, new DateTime(2026, 3, 1, 9, 30, 0), new DateTime(2026, 3, 10, 15, 0, 0), 1, true);

            object[] call = repos.Call("Query");
            Assert.Equal(new DateTime(2026, 3, 1), call[3]);
            Assert.Equal(new DateTime(2026, 3, 11), call[4]);
        }

        [Fact]
        public void ApproveAndCancelRefuseAnUnknownIdAndWriteTheirState()
        {
            // Only id 7 finds an invoice. Id 8 gets null, which Approve and Cancel both turn into
            // an Exception.
            repos.Answer("GetModel", args => (int)args[0] == 7 ? Invoice() : null);

            Assert.Equal("此发票不存在", Assert.Throws<Exception>(() => service.Approve(8, "boss")).Message);
            Assert.Equal("此发票不存在", Assert.Throws<Exception>(() => service.Cancel(8, "boss")).Message);
            service.Approve(7, "boss");
            service.Cancel(7, "boss");

            // Approve writes state 1 and Cancel writes -1, each with the user's name. The cast to
            // short matters because the boxed arguments must match in type for Assert.Equal.
            Assert.Equal(new[] { new object[] { 7, (short)1, "boss" }, new object[] { 7, (short)-1, "boss" } },
                repos.Calls.Where(c => c.Key == "UpdateState").Select(c => c.Value));
        }

        [Fact]
        public void OtherMembersHandOn()
        {
            SupplierInvoice invoice = Invoice();
            IList<SupplierInvoice> list = new List<SupplierInvoice> { invoice };
            // Answer returns the fake, so answers can be chained.
            repos.Answer("Update", args => 1).Answer("GetModel", args => invoice).Answer("GetUnapproved", args => list)
                .Answer("GetThatHaveTheBalance", args => list).Answer("checkInvoiceNoRepeated", args => true);

            Assert.Equal(1, service.Update(invoice));
            Assert.Same(invoice, service.GetModel(7));
            Assert.Same(list, service.GetUnapproved());
            Assert.Same(list, service.GetThatHaveTheBalance(3));
            Assert.True(service.checkInvoiceNoRepeated("F001"));
            service.UpdateBalance(list);

            // Each member calls exactly its namesake once, in the order the members were called.
            Assert.Equal(new[] { "Update", "GetModel", "GetUnapproved", "GetThatHaveTheBalance", "checkInvoiceNoRepeated", "UpdateBalance" }, repos.Names);
            Assert.Equal(new object[] { 3 }, repos.Call("GetThatHaveTheBalance"));
            Assert.Same(list, repos.Call("UpdateBalance")[0]);
            // This is checked after the log assertions, so whether it reaches the repository does
            // not affect them.
            Assert.Throws<ArgumentNullException>(() => service.Update(null));
        }

        [Fact]
        public void DeductRefusesANonPositiveAmountOrMoreThanTheBalance()
        {
            SupplierInvoice invoice = new SupplierInvoice { Balance = 100m };

            // Zero is refused as not positive, and 100.01 as more than the 100 balance. Exactly
            // 100 is allowed and leaves 0.
            Assert.Throws<Exception>(() => invoice.Deduct(0m));
            Assert.Throws<Exception>(() => invoice.Deduct(100.01m));
            invoice.Deduct(100m);

            Assert.Equal(0m, invoice.Balance);
        }

        [Fact]
        public void StateNameNamesEachKnownState()
        {
            // State 5 is unknown and gets an empty name.
            Assert.Equal(new[] { "未审核", "已审核", "已作废", "" },
                new short[] { 0, 1, -1, 5 }.Select(state => new SupplierInvoice { State = state }.StateName));
        }
    }

    public class OrderItemTests
    {
        [Fact]
        public void ItemsOfTheSameOrderAndProductAreOneKeyInAHashSet()
        {
            Model.Order order = new Model.Order();
            // Two distinct items with the same Order object and product id count as one set
            // element, so they compare equal and hash alike.
            HashSet<Model.OrderItem> items = new HashSet<Model.OrderItem> { new Model.OrderItem { Order = order, ProductId = "P1" }, new Model.OrderItem { Order = order, ProductId = "P1" } };

            Assert.Single(items);
        }
    }

    public class LocationTests
    {
        [Fact]
        public void DisableRefusesANewLocationOrOneStillHoldingStock()
        {
            // One storage still holds 2, which is enough to refuse disabling even though the other
            // storage is empty.
            Location stocked = new Location { No = "A-01", Enable = true, Storages = new List<LocationStorage> { new LocationStorage { Quality = 2 }, new LocationStorage { Quality = 0 } } };

            // A location built with no fields set is refused with InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => new Location().Disable());
            // The exception carries the refused location, which stays enabled.
            Assert.Same(stocked, Assert.Throws<LocationStoragesNotEmptyException>(() => stocked.Disable()).Location);
            Assert.True(stocked.Enable);
        }

        [Fact]
        public void DisableAnEmptyLocationTurnsItOff()
        {
            // With every storage at 0, the location can be disabled.
            Location empty = new Location { No = "A-02", Enable = true, Storages = new List<LocationStorage> { new LocationStorage { Quality = 0 } } };

            empty.Disable();

            Assert.False(empty.Enable);
        }
    }

    public class PurchaseWarehousingTests
    {
        [Fact]
        public void EachMemberHandsOnToTheRepository()
        {
            Fake repos;
            PurchaseWarehousingService service = new PurchaseWarehousingService(Fake.Of<IWarehousingRepos>(out repos));
            IList<Warehousing> receipts = new List<Warehousing> { new Warehousing() };
            string[] orderIds = { "PO1" };
            repos.Answer("GetPoIdsContainProduct", args => orderIds).Answer("GetToWarehouse", args => receipts).Answer("GetWarehoused", args => receipts);

            service.Add(receipts);

            Assert.Same(orderIds, service.GetPoIdsContainProduct("P1"));
            Assert.Same(receipts, service.GetToWarehouse("PO1"));
            Assert.Same(receipts, service.GetWarehoused("PO2"));
            Assert.Same(receipts, repos.Call("Add")[0]);
            // Skip(1) passes over the Add call; the three getters follow with their ids, in call
            // order.
            Assert.Equal(new[] { "P1", "PO1", "PO2" }, repos.Calls.Skip(1).Select(c => (string)c.Value[0]));
        }
    }
}
