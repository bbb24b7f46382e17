// Stand-in for Iesi.Collections 3.x's Iesi.Collections.Generic.HashedSet<T>, handing on to System.Collections.Generic.HashSet<T>.
using System.Collections.Generic;

namespace Iesi.Collections.Generic
{
    /// <summary>
    /// Fixed once built in this stub; Iesi's HashedSet also has Add and Remove.
    /// </summary>
    public class HashedSet<T> : Set<T>
    {
        private readonly HashSet<T> items;

        public HashedSet(ICollection<T> initialValues)
        {
            items = new HashSet<T>(initialValues);
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override bool Contains(T item)
        {
            return items.Contains(item);
        }

        public override IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
