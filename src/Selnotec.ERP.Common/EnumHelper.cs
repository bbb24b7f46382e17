/*
 * Turns an enum type into pairs of numeric value text and display name. Each type's list is built
 * once and later calls are served from a shared cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Selnotec.ERP.Common
{
    public static class EnumHelper
    {
        private static readonly Dictionary<Type, IList<KeyValuePair<string, string>>> cache = new Dictionary<Type, IList<KeyValuePair<string, string>>>();

        /// <summary>
        /// Pairs of each member's numeric value (as text) and its [Description] (its name when it has none), cached per type.
        /// </summary>
        public static IList<KeyValuePair<string, string>> GetCachedDictionary(Type enumType)
        {
            // The whole lookup-and-build runs under the lock, so concurrent first calls for one
            // type build its list only once.
            lock (cache)
            {
                IList<KeyValuePair<string, string>> items;
                if (!cache.TryGetValue(enumType, out items))
                {
                    items = new List<KeyValuePair<string, string>>();
                    // The public static fields are the enum members only; the value__ instance
                    // field is left out. For Level, VIP gives ("1", "VIP").
                    foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        DescriptionAttribute description = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                        items.Add(new KeyValuePair<string, string>(
                            Convert.ToInt64(field.GetValue(null)).ToString(),
                            description == null ? field.Name : description.Description));
                    }
                    cache[enumType] = items;
                }
                return items;
            }
        }
    }
}
