using System;
using System.Drawing;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Displays Sheet Zone Label Settings for wall labels
	/// </summary>
	[Serializable]
	public class DisplaySheetZoneLabelSettings : DisplayWallComponentLabelSettings
	{
    #region Constructors

    public DisplaySheetZoneLabelSettings()
      : base()
    {
      // Every instance starts with its own settings object, so GetBaseProperties never returns a
      // shared instance.
      ContainedProps = new SheetZoneLabelSettings();
    }

    public DisplaySheetZoneLabelSettings(SheetZoneLabelSettings props)
      : base()
    {
      // Copies the given settings rather than keeping the caller's instance, so edits made through
      // the property grid do not change the object passed in.
      ContainedProps = new SheetZoneLabelSettings(props);
    }


    #endregion Constructors

    #region Properties

    /// <summary>
    /// display name
      /// </summary>
    public override string DisplayPropertyName
    {
      get { return Strings.Text(Strings.ID.SheetZoneSettings_DisplayName); }
    }

    /// <summary>
    /// display name type
      /// </summary>
    public override string DisplayPropertyTypeName
    {
      get { return Strings.Text(Strings.ID.SheetZoneSettings_DisplayNameType); }
    }

    /// <summary>
    /// returns the underlying properties
    /// </summary>
    /// <returns>contained properties</returns>
    public override PropertiesBase GetBaseProperties()
    {
      // Returns the contained settings themselves, not a copy, so callers edit this wrapper's data
      // directly.
      return ContainedProps;
    }

    /// <summary>
    /// returns an image for use in UI
    /// </summary>
    /// <returns>appropriate image</returns>
    public override Image GetDisplayImage()
    {
      return ImageArchiveCustom.GetCommonImage("wall.inputSheetZone.ico");
    }
 

    /// <summary>
    /// Editing tools groups categories (ie. common, wall, roof, etc)
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override LabelSettingCategory LabelCategory
    {
      // Fixed to the wall category, so these labels are always grouped with the wall editing
      // tools.
      get { return LabelSettingCategory.Wall; }
    }

    #endregion Properties

	}
}
