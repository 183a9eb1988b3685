/*
 * Builds property-grid rows for a truss: the TMOD variable slots for each end, the right-end TMOD
 * file path, a group of engineering parameters and a holes toggle, all backed by fields of
 * Properties. Each TMOD variable row reads or writes one indexed entry of
 * Properties.ModVariablesLeft or ModVariablesRight and passes the text through
 * AdjustTModValueFormat, which converts between the stored form and the display form according to
 * the entry's ValueType. A row's visibility and its label come from companion Show_ and _Name
 * properties, named by string in the DynamicBrowsable and DynamicDisplayName attributes, and these
 * test the same list length as the getters. Setting a new right-end file path replaces the whole
 * right variable list with the one read from that file, so the right-hand slots then follow the
 * new file. Most editable rows take their read-only state from ReadOnlyIsLocked.
 */
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Interfaces;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Interface;
using LormeNix.ModeledTruss.RakingTopChordData;
using LormeNix.Settings;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;

using Daldaren.EntityManager;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Shared.Units;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
public partial class DisplayTrussProperties : CompositeDisplayProperties, IJobSettings, IModelInstantiatedSettings, IDisplayRakingTopChordData, IHipInfillOverframe, ILibrarySettingsAccessorConsumer, IFavoritable
{
	#region Properties
    /// <summary>
    /// Left slot at index 2, shown and labelled through Show_TMODL_Vrbl2 and TMODL_Vrbl2_Name. The
    /// getter guards against a null or short list, but the setter has no guard of its own, so it
    /// needs index 2 to exist. The visibility condition requires that same length.
    /// </summary>
    [SortHint(63)]
    [DynamicDisplayName("TMODL_Vrbl2_Name")]
    [LocDescription(Strings.ID.IDS_PROPERTIES_TMOD_VARIABLE_TIP)]
    [CategorySortHint(Strings.ID.IDS_PROPERTIES_CATEGORY_TMOD, 70)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("Show_TMODL_Vrbl2")]
    public string TModLeftVrbl2
    {
      get
      {
        // Count > 2 is needed because index 2 is the third entry, so a list of exactly two entries
        // gives an empty row rather than an out-of-range read.
        if (Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 2)
          return AdjustTModValueFormat(Properties.ModVariablesLeft[2].Value, Properties.ModVariablesLeft[2].ValueType, true);
        return string.Empty;
      }
      // The stored entry keeps its ValueType. Only Value is rewritten, in the stored form that
      // AdjustTModValueFormat produces when toDisplay is false.
      set => Properties.ModVariablesLeft[2].Value = AdjustTModValueFormat(value, Properties.ModVariablesLeft[2].ValueType, false);
    }

    /// <summary>
    /// Same read and write pattern at index 3. SortHint 64 places this row directly after slot 2.
    /// </summary>
    [SortHint(64)]
    [DynamicDisplayName("TMODL_Vrbl3_Name")]
    [LocDescription(Strings.ID.IDS_PROPERTIES_TMOD_VARIABLE_TIP)]
    [CategorySortHint(Strings.ID.IDS_PROPERTIES_CATEGORY_TMOD, 70)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("Show_TMODL_Vrbl3")]
    public string TModLeftVrbl3
    {
      get
      {
        if (Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 3)
          return AdjustTModValueFormat(Properties.ModVariablesLeft[3].Value, Properties.ModVariablesLeft[3].ValueType, true);
        return string.Empty;
      }
      set => Properties.ModVariablesLeft[3].Value = AdjustTModValueFormat(value, Properties.ModVariablesLeft[3].ValueType, false);
    }

    [SortHint(65)]
    [DynamicDisplayName("TMODL_Vrbl4_Name")]
    [LocDescription(Strings.ID.IDS_PROPERTIES_TMOD_VARIABLE_TIP)]
    [CategorySortHint(Strings.ID.IDS_PROPERTIES_CATEGORY_TMOD, 70)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("Show_TMODL_Vrbl4")]
    public string TModLeftVrbl4
    {
      get
      {
        if (Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 4)
          return AdjustTModValueFormat(Properties.ModVariablesLeft[4].Value, Properties.ModVariablesLeft[4].ValueType, true);
        return string.Empty;
      }
      set => Properties.ModVariablesLeft[4].Value = AdjustTModValueFormat(value, Properties.ModVariablesLeft[4].ValueType, false);
    }

