/*
 * Defines the stored tie-down detail settings and their property-grid child view.
 * TieDownDetailSettings is the base settings type and serializes through SerializeHelper.
 * TrussTypeTieDownDetailSettings adds the entity type identifier of one truss type.
 * DisplayTrussTypeTieDownDetailSettings wraps one of these for display, takes its names from that
 * identifier and sends edits to a DisplayRoofTrussTieDownDetailSettings parent.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
  [Serializable]
  public class TieDownDetailSettings : PropertiesBase, IPersist, ISerializable, IEndDetailSettings
  {
    public void SetTieDownData()
    {
    }

    public void SetTieDownData(TieDownDetailSettings src)
    {
    }

    public TieDownDetailSettings()
    {
    }

    public TieDownDetailSettings(TieDownDetailSettings src) : this()
    {
    }

    public override void InitializeDefaultValues()
    {
    }

    protected TieDownDetailSettings(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataIn((object) this, info, context);
    }

    /// <summary>
    /// Virtual, and inherited by TrussTypeTieDownDetailSettings, which does not override it, so
    /// DataOut receives the derived instance.
    /// </summary>
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataOut((object) this, info, context);
    }
  }

  [Serializable]
  public class TrussTypeTieDownDetailSettings : 
    TieDownDetailSettings,
    IPersist,
    ISerializable
  {
    /// <summary>
    /// Every constructor except the deserialization one stores a new identifier copied field by
    /// field. The setter stores the reference it is given.
    /// </summary>
    private EntityTypeIdentifier _typeIdentifier;

    public TrussTypeTieDownDetailSettings() => this._typeIdentifier = new EntityTypeIdentifier();

    public TrussTypeTieDownDetailSettings(EntityTypeIdentifier eType)
    {
      this._typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
    }

    public TrussTypeTieDownDetailSettings(EntityTypeIdentifier eType, TieDownDetailSettings settings)
      : base(settings)
    {
      this._typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
    }

    public TrussTypeTieDownDetailSettings(TrussTypeTieDownDetailSettings settings)
      : base((TieDownDetailSettings) settings)
    {
      this._typeIdentifier = new EntityTypeIdentifier(settings.TrussTypeEndDetailIdentifier.EntityTypeName, settings.TrussTypeEndDetailIdentifier.EntityTypeID, settings.TrussTypeEndDetailIdentifier.TypeUsageCategory);
    }

    /// <summary>
    /// Does not chain to the protected base deserialization constructor. DataIn is called once here
    /// on the whole instance.
    /// </summary>
    private TrussTypeTieDownDetailSettings(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataIn((object) this, info, context);
    }

    public EntityTypeIdentifier TrussTypeEndDetailIdentifier
    {
      get => this._typeIdentifier;
      set => this._typeIdentifier = value;
    }
  }

  [Serializable]
  public class DisplayTrussTypeTieDownDetailSettings : DisplayTieDownDetailSettingsBase
  {
    private int _categorySortHint;
    private DisplayRoofTrussTieDownDetailSettings _parentDisplayProps = (DisplayRoofTrussTieDownDetailSettings) null;
    /// <summary>
    /// A copy kept apart from the settings that the base holds and returns from GetBaseProperties.
    /// Names and categories read this copy.
    /// </summary>
    private TrussTypeTieDownDetailSettings _properties;

    public DisplayTrussTypeTieDownDetailSettings() => this._properties = new TrussTypeTieDownDetailSettings();

    public DisplayTrussTypeTieDownDetailSettings(TieDownDetailSettings settings)
      : base(settings)
    {
      // Here Properties starts as a new TrussTypeTieDownDetailSettings with a default identifier,
      // not one taken from settings.
      this._properties = new TrussTypeTieDownDetailSettings();
    }

    public DisplayTrussTypeTieDownDetailSettings(TrussTypeTieDownDetailSettings settings)
      : base((TieDownDetailSettings) settings)
    {
      this._properties = new TrussTypeTieDownDetailSettings(settings);
    }

    public DisplayTrussTypeTieDownDetailSettings(
      TrussTypeTieDownDetailSettings settings,
      DisplayRoofTrussTieDownDetailSettings dispMgr)
      : this(settings)
    {
      this._parentDisplayProps = dispMgr;
      // The parent's facility accessor is applied here. Without dispMgr, UpdateLocalProperties has
      // no parent to report to.
      this.RecursivelySetFacilityAccessor(dispMgr.FacilityAccessor);
    }

    [Browsable(false)]
    public override string CategoryName => this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName;

    /// <summary>
    /// Stored for each child and read by the base's TieDownTypeDisplayName.
    /// </summary>
    [Browsable(false)]
    public override int CategorySortHint
    {
      get => this._categorySortHint;
      set => this._categorySortHint = value;
    }

    [Browsable(false)]
    public override string DisplayPropertyName
    {
      get
      {
        return this.Properties != null ? this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName : base.DisplayPropertyName;
      }
    }

    [Browsable(false)]
    public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.roof_truss_tie_down_label);

    [Browsable(false)]
    public string DisplayMaterialsCategory
    {
      get
      {
        // The localized materials text is appended straight to the type name, with no separator
        // added here.
        return this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName + Strings.Text(Strings.ID.materials);
      }
    }

    [Browsable(false)]
    public string DisplayHelpText => Strings.Text(Strings.ID.details__plate_offset);

    public override void UpdateLocalProperties(PropertiesBase settings)
    {
      // With no parent nothing happens. Otherwise the type name and settings are handed to the
      // parent.
      if (this._parentDisplayProps == null)
        return;
      this._parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(this.Properties.TrussTypeEndDetailIdentifier.EntityTypeName, settings);
    }

    [Browsable(false)]
    public DisplayPropertiesBase ParentDisplayProps => (DisplayPropertiesBase) this._parentDisplayProps;

    [Browsable(false)]
    public TrussTypeTieDownDetailSettings Properties
    {
      get => this._properties;
      set => this._properties = value;
    }
  }
}
