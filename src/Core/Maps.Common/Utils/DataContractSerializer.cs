using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using Serializer = System.Runtime.Serialization.DataContractSerializer;

namespace Maps.Common.Utils
{
    /// <summary>
    /// Reads and writes objects as DataContract XML under the invariant culture.
    /// </summary>
    public static class DataContractSerializer
    {
        /// <summary>
        /// Reads an object of type <typeparamref name="T"/> from the stream.
        /// </summary>
        public static T Deserialize<T>(Stream stream)
        {
            var value = default(T);
            UnderInvariantCulture(() => value = (T)new Serializer(typeof(T)).ReadObject(stream));
            return value;
        }

        /// <summary>
        /// Writes the object to the stream.
        /// </summary>
        public static void Serialize(Stream stream, object value, bool preserveObjectReferences, IEnumerable<Type> knownTypes)
        {
            var serializer = new Serializer(
                value.GetType(),
                (XmlDictionaryString)null,
                (XmlDictionaryString)null,
                knownTypes,
                int.MaxValue,
                false,
                preserveObjectReferences,
                null);

            UnderInvariantCulture(() => serializer.WriteObject(stream, value));
        }

        private static void UnderInvariantCulture(Action action)
        {
            var current = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                action();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = current;
            }
        }
    }
}
