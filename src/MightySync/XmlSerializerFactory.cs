using System;
using System.Collections.Generic;
using System.Xml.Serialization;

// Description of XmlSerializerFactory
// Used to cache XML Serializers as per article
// .NET 2.0: Classic Pitfalls
// http://www.codeproject.com/dotnet/NetPitfalls_1.asp

namespace MightySync
{
	/// <summary>
	/// Caches one XmlSerializer per root name, so repeated requests reuse an instance instead of
	/// building a new one each time.
	/// </summary>
	public class XmlSerializerFactory
	{
		private static Dictionary<string,XmlSerializer> XmlSerializers = new Dictionary<string,XmlSerializer>();

		public static XmlSerializer Create(Type type, string RootName)
		{
			try
			{
				// The key is RootName alone, so two types registered under the same name get the
				// first serializer. A missing key throws and falls to the catch below. The
				// dictionary has no locking.
				return XmlSerializers[RootName];
			}
			catch
			{
				XmlSerializer serializer = new XmlSerializer(type, new XmlRootAttribute(RootName));
				XmlSerializers.Add(RootName,serializer);
				return serializer;
			}
		}
	}
}
