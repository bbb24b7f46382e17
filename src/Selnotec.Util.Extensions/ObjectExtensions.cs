using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Selnotec.Util.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// A deep copy made through binary serialization; every object it reaches must be [Serializable].
        /// </summary>
        public static T CloneBySerialization<T>(this T source)
        {
            if (source == null)
                return source;
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, source);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Parses a name, comma-separated flag names or a number into the enum.
        /// </summary>
        public static T ToEnum<T>(this string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }

        /// <summary>
        /// The numeric value of the enum that the string parses to.
        /// </summary>
        public static int ToEnumValue<T>(this string value)
        {
            return Convert.ToInt32(Enum.Parse(typeof(T), value));
        }
    }
}
