using System.Reflection;
namespace LormeNix.Foundation.PluginsAPI {
  /// <summary>
  /// Filter for testing whether an assembly file should be loaded.
  /// </summary>
  /// <param name="assembly">Reference to an assembly file.</param>
  /// <returns><see langword="true"/> if the <paramref name="assembly"/> should be loaded; otherwise <see langword="false"/>.</returns>
  public delegate bool AssemblyTestFilter(Assembly assembly);
}
