/*
 * Keeps an ordered list of IPrice values, and the list itself can also be used as an IPrice.
 * MultiPrice is a subclass that adds nothing, and MoneyPrice is the single-amount case.
 * PriceCollection forwards each list operation to an inner List and keeps its own counter in step.
 * Add, Insert, Remove, RemoveAt and Clear change both the list and the counter, while Count reads
 * the counter rather than the list. PriceList hands out that same inner list, not a copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Products
{
    /// <summary>
    /// 一组IPrice对象集合
    /// </summary>
    public class PriceCollection
        : Selnotec.Domain.Repository.Products.IPrice
        , System.Collections.Generic.IList<Selnotec.Domain.Repository.Products.IPrice>
    {
        /// <summary>
        /// The backing store, returned as is by PriceList.
        /// </summary>
        private readonly List<Selnotec.Domain.Repository.Products.IPrice> contents;
        /// <summary>
        /// Add, Insert, Remove, RemoveAt, Clear and the constructor keep this equal to
        /// contents.Count, and Count returns it.
        /// </summary>
        int count;

        /// <summary>
        /// Adds each argument in order and counts it, so new PriceCollection(a, b) gives Count 2.
        /// With no arguments the collection starts empty. An explicit null array makes the foreach
        /// throw NullReferenceException.
        /// </summary>
        public PriceCollection(params Selnotec.Domain.Repository.Products.IPrice[] list)
        {
            contents = new List<Domain.Repository.Products.IPrice>();
            count = 0;
            foreach (Selnotec.Domain.Repository.Products.IPrice i in list)
            {
                contents.Add(i);
                count++;
            }
        }
        /// <summary>
        /// 价格的列表
        /// </summary>
        public List<Selnotec.Domain.Repository.Products.IPrice> PriceList
        {
            get { return contents; }
        }

        #region IList<IPrice> 成员

        #region ICollection<IPrice> 成员
        public void Add(Selnotec.Domain.Repository.Products.IPrice item)
        {
            contents.Add(item);
            count++;
        }

        public void Clear()
        {
            contents.Clear();
            count = 0;
        }

        public bool Contains(Selnotec.Domain.Repository.Products.IPrice item)
        {
            return contents.Contains(item);
        }
        #endregion

        #region IList<IPrice> 成员

        public int IndexOf(Selnotec.Domain.Repository.Products.IPrice item)
        {
            return contents.IndexOf(item);
        }

        /// <summary>
        /// List.Insert throws for an index outside 0..Count before the counter is incremented, so a
        /// failed insert leaves the count unchanged.
        /// </summary>
        public void Insert(int index, Selnotec.Domain.Repository.Products.IPrice item)
        {
            contents.Insert(index, item);
            count++;
        }

        /// <summary>
        /// 是否固定大小
        /// </summary>
        public bool IsFixedSize
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The counter drops only when the list actually removed an item. The method returns false
        /// when the item is absent or when the removal throws.
        /// </summary>
        public bool Remove(Selnotec.Domain.Repository.Products.IPrice item)
        {
            try
            {
                if (!contents.Remove(item))
                    return false;
                count--;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// An out-of-range index throws from the list before the counter is decremented.
        /// </summary>
        public void RemoveAt(int index)
        {
            contents.RemoveAt(index);
            count--;
        }

        /// <summary>
        /// The setter replaces an entry in place, so Count does not change.
        /// </summary>
        public Domain.Repository.Products.IPrice this[int index]
        {
            get
            {
                return contents[index];
            }
            set
            {
                contents[index] = value;
            }
        }

        public void CopyTo(Domain.Repository.Products.IPrice[] array, int index)
        {
            contents.CopyTo(array, index);
        }

        public int Count
        {
            get { return count; }
        }

        public bool IsSynchronized
        {
            get { return true; }
        }

        /// <summary>
        /// The collection instance itself serves as the lock object.
        /// </summary>
        public object SyncRoot
        {
            get { return this; }
        }

        /// <summary>
        /// Yields from the inner list. Adding or removing items while enumerating makes List's
        /// enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerator<Domain.Repository.Products.IPrice> GetEnumerator()
        {
            foreach (Selnotec.Domain.Repository.Products.IPrice o in contents)
            {
                yield return o;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
        #endregion
    }
    /// <summary>
    /// 多价格情况的表示
    /// </summary>
    public class MultiPrice : PriceCollection
    {
        /// <summary>
        /// Passes the prices straight to PriceCollection and adds no behavior of its own.
        /// </summary>
        public MultiPrice(params Selnotec.Domain.Repository.Products.IPrice[] list)
            : base(list)
        {
        }
    }
    /// <summary>
    /// 单一价格情况的表示
    /// </summary>
    public class MoneyPrice : Selnotec.Domain.Repository.Products.IPrice
    {
        private decimal moneyPrice;
        /// <summary>
        /// A single fixed amount, set only here, since Price has no setter.
        /// </summary>
        public MoneyPrice(decimal price)
        {
            moneyPrice = price;
        }
        public decimal Price
        {
            get { return moneyPrice; }
        }
    }
}
