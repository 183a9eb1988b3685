using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.Foundation.Utilities.Xml
{
  /// <summary>
  ///   Provides a mechanism for reusing instances of <see cref="T:System.Xml.Serialization.XmlSerializer" />.
  /// </summary>
  public static class XmlSerializerCache
  {
    private static readonly ConcurrentDictionary<XmlSerializerCache.CacheEntry, Lazy<XmlSerializer>> _cache = new ConcurrentDictionary<XmlSerializerCache.CacheEntry, Lazy<XmlSerializer>>();

    /// <summary>
    ///   Gets an <see cref="T:System.Xml.Serialization.XmlSerializer" />
    ///   instance that is able to serialize and deserialize XML documents to and
    ///   from instances of the specified type, using instances of <see cref="T:System.Xml.Serialization.XmlRootAttribute" />.
    /// </summary>
    /// <param name="type">
    ///   The <see cref="T:System.Type" /> of object that this <see cref="T:System.Xml.Serialization.XmlSerializer" /> can serialize.
    /// </param>
    /// <param name="root">
    ///   The <see cref="T:System.Xml.Serialization.XmlRootAttribute" />
    ///   that represents the XML root element.
    /// </param>
    /// <returns>A shared <see cref="T:System.Xml.Serialization.XmlSerializer" />.</returns>
    public static XmlSerializer Get(Type type, XmlRootAttribute root)
    {
      if (type == (Type) null)
        throw new ArgumentNullException(nameof (type));
      if (root == null)
        throw new ArgumentNullException(nameof (root));
      return XmlSerializerCache._cache.GetOrAdd((XmlSerializerCache.CacheEntry) new XmlSerializerCache.CacheEntryXmlRootAttribute(type, root), new Lazy<XmlSerializer>((Func<XmlSerializer>) (() => new XmlSerializer(type, root)))).Value;
    }

    /// <summary>
    ///   Gets an <see cref="T:System.Xml.Serialization.XmlSerializer" />
    ///   instance that is able to serialize and deserialize XML documents to and
    ///   from instances of the specified type, using the specified additional types.
    /// </summary>
    /// <param name="type">
    ///   The <see cref="T:System.Type" /> of object that this <see cref="T:System.Xml.Serialization.XmlSerializer" /> can serialize.
    /// </param>
    /// <param name="extraTypes">
    ///   An array of <see cref="T:System.Type" />
    ///   .
    /// </param>
    /// <returns>A shared <see cref="T:System.Xml.Serialization.XmlSerializer" />.</returns>
    public static XmlSerializer Get(Type type, params Type[] extraTypes)
    {
      if (type == (Type) null)
        throw new ArgumentNullException(nameof (type));
      if (extraTypes == null)
        throw new ArgumentNullException(nameof (extraTypes));
      return XmlSerializerCache._cache.GetOrAdd((XmlSerializerCache.CacheEntry) new XmlSerializerCache.CacheEntryTypeArray(type, extraTypes), new Lazy<XmlSerializer>((Func<XmlSerializer>) (() => new XmlSerializer(type, extraTypes)))).Value;
    }

    private abstract class CacheEntry
    {
      protected readonly Type _type;

      public CacheEntry(Type type)
      {
        this._type = type;
      }

      public override bool Equals(object obj)
      {
        if (obj == null || obj.GetType() != this.GetType())
          return false;
        return this._type == ((XmlSerializerCache.CacheEntry) obj)._type;
      }

      public override int GetHashCode()
      {
        return 17 * this._type.GetHashCode();
      }
    }

    private class CacheEntryXmlRootAttribute : XmlSerializerCache.CacheEntry
    {
      private readonly XmlRootAttribute _root;

      public CacheEntryXmlRootAttribute(Type type, XmlRootAttribute root)
        : base(type)
      {
        this._root = root;
      }

      public override bool Equals(object obj)
      {
        if (!base.Equals(obj))
          return false;
        XmlRootAttribute root = ((XmlSerializerCache.CacheEntryXmlRootAttribute) obj)._root;
        if (this._root.ElementName == root.ElementName && this._root.IsNullable == root.IsNullable)
          return this._root.Namespace == root.Namespace;
        return false;
      }

      public override int GetHashCode()
      {
        return base.GetHashCode() * (23 + this._root.ElementName.GetHashCode());
      }
    }

    private class CacheEntryTypeArray : XmlSerializerCache.CacheEntry
    {
      private readonly Type[] _extraTypes;

      public CacheEntryTypeArray(Type type, Type[] extraTypes)
        : base(type)
      {
        this._extraTypes = extraTypes;
      }

      public override bool Equals(object obj)
      {
        if (!base.Equals(obj))
          return false;
        return this._extraTypes.SequenceEqual<Type>((IEnumerable<Type>) ((XmlSerializerCache.CacheEntryTypeArray) obj)._extraTypes);
      }

      public override int GetHashCode()
      {
        int num = 1 * base.GetHashCode();
        foreach (Type extraType in this._extraTypes)
          num = num * 17 + extraType.GetHashCode();
        return num;
      }
    }
  }
}
