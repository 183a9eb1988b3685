#pragma warning disable CA1307
namespace MemberProblem.TrussDesignEngine.Properties.Repairs
{
  using LormeNix.Common;
  using LormeNix.DisplayProperties;
  using LormeNix.DisplayProperties.Interfaces;
  using LormeNix.DisplayProperties.UnitDisplayTypes;
  using LormeNix.Engineering.Materials;
  using LormeNix.FabricatedItems;
  using LormeNix.Foundation.Units;
  using LormeNix.Geometry;
  using LormeNix.MaterialManagement.BusinessInterfaces;
  using LormeNix.MaterialManagement.MaterialsAPI;
  using LormeNix.Materials.Common;
  using Daldaren.LocalizedStrings;
  using Daldaren.Materials;
  using Daldaren.ServiceInterfaces;
  using Daldaren.Shared;
  using Daldaren.Shared.DisplayProperties;
  using Daldaren.SuiteHelpers;
  using System;
  using System.ComponentModel;
  using System.Linq;

  /// <summary>
  /// Class DisplayTrussDesignRepairScabProperties.
  /// </summary>
  [Serializable]
  public class DisplayTrussDesignRepairScabProperties : DisplayPropertiesBase, IActiveForRepairs
  {
    /// <summary>
    /// The category
    /// </summary>
    private Tuple<string, string, int> categoryInfo;

    /// <summary>
    /// The properties
    /// </summary>
    private TrussDesignRepairScabProperties properties;

    /// <summary>
    /// if set to <c>true</c> [offset orthogonal].
    /// </summary>
    private bool offsetOrthogonal;

