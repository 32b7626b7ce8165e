// Stand-in for the ERP framework, which is not part of this repository; written from its callers here.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace SoldeVex.PriveBex.Core.Util
{
    /// <summary>XML serialisation of objects to bytes and back, with a serializer cache by type.</summary>
    public class ReflectionUtil
    {
        public static ReflectionUtil Instance { get; } = new ReflectionUtil();

        /// <summary>Serializers the callers build once per type and reuse.</summary>
        public static ConcurrentDictionary<Type, XmlSerializer> CacheXmlSerializer { get; } = new ConcurrentDictionary<Type, XmlSerializer>();

        /// <summary>The XML of the object, as bytes.</summary>
        public byte[] SaveObjectListToXMLFileBinary<T>(XmlSerializer serializer, T data)
        {
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, data);
                return stream.ToArray();
            }
        }

        /// <summary>The object read back from its XML bytes.</summary>
        public T GetObjectListFromXMLFileBinary<T>(XmlSerializer serializer, byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
                return (T)serializer.Deserialize(stream);
            }
        }
    }

    /// <summary>Formats shared by the callers.</summary>
    public static class UtilDefine
    {
        /// <summary>Date text as the database keeps it.</summary>
        public const string DateStringFormatYMD = "yyyyMMdd";

        public static readonly CultureInfo USCultureInfo = CultureInfo.GetCultureInfo("en-US");
    }

    public static class StringExtension
    {
        /// <summary>The whole number the text holds.</summary>
        public static int String2Int(this string value)
        {
            return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