    /// <summary>
    /// Path of the right-end TMOD file, edited through TModFileNameEditor. It is shown only under
    /// BrowsableTrussTMODSettings, the same gate that every Show_ property uses.
    /// </summary>
    [SortHint(70)]
    [LocDisplayName(Strings.ID.IDS_PROPERTIES_TMOD_FILENAME)]
    [Editor(typeof(TModFileNameEditor), typeof(UITypeEditor))]
    [LocDescription(Strings.ID.IDS_PROPERTIES_TMOD_VARIABLE_TIP)]
    [CategorySortHint(Strings.ID.IDS_PROPERTIES_CATEGORY_TMOD, 70)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("BrowsableTrussTMODSettings")]
    public string TModRightEndFileLocation
    {
      get => Properties.TModRightEndFilePath;
      set
      {
        // The list is reloaded only when the path actually changes. Reassigning the same path
        // keeps any values the user already edited, while a new path discards them and replaces
        // them with the variables parsed by new TMod(value). The variables are loaded before the
        // path is stored, and the path is written in both cases.
        if (Properties.TModRightEndFilePath != value)
          Properties.ModVariablesRight = new TMod(value).Variables;
        Properties.TModRightEndFilePath = value;
      }
    }

    /// <summary>
    /// Converts one TMOD value between its stored text and its display text. toDisplay true goes
    /// from stored to display, and false goes from display to stored. Types that are not handled,
    /// including "N", are returned unchanged.
    /// </summary>
    private string AdjustTModValueFormat(string val, string valType, bool toDisplay)
    {
      string result = val;

      switch (valType)
      {
        // Distance types are stored as a plain number in millimetres. For display that number is
        // parsed with float.Parse, which uses the current culture and throws a FormatException if
        // the stored text is not a number.
        case "D":
        case "DROP":
          if (toDisplay)
            result = new Distance(UnitsFactory.DefaultInstance.DistanceToInternal(float.Parse(val), LengthUnits.MM)).ToString();
          else
          {
            // Going back, the user's text is read in whatever distance units it was entered in. It
            // is then brought to inches and converted from inches to millimetres, so the stored
            // text stays in millimetres whatever the display units are.
            float internalDistance = UnitsFactory.DefaultInstance.DisplayStringToInternal(val, Units.Type.Distance);
            internalDistance = UnitsFactory.DefaultInstance.InternalToDistance(internalDistance, LengthUnits.Inches);
            result = UnitsFactory.DefaultInstance.ConvertUnit(internalDistance, LengthUnits.Inches, LengthUnits.MM).ToString();
          }
          break;
        // Angle-like and similar numeric types differ from distances only in how a decimal point
        // is handled. No unit conversion is done on them.
        case "A":
        case "S":
          if (toDisplay)
          {
            // If a point is already present, break leaves result equal to val. For example, "12.5"
            // is shown as "12.5", while "12" falls through to the next step and is shown as
            // "12.0".
            if (val.Contains(@"."))
              break;
            result = val + ".0";
          }
          else
          {
            // Spaces are stripped first so that "1 2" is stored as "12.0". If the text has no
            // point, ".0" is added, and a trailing point gets a "0", so "12." becomes "12.0". Any
            // other text with a point, such as "12.5", is stored as the stripped text.
            result = val = val.Replace(" ", "");
            if (!val.Contains(@"."))
              result = val + ".0";
            else if (val.IndexOf(@".") == val.Length - 1)
              result = val + "0";
          }
          break;
        // "N" values pass through exactly as stored in both directions.
        case "N":
          break;
      }

      return result;
    }

