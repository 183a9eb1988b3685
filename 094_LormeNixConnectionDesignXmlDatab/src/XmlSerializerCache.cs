/*
 * Keeps one XmlSerializer per Type for the life of the process, creating it under a lock on first
 * request and returning the cached instance afterwards.
 */
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.XmlDatabase
{


  /// <summary>
  /// This class caches the xmlserializer to get around the problem of a Monitor leak
  /// See: http://msdn.microsoft.com/en-us/library/system.xml.serialization.xmlserializer.aspx
  /// Section: Dynamically Generating an Assembly
  /// </summary>
  public static class XmlSerializerCache
  {
    private static Dictionary<Type, XmlSerializer> _xmlSerializerLookup = new Dictionary<Type, XmlSerializer>();

    /// <summary>
    /// Guards creation only; reads of a type that is already cached do not take this lock.
    /// </summary>
    static string _xmlSerializerLock = "XmlSerializerLock";

    /// <summary>
    /// Gets the xml serializer.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns></returns>
    public static XmlSerializer GetXmlSerializer(Type type)
    {
      XmlSerializer xmlSerializer = null;

        // Checked once without the lock and again with TryGetValue inside it, so two threads
        // asking for the same new type create and add only one serializer.
        if (!_xmlSerializerLookup.ContainsKey(type))
        {
            System.Threading.Monitor.Enter(_xmlSerializerLock);
        
            try
            {
                if (!_xmlSerializerLookup.TryGetValue(type, out xmlSerializer))
                {
                    // FromTypes is tried first; any exception from it is swallowed, and the plain
                    // constructor is used instead.
                    try
                    {
                        XmlSerializer[] serializers = XmlSerializer.FromTypes(new Type[] { type });
                        if (serializers != null && serializers.Length > 0)
                        {
                            xmlSerializer = serializers[0];
                        }
                    }
                    catch { }

                    if (xmlSerializer == null)
                    {
                        // If this constructor throws, the exception reaches the caller and nothing
                        // is cached, so the next call tries again.
                        xmlSerializer = new XmlSerializer(type);
                    }

                    if (xmlSerializer != null)
                    {
                        _xmlSerializerLookup.Add(type, xmlSerializer);
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(_xmlSerializerLock);
            }
        }
        else if (_xmlSerializerLookup.ContainsKey(type))
        {
          // The type was already cached at the first check, so this only reads it.
          xmlSerializer = _xmlSerializerLookup[type];
        }

      return xmlSerializer;
    }

  }
}
