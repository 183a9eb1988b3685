/*
 * Shows one truss type's rafter heel detail settings as a child of
 * DisplayRoofTrussRafterHeelDetailSettings. Its names and categories come from the entity type
 * identifier of the contained settings. Edits are reported to the parent, which replaces the
 * container that has the same entity type name.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
  [Serializable]
  public class DisplayTrussTypeRafterHeelDetailSettings : DisplayRafterHeelDetailSettingsBase
  {
    private DisplayRoofTrussRafterHeelDetailSettings _parentDisplayProps = (DisplayRoofTrussRafterHeelDetailSettings)null;

    [Browsable(false)]
    public override Guid SettingsID
    {
      get => new Guid("023FFE5E-4481-4662-8067-523FA030B1DF");
    }

    public DisplayTrussTypeRafterHeelDetailSettings()
    {
    }

    public DisplayTrussTypeRafterHeelDetailSettings(
      TrussTypeRafterHeelDetailSettings settings,
      DisplayRoofTrussRafterHeelDetailSettings dispMgr)
      : base(settings)
    {
      this._parentDisplayProps = dispMgr;
      // The child takes the parent's facility accessor. It takes the parent's library accessor
      // only if a facility accessor is present afterwards.
      this.RecursivelySetFacilityAccessor(dispMgr.FacilityAccessor);
      if (this.FacilityAccessor == null)
        return;
      this.LibrarySettingsAccessor = dispMgr.LibrarySettingsAccessor;
    }

    [Browsable(false)]
    public override string DisplayPropertyName
    {
      get
      {
        // Without contained settings the base name is shown. CategoryName and
        // DisplayMaterialsCategory have no such fallback.
        return this.Properties != null ? this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName : base.DisplayPropertyName;
      }
    }

    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get => Strings.Text(Strings.ID.fastenings_and_end_details);
    }

    [Browsable(false)]
    public override string CategoryName
    {
      get => this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName;
    }

    [Browsable(false)]
    public override string DisplayMaterialsCategory
    {
      get
      {
        return this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName + Strings.Text(Strings.ID.materials);
      }
    }

    [Browsable(false)]
    public override string DisplayHelpText
    {
      get => Strings.Text(Strings.ID.details__plate_offset);
    }

    public override void UpdateLocalProperties()
    {
      // A child built with the parameterless constructor has no parent, so its updates are
      // dropped. Otherwise the parent matches by entity type name, so when names repeat only the
      // first container is replaced.
      if (this._parentDisplayProps == null)
        return;
      this._parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName, this.ContainedProperties);
    }

    public override void UpdateLocalProperties(EndDetailSettingsBase settings)
    {
      if (this._parentDisplayProps == null)
        return;
      this._parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName, settings);
    }

    [Browsable(false)]
    public override DisplayPropertiesBase ParentDisplayProps => (DisplayPropertiesBase) this._parentDisplayProps;

    [Browsable(false)]
    public TrussTypeRafterHeelDetailSettings Properties
    {
      // This is a hard cast of the base's contained settings, so it throws if they are not a
      // TrussTypeRafterHeelDetailSettings.
      get => (TrussTypeRafterHeelDetailSettings) this._containedProperties;
    }
  }
}
