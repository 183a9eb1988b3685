/*
 * Exposes truss settings to a property grid as editable display wrappers. It covers piggy and hip
 * overframe infill sheathing and spacing, left and right end cuts, extensions, ripped tails and
 * depth-to-match, trimming, the piggyback plane and outlooker options, and the left TMOD file with
 * its first two variables. Each getter builds a new wrapper from the current Properties values on
 * every read, and each setter unpacks the edited wrapper back into Properties. Attributes name
 * members, given as strings, that decide at runtime whether a row is shown or read-only. The
 * two-entry expandable pickers route edits back by matching each entry's display name against the
 * same localized string IDs the getter used. Setting the TMOD file path reloads the variable list
 * that the variable properties later index into.
 */
namespace Daldaren.Shared.DisplayProperties
{
  using LormeNix.DisplayProperties;
  using SpacingMethod = LormeNix.ModeledTruss.SpacingMethod;
  using SheathArea = LormeNix.ModeledTruss.SheathArea;
  using Daldaren.LocalizedStrings;
  using Daldaren.Security;
  using Daldaren.Shared;
  using static Daldaren.Shared.Units;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.Windows.Forms.Design;
  using System.ComponentModel.Design;
using Daldaren.SecureLicense;


  /// <summary>
  /// DisplayTrussProperties Class.
  /// </summary>
  public partial class DisplayTrussProperties : CompositeDisplayProperties, IJobSettings, LormeNix.ModeledTruss.RakingTopChordData.IDisplayRakingTopChordData, LormeNix.ModeledTruss.IHipInfillOverframe
  {
    /// <summary>
    /// Gets or sets the display infill sheath material
    /// </summary>
    [SortHint(60)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("BrowsableInfillProperties")]
    [LocDisplayName(Strings.ID.IF0915)]
    [LocDescription(Strings.ID.IF0916)]
    [DynamicCategorySortHint("InfillCategoryNamePiggy", 40)]
    public DisplayNonDesignMaterial DisplaySheathMaterialPiggy
    {
      get
      {
        // Pairs the stored piggy sheathing material with this object's FacilityAccessor to build
        // the display wrapper.
        return new DisplayNonDesignMaterial(properties.InfillPiggyProperties.SheathingMaterial, this.FacilityAccessor);
      }

      set
      {
        // Only the MaterialSelection of the edited wrapper is kept. Nothing else carried by the
        // wrapper is written back.
        Properties.InfillPiggyProperties.SheathingMaterial = value.MaterialSelection;
      }
    }

    /// <summary>
    /// Gets or sets the hip overframe spacing method
    /// </summary>
    [SortHint(70)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("BrowsableInfillProperties")]
    [LocDisplayName(Strings.ID.IF0500)]
    [LocDescription(Strings.ID.IF0501)]
    [DynamicCategorySortHint("InfillCategoryNameHipOverframe", 35)]    
    public EnumPicker DisplaySpacingMethodHipOverframe
    {
      get
      {
        // The grid shows the stored enum through an EnumPicker. The setter expects the edited
        // value back as a StringPicker.
        return new EnumPicker(Properties.InfillHipOverframeProperties.SpacingMethod);
      }

      set
      {
         // CurrentData must hold a boxed SpacingMethod. Any other value, or a value that is not a
         // StringPicker, makes the cast throw InvalidCastException before anything is stored.
         Properties.InfillHipOverframeProperties.SpacingMethod = (SpacingMethod)((StringPicker)value).CurrentData;
      }
    }

