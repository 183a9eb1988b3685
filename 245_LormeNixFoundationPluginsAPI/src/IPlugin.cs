using System.Diagnostics.CodeAnalysis;
namespace LormeNix.Foundation.PluginsAPI {
  /// <summary>
  /// Plugin interface.
  /// </summary>
  public interface IPlugin {
    /// <summary>
    /// Gets a description for the plugin.
    /// </summary>
    /// <value>A description for the plugin.</value>
    /// <remarks>If the plugin doesn't have a description, return <c>null</c> or an empty string.</remarks>
    string Description { get; }
  }
}
