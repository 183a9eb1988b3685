/*
 * Shows the rafter heel end-detail settings of a roof truss in the property grid as one composite
 * object. It owns a RoofTrussRafterHeelDetailSettings and builds one
 * DisplayTrussTypeRafterHeelDetailSettings child for each entry in its Containers list. Children
 * are kept in _dispTrussDetailTypes and mirrored into CompositeProperties, so every rebuild of
 * that list is followed by ResetCompositeProperties. Choosing another group through
 * EntityTypeGroups reinitializes the settings and rebuilds all children. Children report edits
 * through UpdateDisplayRoofTrussDetailSettings, and DetailPropertiesType turns one child's
 * settings into a separate HeelDetailProperties.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
  [Serializable]
  public class DisplayRoofTrussRafterHeelDetailSettings : 
    CompositeDisplayProperties,
    IRoofTrussDetailSettings,
    ILibrarySettingsAccessorConsumer
  {
    /// <summary>
    /// Each constructor gives this object its own settings instance, either new or copied from the
    /// argument, so edits made here do not reach the caller's object.
    /// </summary>
    private RoofTrussRafterHeelDetailSettings _containedProperties = (RoofTrussRafterHeelDetailSettings) null;
    private ILibrarySettingsAccessor _librarySettingsAccessor;
    private ArrayList _dispTrussDetailTypes;

    [Browsable(false)]
    public RoofTrussRafterHeelDetailSettings ContainedProperties => this._containedProperties;

    [Browsable(false)]
    public ArrayList DisplayTrussDetailTypes
    {
      get => this._dispTrussDetailTypes;
      set
      {
        // The incoming collection is copied into a new ArrayList, so later changes to the caller's
        // list are not seen. CompositeProperties is then rebuilt from the copy.
        this._dispTrussDetailTypes = new ArrayList((ICollection) value);
        this.ResetCompositeProperties();
      }
    }

    public DisplayRoofTrussRafterHeelDetailSettings()
    {
      this._containedProperties = new RoofTrussRafterHeelDetailSettings();
      this.InitializeChildDisplaySettings(this._containedProperties);
    }

    public DisplayRoofTrussRafterHeelDetailSettings(
      DisplayRoofTrussRafterHeelDetailSettings dispProps)
      : this(dispProps.ContainedProperties)
    {
      // The chained constructor copies the source's settings and builds the children. After that,
      // the source's facility accessor is applied here, and OnFacilitySet is what passes an
      // accessor on to the children.
      this.RecursivelySetFacilityAccessor(dispProps.FacilityAccessor);
    }

    public DisplayRoofTrussRafterHeelDetailSettings(RoofTrussRafterHeelDetailSettings props)
    {
      // A null argument gives default settings from InitializeDetailSettings(null) instead of an
      // exception.
      this._containedProperties = props != null ? new RoofTrussRafterHeelDetailSettings(props) : new RoofTrussRafterHeelDetailSettings();
      this.InitializeChildDisplaySettings(this._containedProperties);
    }

    [Browsable(false)]
    public ILibrarySettingsAccessor LibrarySettingsAccessor
    {
      get => this._librarySettingsAccessor;
      set
      {
        this._librarySettingsAccessor = value;
        // Children are rebuilt only when no child list exists. If a list already exists it is left
        // as it is, so children that are already built are not given the new accessor here.
        if (this.DisplayTrussDetailTypes != null)
          return;
        this.InitializeChildDisplaySettings(this._containedProperties);
      }
    }

    protected override void OnFacilitySet()
    {
      base.OnFacilitySet();
      if (this.DisplayTrussDetailTypes == null || this.DisplayTrussDetailTypes.Count <= 0)
        return;
      foreach (DisplayTrussTypeRafterHeelDetailSettings detailType in this.DisplayTrussDetailTypes)
        detailType.RecursivelySetFacilityAccessor(this.FacilityAccessor);
    }

    public override PropertiesBase GetBaseProperties() => (PropertiesBase) this.ContainedProperties;

    [Browsable(false)]
    public override string DisplayPropertyName
    {
      get => Strings.Text(Strings.ID.fastenings_and_end_details);
    }

    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get => Strings.Text(Strings.ID.fastenings_and_end_details);
    }

    private void InitializeChildDisplaySettings(RoofTrussRafterHeelDetailSettings props)
    {
      this._dispTrussDetailTypes = new ArrayList();
      // Children are built in container order with sort hints 1, 2, 3 and so on. Each child
      // rebuilds its own composite properties before it is added.
      int num = 1;
      foreach (TrussTypeRafterHeelDetailSettings container in props.Containers)
      {
        DisplayTrussTypeRafterHeelDetailSettings heelDetailSettings = new DisplayTrussTypeRafterHeelDetailSettings(container, this);
        if (heelDetailSettings != null)
        {
          heelDetailSettings.CategorySortHint = num;
          heelDetailSettings.ResetCompositeProperties();
          this._dispTrussDetailTypes.Add((object) heelDetailSettings);
          ++num;
        }
      }
      this.ResetCompositeProperties();
    }

    private void ResetCompositeProperties()
    {
      this.CompositeProperties.Clear();
      if (this.DisplayTrussDetailTypes.Count <= 0)
        return;
      for (int index = 0; index < this.DisplayTrussDetailTypes.Count; ++index)
        this.CompositeProperties.Add((IDisplayProperties) (this.DisplayTrussDetailTypes[index] as DisplayTrussTypeRafterHeelDetailSettings));
    }

    public DisplayTrussTypeRafterHeelDetailSettings DisplayDetailType(Guid ID)
    {
      string entityTypeName;
      // The ID is looked up under the current group's ID. The code treats Guid.Empty as no match,
      // and the out name is not used.
      Guid id = EntityTypingUtility.FindSubGroupID(this.ContainedProperties.CurrentEntityTypeGroup.EntityTypeID, ID, out entityTypeName);
      if (id != Guid.Empty)
      {
        foreach (DisplayTrussTypeRafterHeelDetailSettings compositeProperty in this.CompositeProperties)
        {
          if (compositeProperty.Properties.TrussTypeEndDetailIdentifier.EntityTypeID == id)
            return compositeProperty;
        }
      }
      // If no child matches, or the lookup gave Guid.Empty, the first child that Filter yields is
      // returned, or null if there is none. A caller can therefore get the settings of a different
      // truss type.
      return this.CompositeProperties.Filter<DisplayTrussTypeRafterHeelDetailSettings>(true).FirstOrDefault<DisplayTrussTypeRafterHeelDetailSettings>();
    }

    /// <summary>
    /// Builds a new HeelDetailProperties from the chosen child's settings by copying the value
    /// fields and passing the custom data and both materials through NewInstance. It returns null
    /// only when DisplayDetailType finds no child.
    /// </summary>
    public IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID)
    {
      DisplayTrussTypeRafterHeelDetailSettings heelDetailSettings = this.DisplayDetailType(entityTypeID);
      if (heelDetailSettings == null)
        return (IRoofTrussDetailProperty) null;
      TrussTypeRafterHeelDetailSettings properties = heelDetailSettings.Properties;
      HeelDetailProperties heelDetailProperties = new HeelDetailProperties()
      {
        EndDetailType = properties.EndDetailType,
        AddKickerWeb = properties.AddKickerWeb,
        KickerWebOffset = properties.KickerWebOffset,
        KickerWebAngle = properties.KickerWebAngle
      };
      // Custom data is copied only for a Custom end detail whose data and CustomDetailInfo are
      // both present.
      if (heelDetailProperties.EndDetailType == HeelDetailTypes.Custom && properties.CustomDetailData != null && properties.CustomDetailData.CustomDetailInfo != null)
        heelDetailProperties.CustomDetailData = CustomTrussDetailData.NewInstance(properties.CustomDetailData.DetailName, properties.CustomDetailData.CustomDetailInfo);
      heelDetailProperties.OffsetDistance = properties.OffsetDistance;
      heelDetailProperties.OffsetFrom = properties.OffsetFrom;
      heelDetailProperties.ExtendVertical = properties.ExtendVertical;
      heelDetailProperties.IncludeWeb = properties.IncludeWeb;
      heelDetailProperties.NonEndVerticalHeelType = properties.NonEndVerticalHeelType;
      heelDetailProperties.SliderLength = properties.SliderLength;
      heelDetailProperties.ReductionDistance = properties.ReductionDistance;
      heelDetailProperties.SliderMaterial = properties.SliderMaterial == null ? (NonDesignMaterialSelection) null : NonDesignMaterialSelection.NewInstance(properties.SliderMaterial);
      heelDetailProperties.WedgeMaterial = properties.WedgeMaterial == null ? (NonDesignMaterialSelection) null : NonDesignMaterialSelection.NewInstance(properties.WedgeMaterial);
      heelDetailProperties.LegMethod = properties.LegMethod;
      return (IRoofTrussDetailProperty) heelDetailProperties;
    }

    /// <summary>
    /// Replaces the first container whose entity type name equals typeName with a new one built
    /// from that container's identifier and props. If no name matches, nothing changes. props is
    /// cast with as, so anything that is not HeelDetailSettings is passed on as null. The display
    /// children are not rebuilt here.
    /// </summary>
    public void UpdateDisplayRoofTrussDetailSettings(string typeName, EndDetailSettingsBase props)
    {
      for (int i = 0; i < this.ContainedProperties.Containers.Count; ++i)
      {
        TrussTypeRafterHeelDetailSettings container = this.ContainedProperties.Containers[i];
        if (container.TrussTypeEndDetailIdentifier.EntityTypeName == typeName)
        {
          container = new TrussTypeRafterHeelDetailSettings(container.TrussTypeEndDetailIdentifier, props as HeelDetailSettings);
          this.ContainedProperties.Containers[i] = container;
          break;
        }
      }
    }

    [LocDisplayName(Strings.ID.trusstype_heel_EntityTypeGroup)]
    [CategorySortHint(Strings.ID.trusstype_heel_category, 0)]
    [LocDescription(Strings.ID.trusstype_heel_EntityTypeGroupDescription)]
    [SortHint((ushort) 1)]
    [RefreshProperties(RefreshProperties.All)]
    public StringPicker EntityTypeGroups
    {
      get
      {
        ArrayList entityData = new ArrayList();
        for (int index = 0; index < this.ContainedProperties.EntityTypeGroupsList.Count; ++index)
        {
          EntityTypeIdentifier entityTypeGroups = (EntityTypeIdentifier) this.ContainedProperties.EntityTypeGroupsList[index];
          entityData.Add((object) entityTypeGroups.EntityTypeName);
        }
        return new StringPicker((ICollection) entityData, (object) this.ContainedProperties.CurrentEntityTypeGroup.EntityTypeName);
      }
      set
      {
        string currentData = value.CurrentData as string;
        // Choosing the group that is already current does nothing, so existing settings are kept.
        // A name that matches no group is also ignored.
        if (this.ContainedProperties.CurrentEntityTypeGroup.EntityTypeName == currentData)
          return;
        foreach (EntityTypeIdentifier entityTypeGroups in this.ContainedProperties.EntityTypeGroupsList)
        {
          if (entityTypeGroups.EntityTypeName == currentData)
          {
            // Reinitializing replaces every container with a new one for the new group's truss
            // subgroups, so the children have to be rebuilt to match.
            this.ContainedProperties.InitializeDetailSettings(entityTypeGroups);
            this.InitializeChildDisplaySettings(this.ContainedProperties);
            break;
          }
        }
      }
    }
  }
}
