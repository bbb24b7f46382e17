/*
 * A process-wide registry of objects by name, guarded by one lock. The caller registers each
 * object and later fetches it under the same name.
 */
using System;
using System.Collections.Generic;

namespace Selnotec.Services
{
    /// <summary>
    /// Hands out the objects the caller registered by name, e.g. "adoNetUnitOfWorkFactory".
    /// </summary>
    public static class ServiceLocator
    {
        private static readonly Dictionary<string, object> objects = new Dictionary<string, object>();

        public static void Register(string name, object instance)
        {
            lock (objects)
            {
                // Registering a name that is already taken replaces the earlier object.
                objects[name] = instance;
            }
        }

        public static T GetObject<T>(string name)
        {
            lock (objects)
            {
                object instance;
                if (!objects.TryGetValue(name, out instance))
                    throw new InvalidOperationException(string.Format("No object is registered under the name '{0}'.", name));
                // An object of a different type fails this cast with InvalidCastException.
                return (T)instance;
            }
        }
    }
}