    /// <summary>
    /// Gets or sets the hip overframe vertical stud spacing
    /// </summary>
    [SortHint(80)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("BrowsableInfillProperties")]
    [LocDisplayName(Strings.ID.IF0636)]
    [LocDescription(Strings.ID.IF0637)]
    [DynamicCategorySortHint("InfillCategoryNameHipOverframe", 35)]
    public Distance DisplayVerticalStudSpacingHipOverframe
    {
      get
      {
        // Besides the stored spacing, the wrapper gets 0 and 99 feet converted into internal
        // length units by UnitsFactory. The minimum stud length below uses the same pattern with a
        // 10 foot figure instead.
        return new Distance(Properties.InfillHipOverframeProperties.VerticalStudSpacing, 0, UnitsFactory.DefaultInstance.DistanceToInternal(99, LengthUnits.Feet));
      }

      set
      {
        // Value is written back as is, with no unit conversion here, matching how the stored value
        // was handed to the wrapper.
        Properties.InfillHipOverframeProperties.VerticalStudSpacing = value.Value;
      }
    }

    /// <summary>
    /// Gets or sets the hip overframe milimum stud length
    /// </summary>
    [SortHint(90)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("BrowsableInfillProperties")]
    [LocDisplayName(Strings.ID.IF0664)]
    [LocDescription(Strings.ID.IF0665)]
    [DynamicCategorySortHint("InfillCategoryNameHipOverframe", 35)]
    public Distance DisplayMinimumStudLengthHipOverframe
    {
      get
      {
        // Same construction as the stud spacing wrapper, but with 10 feet in internal units as the
        // third argument instead of 99.
        return new Distance(Properties.InfillHipOverframeProperties.MinimumStudLength, 0, UnitsFactory.DefaultInstance.DistanceToInternal(10, LengthUnits.Feet));
      }

      set
      {
        Properties.InfillHipOverframeProperties.MinimumStudLength = value.Value;
      }
    }

    /// <summary>
    /// Gets or sets the hip overframe sheath area requirments
    /// </summary>
    [SortHint(100)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("BrowsableInfillProperties")]
    [LocDisplayName(Strings.ID.IF0905)]
    [LocDescription(Strings.ID.IF0906)]
    [DynamicCategorySortHint("InfillCategoryNameHipOverframe", 35)]
    public EnumPicker DisplaySheathAreaHipOverframe
    {
      get
      {
        // The sheath area requirement is shown as an EnumPicker built from the stored SheathArea
        // enum value.
        return new EnumPicker(Properties.InfillHipOverframeProperties.SheathArea);
      }

      set
      {
         // Like the spacing method setter, this casts to StringPicker and unboxes CurrentData as
         // SheathArea, so a mismatched type throws InvalidCastException.
         Properties.InfillHipOverframeProperties.SheathArea = (SheathArea)((StringPicker)value).CurrentData;
      }
    }

    /// <summary>
    /// Gets or sets the hip overframe sheathing ply properties.
    /// </summary>
    [SortHint(110)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("BrowsableInfillProperties")]
    [LocDisplayName(Strings.ID.IF0913)]
    [LocDescription(Strings.ID.IF0914)]
    [DynamicCategorySortHint("InfillCategoryNameHipOverframe", 35)]
    public EnumPicker DisplaySheathingPlyHipOverframe
    {
      get
      {
        // The stored ply setting is wrapped in an EnumPicker in the same way as the other hip
        // overframe enums.
        return new EnumPicker(Properties.InfillHipOverframeProperties.SheathPlys);
      }

      set
      {
         // The edited choice is unboxed as SheathPly and stored in SheathPlys.
         Properties.InfillHipOverframeProperties.SheathPlys = (SheathPly)((StringPicker)value).CurrentData;
      }
    }

    /// <summary>
    /// Gets or sets the hip overframe sheathing material.
    /// </summary>
    [SortHint(120)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("BrowsableInfillProperties")]
    [LocDisplayName(Strings.ID.IF0915)]
    [LocDescription(Strings.ID.IF0916)]
    [DynamicCategorySortHint("InfillCategoryNameHipOverframe", 35)]
    public DisplayNonDesignMaterial DisplaySheathingMaterialHipOverframe
    {
      get
      {
        // Unlike the piggy material getter above, this reads through the Properties accessor; both
        // pass this object's FacilityAccessor to the wrapper.
        return new DisplayNonDesignMaterial(Properties.InfillHipOverframeProperties.SheathingMaterial, this.FacilityAccessor);
      }

      set
      {
        // Only the MaterialSelection of the edited wrapper is stored.
        Properties.InfillHipOverframeProperties.SheathingMaterial = value.MaterialSelection;
      }
    }

