// Stand-in for Iesi.Collections 3.x's Iesi.Collections.Generic.Set<T> (4.x, the one served, has no Set/HashedSet).
// Only the members this library calls; the elements are kept by HashedSet<T> in a System.Collections.Generic.HashSet<T>.
using System.Collections;
using System.Collections.Generic;

namespace Iesi.Collections.Generic
{
    public abstract class Set<T> : IEnumerable<T>
    {
        public abstract int Count { get; }

        public abstract bool Contains(T item);

        public abstract IEnumerator<T> GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The elements of a that are not in b.
        /// </summary>
        public static Set<T> operator -(Set<T> a, Set<T> b)
        {
            List<T> difference = new List<T>();
            foreach (T item in a)
            {
                if (!b.Contains(item))
                    difference.Add(item);
            }
            return new HashedSet<T>(difference);
        }
    }
}
