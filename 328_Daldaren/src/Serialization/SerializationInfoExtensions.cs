/*
 * Tests for and reads optional SerializationInfo entries without relying on exceptions: a compiled
 * lambda reads the object's private name-to-index dictionary, Contains checks a name against it,
 * and TryGetValue reads only names Contains finds.
 */
namespace Daldaren.Serialization
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Reflection;
  using System.Runtime.Serialization;

  public static class SerializationInfoExtensions
  {
    /// <summary>
    /// Compiled once at type initialization, so each lookup is a direct field read instead of
    /// reflection.
    /// </summary>
    private static readonly Func<SerializationInfo, Dictionary<string, int>> GetSerializationDictionary =
      CreateGetSerializationDictionaryExpession();

    public static bool TryGetValue<T>(this SerializationInfo info, string fieldName, out T value)
    {
      if (info.Contains(fieldName))
      {
        value = (T)info.GetValue(fieldName, typeof(T));
        return true;
      }

      // Also reached when info is null, because Contains then returns false.
      value = default;
      return false;
    }


    public static bool Contains(this SerializationInfo info, string fieldName)
    {
      var contains = false;
      if (info != null)
      {
        contains = GetSerializationDictionary(info).ContainsKey(fieldName);
      }

      return contains;
    }
    
    private static Func<SerializationInfo, Dictionary<string, int>> CreateGetSerializationDictionaryExpession()
    {
      var type = typeof(SerializationInfo);
      var parameter = Expression.Parameter(type);
      // Looks up the private instance field by name; the lambda returns that field of whichever
      // instance it is passed.
      var field = type.GetField("m_nameToIndex", BindingFlags.Instance | BindingFlags.NonPublic);
      return Expression.Lambda<Func<SerializationInfo, Dictionary<string, int>>>(Expression.Field(parameter, field), parameter).Compile();
    }
  }
}