    /// <summary>
    /// Right slot at index 0. SortHints 71 to 75 keep the right slots after the right-end file row
    /// at 70, and the setter needs the entry to exist just as the left-side setters do.
    /// </summary>
    [SortHint(71)]
    [DynamicDisplayName("TMODR_Vrbl0_Name")]
    [LocDescription(Strings.ID.IDS_PROPERTIES_TMOD_VARIABLE_TIP)]
    [CategorySortHint(Strings.ID.IDS_PROPERTIES_CATEGORY_TMOD, 70)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("Show_TMODR_Vrbl0")]
    public string TModRightVrbl0
    {
      get
      {
        if (Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 0)
          return AdjustTModValueFormat(Properties.ModVariablesRight[0].Value, Properties.ModVariablesRight[0].ValueType, true);
        return string.Empty;
      }
      set => Properties.ModVariablesRight[0].Value = AdjustTModValueFormat(value, Properties.ModVariablesRight[0].ValueType, false);
    }

    [SortHint(72)]
    [DynamicDisplayName("TMODR_Vrbl1_Name")]
    [LocDescription(Strings.ID.IDS_PROPERTIES_TMOD_VARIABLE_TIP)]
    [CategorySortHint(Strings.ID.IDS_PROPERTIES_CATEGORY_TMOD, 70)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("Show_TMODR_Vrbl1")]
    public string TModRightVrbl1
    {
      get
      {
        if (Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 1)
          return AdjustTModValueFormat(Properties.ModVariablesRight[1].Value, Properties.ModVariablesRight[1].ValueType, true);
        return string.Empty;
      }
      set => Properties.ModVariablesRight[1].Value = AdjustTModValueFormat(value, Properties.ModVariablesRight[1].ValueType, false);
    }

    [SortHint(73)]
    [DynamicDisplayName("TMODR_Vrbl2_Name")]
    [LocDescription(Strings.ID.IDS_PROPERTIES_TMOD_VARIABLE_TIP)]
    [CategorySortHint(Strings.ID.IDS_PROPERTIES_CATEGORY_TMOD, 70)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("Show_TMODR_Vrbl2")]
    public string TModRightVrbl2
    {
      get
      {
        if (Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 2)
          return AdjustTModValueFormat(Properties.ModVariablesRight[2].Value, Properties.ModVariablesRight[2].ValueType, true);
        // Returns the same empty text as the other slots do when the entry is absent.
        return "";
      }
      set => Properties.ModVariablesRight[2].Value = AdjustTModValueFormat(value, Properties.ModVariablesRight[2].ValueType, false);
    }

    [SortHint(74)]
    [DynamicDisplayName("TMODR_Vrbl3_Name")]
    [LocDescription(Strings.ID.IDS_PROPERTIES_TMOD_VARIABLE_TIP)]
    [CategorySortHint(Strings.ID.IDS_PROPERTIES_CATEGORY_TMOD, 70)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("Show_TMODR_Vrbl3")]
    public string TModRightVrbl3
    {
      get
      {
        if (Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 3)
          return AdjustTModValueFormat(Properties.ModVariablesRight[3].Value, Properties.ModVariablesRight[3].ValueType, true);
        return string.Empty;
      }
      set => Properties.ModVariablesRight[3].Value = AdjustTModValueFormat(value, Properties.ModVariablesRight[3].ValueType, false);
    }

    [SortHint(75)]
    [DynamicDisplayName("TMODR_Vrbl4_Name")]
    [LocDescription(Strings.ID.IDS_PROPERTIES_TMOD_VARIABLE_TIP)]
    [CategorySortHint(Strings.ID.IDS_PROPERTIES_CATEGORY_TMOD, 70)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("Show_TMODR_Vrbl4")]
    public string TModRightVrbl4
    {
      get
      {
        if (Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 4)
          return AdjustTModValueFormat(Properties.ModVariablesRight[4].Value, Properties.ModVariablesRight[4].ValueType, true);
        return string.Empty;
      }
      set => Properties.ModVariablesRight[4].Value = AdjustTModValueFormat(value, Properties.ModVariablesRight[4].ValueType, false);
    }

    /// <summary>
    /// A slot is visible only when TMOD settings apply to this truss and the list reaches that
    /// index. For example, a list of three entries makes Vrbl0 to Vrbl2 visible and hides Vrbl3 and
    /// Vrbl4.
    /// </summary>
    [Browsable(false)]
    public bool Show_TMODL_Vrbl0 => BrowsableTrussTMODSettings && Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 0;

