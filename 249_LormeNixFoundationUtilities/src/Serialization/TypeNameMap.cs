using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Exceptions;

namespace LormeNix.Foundation.Utilities.Serialization
{
  /// <summary>
  /// Represents a typename mapping object for the serialization of type names.
  /// </summary>
  public sealed class TypeNameMap
  {
    private Dictionary<string, string> _typeNameDictionary = new Dictionary<string, string>();

    /// <summary>
    /// Initializes a new instance of the <see cref="TypeNameMap"/> class.
    /// </summary>
    public TypeNameMap()
    {
      // Overridden for documentation purposes.
    }

    /// <summary>
    /// Adds a typename mapping to this object.
    /// </summary>
    /// <param name="keyTypeName">
    /// <para>The outer type name to map to a new outer type name.</para>
    /// <para>Do not include inner type names.</para>
    /// </param>
    /// <param name="valueTypeName">The outer type name that the key type name maps to.</param>
    public void Add(string keyTypeName, string valueTypeName)
    {
      if (string.IsNullOrEmpty(keyTypeName))
      {
        throw new ArgumentNullOrEmptyException(nameof(keyTypeName));
      }

      if (string.IsNullOrEmpty(valueTypeName))
      {
        throw new ArgumentNullOrEmptyException(nameof(valueTypeName));
      }

      keyTypeName = RemoveAssemblyDetails(keyTypeName);
      valueTypeName = RemoveAssemblyDetails(valueTypeName);

      TypeNameDictionary.Add(keyTypeName, valueTypeName);
    }

    /// <summary>
    /// Attempts to get the value type name associated with the specified key type name.
    /// </summary>
    /// <param name="keyTypeName">The key type name to locate.</param>
    /// <param name="valueTypeName">The value type name associated with the key type name.</param>
    /// <returns><c>true</c> if the associated value type name was found; otherwise, <c>false</c>.</returns>
    public bool TryGetValue(string keyTypeName, out string valueTypeName)
    {
      if (string.IsNullOrEmpty(keyTypeName))
      {
        throw new ArgumentNullOrEmptyException(nameof(keyTypeName));
      }
      
      keyTypeName = RemoveAssemblyDetails(keyTypeName);

      return TypeNameDictionary.TryGetValue(keyTypeName, out valueTypeName);
    }

    private Dictionary<string, string> TypeNameDictionary => _typeNameDictionary;

    /// <summary>
    /// Removes the assembly details from the specified assembly qualified outer type name.
    /// </summary>
    /// <param name="assemblyQualifiedTypeName">The assembly qualified type name to strip of assembly details.</param>
    /// <returns>The assembly qualified outer type name with its assembly details stripped off.</returns>
    /// <remarks>
    /// This method only removes attributes with the values of "Version", "Culture", or &quot;PublicKeyToken&quot;.
    /// If &quot;Attribute&quot; stripping is needed, this method will need expansion.
    /// </remarks>
    private static string RemoveAssemblyDetails(string assemblyQualifiedTypeName)
    {
      assemblyQualifiedTypeName = RemoveAttribute(assemblyQualifiedTypeName, "Version");
      assemblyQualifiedTypeName = RemoveAttribute(assemblyQualifiedTypeName, "Culture");
      assemblyQualifiedTypeName = RemoveAttribute(assemblyQualifiedTypeName, "PublicKeyToken");

      return assemblyQualifiedTypeName;
    }

    /// <summary>
    /// Remove the attribute specified from the given assembly qualified outer type name.
    /// </summary>
    /// <param name="assemblyQualifiedTypeName">The assembly qualified type name to strip an attribute from.</param>
    /// <param name="attributeName">The attribute name to strip from the assembly qualified outer type name.</param>
    /// <returns>The assembly qualified outer type name without the specified attribute.</returns>
    private static string RemoveAttribute(string assemblyQualifiedTypeName, string attributeName)
    {
      var findKey = ", " + attributeName + "=";
      var attributeStartIndex = assemblyQualifiedTypeName.IndexOf(findKey);

      // Return the original typeName because it did not contain the specified attribute name.
      if (attributeStartIndex == -1)
      {
        return assemblyQualifiedTypeName;
      }

      var attributeEndIndex = assemblyQualifiedTypeName.IndexOfAny(new char[] { ',', ')', ']' }, attributeStartIndex + findKey.Length);

      // Inner most attribute that is missing its own closing, so we need to set it to the whole string; otherwise, it was found so just adjust it accordingly.
      attributeEndIndex = attributeEndIndex == -1 ? assemblyQualifiedTypeName.Length : attributeEndIndex;

      // Remove the attribute statement
      assemblyQualifiedTypeName = assemblyQualifiedTypeName.Remove(attributeStartIndex, attributeEndIndex - attributeStartIndex);

      // Recursively call this function until all occurrences of the attribute are removed.
      return RemoveAttribute(assemblyQualifiedTypeName, attributeName);
    }
  }
}
