using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
  /// <summary>
  /// Interface for a CRI type that wishes to expose gallery name and decription and property category/display name/description
  /// information to the designer, along with optional enumerations.
  /// </summary>
  public interface ICriDesignerUiData
  {
    /// <summary>
    /// The name for the gallery
    /// </summary>
    string GalleryName();

    /// <summary>
    /// The description (tooltip) for the gallery
    /// </summary>
    string GalleryDescription();

    /// <summary>
    /// An image for the CRI that will be sent at Gallery rendertime.
    /// This method gets called from the Rendering Thread in the Report Designer, and must be non-blocking, and usable (i.e. not
    /// disconnected from he UI Dispatch thread.
    /// </summary>
    Drawing GalleryImage(double width, double height);

    /// <summary>
    /// The category to be used on the PropertySheet for the CRI.
    /// </summary>
    string PropertyCategory(string propertyName);

    /// <summary>
    /// The display name for a Property on the Property Sheet
    /// </summary>
    string PropertyDisplayName(string propertyName);

    /// <summary>
    /// The property description (tooltip) - displayed in the ? text bar 
    /// </summary>
    string PropertyDescription(string propertyName);

    /// <summary>
    /// Returns all name-value pairs for the given enum type.
    /// </summary>    
    IDictionary<string, string> PropertyEnumNames(System.Type enumType);
  }
}