    [Browsable(false)]
    public bool Show_TMODL_Vrbl1 => BrowsableTrussTMODSettings && Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 1;

    [Browsable(false)]
    public bool Show_TMODL_Vrbl2 => BrowsableTrussTMODSettings && Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 2;

    [Browsable(false)]
    public bool Show_TMODL_Vrbl3 => BrowsableTrussTMODSettings && Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 3;

    [Browsable(false)]
    public bool Show_TMODL_Vrbl4 => BrowsableTrussTMODSettings && Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 4;

    [Browsable(false)]
    public bool Show_TMODR_Vrbl0 => BrowsableTrussTMODSettings && Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 0;

    [Browsable(false)]
    public bool Show_TMODR_Vrbl1 => BrowsableTrussTMODSettings && Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 1;

    [Browsable(false)]
    public bool Show_TMODR_Vrbl2 => BrowsableTrussTMODSettings && Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 2;

    [Browsable(false)]
    public bool Show_TMODR_Vrbl3 => BrowsableTrussTMODSettings && Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 3;

    [Browsable(false)]
    public bool Show_TMODR_Vrbl4 => BrowsableTrussTMODSettings && Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 4;

    /// <summary>
    /// Supplies the display label for the slot at index 0. It is the variable's Description
    /// prefixed with three spaces, so "Span" becomes "   Span", and it is empty when the slot does
    /// not exist.
    /// </summary>
    [Browsable(false)]
    public string TMODL_Vrbl0_Name
    {
      get
      {
        if (Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 0)
          return "   " + Properties.ModVariablesLeft[0].Description;
        return string.Empty;
      }
    }

    [Browsable(false)]
    public string TMODL_Vrbl1_Name
    {
      get
      {
        if (Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 1)
          return "   " + Properties.ModVariablesLeft[1].Description;
        return string.Empty;
      }
    }

    [Browsable(false)]
    public string TMODL_Vrbl2_Name
    {
      get
      {
        if (Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 2)
          return "   " + Properties.ModVariablesLeft[2].Description;
        return string.Empty;
      }
    }

    [Browsable(false)]
    public string TMODL_Vrbl3_Name
    {
      get
      {
        if (Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 3)
          return "   " + Properties.ModVariablesLeft[3].Description;
        return string.Empty;
      }
    }

    [Browsable(false)]
    public string TMODL_Vrbl4_Name
    {
      get
      {
        if (Properties.ModVariablesLeft != null && Properties.ModVariablesLeft.Count > 4)
          return "   " + Properties.ModVariablesLeft[4].Description;
        return string.Empty;
      }
    }

    [Browsable(false)]
    public string TMODR_Vrbl0_Name
    {
      get
      {
        if (Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 0)
          return "   " + Properties.ModVariablesRight[0].Description;
        return string.Empty;
      }
    }

    [Browsable(false)]
    public string TMODR_Vrbl1_Name
    {
      get
      {
        if (Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 1)
          return "   " + Properties.ModVariablesRight[1].Description;
        return string.Empty;
      }
    }

    [Browsable(false)]
    public string TMODR_Vrbl2_Name
    {
      get
      {
        if (Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 2)
          return "   " + Properties.ModVariablesRight[2].Description;
        return string.Empty;
      }
    }

    [Browsable(false)]
    public string TMODR_Vrbl3_Name
    {
      get
      {
        if (Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 3)
          return "   " + Properties.ModVariablesRight[3].Description;
        return string.Empty;
      }
    }

    [Browsable(false)]
    public string TMODR_Vrbl4_Name
    {
      get
      {
        if (Properties.ModVariablesRight != null && Properties.ModVariablesRight.Count > 4)
          return "   " + Properties.ModVariablesRight[4].Description;
        return string.Empty;
      }
    }

    /// <summary>
    /// The scheme-level and truss-level TMOD gates can never both be true. When
    /// EditOnlyNonSchemable is false only this one holds, and when it is true this one is false.
    /// </summary>
    [Browsable(false)]
    public bool BrowsableSchemeTMODSettings => !EditOnlyNonSchemable;

