using System;
using System.Diagnostics.CodeAnalysis;
namespace LormeNix.Foundation.PluginsAPI {
  /// <summary>
  /// Search options for finding types.
  /// </summary>
  [Flags]
  public enum TypeSearchOptions {
    /// <summary>
    /// No search options specified.
    /// </summary>
    None = 0,

    /// <summary>
    /// Specifies that non-public (i.e. private, protected, and internal) should be searched as well.
    /// </summary>
    [SuppressMessage(Constants.SA_SUPPRESS, CommonRules.EnumWordingRule, Justification = "Compound sentence.")]
    IncludeNonPublic = 1 << 0,

    /// <summary>
    /// Specifies that only .NET assembly files are searched for plugins.
    /// </summary>
    SearchPluginDllsOnly = 1 << 1,

    /// <summary>
    /// Specifies that searches should also be done in sub-folders (recursively) for .NET assembly files.
    /// </summary>
    SearchRecursively = 1 << 2,

    /// <summary>
    /// Specifies that list of assemblies to search for plugins have already been provided, so don't bother locating any.
    /// </summary>
    UseExplicitAssemblyList = 1 << 3,

    /// <summary>
    /// Specifies that types deriving from or implementing the requested types are found; the
    /// search by inheritance always takes them.
    /// </summary>
    IncludeDerivedTypes = 1 << 4,

    /// <summary>
    /// Specifies that an assembly that cannot be searched ends the search with its exception,
    /// instead of being traced and passed over.
    /// </summary>
    ThrowExceptions = 1 << 5,

    /// <summary>
    /// Specifies that the types to have are matched by their namespace-qualified name, whatever assembly declares them.
    /// </summary>
    IgnoreAssembly = 1 << 6,

  }
}
