/*
 * Base for the property-grid view of one tie-down detail. It holds its own TieDownDetailSettings,
 * returned by GetBaseProperties, and leaves the category name and sort hint to subclasses.
 * GetProperties makes sure SetCompositeProperties has run before the base class builds
 * descriptors.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Geometry;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
  public abstract class DisplayTieDownDetailSettingsBase : CompositeDisplayProperties
  {
    private TieDownDetailSettings _containedProperties;

    [Browsable(false)]
    public abstract string CategoryName { get; }

    /// <summary>
    /// A new Guid is parsed on every call, but it always has the same value.
    /// </summary>
    [Browsable(false)]
    public Guid SettingsID => new Guid("6A9E47F1-1EEB-42F0-9C1E-90B8EA71970E");

    [Browsable(false)]
    public abstract int CategorySortHint { get; set; }

    public virtual void UpdateLocalProperties(PropertiesBase settings)
    {
    }

    [Browsable(false)]
    public string TieDownTypeDisplayName
    {
      // The tie-down label is combined with CategorySortHint through PadDisplayName, so this name
      // depends on the hint that a subclass stores.
      get => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.roof_truss_tie_down_label, this.CategorySortHint);
    }

    public DisplayTieDownDetailSettingsBase() => this._containedProperties = new TieDownDetailSettings();

    public DisplayTieDownDetailSettingsBase(TieDownDetailSettings props)
      : this(props, true, default(Point2D))
    {
    }

    public DisplayTieDownDetailSettingsBase(
      TieDownDetailSettings props,
      bool inJobProperties,
      Point2D localLocation)
    {
      // Builds a new settings object from props, so edits here are made on a separate instance.
      this._containedProperties = new TieDownDetailSettings(props);
    }

    /// <summary>
    /// True only when the running configuration is LormeNix and the application supports truss
    /// integration.
    /// </summary>
    [Browsable(false)]
    public bool ShowBearingTieDownDetailProperty => ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.LormeNix) && ApplicationSettings.ApplicationSupportsTrussIntegration;

    private void SetCompositeProperties() => this.CompositeProperties.Clear();

    public override PropertyDescriptorCollection GetProperties()
    {
      // SetCompositeProperties runs only while there are no composite children.
      if (this.CompositeProperties.Count == 0)
        this.SetCompositeProperties();
      return base.GetProperties();
    }

    public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      if (this.CompositeProperties.Count == 0)
        this.SetCompositeProperties();
      return base.GetProperties(attributes);
    }

    [Browsable(false)]
    public override string DisplayPropertyName
    {
      get => Strings.Text(Strings.ID.roof_truss_tie_down_label);
    }

    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get => Strings.Text(Strings.ID.roof_truss_tie_down_label);
    }

    public override PropertiesBase GetBaseProperties() => (PropertiesBase) this._containedProperties;

    public override SettingCategory SettingDefaultCategory
    {
      get => DefaultSettingCategories.RoofTrussDetail;
    }
  }
}