    /// <summary>
    /// Requires both the non-schemable editing mode and TrussCanHaveTMOD. Clearing either one hides
    /// the right-end file row and every Show_ slot at once.
    /// </summary>
    [Browsable(false)]
    public bool BrowsableTrussTMODSettings => EditOnlyNonSchemable && TrussCanHaveTMOD;

    /// <summary>
    /// Plain wrapper over trussCanHaveTMOD. Changing it changes the visibility of all TMOD rows
    /// through BrowsableTrussTMODSettings.
    /// </summary>
    [Browsable(false)]
    public bool TrussCanHaveTMOD
    {
      get => trussCanHaveTMOD;
      set => trussCanHaveTMOD = value;
    }

    /// <summary>
    /// Mirrors the TMOD gate. Shape editing needs the non-schemable mode and TrussCanChangeShape
    /// together.
    /// </summary>
    [Browsable(false)]
    public bool BrowsableTrussShape => EditOnlyNonSchemable && TrussCanChangeShape;

    /// <summary>
    /// True only under the Plant configuration and only when allTrussTypes has at least one
    /// element. Any() throws if allTrussTypes is null, so that field must be set before the grid
    /// asks for this.
    /// </summary>
    [Browsable(false)]
    public bool BrowsableTrussTypeProperty => ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Plant) && allTrussTypes.Any();

    [Browsable(false)]
    public bool TrussCanChangeShape
    {
      get => trussCanChangeShape;
      set => trussCanChangeShape = value;
    }

    /// <summary>
    /// Uses a fixed ReadOnly(false) instead of ReadOnlyIsLocked, so the lock does not make this row
    /// read-only. Visibility still follows IsEngineeringViewable.
    /// </summary>
    [SortHint (10)]
    [LocDisplayName (Strings.ID.IDS_DESIGN_BCT_WIDTH)]
    [LocDescription (Strings.ID.IDS_DESIGN_BCT_WIDTH_TIP)]
    [CategorySortHint (Strings.ID.IDS_CATEGORY_ENGINEERING_PARAMETERS, 60)]
    [ReadOnly (false)]
    [DynamicBrowsable ("IsEngineeringViewable")]
    public Distance BottomChordTributaryWidth
    {
        // Each read builds a new Distance bounded by the roof-truss tributary-width minimum and
        // maximum. The setter writes only value.Value back into Properties.
        get { return new Distance (Properties.BottomChordTributaryWidth, DefaultConstants.RoofTrusses.BottomChordTributaryWidthMin, DefaultConstants.RoofTrusses.BottomChordTributaryWidthMax); }
        set { Properties.BottomChordTributaryWidth = value.Value; }
    }

    /// <summary>
    /// Shown only when IsBuildingCodeNBCC is true.
    /// </summary>
    [SortHint (15)]
    [LocDisplayName (BuildingCodeStrings.Property_RoofCeilingSupportType)]
    [LocDescription (BuildingCodeStrings.Description_RoofCeilingSupportType)]
    [CategorySortHint (Strings.ID.IDS_CATEGORY_ENGINEERING_PARAMETERS, 60)]
    [DynamicReadOnly ("ReadOnlyIsLocked")]
    [DynamicBrowsable ("IsBuildingCodeNBCC")]
    public EnumPicker RoofCeilingSupportType
    {
        get { return new EnumPicker (Properties.RoofCeilingSupportType); }
        // CurrentData is unboxed to CeilingType, which throws if the picker holds a value of any
        // other type.
        set { Properties.RoofCeilingSupportType = (CeilingType) value.CurrentData; }
    }

    /// <summary>
    /// Its read-only state comes from ReadOnlyGrid rather than ReadOnlyIsLocked. Its bounds are the
    /// truss distance-to-eave minimum and maximum, carried in a StringDistance.
    /// </summary>
    [SortHint(20)]
    [LocDisplayName(Strings.ID.IDS_ENGINEERING_USER_DEF_DIST_TO_OVERHANG)]
    [LocDescription(Strings.ID.IDS_ENGINEERING_USER_DEF_DIST_TO_OVERHANG_TIP)]
    [CategorySortHint(Strings.ID.IDS_CATEGORY_ENGINEERING_PARAMETERS,60)]
    [DynamicReadOnly("ReadOnlyGrid")]
    [DynamicBrowsable("IsEngineeringViewable")]
    public StringDistance UserDefinedDistanceToOverhang
    {
      get => new StringDistance(Properties.UserDefinedDistanceToOverhang, DefaultConstants.RoofTrusses.TrussDistanceToEaveMin, DefaultConstants.RoofTrusses.TrussDistanceToEaveMax);
      set => Properties.UserDefinedDistanceToOverhang = value.Value;
    }

    /// <summary>
    /// ReadOnly(true) means the grid never lets the user edit this row. It shares the
    /// distance-to-eave bounds with the user-defined row above it.
    /// </summary>
    [SortHint(25)]
    [LocDisplayName(Strings.ID.IDS_ENGINEERING_SYS_CALC_DIST_TO_OVERHANG)]
    [LocDescription(Strings.ID.IDS_ENGINEERING_USER_DEF_DIST_TO_OVERHANG_TIP)]
    [CategorySortHint(Strings.ID.IDS_CATEGORY_ENGINEERING_PARAMETERS,60)]
    [ReadOnly(true)]
    [DynamicBrowsable("IsEngineeringViewable")]
    public Distance SystemCalculatedDistanceToOverhang
    {
      get => new Distance(Properties.SystemCalculatedDistanceToOverhang, DefaultConstants.RoofTrusses.TrussDistanceToEaveMin, DefaultConstants.RoofTrusses.TrussDistanceToEaveMax);
      set => Properties.SystemCalculatedDistanceToOverhang = value.Value;
    }

    /// <summary>
    /// The six exposure rows below appear only while LormenixSpecialWindParametersActive is true, and
    /// they lock with ReadOnlyIsLocked.
    /// </summary>
    [SortHint(30)]
    [LocDisplayName(Strings.ID.IDS_ENGINEERING_LEFT_VERTICAL_EXPOSED_EXISTANCE)]
    [LocDescription(Strings.ID.IDS_ENGINEERING_LEFT_VERTICAL_EXPOSED_EXISTANCE_TIP)]
    [CategorySortHint(Strings.ID.IDS_CATEGORY_ENGINEERING_PARAMETERS,60)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("LormenixSpecialWindParametersActive")]
    public YesNo DisplayLeftEndVerticalExposed
    {
      // Wraps the stored bool in a YesNo for the grid, and the setter stores YesNo.Value back
      // unchanged. The other five exposure rows follow the same pattern.
      get => new YesNo(Properties.LeftEndVerticalExposed);
      set => Properties.LeftEndVerticalExposed = value.Value;
    }

    [SortHint( 35)]
    [LocDisplayName(Strings.ID.IDS_ENGINEERING_RIGHT_VERTICAL_EXPOSED_EXISTANCE)]
    [LocDescription(Strings.ID.IDS_ENGINEERING_RIGHT_VERTICAL_EXPOSED_EXISTANCE_TIP)]
    [CategorySortHint(Strings.ID.IDS_CATEGORY_ENGINEERING_PARAMETERS,60)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("LormenixSpecialWindParametersActive")]
    public YesNo DisplayRightEndVerticalExposed
    {
      get => new YesNo(Properties.RightEndVerticalExposed);
      set => Properties.RightEndVerticalExposed = value.Value;
    }

    [SortHint(40)]
    [LocDisplayName(Strings.ID.IDS_ENGINEERING_LEFT_CANTILEVER_EXPOSED_EXISTANCE)]
    [LocDescription(Strings.ID.IDS_ENGINEERING_LEFT_CANTILEVER_EXPOSED_EXISTANCE_TIP)]
    [CategorySortHint(Strings.ID.IDS_CATEGORY_ENGINEERING_PARAMETERS,60)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("LormenixSpecialWindParametersActive")]
    public YesNo DisplayLeftCantileverExposed
    {
      get => new YesNo(Properties.LeftCantileverExposed);
      set => Properties.LeftCantileverExposed = value.Value;
    }

    [SortHint(45)]
    [LocDisplayName(Strings.ID.IDS_ENGINEERING_RIGHT_CANTILEVER_EXPOSED_EXISTANCE)]
    [LocDescription(Strings.ID.IDS_ENGINEERING_RIGHT_CANTILEVER_EXPOSED_EXISTANCE_TIP)]
    [CategorySortHint(Strings.ID.IDS_CATEGORY_ENGINEERING_PARAMETERS,60)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("LormenixSpecialWindParametersActive")]
    public YesNo DisplayRightCantileverExposed
    {
      get => new YesNo(Properties.RightCantileverExposed);
      set => Properties.RightCantileverExposed = value.Value;
    }

    [SortHint(50)]
    [LocDisplayName(Strings.ID.IDS_ENGINEERING_LEFT_PORCH_EXISTANCE)]
    [LocDescription(Strings.ID.IDS_ENGINEERING_LEFT_PORCH_EXISTANCE_TIP)]
    [CategorySortHint(Strings.ID.IDS_CATEGORY_ENGINEERING_PARAMETERS,60)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("LormenixSpecialWindParametersActive")]
    public YesNo DisplayLeftPorchExposed
    {
      get => new YesNo(Properties.LeftPorchExposed);
      set => Properties.LeftPorchExposed = value.Value;
    }

    [SortHint(55)]
    [LocDisplayName(Strings.ID.IDS_ENGINEERING_RIGHT_PORCH_EXISTANCE)]
    [LocDescription(Strings.ID.IDS_ENGINEERING_RIGHT_PORCH_EXISTANCE_TIP)]
    [CategorySortHint(Strings.ID.IDS_CATEGORY_ENGINEERING_PARAMETERS,60)]
    [DynamicReadOnly("ReadOnlyIsLocked")]
    [DynamicBrowsable("LormenixSpecialWindParametersActive")]
    public YesNo DisplayRightPorchExposed
    {
      get => new YesNo(Properties.RightPorchExposed);
      set => Properties.RightPorchExposed = value.Value;
    }

		/// <summary>
		/// RefreshProperties.Repaint makes the grid redraw after a change, so other rows are shown
		/// again with their current values. The row sits in its own category, sorted at 65.
		/// </summary>
		[DynamicBrowsable("IsHolesBrowsable")]
		[SortHint(60)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint (Strings.ID.IDS_DISPLAY_OPTIONS_SHOW_HOLES, 65)]
		[LocDisplayName(Strings.ID.IDS_DISPLAY_OPTIONS_SHOW_HOLES)]
		[LocDescription(Strings.ID.IDS_DISPLAY_OPTIONS_SHOW_HOLES_TIP)]
		public YesNo Holes
		{
			get => new YesNo(Properties.Holes);
			set => Properties.Holes = value.Value;
		}

		/// <summary>
		/// Read-only gate shared by the TMOD rows and most engineering rows.
		/// </summary>
		[Browsable(false)]
    public bool ReadOnlyIsLocked
    {
      get
      {
        // An unlinked linked truss forces read-only whatever ReadOnly says. Otherwise, including
        // when there is no linked truss object at all, the result is simply ReadOnly.
        if (DisplayLinkedTrussProperties != null && DisplayLinkedTrussProperties.UnlinkTruss)
          return true;
        return ReadOnly;
      }
    }

		/// <summary>
		/// Takes the parapet attachment values from a changed display object. The pattern match is
		/// false for null and for any other IDisplayProperties type, so those inputs leave
		/// Properties untouched, and only DisplayParapetAttachmentInputProperties assigns its
		/// ContainedProperties.
		/// </summary>
		private void ParapetPropertiesChanged(IDisplayProperties displayProps)
		{
			if (displayProps is DisplayParapetAttachmentInputProperties parapetProps)
				Properties.ParapetAttachmentProperties = parapetProps.ContainedProperties;
		}
		#endregion

	}

}