    private DisplayNonDesignMaterial _materialPicker;

    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayTrussDesignRepairScabProperties"/> class.
    /// </summary>
    public DisplayTrussDesignRepairScabProperties(IJob job)
    {
      this.categoryInfo = new Tuple<string, string, int>(Strings.Text(Strings.ID.RepairScabBaseCategory), Strings.Text(Strings.ID.RepairScabSubCategory), 0);
      // This constructor always builds new contained properties for the job. The other constructor
      // wraps the instance passed in.
      this.properties = new TrussDesignRepairScabProperties(job);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayTrussDesignRepairScabProperties"/> class.
    /// </summary>
    /// <param name="props">The props.</param>
    public DisplayTrussDesignRepairScabProperties(TrussDesignRepairScabProperties props, Daldaren.ServiceInterfaces.IJob job = null)
    {
      this.categoryInfo = new Tuple<string, string, int>(Strings.Text(Strings.ID.RepairScabBaseCategory), Strings.Text(Strings.ID.RepairScabSubCategory), 0);
      this.properties = props;
      // The consider list is initialized only when a job is supplied. Otherwise
      // MakeMaterialStringPicker resolves it on first read.
      if (job != null)
      {
        this.properties.InitializeConsiderList(job);
      }
    }

    /// <summary>
    /// Gets or sets the category information.
    /// </summary>
    /// <value>The category information.</value>
    [Browsable(false)]
    public Tuple<string, string, int> CategoryInfo
    {
      get => this.categoryInfo;
      // An empty or null category name keeps the previous one, while Item3 is always taken from
      // the new value. For example, ("", "Sub", 2) over ("Base", "Old", 0) gives ("Base", "Sub",
      // 2). A null tuple throws.
      set => this.categoryInfo = new Tuple<string, string, int>(
          !string.IsNullOrEmpty(value.Item1) ? value.Item1 : this.categoryInfo.Item1,
          !string.IsNullOrEmpty(value.Item2) ? value.Item2 : this.categoryInfo.Item2,
          value.Item3);
    }

    /// <summary>
    /// Gets the contained properties.
    /// </summary>
    /// <value>The contained properties.</value>
    [Browsable(false)]
    public TrussDesignRepairScabProperties ContainedProps
    {
      get => this.properties;
    }

    /// <summary>
    /// Gets the application face.
    /// </summary>
    /// <value>The application face.</value>
    [Browsable(false)]
    public RepairApplicationFace ApplicationFace
    {
      get => this.properties.ScabInfo.ApplicationFace;
    }

    #region PublicProperties

    /// <summary>
    /// Gets a value indicating whether [show slope].
    /// </summary>
    /// <value><c>true</c> if [show slope]; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool ShowSlope
    {
      // Slope applies only to angled repairs.
      get => this.ContainedProps.ScabInfo.LineType == RepairLineType.Angled;
    }

    /// <summary>
    /// Gets a value indicating whether [show length].
    /// </summary>
    /// <value><c>true</c> if [show length]; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool EditLength
    {
      // The length is editable only for fixed-length repairs.
      get => this.ContainedProps.ScabInfo.RepairSizeDetermination == RepairSize.FixedLength;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [offset set along rake].
    /// </summary>
    /// <value><c>true</c> if [offset set along rake]; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool OffsetSetAlongRake
    {
      // OffsetSetAlongRake and OffsetSetOrthogonal share one field and are always each other's
      // inverse.
      get => !this.offsetOrthogonal;
      set => this.offsetOrthogonal = !value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [offset set orthogonal].
    /// </summary>
    /// <value><c>true</c> if [offset set orthogonal]; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool OffsetSetOrthogonal
    {
      get => this.offsetOrthogonal;
      set => this.offsetOrthogonal = value;
    }

    #endregion

    #region Base Overrides

    /// <summary>
    /// Gets the name of the display property.
    /// </summary>
    [Browsable(false)]
    public override string DisplayPropertyName
    {
      get => Strings.Text(Strings.ID.MemberProblem_RepairScab_BaseCategory);
    }

    /// <summary>
    /// Gets the name of the display property type.
    /// </summary>
    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get => Strings.Text(Strings.ID.MemberProblem_RepairScab_BaseCategory);
    }

    /// <summary>
    /// Returns the underlying property class represented by this display properties
    /// object.  Some design engines may have multiple property types such as get
    /// by the following code:
    ///     if (Properties is XyzDisplayProperties)
    ///     {
    ///         XyzProperties foo = (XyzProperties) ((XyzDisplayProperties)this.Properties).GetBaseProperties();
    ///     }
    /// </summary>
    /// <returns>PropertiesBase.</returns>
    public override PropertiesBase GetBaseProperties()
    {
      // The base properties are the contained instance itself, so changes made through this
      // adapter are visible to callers of GetBaseProperties.
      return this.ContainedProps;
    }
    #endregion

    #region DisplayProperties

    /// <summary>
    /// Gets the label string.
    /// </summary>
    [Browsable(true)]
    [ReadOnly(true)]
    [SortHint(1)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabBaseCategory, 1)]
    [LocDescription(Daldaren.LocalizedStrings.Strings.ID.MemberProblem_RepairScab_Label_Prop_DESC)]
    public string DisplayLabel
    {
      // "Scab" is appended with no separator. For example, a label of "R1" shows as "R1Scab".
      get => this.ContainedProps.ScabInfo.Label + "Scab";
    }

    /// <summary>
    /// Gets or sets the display material.
    /// </summary>
    /// <value>The display material.</value>
    [Browsable(true)]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_Material_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_Material_Prop_NAME)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabBaseCategory, 1)]
    [SortHint(SortOrder.Twenty)]
    public StringPicker DisplayMaterial
    {
      get
      {
        return this.MakeMaterialStringPicker();
      }

      set
      {
        // ScabInfo is read, changed and assigned back as a whole. Every setter in this class
        // follows this pattern so each change passes through the ScabInfo setter.
        var temp = this.ContainedProps.ScabInfo;
        temp.Material = this.GetMaterialFromMaterialStringPicker(value);
        this.ContainedProps.ScabInfo = temp;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [display structural].
    /// </summary>
    /// <value><c>true</c> if [display structural]; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    [SortHint(SortOrder.Thirty)]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_Structural_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_Structural_Prop_NAME)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabBaseCategory, 1)]
    public YesNo DisplayStructural
    {
      get
      {
        return new YesNo(this.ContainedProps.ScabInfo.IsStructural);
      }

      set
      {
        // Write only when the value changes, so an unchanged edit does not reassign ScabInfo.
        if (this.ContainedProps.ScabInfo.IsStructural != (bool)value)
        {
          var temp = this.ContainedProps.ScabInfo;
          temp.IsStructural = (bool)value;
          this.ContainedProps.ScabInfo = temp;
        }
      }
    }

    /// <summary>
    /// Gets or sets the ApplicationFace.
    /// </summary>
    /// <value>Where it is being applied to.</value>
    [Browsable(true)]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_ApplicationFace_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_ApplicationFace_Prop_NAME)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabSubCategory, 2)]
    [SortHint(SortOrder.Forty)]
    public EnumPicker DisplayApplicationFace
    {
      get
      {
        return new EnumPicker(this.ContainedProps.ScabInfo.ApplicationFace);
      }

      set
      {
        // Write only when the face actually changes.
        if (this.ContainedProps.ScabInfo.ApplicationFace != (RepairApplicationFace)value.CurrentData)
        {
          var temp = this.ContainedProps.ScabInfo;
          temp.ApplicationFace = (RepairApplicationFace)value.CurrentData;
          this.ContainedProps.ScabInfo = temp;
        }
      }
    }

    /// <summary>
    /// Gets or sets the slope.
    /// </summary>
    /// <value>The slope.</value>
    [Browsable(false)]
    [ReadOnly(true)]
    [SortHint(SortOrder.Fifty)]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_Slope_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_Slope_Prop_NAME)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabBaseCategory, 1)]
    public Slope DisplaySlope
    {
      get
      {
        return new Slope(UnitsFactory.DefaultInstance.SlopeToInternal(this.ContainedProps.ScabInfo.Angle, Daldaren.Shared.Units.AngleUnits.Radians), 0.0f, UnitsFactory.DefaultInstance.AngleToInternal(45.0f, Daldaren.Shared.Units.AngleUnits.Degrees));
      }

      set
      {
        var temp = this.ContainedProps.ScabInfo;
        temp.Angle = UnitsFactory.DefaultInstance.InternalToSlope(value.Value, Daldaren.Shared.Units.AngleUnits.Radians);
        this.ContainedProps.ScabInfo = temp;
      }
    }

    /// <summary>
    /// Gets or sets the size determination.
    /// </summary>
    /// <value>How the size of the scab is determined.</value>
    [Browsable(false)]
    [SortHint(SortOrder.Ten)]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_SizeDetermination_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_SizeDetermination_Prop_NAME)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabSubCategory, 2)]
    public EnumPicker DisplaySizeDetermination
    {
      get
      {
        return new EnumPicker(this.ContainedProps.ScabInfo.RepairSizeDetermination);
      }

      set
      {
        if (this.ContainedProps.ScabInfo.RepairSizeDetermination != (RepairSize)value.CurrentData)
        {
          var temp = this.ContainedProps.ScabInfo;
          temp.RepairSizeDetermination = (RepairSize)value.CurrentData;
          this.ContainedProps.ScabInfo = temp;
        }
      }
    }

    /// <summary>
    /// Gets or sets the length.
    /// </summary>
    /// <value>The length of the scab.</value>
    [Browsable(true)]
    [SortHint(SortOrder.Twenty)]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_Length_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_Length_Prop_NAME)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabSubCategory, 2)]
    public Distance DisplayLength
    {
      get
      {
        // The editor limits the length to 6 through 240 inches, converted to the user's external
        // units the same way as the value.
        return new Distance(
                    UnitsAPI.ConvertToExternal(this.ContainedProps.ScabInfo.Length, LengthMeasurementUnit.Inches),
                    UnitsAPI.ConvertToExternal(6f, LengthMeasurementUnit.Inches),
                    UnitsAPI.ConvertToExternal(240f, LengthMeasurementUnit.Inches));
      }

      set
      {
        var temp = this.ContainedProps.ScabInfo;

        temp.Length = UnitsAPI.ConvertToInternal(value.Value, LengthMeasurementUnit.Inches);
        // Compare in internal units after conversion, and skip the write when the length is
        // unchanged.
        if (this.ContainedProps.ScabInfo.Length != temp.Length)
        {
          this.ContainedProps.ScabInfo = temp;
        }
      }
    }

    /// <summary>
    /// Gets or sets the display line definition.
    /// </summary>
    /// <value>The line definition style of the scab.</value>
    [Browsable(false)]
    [SortHint(SortOrder.Ten)]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_LineDefinition_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_LineDefinition_Prop_NAME)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabHorizontalCategory, 3)]
    public EnumPicker DisplayLineDefinition
    {
      get
      {
        return new EnumPicker(this.ContainedProps.ScabInfo.LineType);
      }

      set
      {
        if (this.ContainedProps.ScabInfo.LineType != (RepairLineType)value.CurrentData)
        {
          var temp = this.ContainedProps.ScabInfo;
          temp.LineType = (RepairLineType)value.CurrentData;
          this.ContainedProps.ScabInfo = temp;
        }
      }
    }

    /// <summary>
    /// Gets the display angle.
    /// </summary>
    /// <value>The display angle.</value>
    [Browsable(true)]
    [ReadOnly(true)]
    [SortHint(SortOrder.Ninetynine)]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_Angle_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_Angle_Prop_NAME)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabHorizontalCategory, 3)]
    public Angle DisplayAngle
    {
      get
      {
        // The editor accepts angles from -360 to +360 degrees, converted to internal angle units.
        return new Angle(this.ContainedProps.ScabInfo.Angle, UnitsFactory.DefaultInstance.AngleToInternal(-360.0f, Daldaren.Shared.Units.AngleUnits.Degrees), UnitsFactory.DefaultInstance.AngleToInternal(360f, Daldaren.Shared.Units.AngleUnits.Degrees));
      }

      set
      {
        var temp = this.ContainedProps.ScabInfo;
        temp.Angle = UnitsFactory.DefaultInstance.InternalToAngle(value.Value, Daldaren.Shared.Units.AngleUnits.Degrees);
        this.ContainedProps.ScabInfo = temp;
      }
    }

    /// <summary>
    /// Gets or sets the offset dir.
    /// </summary>
    /// <value>The offsetdir.</value>
    [Browsable(true)]
    [ReadOnly(true)]
    [SortHint(SortOrder.Thirty)]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_OffsetDir_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_OffsetDir_Prop_NAME)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabHorizontalCategory, 3)]
    public EnumPicker DisplayOffsetDir
    {
      get
      {
        return new EnumPicker(this.ContainedProps.ScabInfo.OffsetDirection);
      }

      set
      {
        var temp = this.ContainedProps.ScabInfo;
        temp.OffsetDirection = (RepairOffsetDir)value.CurrentData;
        this.ContainedProps.ScabInfo = temp;
        // Update the flag after storing the direction. DynamicBrowsable reads OffsetSetAlongRake,
        // so the parallel offset row is shown only when the direction is ParallelToMember.
        this.OffsetSetAlongRake = temp.OffsetDirection == RepairOffsetDir.ParallelToMember;
      }
    }

    /// <summary>
    /// Gets or sets the parallel offset.
    /// </summary>
    /// <value>The parallel offset.</value>
    [DynamicBrowsable(nameof(OffsetSetAlongRake))]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_ParallelOffset_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_ParallelOffset_Prop_NAME)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabHorizontalCategory, 3)]
    [SortHint(SortOrder.Forty)]
    public Distance DisplayParallelOffset
    {
      get
      {
        // The offset bounds of -480 to 480 inches are converted to external units, like the value.
        return new Distance(UnitsAPI.ConvertToExternal(this.ContainedProps.ScabInfo.ParallelOffset, LengthMeasurementUnit.Inches), UnitsAPI.ConvertToExternal(-480f, LengthMeasurementUnit.Inches), UnitsAPI.ConvertToExternal(480f, LengthMeasurementUnit.Inches));
      }

      set
      {
        if (this.ContainedProps.ScabInfo.ParallelOffset != UnitsAPI.ConvertToInternal(value.Value, LengthMeasurementUnit.Inches))
        {
          var temp = this.ContainedProps.ScabInfo;
          temp.ParallelOffset = UnitsAPI.ConvertToInternal(value.Value, LengthMeasurementUnit.Inches);
          this.ContainedProps.ScabInfo = temp;
        }
      }
    }

    /// <summary>
    /// Gets or sets the perpendicular offset.
    /// </summary>
    /// <value>The perpendicular offset.</value>
    [Browsable(false)]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_PerpendicularOffset_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_PerpendicularOffset_Prop_NAME)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabHorizontalCategory, 3)]
    [SortHint(SortOrder.Forty)]
    public Distance DisplayPerpendicularOffset
    {
      get
      {
        return new Distance(UnitsAPI.ConvertToExternal(this.ContainedProps.ScabInfo.PerpendicularOffset, LengthMeasurementUnit.Inches), -480f, 480f);
      }

      set
      {
        if (this.ContainedProps.ScabInfo.PerpendicularOffset != UnitsAPI.ConvertToInternal(value.Value, LengthMeasurementUnit.Inches))
        {
          var temp = this.ContainedProps.ScabInfo;
          temp.PerpendicularOffset = UnitsAPI.ConvertToInternal(value.Value, LengthMeasurementUnit.Inches);
          this.ContainedProps.ScabInfo = temp;
        }
      }
    }

    /// <summary>
    /// Gets or sets the lateral justification.
    /// </summary>
    /// <value>The lateral justification.</value>
    [Browsable(true)]
    [SortHint(SortOrder.Fifteen)]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_LateralJustification_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_LateralJustification_Prop_NAME)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabHorizontalCategory, 3)]
    public EnumPicker LateralJustification
    {
      get
      {
        return new EnumPicker(this.ContainedProps.ScabInfo.LateralJustification);
      }

      set
      {
        var temp = this.ContainedProps.ScabInfo;
        temp.LateralJustification = (RepairLateralJustification)value.CurrentData;
        this.ContainedProps.ScabInfo = temp;
      }
    }

    /// <summary>
    /// Gets or sets the medial justification.
    /// </summary>
    /// <value>The medial justification.</value>
    [Browsable(false)]
    [SortHint(SortOrder.Twentyfive)]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_MedialJustification_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_MedialJustification_Prop_NAME)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabHorizontalCategory, 3)]
    public EnumPicker DisplayMedialJustification
    {
      get
      {
        return new EnumPicker(this.ContainedProps.ScabInfo.MedialJustification);
      }

      set
      {
        if (this.ContainedProps.ScabInfo.MedialJustification != (RepairMedialJustification)value.CurrentData)
        {
          var temp = this.ContainedProps.ScabInfo;
          temp.MedialJustification = (RepairMedialJustification)value.CurrentData;
          this.ContainedProps.ScabInfo = temp;
        }
      }
    }

    /// <summary>
    /// Gets the origin point.
    /// </summary>
    /// <value>The origin point.</value>
    [Browsable(true)]
    [ReadOnly(true)]
    [SortHint(SortOrder.Onehundred)]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_Origin_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_Origin_Prop_NAME)]
    [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.RepairScabHorizontalCategory, 3)]
    public Point2D DisplayOriginPoint
    {
      get
      {
        return this.ContainedProps.ScabInfo.Origin;
      }

      set
      {
        var temp = this.ContainedProps.ScabInfo;
        temp.Origin = value;
        this.ContainedProps.ScabInfo = temp;
      }
    }

    /// <summary>
    /// Gets or sets the reference point one.
    /// </summary>
    /// <value>The reference point one.</value>
    [Browsable(false)]
    [SortHint(SortOrder.Seventy)]
    [LocDescription(Strings.ID.MemberProblem_RepairScab_RefPoint1_Prop_DESC)]
    [LocDisplayName(Strings.ID.MemberProblem_RepairScab_RefPoint1_Prop_NAME)]
    public Point2D DisplayRefPoint1
    {
      get
      {
        return this.ContainedProps.ScabInfo.RefPoint1;
      }

      set
      {
        var temp = this.ContainedProps.ScabInfo;
        temp.RefPoint1 = value;
        this.ContainedProps.ScabInfo = temp;
      }
    }

    #endregion

    /// <summary>
    /// Makes the material string picker.
    /// </summary>
    /// <returns>StringPicker.</returns>
    protected StringPicker MakeMaterialStringPicker()
    {
      // This getter has side effects. It caches the resolved consider list and may store a default
      // material into ScabInfo, so merely showing the property can change the contained
      // properties.
      var newStringPikcer = new StringPicker();
      LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList considerList;
      // Read the name before any default is applied. A stored Material wins; otherwise the saved
      // MaterialName is used, so a job that holds only the name still selects the matching entry.
      var materialName = this.properties.ScabInfo.Material != null ? this.properties.ScabInfo.Material.Name : this.properties.ScabInfo.MaterialName;
      // The lookup runs only while no list is cached. If it finds nothing, ConsiderList stays null
      // and the organization lookup repeats on every read.
      if (this.properties.ScabInfo.ConsiderList == null)
      {
        var organization = Facilities.GetOrganizationByID(this.properties.ContainingJob.FacilityID);
        var appCat = MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryIds.RepairsTrussMembers);
        var considerLists = MaterialApi.MaterialLists.GetConsiderLists(appCat, organization);
        // When the organization has several lists, only the one whose Id matches ConsiderListID is
        // used. If none matches, the result is null and the picker stays empty.
        if (considerLists.Count > 1)
        {
          considerList = considerLists.Where(x => x.Id == this.properties.ScabInfo.ConsiderListID).FirstOrDefault();
        }
        else
        {
          // With exactly one list it is used regardless of ConsiderListID. With zero lists
          // FirstOrDefault gives null.
          considerList = considerLists.FirstOrDefault();
        }

        // Assign the whole ScabInfo back through its setter so the cached list is stored on the
        // contained properties.
        var repairScabInfo = this.properties.ScabInfo;
        repairScabInfo.ConsiderList = considerList;
        this.properties.ScabInfo = repairScabInfo;
      }
      else
      {
        considerList = this.properties.ScabInfo.ConsiderList;
      }

      // A null list leaves the picker with no entries. SelectString then has nothing to match and
      // no default material is set.
      if (considerList != null)
      {
        foreach (var material in considerList.Materials)
        {
          // Each node carries the material object as its data. GetMaterialFromMaterialStringPicker
          // depends on this to recover the ILumber.
          newStringPikcer.Contents.Add(new StringPickerNode(material.Name, material));
        }
      }

      // The second argument is passed as true. Whether the node is selected depends on the name
      // being present in the list built above.
      newStringPikcer.SelectString(materialName, true);
      // Give a default material only when none is stored and the picker's current selection is an
      // ILumber. A stored material is never replaced here, so an existing choice survives a list
      // that no longer contains it.
      if (this.ContainedProps.ScabInfo.Material == null && this.GetMaterialFromMaterialStringPicker(newStringPikcer) != null)
      {
        var repairScabInfo = this.properties.ScabInfo;
        repairScabInfo.Material = this.GetMaterialFromMaterialStringPicker(newStringPikcer);
        this.properties.ScabInfo = repairScabInfo;
      }

      return newStringPikcer;
    }

    /// <summary>
    /// Gets or sets the non design material.
    /// </summary>
    /// <value>The picker.</value>
    private DisplayNonDesignMaterial MaterialPicker
    {
      get
      {
        // Every read builds a new picker from the contained selection, so a value assigned through
        // the setter is replaced on the next read.
        this.InitializeMaterialPicker();
        return this._materialPicker;
      }

      set => this._materialPicker = value;
    }

    /// <summary>
    /// Initializes the material picker.
    /// </summary>
    private void InitializeMaterialPicker()
    {
      this._materialPicker = this.GetNonDesignPicker(
        this.ContainedProps.MaterialPicker, MaterialApplicationCategory.RepairsTruss);
    }

    /// <summary>
    /// Gets the non design picker.
    /// </summary>
    /// <param name="mat">The mat.</param>
    /// <param name="appCat">The application cat.</param>
    /// <returns>DisplayNonDesignMaterial.</returns>
    private DisplayNonDesignMaterial GetNonDesignPicker(
                NonDesignMaterialSelection mat,
                MaterialApplicationCategory appCat)
    {
      // With no stored selection, create one for the given category and this facility. The picker
      // is always built with read-only options.
      if (mat == null)
      {
        // The new instance is not stored back into ContainedProps, so it is recreated on each call
        // while the stored selection is null.
        mat = NonDesignMaterialSelection.NewInstance(appCat, this.FacilityAccessor.FacilityID);
      }

      return new DisplayNonDesignMaterial(mat, MaterialPickerOptions.ReadOnly_Options, this.FacilityAccessor);
    }

    /// <summary>
    /// Gets the material from material string picker.
    /// </summary>
    /// <param name="stringPicker">The string picker.</param>
    /// <returns>ILumber.</returns>
    protected ILumber GetMaterialFromMaterialStringPicker(StringPicker stringPicker)
    {
      // Returns null when nothing is selected or when the selected data is not an ILumber.
      return stringPicker.CurrentData as ILumber;
    }
  }
}
