using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.PlugIn.CDTGenerator
{
  /// <summary>
  /// Handles default sheathing settings
  /// </summary>
  [System.Serializable]
  public class SheathingDefaultSettings
  {
    /// <summary>
    /// Set of possible lengths
    /// </summary>
		[XmlArray("Lengths")]
		[XmlArrayItem(typeof(float), ElementName = "Length")]
		public List<float> Lengths
    {
      // Null until assigned or deserialized from a document containing a Lengths element, since
      // the constructor does not create the list; readers must handle null.
      get;
      set;
    }

    /// <summary>
    /// Set of possible widths
    /// </summary>
		[XmlArray("Widths")]
		[XmlArrayItem(typeof(float), ElementName = "Width")]
		public List<float> Widths
    {
      // Same as Lengths: null unless assigned or present in the XML.
      get;
      set;
    }

    /// <summary>
    /// Construction
    /// </summary>
    public SheathingDefaultSettings()
    {
    }

    /// <summary>
    /// Static, so it is never written to XML; changing the value separates these settings from
    /// previously stored ones.
    /// </summary>
    [System.NonSerialized]
    public static readonly System.Guid SheathingDefaultSettingsId = new System.Guid("{57C155D8-0603-4EC8-A735-982ED8F01952}");

  }
}
