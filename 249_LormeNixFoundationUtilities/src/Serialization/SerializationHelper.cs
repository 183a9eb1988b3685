using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.IO;

namespace LormeNix.Foundation.Utilities.Serialization
{
  /// <summary>
  /// Represents a helper class for serialization and deserialization.
  /// </summary>
  public static class SerializationHelper
  {
    /// <summary>
    /// The default serialization and deserialization validators.
    /// </summary>
    private static readonly Dictionary<Type, Lazy<ISerializationValidator>> _validators = new Dictionary<Type, Lazy<ISerializationValidator>>();

    /// <summary>
    /// The private field of <see cref="SerializationInfo"/> that maps member names to their indices.
    /// </summary>
    private static readonly FieldInfo _serializationInfoNameLookup = typeof(SerializationInfo).GetField("m_nameToIndex", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// Registers the specified object validator for serialization.
    /// </summary>
    /// <typeparam name="T">The type of object validator.</typeparam>
    public static void RegisterValidator<T>()
      where T : ISerializationValidator, new()
    {
      if (DeveloperUtils.IsDebugBuild)
      {
        return;
      }

      var validatorType = typeof(T);

      if (!_validators.TryGetValue(validatorType, out _))
      {
        _validators.Add(validatorType, new Lazy<ISerializationValidator>(() => new T()));
      }
    }

    /// <summary>
    /// Converts the specified value to serialized byte array.
    /// </summary>
    /// <param name="value">The object to serialize.</param>
    /// <returns>The value represented as a byte array.</returns>
    public static byte[] ToBytes(object value)
    {
      return ToBytes(BinaryFormatterFactory.Instance.CreateFormatter(), value);
    }

    /// <summary>
    /// Converts the specified value to a serialized byte array.
    /// </summary>
    /// <param name="formatter">The binary formatter to use in the serialization.</param>
    /// <param name="value">The object to serialize.</param>
    /// <returns>The value represented as a byte array.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="formatter"/> is <c>null</c>.</exception>
    public static byte[] ToBytes(BinaryFormatter formatter, object value)
    {
      if (formatter == null)
      {
        throw new ArgumentNullException(nameof(formatter));
      }
      
      if (value == null)
      {
        return null;
      }

      using (Stream stream = ToStream(formatter, value))
      {
        var bytes = new byte[stream.Length];

        long startIndex = 0;

        while (startIndex < stream.Length)
        {
          startIndex += stream.Read(bytes, (int)startIndex, (int)(stream.Length - startIndex));
        }

        return bytes;
      }
    }

    /// <summary>
    /// Converts the specified array to an object.
    /// </summary>
    /// <param name="serializedObject">The byte array used to create the object.</param>
    /// <returns>The value as an object represented by the serialized byte array.</returns>
    public static object ToObject(byte[] serializedObject)
    {
      return ToObject(BinaryFormatterFactory.Instance.CreateFormatter(), serializedObject);
    }

    /// <summary>
    /// Converts the specified array to an object.
    /// </summary>
    /// <param name="formatter">The binary formatter to use in the serialization.</param>
    /// <param name="serializedObject">The byte array containing the object.</param>
    /// <returns>The value as an object represented by the serialized byte array.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="formatter"/> is <c>null</c>.</exception>
    public static object ToObject(BinaryFormatter formatter, byte[] serializedObject)
    {
      if (formatter == null)
      {
        throw new ArgumentNullException(nameof(formatter));
      }
      
      if ((serializedObject == null) || (serializedObject.Length == 0))
      {
        return null;
      }

      using (var stream = new MemoryStream(serializedObject))
      {
        return ToObject(formatter, stream);
      }
    }

    /// <summary>
    /// Converts the specified object to a serialized stream.
    /// </summary>
    /// <param name="value">The object to serialize into a stream.</param>
    /// <returns>The stream containing the serialized object.</returns>
    public static ChunkedMemoryStream ToStream(object value)
    {
      return ToStream(BinaryFormatterFactory.Instance.CreateFormatter(), value);
    }

    /// <summary>
    /// Converts the specified object to a serialized stream.
    /// </summary>
    /// <param name="formatter">The binary formatter to use in the serialization.</param>
    /// <param name="value">The object to serialize into a stream.</param>
    /// <returns>The stream containing the serialized object.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="formatter"/> is <c>null</c>.</exception>
    public static ChunkedMemoryStream ToStream(BinaryFormatter formatter, object value)
    {
      if (formatter == null)
      {
        throw new ArgumentNullException(nameof(formatter));
      }

      if (value == null)
      {
        return null;
      }

      // Perform the registered validations.
      foreach (var validator in _validators.Values)
      {
        validator.Value.Validate(value);
      }

      var ms = new ChunkedMemoryStream();
      formatter.Serialize(ms, value);
      ms.Position = 0;

      return ms;
    }

    /// <summary>
    /// Converts the specified stream to an object.
    /// </summary>
    /// <param name="ms">The stream to be deserialized as an object.</param>
    /// <returns>The value as an object represented by the data in the stream.</returns>
    public static object ToObject(Stream ms)
    {
      return ToObject(BinaryFormatterFactory.Instance.CreateFormatter(), ms);
    }

    /// <summary>
    /// Converts the specified stream to an object.
    /// </summary>
    /// <param name="formatter">The binary formatter to use in the serialization.</param>
    /// <param name="ms">The stream to be deserialized as an object.</param>
    /// <returns>The value as an object represented by the data in the stream.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="formatter"/> is <c>null</c>.</exception>
    public static object ToObject(BinaryFormatter formatter, Stream ms)
    {
      if (formatter == null)
      {
        throw new ArgumentNullException(nameof(formatter));
      }

      if (ms == null)
      {
        return null;
      }

      return formatter.Deserialize(ms);
    }

    /// <summary>
    /// Converts the specified value to a serialized Binary Large OBject (BLOB).
    /// </summary>
    /// <param name="value">The object to serialize.</param>
    /// <returns>The value as a Binary Large OBject (BLOB) converted from a serialized byte array.</returns>
    public static MemoryBlob ToBlob(this object value)
    {
      return ToBlob(BinaryFormatterFactory.Instance.CreateFormatter(), value);
    }

    /// <summary>
    /// Converts the specified value to a serialized Binary Large OBject (BLOB).
    /// </summary>
    /// <param name="formatter">The binary formatter to use in the serialization.</param>
    /// <param name="value">The object to serialize.</param>
    /// <returns>The value as a Binary Large OBject (BLOB) converted from a serialized byte array.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="formatter"/> is <c>null</c>.</exception>
    public static MemoryBlob ToBlob(BinaryFormatter formatter, object value)
    {
      if (formatter == null)
      {
        throw new ArgumentNullException(nameof(formatter));
      }

      if (value == null)
      {
        return null;
      }

      using (ChunkedMemoryStream stream = ToStream(formatter, value))
      {
        return stream.ToBlob();
      }
    }

    /// <summary>
    /// Converts the specified Binary Large OBject (BLOB) to an object.
    /// </summary>
    /// <param name="blob">The Binary Large OBject (BLOB) to convert.</param>
    /// <returns>An object converted from the Binary Large OBject (BLOB).</returns>
    public static object ToObject(MemoryBlob blob)
    {
      return ToObject(BinaryFormatterFactory.Instance.CreateFormatter(), blob);
    }

    /// <summary>
    /// Converts the specified Binary Large OBject (BLOB) to an object.
    /// </summary>
    /// <param name="formatter">The binary formatter to use in the serialization.</param>
    /// <param name="blob">The Binary Large OBject (BLOB) to convert.</param>
    /// <returns>An object converted from the Binary Large OBject (BLOB).</returns>
    /// <exception cref="ArgumentNullException"><paramref name="formatter"/> is <c>null</c>.</exception>
    public static object ToObject(BinaryFormatter formatter, MemoryBlob blob)
    {
      if (formatter == null)
      {
        throw new ArgumentNullException(nameof(formatter));
      }

      if (blob == null)
      {
        return null;
      }

      using (Stream stream = blob.ToStream())
      {
        return ToObject(formatter, stream);
      }
    }

    /// <summary>
    /// Converts the specified Binary Large OBject (BLOB) to an object.
    /// </summary>
    /// <typeparam name="T">The type to convert the BLOB to.</typeparam>
    /// <param name="blob">The Binary Large OBject (BLOB) to convert.</param>
    /// <returns>An object converted from the Binary Large OBject (BLOB).</returns>
    public static T ToObject<T>(this MemoryBlob blob)
    {
      return ToObject<T>(BinaryFormatterFactory.Instance.CreateFormatter(), blob);
    }

    /// <summary>
    /// Converts the specified Binary Large OBject (BLOB) to an object.
    /// </summary>
    /// <typeparam name="T">The type to convert the BLOB to.</typeparam>
    /// <param name="formatter">The binary formatter to use in the serialization.</param>
    /// <param name="blob">The Binary Large OBject (BLOB) to convert.</param>
    /// <returns>An object converted from the Binary Large OBject (BLOB).</returns>
    /// <exception cref="ArgumentNullException"><paramref name="formatter"/> is <c>null</c>.</exception>
    public static T ToObject<T>(BinaryFormatter formatter, MemoryBlob blob)
    {
      object value = ToObject(formatter, blob);

      return value != null ? (T)value : default(T);
    }

    /// <summary>
    /// Determines whether the specified object contains the name.
    /// </summary>
    /// <param name="info">The data store that contains the object.</param>
    /// <param name="name">The name to check for.</param>
    /// <returns><c>true</c> if the specified object contains the name; otherwise, <c>false</c>.</returns>
    public static bool ContainsName(this SerializationInfo info, string name)
    {
      if (info == null)
      {
        throw new ArgumentNullException(nameof(info));
      }

      return GetFieldNames(info).Any(fieldName => fieldName.Equals(name));
    }

    /// <summary>
    /// Gets the field data from object during the serialization of that object.
    /// </summary>
    /// <param name="instance">The object to get field data from.</param>
    /// <param name="info">The data store to get the field data from.</param>
    /// <param name="context">The streaming context with the serialized data.</param>
    /// <exception cref="ArgumentNullException"><paramref name="instance"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="info"/> is <c>null</c>.</exception>
    public static void GetFieldData(object instance, SerializationInfo info, StreamingContext context)
    {
      if (instance == null)
      {
        throw new ArgumentNullException(nameof(instance));
      }

      if (info == null)
      {
        throw new ArgumentNullException(nameof(info));
      }

      MemberInfo[] fieldInfos = FormatterServices.GetSerializableMembers(instance.GetType(), context);
      object[] data = FormatterServices.GetObjectData(instance, fieldInfos);

      for (int dataIndex = 0; dataIndex < fieldInfos.Length; dataIndex++)
      {
        info.AddValue(fieldInfos[dataIndex].Name, data[dataIndex]);
      }
    }

    /// <summary>
    /// Sets the fields of the instance with data from the stream context.
    /// </summary>
    /// <param name="instance">The object to set the field data on.</param>
    /// <param name="info">The object containing the data to set.</param>
    /// <param name="context">The streaming context with the serialized data.</param>
    /// <exception cref="ArgumentNullException"><paramref name="instance"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="info"/> is <c>null</c>.</exception>
    public static void SetFields(object instance, SerializationInfo info, StreamingContext context)
    {
      if (instance == null)
      {
        throw new ArgumentNullException(nameof(instance));
      }

      if (info == null)
      {
        throw new ArgumentNullException(nameof(info));
      }

      MemberInfo[] fields = FormatterServices.GetSerializableMembers(instance.GetType(), context);

      Dictionary<string, int> nameLookup = (Dictionary<string, int>)_serializationInfoNameLookup.GetValue(info);

      if (nameLookup == null)
      {
        nameLookup = new Dictionary<string, int>();

        SerializationInfoEnumerator enumerator = info.GetEnumerator();

        while (enumerator.MoveNext())
        {
          SerializationEntry entry = enumerator.Current;

          nameLookup.Add(entry.Name, 0);
        }
      }

      foreach (FieldInfo fieldInfo in fields)
      {
        if (nameLookup.ContainsKey(fieldInfo.Name))
        {
          fieldInfo.SetValue(instance, info.GetValue(fieldInfo.Name, fieldInfo.FieldType));
        }
      }
    }

    #region XML Serializaiton Functions

    /// <summary>
    /// Converts the specified object to an XML string.
    /// </summary>
    /// <param name="obj">The object to convert to an XML string.</param>
    /// <param name="simplifyXml">
    /// <c>true</c>, if the resulting XML should not include the declaration and namespace; otherwise, <c>false</c>.
    /// </param>
    /// <returns>The XML string representation of the object.</returns>
    public static string ObjectToString(object obj, bool simplifyXml = false)
    {
      string xml = null;

      if (obj != null)
      {
        xml = ObjectToString(new XmlSerializer(obj.GetType()), obj, simplifyXml);
      }

      return xml;
    }

    /// <summary>
    /// Converts the specified object to an XML string.
    /// </summary>
    /// <param name="serializer">The serializer to use to convert to the XML string.</param>
    /// <param name="obj">The object to convert to an XML string.</param>
    /// <param name="simplifyXml">
    /// <see langword="true"/>, if the resulting XML should not include the declaration and namespace; otherwise, <see langword="false"/>.
    /// </param>
    /// <returns>The XML string representation of the object.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="serializer"/> is <c>null</c>.</exception>
    public static string ObjectToString(XmlSerializer serializer, object obj, bool simplifyXml = false)
    {
      string xml = null;

      if (obj != null)
      {
        var sb = new StringBuilder();

        var xmlSettings = new XmlWriterSettings();
        var xmlns = new XmlSerializerNamespaces();

        if (simplifyXml)
        {
          // Remove the empty processing instruction and namespace.
          xmlSettings.OmitXmlDeclaration = true;
          xmlns.Add(string.Empty, string.Empty);
        }
        else
        {
          xmlSettings.Indent = true;
        }

        using (var writer = XmlWriter.Create(sb, xmlSettings))
        {
          if (!simplifyXml)
          {
            writer.WriteProcessingInstruction("xml", "version=\"1.0\"");
          }

          serializer.Serialize(writer, obj, xmlns);
        }

        xml = sb.ToString();
      }

      return xml;
    }

    /// <summary>
    /// Converts the specified XML string into an object.
    /// </summary>
    /// <typeparam name="TEntity">The type of object that the XML string will be converted to.</typeparam>
    /// <param name="xml">The XML string to convert to an object.</param>
    /// <returns>The XML as an object.</returns>
    public static TEntity StringToObject<TEntity>(string xml)
    {
      return StringToObject<TEntity>(xml, null);
    }

    /// <summary>
    /// Converts the specified XML string into an object.
    /// </summary>
    /// <typeparam name="TEntity">The type of object that the XML string will be converted to.</typeparam>
    /// <param name="xml">The XML string to convert to an object.</param>
    /// <param name="typeName">
    /// The assembly-qualified name for the serialized type to convert the serialized data into,
    /// or null to use the defined type in <typeparamref name="TEntity"/> implicitly.
    /// </param>
    /// <returns>The XML as an object.</returns>
    public static TEntity StringToObject<TEntity>(string xml, string typeName)
    {
      object instance = null;

      if (!string.IsNullOrEmpty(xml))
      {
        var type = typeName == null ? typeof(TEntity) : Type.GetType(typeName);

        if (type != null)
        {
          instance = StringToObject(new XmlSerializer(type), xml);
        }
      }

      return instance != null ? (TEntity)instance : default(TEntity);
    }

    /// <summary>
    /// Converts the specified XML string into an object.
    /// </summary>
    /// <param name="deserializer">The deserializer to use.</param>
    /// <param name="value">The XML string to deserialize.</param>
    /// <returns>The deserialized XML as an object.</returns>
    public static object StringToObject(XmlSerializer deserializer, string value)
    {
      object obj = null;

      if (!string.IsNullOrEmpty(value))
      {
        using (var reader = new StringReader(value))
        {
          obj = deserializer.Deserialize(reader);
        }
      }

      return obj;
    }

    /// <summary>
    /// Converts the specified object to an XML file.
    /// </summary>
    /// <param name="obj">The object to convert to an XML file.</param>
    /// <param name="filename">The name of the file to save the XML to.</param>
    /// <exception cref="ArgumentNullException"><paramref name="obj"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="filename"/> is <c>null</c>.</exception>
    public static void XmlSerializeObject(object obj, string filename)
    {
      if (obj == null)
      {
        throw new ArgumentNullException(nameof(obj));
      }

      XmlSerializeObject(new XmlSerializer(obj.GetType()), obj, filename);
    }

    /// <summary>
    /// Converts the specifid object to an XML file.
    /// </summary>
    /// <param name="serializer">The serializer to use to create the XML file.</param>
    /// <param name="obj">The object to convert to an XML file.</param>
    /// <param name="filename">The name of the file to save the XML to.</param>
    /// <exception cref="ArgumentNullException"><paramref name="serializer"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="obj"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="filename"/> is <c>null</c>.</exception>
    public static void XmlSerializeObject(XmlSerializer serializer, object obj, string filename)
    {
      if (serializer == null)
      {
        throw new ArgumentNullException(nameof(serializer));
      }

      if (obj == null)
      {
        throw new ArgumentNullException(nameof(obj));
      }

      if (filename == null)
      {
        throw new ArgumentNullException(nameof(filename));
      }

      using (var writer = new StreamWriter(filename))
      {
        serializer.Serialize(writer, obj);
      }
    }

    /// <summary>
    /// Converts the XML file to an object.
    /// </summary>
    /// <param name="type">The type of object that the XML file will be converted to.</param>
    /// <param name="filename">The name of the file that contains the XML to convert to an object.</param>
    /// <returns>The XML file as an object.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="type"/> is <c>null</c>.</exception>
    public static object DeXmlSerializeObject(Type type, string filename)
    {
      if (type == null)
      {
        throw new ArgumentNullException(nameof(type));
      }

      return DeXmlSerializeObject(new XmlSerializer(type), filename);
    }

    /// <summary>
    /// Converts the XML file to an object using the specified deserializer.
    /// </summary>
    /// <param name="serializer">The deserializer to use to convert the XML to an object.</param>
    /// <param name="filename">The name of the file that contains the XML to convert to an object.</param>
    /// <returns>The XML file as an object.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="serializer"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="filename"/> is <c>null</c>.</exception>
    public static object DeXmlSerializeObject(this XmlSerializer serializer, string filename)
    {
      if (serializer == null)
      {
        throw new ArgumentNullException(nameof(serializer));
      }

      if (filename == null)
      {
        throw new ArgumentNullException(nameof(filename));
      }

      using (var stream = File.OpenRead(filename))
      {
        return serializer.Deserialize(stream);
      }
    }

    #endregion

    /// <summary>
    /// Gets the field names contained within the specified serialization information.
    /// </summary>
    /// <param name="info">The serialization information to obtain the field names from.</param>
    /// <returns>The field names contained within the serialization information.</returns>
    private static IEnumerable<string> GetFieldNames(SerializationInfo info)
    {
      SerializationInfoEnumerator enumerator = info.GetEnumerator();

      while (enumerator.MoveNext())
      {
        SerializationEntry entry = enumerator.Current;

        yield return entry.Name;
      }
    }
  }
}
