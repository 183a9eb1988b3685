/*
 * Keeps one set of overhang end detail settings for each truss subgroup of a chosen entity type
 * group, and shows them in a property grid. RoofTrussOverhangEndDetailSettings builds its
 * containers from the defined entity type groups, re-syncs them with the current definitions after
 * deserialization, and can push one overhang type and vertical offset into every container.
 * DisplayRoofTrussOverhangEndDetailSettings works on a copy of those settings and wraps each
 * container in a child display object with sequential sort hints. It rebuilds the children when
 * the user picks another group. Lookups by entity type ID go through the current group's subgroups
 * to the matching child.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Linq;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;

using Daldaren.Serialization;

using Daldaren.Interfaces;
using Daldaren.Interfaces.Properties;

using Daldaren.LocalizedStrings;

using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

using LormeNix.Settings;


namespace Daldaren.Shared.DisplayProperties
{
  #region RoofTrussOverhangEndDetailSettings

  /// <summary>
  /// Containers, the group list and the current group are brought into line with each other only by
  /// InitializeDetailSettings and CheckForUpdates. Setting them through the public setters skips
  /// that step.
  /// </summary>
  [Serializable]
  public class RoofTrussOverhangEndDetailSettings : PropertiesBase, IRoofDetailProperties, IPersist, IDeserializationCallback
  {
    #region Properties
    public List<TrussTypeOverhangEndDetailSettings> Containers
    {
      get { return _containers; }
      set{ _containers = value; }
    }
    public ArrayList EntityTypeGroupsList
    {
      get { return _entityTypeGroupsList; }
      set { _entityTypeGroupsList = value; }
    }
    public EntityTypeIdentifier CurrentEntityTypeGroup
    {
      get { return _currentEntityTypeGroup; }
      set { _currentEntityTypeGroup = value; }
    }
    #endregion end Properties

    #region Construction

    public RoofTrussOverhangEndDetailSettings() : base()
    {
      this.InitializeDetailSettings(null);
    }

    /// <summary>
    /// Deep copy: each group identifier, each container and the current group are recreated, so
    /// edits to the copy never reach props through those objects. It reads
    /// props.EntityTypeGroupsList and props.CurrentEntityTypeGroup without null checks.
    /// </summary>
    public RoofTrussOverhangEndDetailSettings(RoofTrussOverhangEndDetailSettings props) : base()
    {
      _containers = new List<TrussTypeOverhangEndDetailSettings>();
      _entityTypeGroupsList = new ArrayList();
      foreach (EntityTypeIdentifier eType in props.EntityTypeGroupsList)
      {
        EntityTypeIdentifier eNew = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
        _entityTypeGroupsList.Add(eNew);
      }

      foreach (TrussTypeOverhangEndDetailSettings c in props.Containers)
      {
        TrussTypeOverhangEndDetailSettings t = new TrussTypeOverhangEndDetailSettings(c);
        _containers.Add(t);
      }
      _currentEntityTypeGroup = new EntityTypeIdentifier(props.CurrentEntityTypeGroup.EntityTypeName,
                                                         props.CurrentEntityTypeGroup.EntityTypeID,
                                                         props.CurrentEntityTypeGroup.TypeUsageCategory);
    }
    #endregion end Construction

    #region Implemented Virtual Functions
    #region PropertiesBase Implementated Virtual Functions
    public override void InitializeDefaultValues()
    {
      InitializeDetailSettings(null);
    }
    #endregion end PropertiesBase Virtual Functions
    #endregion end Implemented Virtual Functions

    #region Overridden Functions
    /// <summary>
    /// Reconciles deserialized settings with the entity type groups defined now. If the current
    /// group's ID no longer exists, everything is rebuilt for the default group. Otherwise the
    /// group list is rebuilt and the current group takes its present name. Truss subgroups without
    /// a container get a new one, renamed subgroups rename their container, and containers whose
    /// subgroup is gone are dropped.
    /// </summary>
    void CheckForUpdates()
    {
      //Make sure nothing changed while we weren't looking
      EntityTypeGroup find = EntityTypingUtility.GetDefinedEntityTypeGroups().Find(this.CurrentEntityTypeGroup.EntityTypeID);
      if(find == null)
      {
        InitializeDetailSettings(null);
        return;
      }

      _entityTypeGroupsList = new ArrayList();
      foreach(EntityTypeGroup g in EntityTypingUtility.GetDefinedEntityTypeGroups())
      {
        _entityTypeGroupsList.Add(new EntityTypeIdentifier(g.Name, g.ID, EntityTypeUsageCategory.Unknown));
      }

      bool fnd = false;
      int typesLstCnt = 0;

      // Matching is by ID, so a renamed group or subgroup keeps its settings and only its stored
      // name changes.
      this.CurrentEntityTypeGroup.EntityTypeName = find.Name;
      EntityTypeSubGroupCollection subG = find.SubGroups;

      foreach(EntityTypeSubGroup type in subG)
      {
        if(type.Usage == EntityTypeUsageCategory.Truss)
        {
          // Counts Truss subgroups only; other usages are ignored both here and in the removal
          // pass.
          typesLstCnt++;
          fnd = false;
          EntityTypeIdentifier nId = new EntityTypeIdentifier(type.Name, type.ID, type.Usage);
          for(int i = 0; i < this.Containers.Count; i++)
          {
            TrussTypeOverhangEndDetailSettings container = (TrussTypeOverhangEndDetailSettings)this.Containers[i];
            if(container.TrussTypeEndDetailIdentifier.EntityTypeID == nId.EntityTypeID)
            {
              fnd = true;
              container.TrussTypeEndDetailIdentifier.EntityTypeName = nId.EntityTypeName;
              break;
            }
          }

          if(fnd == false)
          {
            // New subgroups are appended at the end, so existing containers keep their order.
            TrussTypeOverhangEndDetailSettings n = new TrussTypeOverhangEndDetailSettings(nId);
            this.InitializeDefaultDetailValues(n);
            this.Containers.Add(n);
          }
        }
      }


      // remove any items that shouldn't be there
      if(this.Containers.Count > typesLstCnt)
      {
        // The removal pass runs only when there are more containers than Truss subgroups. For
        // example, with subgroups A and B and containers A, B and C, the count is 3 against 2, so
        // C is removed because its ID matches no Truss subgroup.
        for(int i = 0; i < this.Containers.Count; i++)
        {
          TrussTypeOverhangEndDetailSettings container = (TrussTypeOverhangEndDetailSettings)Containers[i];
          fnd = false;
          foreach(EntityTypeSubGroup type in subG)
          {
            if(type.Usage == EntityTypeUsageCategory.Truss)
            {
              if(type.ID == container.TrussTypeEndDetailIdentifier.EntityTypeID)
              {
                fnd = true;
                break;
              }
            }
          }
          if(fnd == false)
          {
            Containers.RemoveAt(i);
            // Steps back after RemoveAt so the element that shifted into index i is not skipped.
            i--;
          }
        }
      }
    }
    #endregion end Overridden Functions

    #region Implemented IDetailManagerProperties Functions
    /// <summary>
    /// Initializes this object's members
    /// </summary>
    public virtual void InitializeDetailSettings(EntityTypeIdentifier entTypeG)
    {
      // Discards all existing containers, so every Truss subgroup of the chosen group gets fresh
      // settings.
      _entityTypeGroupsList = new ArrayList();
      _containers = new List<TrussTypeOverhangEndDetailSettings>();

      // look over the settings database entity types to get the groups
      EntityTypeGroupCollection coll = EntityTypingUtility.GetDefinedEntityTypeGroups();
      if(entTypeG != null)
      {
        // A group passed in is copied as it is and is not checked against the defined groups.
        _currentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
      }
      else
      {
        // The default group is the labeling group from FindLabelingGroup, replaced by a group
        // named "Truss End Details" when one is defined.
        EntityTypeGroup find = coll.FindLabelingGroup();
        foreach(EntityTypeGroup type in coll)
        {
          if(type.Name == "Truss End Details")
          {
            find = type;
            break;
          }
        }
        _currentEntityTypeGroup = new EntityTypeIdentifier(find.Name,
                                                           find.ID,
                                                           EntityTypeUsageCategory.Unknown);

      }

      // Every defined group goes into the list with usage Unknown. Containers come only from the
      // group whose name equals the current group's name: this step matches by name, whereas
      // CheckForUpdates matches by ID.
      foreach(EntityTypeGroup type in coll)
      {
        // add a new entity types identifier
        EntityTypeIdentifier gType = new EntityTypeIdentifier(type.Name, type.ID, EntityTypeUsageCategory.Unknown);
        _entityTypeGroupsList.Add(gType);
        // if we have the current one initialize the sub groups - desirable items
        if(type.Name == this.CurrentEntityTypeGroup.EntityTypeName)
        {
          EntityTypeSubGroupCollection sColl = type.SubGroups;
          foreach(EntityTypeSubGroup sType in sColl)
          {
            if(sType.Usage == EntityTypeUsageCategory.Truss)
            {
              TrussTypeOverhangEndDetailSettings settings = new TrussTypeOverhangEndDetailSettings(new EntityTypeIdentifier(sType.Name, sType.ID, sType.Usage));
              this.InitializeDefaultDetailValues(settings);
              _containers.Add(settings);
            }
          }
        }
      }
    }

    void InitializeDefaultDetailValues(TrussTypeOverhangEndDetailSettings props)
    {
    }
    #endregion end Implemented IDetailManagerProperties Functions


    #region Serializing / Streaming

    /// <summary>
    /// Containers and the current group come back from the stream. _entityTypeGroupsList is
    /// NonSerialized and is rebuilt by CheckForUpdates.
    /// </summary>
    private RoofTrussOverhangEndDetailSettings(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataIn(this, info, context);
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataOut(this, info, context);
    }
    #endregion Serializing / Streaming

    #region IDeserializationCallback Members

    void IDeserializationCallback.OnDeserialization(object sender)
    {
      // Runs once the whole object graph is deserialized, so CheckForUpdates sees the restored
      // containers and current group.
      CheckForUpdates();
    }

    #endregion

    #region Members

    /// <summary>
    /// Type of overhang to be used by the detail details
    /// </summary>
    List<TrussTypeOverhangEndDetailSettings> _containers;

    /// <summary>
    /// List of EntityTypeIdentifiers that represent all available EntityTypeGroups in the application
    /// </summary>
    [NonSerialized]
    private ArrayList _entityTypeGroupsList;
    /// <summary>
    /// EntityTypeIdentifier that is the current group that the container holds
    /// </summary>
    private EntityTypeIdentifier _currentEntityTypeGroup;

    #endregion Members
		
		/// <summary>
		/// Updates the RoofDetailProperties based off of an OverhangType
		/// </summary>
    /// <param name="overhangType">OverhangType to RoofDetailProperties update with</param>
		/// <param name="verticalOffset">verticalOffset that the RoofDetailProperties is update with</param>
		/// <param name="heelType">heelType with which overhang type EndDetailTypes are determined</param>
    public void UpdateRoofDetailProperties(LormeNix.Defaults.OverhangTypes overhangType,
                                           float verticalOffset,
                                           LormeNix.Defaults.HeelReductionMethod heelType)
    {
      // Plumb is the default, so any overhang type other than the four mapped ones gives Plumb.
      // EndReducingCut maps to DoubleCut.
      OverhangEndDetailTypes endDetailType = OverhangEndDetailTypes.Plumb;
				
      if( overhangType == LormeNix.Defaults.OverhangTypes.Plumb )
      {
        endDetailType = OverhangEndDetailTypes.Plumb;
      }
      else if( overhangType == LormeNix.Defaults.OverhangTypes.Level )
      {
        endDetailType = OverhangEndDetailTypes.Level;
      }
      else if( overhangType == LormeNix.Defaults.OverhangTypes.Square )
      {
        endDetailType = OverhangEndDetailTypes.Square;
      }
      else if (overhangType == LormeNix.Defaults.OverhangTypes.EndReducingCut)
      {
        endDetailType = OverhangEndDetailTypes.DoubleCut;
      }

      // Every container gets the same end type and offset; with no containers, nothing changes.
      if (_containers != null)
      {
        foreach (TrussTypeOverhangEndDetailSettings settings in _containers)
        {
          settings.EndDetailType = endDetailType;
          settings.VerticalOffset = verticalOffset;
        }
      }

    }

  }
  #endregion end RoofTrussOverhangEndDetailSettings

  #region DisplayRoofTrussOverhangEndDetailSettings
  /// <summary>
  /// Display side of the overhang end settings. It holds its own RoofTrussOverhangEndDetailSettings
  /// and one child display object per container, and exposes the children as its composite
  /// properties.
  /// </summary>
  [Serializable]
  public class DisplayRoofTrussOverhangEndDetailSettings : CompositeDisplayProperties, IRoofTrussDetailSettings, ILibrarySettingsAccessorConsumer
  {
    #region Properties

    /// <summary>
    /// Contained overhang end detail properties
    /// </summary>
    [Browsable(false)]
    public RoofTrussOverhangEndDetailSettings ContainedProperties
    {
      get { return _containedProperties; }
    }
    /// <summary>
    /// List of truss detail showing types
    /// </summary>
    [Browsable(false)]
    public ArrayList DisplayTrussDetailTypes
    {
      get
      {
        return _dispTrussDetailTypes;
      }
      set
      {
        // Stores a copy of the given list and refreshes CompositeProperties from it. Later reads
        // return that copy, so adding to the getter's result changes the stored list without
        // refreshing the composites.
        _dispTrussDetailTypes = new ArrayList(value);
        ResetCompositeProperties();
      }
    }

    /// <summary>
    /// Currently used library settings accessor
    /// </summary>
    [Browsable(false)]
    public ILibrarySettingsAccessor LibrarySettingsAccessor
    {
      get { return _librarySettingsAccessor; }
      set
      {
        _librarySettingsAccessor = value;
        // Builds the child display objects only when none exist yet; an existing child list is
        // left as it is.
        if (DisplayTrussDetailTypes == null) InitializeChildDisplaySettings(_containedProperties);
      }
    }

    #endregion Properties

    #region Construction

    public DisplayRoofTrussOverhangEndDetailSettings()
    {
      _containedProperties = new RoofTrussOverhangEndDetailSettings();

      InitializeChildDisplaySettings(_containedProperties);
    }

    public DisplayRoofTrussOverhangEndDetailSettings(DisplayRoofTrussOverhangEndDetailSettings dispProps)
      : this(dispProps.ContainedProperties)
    {
      // Chains to the settings constructor, which deep-copies, and then applies the source's
      // facility accessor through RecursivelySetFacilityAccessor.
      RecursivelySetFacilityAccessor(dispProps.FacilityAccessor);
    }

    public DisplayRoofTrussOverhangEndDetailSettings(RoofTrussOverhangEndDetailSettings props)
    {
      // A null props gives default settings. Otherwise the display works on a deep copy, so grid
      // edits do not reach props.
      if (props == null) _containedProperties = new RoofTrussOverhangEndDetailSettings();
      else _containedProperties = new RoofTrussOverhangEndDetailSettings(props);

      InitializeChildDisplaySettings(_containedProperties);
    }

    #endregion Construction

    #region Overridden Functions
    protected override void OnFacilitySet()
    {
      base.OnFacilitySet();

      // Pushes the facility accessor down to every child, because the children are separate
      // display objects.
      if (DisplayTrussDetailTypes != null && DisplayTrussDetailTypes.Count > 0)
      {
        foreach (DisplayOverhangEndDetailSettingsBase disp in DisplayTrussDetailTypes)
        {
          disp.RecursivelySetFacilityAccessor(FacilityAccessor);
        }
      }
    }

    #region DisplayPropertiesBase Overridden Functions
    public override PropertiesBase GetBaseProperties()
    {
      return ContainedProperties;
    }

    #region Custom Attribute Properties
    [Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return Strings.Text(Strings.ID.kOverhangEndDetailCategoryName); }
    }

    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return Strings.Text(Strings.ID.kOverhangEndDetailCategoryName); }
    }
    #endregion Custom Attribute Properties
    #endregion DisplayPropertiesBase Overridden Functions
    #endregion Overridden Functions

    #region Implemented Functions
    #region CompositeDisplayProperties Implemented Functions
    /// <summary>
    /// Assigning through the DisplayTrussDetailTypes setter clears the composites. The children are
    /// then added to the stored list through the getter, and the final ResetCompositeProperties
    /// copies them into CompositeProperties. Sort hints run 1, 2, 3 and so on in container order.
    /// </summary>
    protected virtual void InitializeChildDisplaySettings(RoofTrussOverhangEndDetailSettings props)
    {
      int sortHint = 1;

      // List of truss detail types available to the end user
      DisplayTrussDetailTypes = new ArrayList();
      foreach (TrussTypeOverhangEndDetailSettings trussSettings in props.Containers)
      {
        DisplayTrussTypeOverhangEndDetailSettings disp = new DisplayTrussTypeOverhangEndDetailSettings(trussSettings, this);
        if (disp != null)
        {
          disp.CategorySortHint = sortHint;
          disp.ResetCompositeProperties();
          DisplayTrussDetailTypes.Add(disp);
          sortHint++;
        }
      }

      ResetCompositeProperties();
    }

    protected void ResetCompositeProperties()
    {
      CompositeProperties.Clear();
      if (DisplayTrussDetailTypes.Count > 0)
      {
        for (int i = 0; i < DisplayTrussDetailTypes.Count; i++)
        {
          // The as cast turns any entry that is not a DisplayOverhangEndDetailSettingsBase into a
          // null entry.
          CompositeProperties.Add((DisplayTrussDetailTypes[i] as DisplayOverhangEndDetailSettingsBase));
        }
      }
    }
    #endregion CompositeDisplayProperties Implemented Functions

    #region IRoofTrussDetailSettings Implemented Functions
    /// <summary>
    /// Gets the DisplayTrussOverHangEndDetailProperties
    /// </summary>
    /// <param name="ID">Id to grab by</param>
    public DisplayTrussTypeOverhangEndDetailSettings DisplayDetailType(Guid ID)
    {
      string entName = null;
      // Maps the given ID to a subgroup ID within the current group; Guid.Empty means no match.
      Guid groupID = EntityTypingUtility.FindSubGroupID(this.ContainedProperties.CurrentEntityTypeGroup.EntityTypeID, ID, out entName);
      if (groupID != Guid.Empty)
      {
        foreach (DisplayTrussTypeOverhangEndDetailSettings type in this.CompositeProperties)
        {
          if (type.Properties.TrussTypeEndDetailIdentifier.EntityTypeID == groupID)
          {
            return type;
          }
        }
      }
      // Fallback when the ID is not found: the first DisplayTrussTypeOverhangEndDetailSettings
      // from the composites, or null when there is none. Callers can therefore get another type's
      // settings than the one they asked for.
      return this.CompositeProperties.Filter<DisplayTrussTypeOverhangEndDetailSettings>(true).FirstOrDefault();
    }

    /// <summary>
    /// Gets the IRoofTrussDetailProperty that matches the ID
    /// </summary>
    /// <param name="entityTypeID">Id to grab by</param>
    public virtual IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID)
    {
      DisplayTrussTypeOverhangEndDetailSettings settingsDisp = this.DisplayDetailType(entityTypeID);
      if (settingsDisp != null)
      {
        TrussTypeOverhangEndDetailSettings settings = settingsDisp.Properties;
        OverhangEndDetailProperties typeProps = new OverhangEndDetailProperties();
        typeProps.EndDetailType = settings.EndDetailType;
        // Custom detail data is copied only for a Custom end type whose data and detail info are
        // both present. Otherwise the result carries only the end type and vertical offset set
        // here.
        if ((typeProps.EndDetailType == OverhangEndDetailTypes.Custom) &&
            (settings.CustomDetailData != null) &&
            (settings.CustomDetailData.CustomDetailInfo != null))
        {
          typeProps.CustomDetailData = CustomTrussDetailData.NewInstance(settings.CustomDetailData.DetailName,
                                                                         settings.CustomDetailData.CustomDetailInfo);
        }
        typeProps.VerticalOffset = settings.VerticalOffset;

        return typeProps;
      }
      // Null only when DisplayDetailType found no child at all.
      return null;
    }

    /// <summary>
    /// Updates the typename with the current customizable detail settings
    /// </summary>
    /// <param name="typeName">typename to update</param>
    /// <param name="props">Updated properties</param>
    public virtual void UpdateDisplayRoofTrussDetailSettings(string typeName, CustomizableDetailSettings props)
    {
      for (int i = 0; i < this.ContainedProperties.Containers.Count; i++)
      {
        TrussTypeOverhangEndDetailSettings typeProps = this.ContainedProperties.Containers[i];
        // Matches by entity type name and replaces only the first match; an unknown name changes
        // nothing.
        if (typeProps.TrussTypeEndDetailIdentifier.EntityTypeName == typeName)
        {
          // If props is not an OverHangEndDetailSettings, the as cast hands null to the
          // constructor. Only the Containers list changes; the child display objects are not
          // rebuilt here.
          typeProps = new TrussTypeOverhangEndDetailSettings(typeProps.TrussTypeEndDetailIdentifier, props as OverHangEndDetailSettings);
          ContainedProperties.Containers[i] = typeProps;
          break;
        }
      }
    }
    #endregion IRoofTrussDetailSettings Implemented Functions
    #endregion Implemented Functions

    #region Members
    /// <summary>
    /// Contained overhang end detail properties
    /// </summary>
    private RoofTrussOverhangEndDetailSettings _containedProperties;
    /// <summary>
    /// List of truss detail types
    /// </summary>
    private ArrayList _dispTrussDetailTypes;
    /// <summary>
    /// Current library settings accessor
    /// </summary>
    private ILibrarySettingsAccessor _librarySettingsAccessor;
    #endregion Members

    [LocDisplayName(Strings.ID.kTrussDetailsEntityTypeDefinitionName)]
    [CategorySortHint(Strings.ID.kTrussDetailsFileCategoryName, 0)]
    [LocDescription(Strings.ID.kTrussDetailEntityTypeGroupSelectionIdentifier)]
    [SortHint(1)]
    [RefreshProperties(RefreshProperties.All)]
    public StringPicker EntityTypeGroups
    {
      get
      {
        // Picker choices are the names of all groups in EntityTypeGroupsList, with the current
        // group's name selected.
        ArrayList names = new ArrayList();
        for (int i = 0; i < this.ContainedProperties.EntityTypeGroupsList.Count; i++)
        {
          EntityTypeIdentifier id = (EntityTypeIdentifier)this.ContainedProperties.EntityTypeGroupsList[i];
          names.Add(id.EntityTypeName);
        }

        return new StringPicker(names, this.ContainedProperties.CurrentEntityTypeGroup.EntityTypeName);
      }
      set
      {
        string currData = value.CurrentData as string;
        // Choosing the group that is already current does nothing, so its containers are not
        // reset.
        if (ContainedProperties.CurrentEntityTypeGroup.EntityTypeName != currData)
        {
          foreach (EntityTypeIdentifier id in this.ContainedProperties.EntityTypeGroupsList)
          {
            if (id.EntityTypeName == currData)
            {
              // Switching group rebuilds the containers with default settings for the new group's
              // Truss subgroups, then rebuilds the child display objects. Settings edited for the
              // old group are discarded.
              this.ContainedProperties.InitializeDetailSettings(id);

              InitializeChildDisplaySettings(ContainedProperties);
              break;
            }
          }
        }
      }
    }
	}
	#endregion end DisplayRoofTrussOverhangEndDetailSettings
}
