/*
 * Wraps a MaterialLoadingProperties object so a property grid can edit its name, load, fixing
 * (restraint) method, restraint edge, stiffness, spacing values and wind permeability. Each
 * Display property reads and writes the wrapped object directly. The string arguments of the
 * Dynamic attributes name boolean or string helper properties further down, which decide at run
 * time which rows are shown, editable or relabelled. Most of the extra editing is unlocked only
 * while system trace mode is on. Changing the fixing method can reset the spacing method, and the
 * spacing getters derive their allowed ranges from each other. Static New and Delete actions add
 * items to, or remove them from, a DisplayMaterialLoadingPropsCollection, and every constructor
 * registers those actions through Initialize.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Settings;
using UnitDisplayTypes = LormeNix.DisplayProperties.UnitDisplayTypes;

namespace LormeNix.Engineering.Loading.Display
{
  /// <summary>
  /// The strings given to DynamicReadOnly, DynamicBrowsable, DynamicDisplayName and
  /// DynamicDescription must match the helper property names in this class exactly, so renaming a
  /// helper means updating those attribute strings too.
  /// </summary>
  public class DisplayMaterialLoadingProperties : DisplayPropertiesBase
  {
    /// <summary>
    /// Assigned only in the constructors and never replaced, so MaterialLoadingProps always returns
    /// the instance built there.
    /// </summary>
    private MaterialLoadingProperties materialLoadingProps;

    // Constructor
    public DisplayMaterialLoadingProperties() : this(new MaterialLoadingProperties()) { }
    public DisplayMaterialLoadingProperties(MaterialLoadingProperties props)
    {
      // The argument is not stored itself; a new MaterialLoadingProperties is built from it, and
      // every later edit goes to that new object.
      this.materialLoadingProps = new MaterialLoadingProperties(props);
      // The read-only flag comes from the argument, not from the stored object, and decides only
      // whether Delete starts enabled.
      Initialize(props.ReadOnly);
    }

    public DisplayMaterialLoadingProperties(MaterialLoadingProperties props, bool userDefined, ArrayList names)
    {
      // NewLoadingMaterial uses this overload, passing the names already in the collection and
      // whether the new item is user defined.
      this.materialLoadingProps = new MaterialLoadingProperties(props, userDefined, names);
      Initialize(props.ReadOnly);
    }

    [Browsable(false)]
    public MaterialLoadingProperties MaterialLoadingProps
    {
      get { return materialLoadingProps; }
    }

    #region PropertyGrid display properties

    [Browsable(false)]
    public bool IsBrowsableForConfiguration
    {
      // True only when the current application configuration is ApiMode.
      get { return ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.ApiMode); }
    }

    [Browsable(false)]
    public bool IsTraceMode
    {
      // The setting is read again on every access, so all the trace-dependent helpers below follow
      // the current setting without rebuilding this object.
      get { return ApplicationSettings.IsSystemTrace; }
    }

    [SortHint(0),
    LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Name),
    LocCategory(BuildingCodeStrings.LoadingMaterialProps_Category),
    LocDescription(BuildingCodeStrings.LoadingMaterialProps_NameDescr),
    DynamicReadOnly("Level1ReadOnly")]
    public string DisplayName
    {
      get { return materialLoadingProps.Name; }
      set
      {
        // Unchanged names and empty strings are ignored, so clearing the name in the grid leaves
        // the old name in place.
        string oldName = materialLoadingProps.Name;
        if (oldName != value)
        {
          if (value.Length > 0)
          {
            string newName = value;
            // When a handler is attached, it is given the decorated form of the new name. A false
            // result rejects the rename with an ApplicationException and leaves the name
            // unchanged. With several subscribers, only the last handler's return value counts.
            if (TitleChanged != null)
            {
              if (TitleChanged(materialLoadingProps.DecorateName(newName)))
                ChangeName(oldName, newName);
              else
                throw new ApplicationException(string.Format("The name '{0}' is a duplicate name", value));
            }
            else if (TitleChanged == null)
            {
              // With no subscriber, any non-empty new name is accepted without a duplicate check.
              ChangeName(oldName, newName);
            }
          }
        }
      }
    }

    /// <summary>
    /// Stores the new name before raising the notification, so listeners already see the new name.
    /// The arguments are passed as new name first, then old name.
    /// </summary>
    private void ChangeName(string oldName, string newName)
    {
      string oldFullName = oldName;
      materialLoadingProps.Name = newName;
      TriggerNameChanged(newName, oldFullName);
    }

    /// <summary>
    /// NewLoadingMaterial subscribes the collection's CheckUniqueName, so renames of items created
    /// there are checked against the collection.
    /// </summary>
    public event NameChangedEventHandler TitleChanged;

    [SortHint(5),
    LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Loading),
    LocCategory(BuildingCodeStrings.LoadingMaterialProps_Category),
    LocDescription(BuildingCodeStrings.LoadingMaterialProps_LoadingDescr),
    DynamicReadOnly("Level1ReadOnly")]
    public UnitDisplayTypes.AreaLoad DisplayLoading
    {
      // Builds a new AreaLoad on each read, with bounds 0 and float.MaxValue. The setter stores
      // value.Value without checking it against those bounds again.
      get { return new UnitDisplayTypes.AreaLoad(materialLoadingProps.LoadValue, 0F, float.MaxValue); }
      set { materialLoadingProps.LoadValue = value.Value; }
    }

    [SortHint(8),
    LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_RestraintMethod),
    LocCategory(BuildingCodeStrings.LoadingMaterialProps_Category),
    LocDescription(BuildingCodeStrings.LoadingMaterialProps_RestraintMethodDescr),
    DynamicReadOnly("RestraintMethodReadOnly"),
    DynamicBrowsable("BrowseRestraintMethod"),
    RefreshProperties(RefreshProperties.All)]
    public EnumPicker DisplayRestraintMethod
    {
      get
      {
        // The picker is limited to the fixing methods allowed for this property type.
        List<Enum> allowedFixingOptions = MaterialLoadingProperties.GetAllowedFixingMethodOptions(materialLoadingProps.ML_PropertyType);
        EnumPicker returnValue = new EnumPicker(materialLoadingProps.ML_FixingMethod, allowedFixingOptions.ToArray());
        // Reading this property can change the model. If the picker's CurrentData differs from the
        // stored fixing method, the stored value is overwritten with the picker's value, which
        // keeps the model in step with what the grid shows.
        if ((MaterialLoadingProperties.FixingMethod)returnValue.CurrentData != materialLoadingProps.ML_FixingMethod)
        {
          materialLoadingProps.ML_FixingMethod = (MaterialLoadingProperties.FixingMethod)returnValue.CurrentData;
        }

        return returnValue;
      }
      set
      {
        // The setter stores the chosen method and then checks the spacing method.
        // RefreshProperties.All makes the grid re-query every row afterwards, so the spacing
        // labels, visibility and picker pick up the new fixing method.
        materialLoadingProps.ML_FixingMethod = (MaterialLoadingProperties.FixingMethod)value.CurrentData;
        // Given a change of fixing method we need to make sure that our spacing continues to show the correct options.
        var spacingMethodOptions = MaterialLoadingProperties.GetAllowedSpacingMethodOptions(materialLoadingProps.ML_FixingMethod);
        if (!spacingMethodOptions.Exists(element => element.Equals(materialLoadingProps.ML_SpacingMethod)))
        {
          //If the spacing method is not available for the new fixing method, fall back to the first allowed one.
          materialLoadingProps.ML_SpacingMethod = (MaterialLoadingProperties.SpacingMethod)spacingMethodOptions[0];
        }
      }
    }

    [SortHint(10),
    LocDisplayName(BuildingCodeStrings.RESTRAINTEDGE),
    LocCategory(BuildingCodeStrings.LoadingMaterialProps_Category),
    LocDescription(BuildingCodeStrings.RESTRAINTEDGEDESC),
    DynamicReadOnly("BattenEdgeReadOnly")]
    public EnumPicker DisplayRestraintEdge
    {
      // Unlike the fixing and spacing pickers, this one receives no list of allowed values.
      get { return new EnumPicker(materialLoadingProps.ML_RestraintEdge); }
      set { materialLoadingProps.ML_RestraintEdge = (MaterialLoadingProperties.RestraintEdge)value.CurrentData; }
    }

    [SortHint(12),
    LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Stiffness),
    LocCategory(BuildingCodeStrings.LoadingMaterialProps_Category),
    LocDescription(BuildingCodeStrings.LoadingMaterialProps_StiffnessDescr),
    DynamicReadOnly("StiffnessReadOnly"),
    DynamicBrowsable("BrowseStiffness")]
    public UnitDisplayTypes.FlexuralRigidity DisplayStiffness
    {
      // This row is shown and editable only in trace mode (see BrowseStiffness and
      // StiffnessReadOnly). Its bounds are 0 to float.MaxValue.
      get { return new UnitDisplayTypes.FlexuralRigidity(materialLoadingProps.Stiffness, 0F, float.MaxValue); }
      set { materialLoadingProps.Stiffness = value.Value; }
    }

    [SortHint(14),
    DynamicDisplayName("DisplayNameRestraintSpacing"),
    LocCategory(BuildingCodeStrings.LoadingMaterialProps_Category),
    DynamicDescription("DisplayDescRestraintSpacing"),
    DynamicReadOnly("Level1ReadOnly"),
    DynamicBrowsable("BrowseRestraintSpacing"),
    RefreshProperties(RefreshProperties.All)]
    public UnitDisplayTypes.Distance DisplayRestraintSpacing
    {
      get
      {
        float min = 0.0F;
        float max = 99000F;
        // Outside trace mode the spacing must lie between the stored MinSpacing and MaxSpacing. In
        // trace mode the fixed range 0 to 99000 is used instead.
        if (!IsTraceMode)
        {
          min = materialLoadingProps.MinSpacing;
          max = materialLoadingProps.MaxSpacing;
        }

        return new UnitDisplayTypes.Distance(materialLoadingProps.RestraintSpacing, min, max);
      }
      set
      {
        materialLoadingProps.RestraintSpacing = value.Value;
        // In trace mode the stored minimum and maximum widen to include the new spacing. For
        // example, with min 300 and max 600, setting 800 raises MaxSpacing to 800. Outside trace
        // mode the value is stored and min and max stay as they are.
        if (IsTraceMode)
        {
          if (materialLoadingProps.RestraintSpacing < materialLoadingProps.MinSpacing)
            materialLoadingProps.MinSpacing = materialLoadingProps.RestraintSpacing;
          if (materialLoadingProps.RestraintSpacing > materialLoadingProps.MaxSpacing)
            materialLoadingProps.MaxSpacing = materialLoadingProps.RestraintSpacing;
        }
      }
    }

    [SortHint(15),
    LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_MinSpacing),
    LocCategory(BuildingCodeStrings.LoadingMaterialProps_Category),
    LocDescription(BuildingCodeStrings.LoadingMaterialProps_MinSpacing),
    DynamicReadOnly("MinimumSpacingReadOnly"),
    DynamicBrowsable("BrowseMinSpacing"),
    RefreshProperties(RefreshProperties.All)]
    public UnitDisplayTypes.Distance DisplayMinSpacing
    {
      get
      {
        float min = 0.0F;
        float max = 99000F;
        if (!IsTraceMode)
        {
          // Outside trace mode the range comes from the fixing method and property type, and its
          // upper end is capped at the current MaxSpacing so the minimum cannot pass the maximum.
          // For example, if MinAndMax gives 0 to 1200 and MaxSpacing is 600, the range becomes 0
          // to 600.
          MaterialLoadingProperties.MinAndMax(materialLoadingProps.ML_FixingMethod, materialLoadingProps.ML_PropertyType,
            out min, out max);
          if (max > materialLoadingProps.MaxSpacing) max = materialLoadingProps.MaxSpacing;
        }

        return new UnitDisplayTypes.Distance(materialLoadingProps.MinSpacing, min, max);
      }
      set
      {
        materialLoadingProps.MinSpacing = value.Value;
        // Raising the minimum pushes the restraint spacing and the maximum up to it. For example,
        // with spacing 600 and max 650, setting min to 700 makes both 700.
        if (IsTraceMode)
        {
          if (materialLoadingProps.MinSpacing > materialLoadingProps.RestraintSpacing)
            materialLoadingProps.RestraintSpacing = materialLoadingProps.MinSpacing;
          if (materialLoadingProps.MinSpacing > materialLoadingProps.MaxSpacing)
            materialLoadingProps.MaxSpacing = materialLoadingProps.MinSpacing;
        }
      }
    }

    [SortHint(16),
    LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_MaxSpacing),
    LocCategory(BuildingCodeStrings.LoadingMaterialProps_Category),
    LocDescription(BuildingCodeStrings.LoadingMaterialProps_MaxSpacing),
    DynamicReadOnly("MaximumSpacingReadOnly"),
    DynamicBrowsable("BrowseMaxSpacing"),
    RefreshProperties(RefreshProperties.All)]
    public UnitDisplayTypes.Distance DisplayMaxSpacing
    {
      get
      {
        float min = 0.0F;
        float max = 99000F;
        if (!IsTraceMode)
        {
          MaterialLoadingProperties.MinAndMax(materialLoadingProps.ML_FixingMethod, materialLoadingProps.ML_PropertyType,
            out min, out max);
          // This mirrors the minimum getter: the lower end of the range is raised to the current
          // MinSpacing so the maximum cannot fall below the minimum.
          if (min < materialLoadingProps.MinSpacing) min = materialLoadingProps.MinSpacing;
        }

        return new UnitDisplayTypes.Distance(materialLoadingProps.MaxSpacing, min, max);
      }
      set
      {
        materialLoadingProps.MaxSpacing = value.Value;
        // Lowering the maximum pulls the restraint spacing and the minimum down to it. Both
        // compare against the new maximum, so the order of the two checks does not change the
        // result.
        if (IsTraceMode)
        {
          if (materialLoadingProps.MaxSpacing < materialLoadingProps.RestraintSpacing)
            materialLoadingProps.RestraintSpacing = materialLoadingProps.MaxSpacing;
          if (materialLoadingProps.MaxSpacing < materialLoadingProps.MinSpacing)
            materialLoadingProps.MinSpacing = materialLoadingProps.MaxSpacing;
        }
      }
    }

    [SortHint(13),
    LocDisplayName(BuildingCodeStrings.SPACINGMETHOD),
    LocCategory(BuildingCodeStrings.LoadingMaterialProps_Category),
    LocDescription(BuildingCodeStrings.SPACINGMETHODDESC),
    DynamicReadOnly("ReadOnlySpacingMethod"),
    RefreshProperties(RefreshProperties.All)]
    public EnumPicker DisplaySpacingMethod
    {
      get
      {
        // Like the fixing-method getter, reading this can overwrite the stored spacing method with
        // the picker's value when the two differ. The options come from the current fixing method.
        var allowedSpacingOptions = MaterialLoadingProperties.GetAllowedSpacingMethodOptions(materialLoadingProps.ML_FixingMethod);
        EnumPicker returnValue = new EnumPicker(materialLoadingProps.ML_SpacingMethod, allowedSpacingOptions.ToArray());
        if ((MaterialLoadingProperties.SpacingMethod)returnValue.CurrentData != materialLoadingProps.ML_SpacingMethod)
        {
          materialLoadingProps.ML_SpacingMethod = (MaterialLoadingProperties.SpacingMethod)returnValue.CurrentData;
        }

        return returnValue;
      }
      // The setter stores the picked value without checking it against the allowed list.
      set { materialLoadingProps.ML_SpacingMethod = (MaterialLoadingProperties.SpacingMethod)value.CurrentData; }
    }

    [SortHint(20),
    LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_WindPermeability),
    LocCategory(BuildingCodeStrings.LoadingMaterialProps_Category),
    LocDescription(BuildingCodeStrings.LoadingMaterialProps_WindPermeabilityDescr),
    DynamicBrowsable("BrowseWindPermeability")]
    public YesNo DisplayWindPermeability
    {
      get
      {
        // This row is shown only for ceiling loading (see BrowseWindPermeability).
        return (new YesNo(materialLoadingProps.WindPermeability));
      }
      set
      {
        materialLoadingProps.WindPermeability = value.Value;
      }
    }

    #region Read only and invisible properties
    [Browsable(false)]
    public bool Level2ReadOnly
    {
      // True unless the item is non-default and trace mode is on.
      get { return (!Level2Editable); }
    }

    [Browsable(false)]
    public bool Level1ReadOnly
    {
      // Trace mode makes these rows editable for every item. Otherwise default items are
      // read-only. Name, load and restraint spacing use this flag.
      get { return IsTraceMode ? false : !Level1Editable; }
    }

    [Browsable(false)]
    public bool RestraintMethodReadOnly
    {
      // This and the four flags after it ignore IsDefault. Their rows (restraint method, restraint
      // edge, stiffness, minimum and maximum spacing) are editable only in trace mode.
      get { return IsTraceMode ? false : true; }
    }

    [Browsable(false)]
    public bool BattenEdgeReadOnly
    {
      get { return IsTraceMode ? false : true; }
    }

    [Browsable(false)]
    public bool StiffnessReadOnly
    {
      get { return IsTraceMode ? false : true; }
    }

    [Browsable(false)]
    public bool MinimumSpacingReadOnly
    {
      get { return IsTraceMode ? false : true; }
    }

    [Browsable(false)]
    public bool MaximumSpacingReadOnly
    {
      get { return IsTraceMode ? false : true; }
    }

    private bool Level1Editable
    {
      // Level 1 needs only a non-default item; level 2 also needs trace mode.
      get { return (!materialLoadingProps.IsDefault); }
    }

    private bool Level2Editable
    {
      get { return (!materialLoadingProps.IsDefault && IsTraceMode); }
    }

    [System.ComponentModel.Browsable(false)]
    public bool IsReadOnlyFixing
    {
      get
      {
        // Floor loading is always read-only; every other type follows Level2ReadOnly.
        if (materialLoadingProps.ML_PropertyType == MaterialLoadingProperties.PropertyType.FloorLoading)
          return true;
        else
          return Level2ReadOnly;
      }
    }

    [Browsable(false)]
    public bool BrowseRestraintSpacing
    {
      get
      {
        // The restraint spacing row appears only when the spacing method is Spacing.
        if (materialLoadingProps.ML_SpacingMethod == MaterialLoadingProperties.SpacingMethod.Spacing)
          return true;
        else
          return false;
      }
    }

    [Browsable(false)]
    public string DisplayNameRestraintSpacing
    {
      get
      {
        // SuspendedOrOverbattens gets the restraint-spacing label; every other fixing method gets
        // the batten-spacing label. DisplayDescRestraintSpacing picks its description the same
        // way.
        if (materialLoadingProps.ML_FixingMethod == MaterialLoadingProperties.FixingMethod.SuspendedOrOverbattens)
          return Strings.Text(BuildingCodeStrings.LoadingMaterialProps_RestraintSpacing);
        else
          return Strings.Text(BuildingCodeStrings.LoadingMaterialProps_BattenSpacing);
      }
    }

    [Browsable(false)]
    public string DisplayDescRestraintSpacing
    {
      get
      {
        if (materialLoadingProps.ML_FixingMethod == MaterialLoadingProperties.FixingMethod.SuspendedOrOverbattens)
          return Strings.Text(BuildingCodeStrings.LoadingMaterialProps_RestraintSpacingDescr);
        else
          return Strings.Text(BuildingCodeStrings.LoadingMaterialProps_BattenSpacingDescr);
      }
    }

    [Browsable(false)]
    public bool BrowseBatten
    {
      get
      {
        // For the seven listed types this is true only with Battens. Any other type, such as
        // FloorLoading, is true only with Direct.
        switch (materialLoadingProps.ML_PropertyType)
        {
          case MaterialLoadingProperties.PropertyType.RoofLoading:
          case MaterialLoadingProperties.PropertyType.SoffitLoading:
          case MaterialLoadingProperties.PropertyType.CeilingLoading:
          case MaterialLoadingProperties.PropertyType.AtticCeilingLoading:
          case MaterialLoadingProperties.PropertyType.AtticWallLoading:
          case MaterialLoadingProperties.PropertyType.WallLoading:
          case MaterialLoadingProperties.PropertyType.GableLoading:
            return materialLoadingProps.ML_FixingMethod == MaterialLoadingProperties.FixingMethod.Battens;

          default:
            return materialLoadingProps.ML_FixingMethod == MaterialLoadingProperties.FixingMethod.Direct;
        }
      }
    }

    [Browsable(false)]
    public bool BrowseStiffness
    {
      get
      {
        // The stiffness row is shown only in trace mode.
        if (!IsTraceMode)
          return false;
        else
          return true;
      }
    }

    [Browsable(false)]
    public bool BrowseMaxSpacing
    {
      get
      {
        // The maximum and minimum spacing rows both need trace mode and the Spacing method.
        if (!IsTraceMode)
          return false;
        else if (materialLoadingProps.ML_SpacingMethod == MaterialLoadingProperties.SpacingMethod.Spacing)
          return true;
        else
          return false;
      }

    }

    [Browsable(false)]
    public bool BrowseMinSpacing
    {
      get
      {
        if (!IsTraceMode)
          return false;
        else if (materialLoadingProps.ML_SpacingMethod == MaterialLoadingProperties.SpacingMethod.Spacing)
          return true;
        else
          return false;
      }
    }

    [Browsable(false)]
    public bool BrowseRestraintMethod
    {
      // The restraint method row is always shown.
      get { return true; }
    }

    [Browsable(false)]
    public bool BrowseRestraintMethodType
    {
      get
      {
        // True only for the ceiling, attic ceiling, attic wall, wall and gable types, and then
        // only with Direct or either Suspended method. For example, roof loading returns false
        // whatever its fixing method.
        switch (materialLoadingProps.ML_PropertyType)
        {
          case MaterialLoadingProperties.PropertyType.CeilingLoading:
          case MaterialLoadingProperties.PropertyType.AtticCeilingLoading:
          case MaterialLoadingProperties.PropertyType.AtticWallLoading:
          case MaterialLoadingProperties.PropertyType.WallLoading:
          case MaterialLoadingProperties.PropertyType.GableLoading:
            switch (materialLoadingProps.ML_FixingMethod)
            {
              case MaterialLoadingProperties.FixingMethod.Direct:
              case MaterialLoadingProperties.FixingMethod.SuspendedOrOverbattens:
              case MaterialLoadingProperties.FixingMethod.SuspendedOrSubpurlins:
                return true;
              default:
                return false;
            }

          default:
            return false;
        }
      }
    }

    [Browsable(false)]
    public bool ReadOnlySpacingMethod
    {
      get
      {
        // A non-default item fixed SuspendedOrOverbattens can edit its spacing method in any mode,
        // and trace mode allows editing for every item. For example, a default item with Battens
        // outside trace mode is read-only.
        if (!materialLoadingProps.IsDefault && materialLoadingProps.ML_FixingMethod == MaterialLoadingProperties.FixingMethod.SuspendedOrOverbattens)
          return false;
        if (IsTraceMode)
          return false;
        return true;
      }
    }

    [Browsable(false)]
    public bool BrowseWindPermeability
    {
      get
      {
        // Only ceiling loading shows wind permeability; attic ceiling loading does not.
        switch (materialLoadingProps.ML_PropertyType)
        {
          case MaterialLoadingProperties.PropertyType.CeilingLoading:
            return true;

          default:
            return false;
        }
      }
    }
    #endregion

    #endregion

    [Browsable(false)]
    public override string DisplayPropertyName
    {
      // Uses the decorated name, the same form that TitleChanged subscribers receive.
      get { return materialLoadingProps.DecoratedName; }
    }

    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return Strings.Text(BuildingCodeStrings.MATERIALLOADING); }
    }

    #region Library functions

    private static ObjectAction GetObjectAction(DisplayMaterialLoadingPropsCollection.MaterialsLoadingAction action)
    {
      // Builds a localized, model-level action bound to the matching static handler. Any action
      // other than New or Delete gives null.
      switch (action)
      {
        case DisplayMaterialLoadingPropsCollection.MaterialsLoadingAction.New:
          return new ObjectAction(Strings.Text(BuildingCodeStrings.LoadingMaterialProps_NewActionName), ActionType.Model, DisplayMaterialLoadingProperties.GetEventHandler(DisplayMaterialLoadingPropsCollection.MaterialsLoadingAction.New));
        case DisplayMaterialLoadingPropsCollection.MaterialsLoadingAction.Delete:
          return new ObjectAction(Strings.Text(BuildingCodeStrings.LoadingMaterialProps_DeleteActionName), ActionType.Model, DisplayMaterialLoadingProperties.GetEventHandler(DisplayMaterialLoadingPropsCollection.MaterialsLoadingAction.Delete));
        default:
          return null;
      }
    }

    public static ObjectActionTriggeredEventHandler GetEventHandler(DisplayMaterialLoadingPropsCollection.MaterialsLoadingAction action)
    {
      // Returns delegates to the static handlers below, or null for any other action value.
      switch (action)
      {
        case DisplayMaterialLoadingPropsCollection.MaterialsLoadingAction.New:
          return new ObjectActionTriggeredEventHandler(NewLoadingMaterial);

        case DisplayMaterialLoadingPropsCollection.MaterialsLoadingAction.Delete:
          return new ObjectActionTriggeredEventHandler(DeleteLoadingMaterial);
      }

      return null;
    }

    public static void NewLoadingMaterial(IDisplayProperties context, IDisplayProperties container)
    {
      // Does nothing unless the container is the material loading collection.
      DisplayMaterialLoadingPropsCollection matsLoading = container as DisplayMaterialLoadingPropsCollection;
      if (matsLoading != null)
      {
        DisplayMaterialLoadingProperties newMatsLoading;
        DisplayMaterialLoadingProperties currentDispMatLoading = context as DisplayMaterialLoadingProperties;
        // When an item is selected, the new item is built from its properties together with the
        // names of every item in the collection. With no selected item, a default item is created.
        if (currentDispMatLoading != null)
        {
          // pass current names into constructor
          ArrayList radiiNames = new ArrayList();
          foreach (DisplayMaterialLoadingProperties item in matsLoading)
            radiiNames.Add(item.MaterialLoadingProps.Name);

          // Items created in trace mode are flagged as not user defined.
          bool userDefined = !ApplicationSettings.IsSystemTrace;
          newMatsLoading = new DisplayMaterialLoadingProperties(currentDispMatLoading.MaterialLoadingProps, userDefined, radiiNames);
        }
        else
        {
          newMatsLoading = new DisplayMaterialLoadingProperties();
        }

        // Subscribing before adding ensures later renames of the new item go through the
        // collection's uniqueness check. The item is marked New before the added event is raised.
        newMatsLoading.TitleChanged += matsLoading.CheckUniqueName;
        newMatsLoading.PropertyState = DisplayPropertiesState.New;
        matsLoading.Add(newMatsLoading);
        matsLoading.TriggerItemAdded(newMatsLoading);
      }
    }

    public static void DeleteLoadingMaterial(IDisplayProperties context, IDisplayProperties container)
    {
      DisplayMaterialLoadingProperties currentDispMatsLoading = context as DisplayMaterialLoadingProperties;
      DisplayMaterialLoadingPropsCollection matsLoading = container as DisplayMaterialLoadingPropsCollection;
      // Both casts must succeed and the collection must hold more than one item, so the last item
      // can never be deleted.
      if (currentDispMatsLoading != null && matsLoading != null && matsLoading.Count > 1)
      {
        matsLoading.Remove(currentDispMatsLoading);
        matsLoading.TriggerItemDeleted(currentDispMatsLoading);
      }
    }

    #endregion

    /// <summary>
    /// Delete is added first, with its enabled state given by the caller. New is added with no
    /// explicit enable flag.
    /// </summary>
    private void AddLibraryActions(bool enableDeleteAction)
    {
      ObjectAction deleteAction = GetObjectAction(DisplayMaterialLoadingPropsCollection.MaterialsLoadingAction.Delete);
      Actions.AddAndEnable(deleteAction, enableDeleteAction);

      ObjectAction newAction = GetObjectAction(DisplayMaterialLoadingPropsCollection.MaterialsLoadingAction.New);
      Actions.Add(newAction);
    }

    private void UpdateLibraryActions()
    {
      foreach (ObjectAction action in Actions)
      {
        // The Delete action is found by comparing its localized display name. It is enabled
        // whenever the stored object is not read-only, whatever the trace mode.
        if (action.Name == Strings.Text(BuildingCodeStrings.LoadingMaterialProps_DeleteActionName))
          action.Enabled = !materialLoadingProps.ReadOnly;
      }
    }

    private void Initialize(bool readOnly)
    {
      // Trace mode always enables Delete; otherwise Delete is enabled only when the source
      // properties were not read-only.
      bool enableDeleteAction = IsTraceMode ? true : !readOnly;
      AddLibraryActions(enableDeleteAction);
    }
  }
}
