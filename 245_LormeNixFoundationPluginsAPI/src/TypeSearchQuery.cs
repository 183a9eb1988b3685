/*
 * Describes one type search as a value: a search method, a set of type names, a set of assembly
 * files and the options. Instances come only from the two static factories, which go through
 * CreateSearchQuery and give null when no usable type name or assembly file remains. Equality and
 * hashing ignore the order within both sets, letter case in file names, and the SearchRecursively
 * and UseExplicitAssemblyList flags. Queries that differ only in those respects therefore compare
 * equal and hash alike.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
namespace LormeNix.Foundation.PluginsAPI {
  internal sealed class TypeSearchQuery : IEquatable<TypeSearchQuery> {
    /// <summary>
    /// Remove flags that don't affect the semantic meaning of this query.
    /// </summary>
    private const TypeSearchOptions _ignoreFlags = ~(TypeSearchOptions.SearchRecursively | TypeSearchOptions.UseExplicitAssemblyList);

    /// <summary>
    /// Type names use the default ordinal, case-sensitive string comparer, unlike the file set
    /// below.
    /// </summary>
    private readonly HashSet<string>  _typeNames;
    private readonly HashSet<string>  _assemblyFiles;
    private readonly TypeSearchMethod _searchMethod;
    private readonly TypeSearchOptions _searchOptions;

    /// <summary>
    /// Filled on the first GetHashCode call and reused afterwards; this holds because every field
    /// it reads is readonly and this class never changes the sets after construction.
    /// </summary>
    private int? _hashCode;

    private TypeSearchQuery(TypeSearchMethod searchMethod,
      IEnumerable<string> types, IEnumerable<string> assemblyFiles, TypeSearchOptions searchOptions) {
      // Null and empty entries are dropped and duplicates collapse, so "A", "" and "A" become a
      // set holding just "A".
      _typeNames = new HashSet<string>(types.Where(value => !String.IsNullOrEmpty(value)));
      _assemblyFiles = new HashSet<string>(assemblyFiles.Where(value => !String.IsNullOrEmpty(value)), StringComparer.InvariantCultureIgnoreCase);
      _searchMethod = searchMethod;
      _searchOptions = searchOptions;
    }

    public static TypeSearchQuery SearchByInheritance(IEnumerable<string> typeNames, IEnumerable<string> assemblyFiles, TypeSearchOptions searchOptions) {
      return CreateSearchQuery(TypeSearchMethod.FindByInheritance, typeNames, assemblyFiles, searchOptions);
    }

    public static TypeSearchQuery SearchByTypeName(string typeName, IEnumerable<string> assemblyFiles, TypeSearchOptions searchOptions) {
      return CreateSearchQuery(TypeSearchMethod.FindByName, new[] {typeName}, assemblyFiles, searchOptions);
    }

    private static TypeSearchQuery CreateSearchQuery(TypeSearchMethod method,
      IEnumerable<string> typeNames, IEnumerable<string> assemblyFiles, TypeSearchOptions searchOptions) {
      var query = new TypeSearchQuery(method, typeNames, assemblyFiles, searchOptions);

      // A query with either set empty after filtering is never returned; for example,
      // SearchByTypeName(null, files, options) keeps no type name and so gives null.
      return (!query.TypeNames.Any() || !query.AssemblyFiles.Any()) ? null : query;
    }

    [SuppressMessage(Constants.SA_SUPPRESS, CommonRules.PropertyDocumentationRule)]
    public IEnumerable<string> TypeNames {
      get { return _typeNames; }
    }

    [SuppressMessage(Constants.SA_SUPPRESS, CommonRules.PropertyDocumentationRule)]
    public IEnumerable<string> AssemblyFiles {
      get { return _assemblyFiles; }
    }

    [SuppressMessage(Constants.SA_SUPPRESS, CommonRules.PropertyDocumentationRule)]
    public TypeSearchMethod SearchMethod {
      get { return _searchMethod; }
    }

    [SuppressMessage(Constants.SA_SUPPRESS, CommonRules.PropertyDocumentationRule)]
    public TypeSearchOptions SearchOptions {
      get { return _searchOptions; }
    }

    public bool Equals(TypeSearchQuery other) {
      if (other == null) {
        return false;
      }

      if (ReferenceEquals(this, other)) {
        return true;
      }

      // Options are compared only after masking, so two queries that differ only in
      // SearchRecursively are equal.
      return _searchMethod == other._searchMethod &&
        (_searchOptions & _ignoreFlags) == (other._searchOptions & _ignoreFlags) &&
        _typeNames.SetEquals(other._typeNames) &&
        _assemblyFiles.SetEquals(other._assemblyFiles);
    }

    public override bool Equals(object obj) {
      return obj is TypeSearchQuery && Equals((TypeSearchQuery)obj);
    }

    public override int GetHashCode() {
      if (!_hashCode.HasValue) {
        unchecked {
          int hash = _searchMethod.GetHashCode();

          // Multiplies the method's hash by 33 (shift by 5, then add itself) before mixing in the
          // masked options.
          hash = (hash << 5) + hash;
          hash ^= (_searchOptions & _ignoreFlags).GetHashCode();

          foreach (string type in _typeNames) {
            // XOR makes the result independent of the order in which the set is enumerated, in
            // line with SetEquals.
            hash ^= type.GetHashCode();
          }
          foreach (string file in _assemblyFiles) {
            // Lowercasing makes file names that differ only in case hash alike, in line with the
            // case-insensitive comparer on this set.
            hash ^= file.ToLowerInvariant().GetHashCode();
          }

          _hashCode = hash;
        } // end of unchecked
      }

      return _hashCode.Value;
    }
  }
}