    /// <summary>
    /// Gets a value indicating whether ShowBevelOffset
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool ShowBevelOffset
    {
      // True only when valley rows are browsable and the bottom chord bevel flag is set. Either
      // one being false hides the bevel offset.
      get { return BrowsableForValleys && Properties.BevelBC; }
    }

    /// <summary>
    /// Gets a value indicating whether ShowDeckingThickness
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool ShowDeckingThickness
    {
      // Decking thickness shows only for valleys or rafters whose CutToDecking is exactly Always.
      // Any other CutToDecking value returns false.
      get { return BrowsableForValleysAndRafters && Properties.CutToDecking == CutToDeckingType.Always; }
    }

    /// <summary>
    /// Gets or sets the item for DisplayLeftSpanType
    /// </summary>
    [SortHintAttribute(10)]
    [DynamicBrowsableAttribute("BrowsableEndCuts")]
    [LocDisplayNameAttribute(Strings.ID.S5509)]
    [LocDescriptionAttribute(Strings.ID.S5510)]
    [CategorySortHintAttribute(Strings.ID.PE05555, 45)]
    [DynamicReadOnly("ReadOnlyGrid")]
    public ExpandableItemsPicker<TrussEndCutControl> DisplayLeftSpanType 
    {
      get
      {
        // The stored end-cut enums are passed as ints to seed each control. The top chord entry is
        // built first and the bottom chord entry second.
        TrussEndCutControl topChordSpanType = new TrussEndCutControl((int)Properties.TCLeftSpanType);
        TrussEndCutControl bottomChordSpanType = new TrussEndCutControl((int)Properties.BCLeftSpanType);

        // IF5520 and IF5521 supply the entry names the setter matches on. The second ID in each
        // entry is that entry's own text.
        var items = new List<ExpandablePickerItem<TrussEndCutControl>>()
        {
          new ExpandablePickerItem<TrussEndCutControl>(topChordSpanType, Strings.ID.IF5520, Strings.ID.IF5511),
          new ExpandablePickerItem<TrussEndCutControl>(bottomChordSpanType, Strings.ID.IF5521, Strings.ID.IF5512)
        };

        return new ExpandableItemsPicker<TrussEndCutControl>(items);
      }

      set
      {
        // Entries whose display name matches neither IF5520 nor IF5521 are skipped. An entry
        // matching neither leaves both chords unchanged.
        foreach (var item in value.ExpandableItems)
        {
          // The chosen edge's EnumValue is cast back to TrussEndCut. This reverses the int cast
          // used in the getter.
          TrussProperties.TrussEndCut spanType = (TrussProperties.TrussEndCut)item.DisplayItem.CurrentEdge.EnumValue;

          // The inequality check means an entry whose cut did not change leaves both the cut and
          // its system-define flag untouched.
          if (item.DisplayName == Strings.Text(Strings.ID.IF5520) && Properties.TCLeftSpanType != spanType)
          {
            Properties.TCLeftSpanType = spanType;
            // The system-define flag follows the new cut. Choosing Undefined sets it true, and
            // choosing any defined cut sets it false.
            Properties.IsTCLeftEndSystemDefine = Properties.TCLeftSpanType == TrussProperties.TrussEndCut.Undefined;
          }
          else if (item.DisplayName == Strings.Text(Strings.ID.IF5521) && Properties.BCLeftSpanType != spanType)
          {
            Properties.BCLeftSpanType = spanType;
            // Same rule for the bottom chord: the flag is true only when the new cut is Undefined.
            Properties.IsBCLeftEndSystemDefine = Properties.BCLeftSpanType == TrussProperties.TrussEndCut.Undefined;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the item for DisplayLeftExtension.
    /// </summary>
    [SortHintAttribute(20)]
    [DynamicBrowsableAttribute("BrowsableTCExt")]
    [LocDisplayNameAttribute(Strings.ID.S5497)]
    [LocDescriptionAttribute(Strings.ID.S5500)]
    [CategorySortHintAttribute(Strings.ID.PE05555, 45)]
    [DynamicReadOnly("ReadOnlyGrid")]
    public ExpandableItemsPicker<Distance> DisplayLeftExtension
    {
      get
      {
        // Each extension uses the one-argument Distance constructor, so unlike the infill
        // distances no extra bounds are passed.
        Distance displayLTCExt = new Distance(LTCExt);
        Distance displayLBCExt = new Distance(LBCExt);
        // Top chord first, bottom chord second. The display names IF5520 and IF5521 are what the
        // setter matches on.
        var items = new List<ExpandablePickerItem<Distance>>()
        {
            new ExpandablePickerItem<Distance>(displayLTCExt, Strings.ID.IF5520, Strings.ID.IF5501),
            new ExpandablePickerItem<Distance>(displayLBCExt, Strings.ID.IF5521, Strings.ID.IF5502)
        };
        
        return new ExpandableItemsPicker<Distance>(items);
      }

      set
      {
        // There is no change check here. Every matching entry is written back on each set, even if
        // its value was not edited.
        foreach (var item in value.ExpandableItems)
        {
          if (item.DisplayName == Strings.Text(Strings.ID.IF5520))
          {
            // The extension goes through LTCExt rather than directly into Properties, so any logic
            // in that member runs on every write.
            LTCExt = item.DisplayItem.Value;
          }
          else if (item.DisplayName == Strings.Text(Strings.ID.IF5521))
          {
             LBCExt = item.DisplayItem.Value;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the item for DisplayLeftRippedTail.
    /// </summary>
    [SortHintAttribute(25)]
    [DynamicBrowsableAttribute("BrowsableLeftRippedTail")]
    [LocDisplayNameAttribute(Strings.ID.S5517)]
    [LocDescriptionAttribute(Strings.ID.XXX2620)]
    [CategorySortHintAttribute(Strings.ID.PE05555, 45)]
    [DynamicReadOnly("ReadOnlyGrid")]
    public YesNo DisplayLeftRippedTail
    {
      get
      {
        // Wraps the stored left ripped-tail flag for the grid's yes/no editor.
        return new YesNo(Properties.IsLeftRippedTail);
      }

      set
      {
        Properties.IsLeftRippedTail = value.Value;
      }
    }
    
    /// <summary>
    /// Gets or sets the Depth to Match setting on the truss.
    /// </summary>
    [SortHintAttribute(30)]
    [DynamicBrowsableAttribute("BrowsableLeftDepthToMatch")]
    [LocDisplayNameAttribute(Strings.ID.XXX2621)]
    [LocDescriptionAttribute(Strings.ID.XXX2622)]
    [CategorySortHintAttribute(Strings.ID.PE05555, 45)]
    [DynamicReadOnly("ReadOnlyGrid")]
    [DisplayNameIndentAttribute(1)]
    public Distance DisplayLeftDepthToMatch
    {
      get
      {
        // The wrapper gets the stored depth, 0.25 inches converted to internal units, and
        // leftHeelHeight as its other two arguments.
        Distance depthOffset = new Distance(Properties.LeftDepthToMatch, UnitsFactory.DefaultInstance.DistanceToInternal(0.25f, LengthUnits.Inches), this.leftHeelHeight);
        return depthOffset;
      }

      set
      {
        Properties.LeftDepthToMatch = value.Value;
      }
    }

    /// <summary>
    /// Gets or sets the item for DisplayRightSpanType
    /// </summary>
    [SortHintAttribute(40)]
    [DynamicBrowsableAttribute("BrowsableEndCuts")]
    [LocDisplayNameAttribute(Strings.ID.S5513)]
    [LocDescriptionAttribute(Strings.ID.S5514)]
    [CategorySortHintAttribute(Strings.ID.PE05555, 45)]
    [DynamicReadOnly("ReadOnlyGrid")]
    public ExpandableItemsPicker<TrussEndCutControl> DisplayRightSpanType
    {
      get
      {
        // Mirrors the left span type getter, with the right-side end cuts and right-side
        // description IDs.
        TrussEndCutControl topChordSpanType = new TrussEndCutControl((int)Properties.TCRightSpanType);
        TrussEndCutControl bottomChordSpanType = new TrussEndCutControl((int)Properties.BCRightSpanType);

        var items = new List<ExpandablePickerItem<TrussEndCutControl>>()
        {
          new ExpandablePickerItem<TrussEndCutControl>(topChordSpanType, Strings.ID.IF5520, Strings.ID.IF5515),
          new ExpandablePickerItem<TrussEndCutControl>(bottomChordSpanType, Strings.ID.IF5521, Strings.ID.IF5516)
        };

        return new ExpandableItemsPicker<TrussEndCutControl>(items);
      }

      set
      {
        // Same routing as the left setter: entries are matched by localized display name, and
        // unknown names are ignored.
        foreach (var item in value.ExpandableItems)
        {
          TrussProperties.TrussEndCut spanType = (TrussProperties.TrussEndCut)item.DisplayItem.CurrentEdge.EnumValue;

          if (item.DisplayName == Strings.Text(Strings.ID.IF5520) && Properties.TCRightSpanType != spanType)
          {
            Properties.TCRightSpanType = spanType;
            // The right top chord flag is true only when the newly chosen cut is Undefined.
            Properties.IsTCRightEndSystemDefine = Properties.TCRightSpanType == TrussProperties.TrussEndCut.Undefined;
          }
          else if (item.DisplayName == Strings.Text(Strings.ID.IF5521) && Properties.BCRightSpanType != spanType)
          {
            Properties.BCRightSpanType = spanType;
            // Same rule for the right bottom chord; its flag changes only when the cut itself
            // changed.
            Properties.IsBCRightEndSystemDefine = Properties.BCRightSpanType == TrussProperties.TrussEndCut.Undefined;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the item for DisplayRightExtension.
    /// </summary>
    [SortHintAttribute(50)]
    [DynamicBrowsableAttribute("BrowsableTCExt")]
    [LocDisplayNameAttribute(Strings.ID.S5503)]
    [LocDescriptionAttribute(Strings.ID.S5506)]
    [CategorySortHintAttribute(Strings.ID.PE05555, 45)]
    [DynamicReadOnly("ReadOnlyGrid")]
    public ExpandableItemsPicker<Distance> DisplayRightExtension
    {
      get
      {
        // Built exactly like the left extensions, from RTCExt and RBCExt with no extra Distance
        // arguments.
        Distance displayRTCExt = new Distance(RTCExt);
        Distance displayRBCExt = new Distance(RBCExt);
        var items = new List<ExpandablePickerItem<Distance>>()
        {
            new ExpandablePickerItem<Distance>(displayRTCExt, Strings.ID.IF5520, Strings.ID.IF5507),
            new ExpandablePickerItem<Distance>(displayRBCExt, Strings.ID.IF5521, Strings.ID.IF5508)
        };
        
        return new ExpandableItemsPicker<Distance>(items);
      }

      set
      {
        // Every entry matching one of the two names is written back, whether or not its value
        // changed.
        foreach (var item in value.ExpandableItems)
        {
          if (item.DisplayName == Strings.Text(Strings.ID.IF5520))
          {
            RTCExt = item.DisplayItem.Value;
          }
          else if (item.DisplayName == Strings.Text(Strings.ID.IF5521))
          {
             RBCExt = item.DisplayItem.Value;
          }
        }
      }
    }
   
    /// <summary>
    /// Gets or sets the item for DisplayRightRippedTail.
    /// </summary>
    [SortHintAttribute(55)]
    [DynamicBrowsableAttribute("BrowsableRightRippedTail")]
    [LocDisplayNameAttribute(Strings.ID.S5518)]
    [LocDescriptionAttribute(Strings.ID.XXX2620)]
    [CategorySortHintAttribute(Strings.ID.PE05555, 45)]
    [DynamicReadOnly("ReadOnlyGrid")]
    public YesNo DisplayRightRippedTail
    {
      get
      {
        // Wraps the stored right ripped-tail flag for the grid's yes/no editor.
        return new YesNo(Properties.IsRightRippedTail);
      }

      set
      {
        Properties.IsRightRippedTail = value.Value;
      }
    }
    
    /// <summary>
    /// Gets or sets the Right Depth to Match setting on the truss.
    /// </summary>
    [SortHintAttribute(60)]
    [DynamicBrowsableAttribute("BrowsableRightDepthToMatch")]
    [LocDisplayNameAttribute(Strings.ID.XXX2621)]
    [LocDescriptionAttribute(Strings.ID.XXX2622)]
    [CategorySortHintAttribute(Strings.ID.PE05555, 45)]
    [DynamicReadOnly("ReadOnlyGrid")]
    [DisplayNameIndentAttribute(1)]
    public Distance DisplayRightDepthToMatch
    {
      get
      {
        // Built like the left depth-to-match wrapper, with 0.25 inches in internal units and
        // leftHeelHeight as the other two arguments.
        Distance depthOffset = new Distance(Properties.RightDepthToMatch, UnitsFactory.DefaultInstance.DistanceToInternal(0.25f, LengthUnits.Inches), this.leftHeelHeight);
        return depthOffset;
      }

      set
      {
        Properties.RightDepthToMatch = value.Value;
      }
    }

    /// <summary>
    /// Gets or sets DisplayIsTrimmed
    /// </summary>
    [LocDisplayNameAttribute(Strings.ID.S5534)]
    [LocDescriptionAttribute(Strings.ID.S5535)]
    [CategorySortHintAttribute(Strings.ID.S5327, 50)]
    [SortHintAttribute(10)]
    [DynamicReadOnly("ReadOnlyGrid")]
    [DynamicBrowsableAttribute("QuickTruss")]
    public YesNo DisplayIsTrimmed
    {
      get
      {
        // Reads IsTrimmed rather than a Properties member, so any logic in that member applies to
        // what the grid shows.
        return new YesNo(IsTrimmed);
      }

      set
      {
        IsTrimmed = value.Value;
      }
    }

    /// <summary>
    /// Gets or sets RespectPigyBackPlane
    /// </summary>
    [SortHintAttribute(40)]
    [LicensedReadOnlyProperty(LicenseCategory.TMOD)]
    [CategorySortHintAttribute(Strings.ID.S5327, 50)]
    [LocDisplayName(Strings.ID.XXX13351)]
    [LocDescription(Strings.ID.XXX13352)]
    [DynamicReadOnly("ReadOnlyPiggyBackPlane")]
    [DynamicBrowsable("BrowsableProfilingOptionsSettings")]
    public YesNo DisplayRespectPiggyBackPlane
    {
      get
      {
        // A single-chord truss always shows No, whatever RespectPiggyBackPlane currently holds.
        if (Properties.IsSingleChordTruss)
        {
          return new YesNo(false);
        }

        return new YesNo(Properties.RespectPiggyBackPlane);
      }

      set
      {
        // For a single-chord truss the incoming value is ignored. The stored flag is forced to
        // false so the stored value and the displayed No agree.
        if (Properties.IsSingleChordTruss)
        {
          Properties.RespectPiggyBackPlane = false;
          return;
        }

        // The choice is read through StringPicker.CurrentData as a boxed bool. The YesNo passed in
        // must therefore be castable to StringPicker, or the cast throws.
        Properties.RespectPiggyBackPlane = (bool)((StringPicker)value).CurrentData;
      }
    }

    /// <summary>
    /// Gets or sets the respect outlooker set
    /// </summary>
    [SortHint(50)]
    [RefreshProperties(RefreshProperties.All)]
    [CategorySortHint(Strings.ID.S5327, 50)]
    [LocDisplayName(Strings.ID.XXX16605)]
    [LocDescription(Strings.ID.XXX16606)]
    [DynamicReadOnly("ReadOnlyGrid")]
    [DynamicBrowsable("IsRespectOutlookerSetBrowsable")]
    public YesNo DisplayRespectOutlookerSet
    {
      // RefreshProperties.All makes the grid re-query every property after this one changes, so
      // dynamic visibility and read-only states are evaluated again.
      get { return new YesNo(Properties.RespectOutlookerSet); }

      set { Properties.RespectOutlookerSet = value.Value; }
    }

    /// <summary>
    /// Gets a value indicating whether BrowsableProfilingOptionsSettings.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool BrowsableProfilingOptionsSettings
    {
      // Profiling rows are hidden when the roof is a PosiStrut roof or the truss is a parapet
      // attachment. Both conditions must be false for the rows to show.
      get { return !IsPosiStrutRoof && !IsParapetAttachment; }
    }

    /// <summary>
    /// Gets or sets the TMOD left file name.
    /// </summary>
    [SortHint(60)]
    [LocDisplayName(Strings.ID.SD23105)]
    [Editor(typeof(TModFileNameEditor), typeof(UITypeEditor))]
    [LocDescription(Strings.ID.SD23107)]
    [CategorySortHint(Strings.ID.SD23103, 70)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("BrowsableTrussTMODSettings")]
    public string TModLeftEndFileLocation
    {
      get { return Properties.TModLeftEndFilePath; }

      set
      {
        // The variable list is rebuilt only when the path actually changes. Re-entering the same
        // path keeps variable values the user has already edited.
        if (Properties.TModLeftEndFilePath != value)
        {
          // Constructing a TMod from the path supplies the fresh variable list. If that
          // constructor throws, the path below is never stored, so the old path and variables stay
          // together.
          Properties.ModVariablesLeft = new TMod(value).Variables;
        }

        Properties.TModLeftEndFilePath = value;
      }
    }

    /// <summary>
    /// Gets or sets the TMOD variable 0.
    /// </summary>
    [SortHint(61)]
    [DynamicDisplayName("TMODL_Vrbl0_Name")]
    [LocDescription(Strings.ID.SD23107)]
    [CategorySortHint(Strings.ID.SD23103, 70)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("Show_TMODL_Vrbl0")]
    public string TModLeftVrbl0
    {
      get
      {
        // Empty text is shown when the list is null or has no entries. A TMOD with at least one
        // variable shows its first value here.
        if (Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 0)
        {
          // The getter passes true and the setter false to AdjustTModValueFormat, together with
          // the variable's ValueType.
          return this.AdjustTModValueFormat(Properties.ModVariablesLeft[0].Value, Properties.ModVariablesLeft[0].ValueType, true);
        }

        return string.Empty;
      }

      set
      {
        // The setter indexes the list directly. It relies on the row being editable only when
        // variable 0 exists.
        Properties.ModVariablesLeft[0].Value = this.AdjustTModValueFormat(value, Properties.ModVariablesLeft[0].ValueType, false);
      }
    }

    /// <summary>
    /// Gets or sets the TMOD variable 1.
    /// </summary>
    [SortHint(62)]
    [DynamicDisplayName("TMODL_Vrbl1_Name")]
    [LocDescription(Strings.ID.SD23107)]
    [CategorySortHint(Strings.ID.SD23103, 70)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("Show_TMODL_Vrbl1")]
    public string TModLeftVrbl1
    {
      get
      {
        // Requires a second entry. For example, a TMOD with exactly one variable shows empty text
        // for this row.
        if (Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 1)
        {
          return this.AdjustTModValueFormat(Properties.ModVariablesLeft[1].Value, Properties.ModVariablesLeft[1].ValueType, true);
        }

        return string.Empty;
      }

      set
      {
        // Writes the reformatted text into the second variable, indexing the list directly like
        // the variable 0 setter.
        Properties.ModVariablesLeft[1].Value = this.AdjustTModValueFormat(value, Properties.ModVariablesLeft[1].ValueType, false);
      }
    }
  }
}
