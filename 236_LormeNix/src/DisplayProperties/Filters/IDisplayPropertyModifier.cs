using System.ComponentModel;

namespace LormeNix.DisplayProperties.Filters
{
  /// <summary>
  /// A filter that decides, for one view, which properties are shown and which categories open
  /// expanded.
  /// </summary>
  public interface IDisplayPropertyModifier
  {
    /// <summary>
    /// Determines if the given entry is browsable or not.
    /// </summary>
    /// <param name="pd">The PropertyDescriptor to check if we are going to browse to.</param>
    /// <param name="props">The DisplayPropertiesBase that we are going to browse to will exist within.</param>
    /// <returns>True if the pd entry needs to be shown in the browsing.  False if we don't want to display it</returns>
    bool IsBrowsable(PropertyDescriptor pd, DisplayPropertiesBase props);
    /// <summary>
    /// Answers for a category by name only, so every object in the view shares the same state for
    /// that category.
    /// </summary>
    bool IsExpanded(string categoryName);
  }
}
