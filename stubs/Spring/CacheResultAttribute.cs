// Stand-in for Spring.NET's Spring.Caching.CacheResultAttribute (Spring.Core is not served here).
// It only marks a method; the caching itself is the container's aspect, which this library does not run.
using System;

namespace Spring.Caching
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CacheResultAttribute : Attribute
    {
        public CacheResultAttribute(string cacheName, string key)
        {
            CacheName = cacheName;
            Key = key;
        }

        public string CacheName { get; private set; }

        public string Key { get; private set; }
    }
}
