using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Utilities.Serialization
{
  /// <summary>
  /// Represents an object that reads from a serialization information class.
  /// </summary>
  public class SerializationInfoReader : IEnumerable<KeyValuePair<string, object>>, ICollection
  {
    private readonly SerializationInfo _serializationInfo;
    private readonly Dictionary<string, object> _members = new Dictionary<string, object>();

    /// <summary>
    /// Initializes a new instance of the <see cref="SerializationInfoReader"/> class.
    /// </summary>
    /// <param name="serializationInfo">The serialization information to read from.</param>
    /// <exception cref="ArgumentNullException"><paramref name="serializationInfo"/> is <c>null</c>.</exception>
    public SerializationInfoReader(SerializationInfo serializationInfo)
    {
      if (serializationInfo == null)
      {
        throw new ArgumentNullException(nameof(serializationInfo));
      }

      _serializationInfo = serializationInfo;

      Refresh();
    }

    /// <summary>
    /// Gets the count of all the members within the serialization information.
    /// </summary>
    public int Count => _members.Count;

    /// <summary>
    /// Gets a value indicating whether access to the object is synchronized (thread safe).
    /// </summary>
    /// <returns><c>true</c> if access to the object is synchronized (thread safe); otherwise, <c>false</c>.</returns>
    bool ICollection.IsSynchronized => ((ICollection)_members).IsSynchronized;

    /// <summary>
    /// Gets an object that can be used to synchronize access to the collection.
    /// </summary>
    /// <returns>An object that can be used to synchronize access to the collection.</returns>
    object ICollection.SyncRoot => ((ICollection)_members).SyncRoot;

    /// <summary>
    /// Determines whether object contains the specified field name.
    /// </summary>
    /// <param name="fieldName">The name of the field to check for.</param>
    /// <returns><c>true</c> if the specified object contains the specified field; otherwise, <c>false</c>.</returns>
    public bool Contains(string fieldName)
    {
      return _members.ContainsKey(fieldName);
    }

    /// <summary>
    /// Gets the value of the field within the serialization information.
    /// </summary>
    /// <typeparam name="T">The expected type of the field value.</typeparam>
    /// <param name="fieldName">The name of the field value to retrieve.</param>
    /// <param name="defaultValue">The default value to return if the field is not found.</param>
    /// <returns>The value of the field within the serialization information.</returns>
    public T GetValue<T>(string fieldName, T defaultValue = default)
    {
      if (_members.TryGetValue(fieldName, out object value))
      {
        return (T)value;
      }

      return defaultValue;
    }

    /// <summary>
    /// Gets the value of the field within the serialization information.
    /// </summary>
    /// <typeparam name="T">The expected type of the field value.</typeparam>
    /// <param name="fieldName">The name of the field value to retrieve.</param>
    /// <param name="value">The value of the field found within the serialization information.</param>
    /// <returns><c>true</c> if the field value was found; otherwise, <c>false</c>.</returns>
    public bool TryGetValue<T>(string fieldName, out T value)
    {
      if (_members.TryGetValue(fieldName, out object untypedValue))
      {
        value = (T)untypedValue;

        return true;
      }

      value = default;

      return false;
    }

    /// <summary>
    /// Refreshes the members found within the serialization information.
    /// </summary>
    public void Refresh()
    {
      _members.Clear();

      SerializationInfoEnumerator enumerator = _serializationInfo.GetEnumerator();

      while (enumerator.MoveNext())
      {
        SerializationEntry entry = enumerator.Current;

        _members.Add(entry.Name, entry.Value);
      }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the serialization information.
    /// </summary>
    /// <returns>An enumerator that iterates through the serialization information.</returns>
    public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _members.GetEnumerator();

    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>An enumerator that can be used to iterate through the collection.</returns>
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Copies the elements of the <see cref="ICollection"/> to an <see cref="Array"/>, starting at the specified index of the <see cref="Array"/>.
    /// </summary>
    /// <param name="array">The one-dimensional <see cref="Array"/> that is the destination of the elements copied from <see cref="ICollection"/>. The <see cref="Array"/> must have zero-based indexing.</param>
    /// <param name="index">The zero-based index in <paramref name="array"/> at which copying begins.</param>
    void ICollection.CopyTo(Array array, int index) => ((ICollection)_members).CopyTo(array, index);
  }
}
