/*
 * Presents one plane's roof or ceiling material settings in a property grid. It wraps a
 * RoofMaterialProperties object and publishes Display* properties. The grid finds their
 * visibility, read-only state, labels and descriptions by name, through the Dynamic* attributes
 * that point at the Browsable*, ReadOnly* and Display*Name members. Construction stores the plane
 * mode and building code, then takes new loading-material objects built from the code's roof,
 * ceiling and gable materials; in component design mode these seed the wrapped properties and the
 * mode drops to set design. The supported-material pickers draw on four loading-material
 * collections fetched lazily from the batten materials loading library through
 * LibrarySettingsAccessor. Their getters first repair the current selection
 * (PatchUpSupportedMaterial, then HandleMaterialTypeSelection) and only then build the picker;
 * their setters store a new instance of the chosen entry and resync batten spacing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Daldaren.Utilities;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using BuildingCodeStrings = LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings;
using LormeNix.Engineering.Loading;
using LormeNix.Engineering.Loading.Display;
using Daldaren.Materials;
using LormeNix.Settings;
using LormeNix.Common;
using LormeNix.Foundation.Units;
using Daldaren.ServiceInterfaces;
using Daldaren.LocalizedStrings;
using DefaultConstants = Daldaren.Shared.DefaultConstants;
using LormeNix.Infrastructure.Resources.Strings;
using Strings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Shared.DisplayProperties
{
  public class DisplayRoofMaterialProperties : DisplayPropertiesBase, ILibrarySettingsAccessorConsumer, IMaterialSubstitutionDisplayProperties
  {
    /// <summary>
    /// The wrapped properties that every Display* member reads and writes, and that
    /// GetBaseProperties returns; most Browsable and range members dereference it, so it must not
    /// be null.
    /// </summary>
    private RoofMaterialProperties roofMaterialProps;

    /// <summary>
    /// When null, the pickers fall back to the library collections or a generated "Default"
    /// material instead of building-code materials.
    /// </summary>
    [NonSerialized]
    private IBuildingCode buildingCode;

    /// <summary>
    /// Building-code material objects are created in SetBuildingCodeMaterials and stay null when
    /// the constructor gets no building code.
    /// </summary>
    [NonSerialized]
    private MaterialLoadingProperties roofBuildingCodeMaterial;

    [NonSerialized]
    private MaterialLoadingProperties ceilingBuildingCodeMaterial;

    [NonSerialized]
    private MaterialLoadingProperties gableBuildingCodeMaterial;

    /// <summary>
    /// Set by the constructor from the plane; SetBuildingCodeMaterials turns ComponentDesign into
    /// SetDesign, so the Browsable checks that test for either mode see SetDesign afterwards.
    /// </summary>
    [NonSerialized]
    private ePlaneMode mode;

    [Browsable(false)]
    public bool endDefProperties;

    /// <summary>
    /// Supplied through the ILibrarySettingsAccessorConsumer property below; the batten materials
    /// loading library is read through it without a null check, so it must be assigned before any
    /// loading collection is read.
    /// </summary>
    private ILibrarySettingsAccessor librarySettingsAccessor;

    /// <summary>
    /// Lazily filled by RoofLoadingMaterials; not serialized, so it is fetched again after
    /// deserialization or after ResetMaterials clears it.
    /// </summary>
    [NonSerialized]
    private MaterialLoadingPropsCollection _roofLoadingMaterials;

    /// <summary>
    /// Cache behind CeilingLoadingMaterials, filled and cleared the same way as the roof cache.
    /// </summary>
    [NonSerialized]
    private MaterialLoadingPropsCollection _ceilingLoadingMaterials;

    /// <summary>
    /// Cache behind SoffitLoadingMaterials, which feeds the roof overhang picker.
    /// </summary>
    [NonSerialized]
    private MaterialLoadingPropsCollection _soffitLoadingMaterials;

    /// <summary>
    /// Cache behind GableLoadingMaterials, used instead of the roof list on vertical planes.
    /// </summary>
    [NonSerialized]
    private MaterialLoadingPropsCollection _gableLoadingMaterials;

    [Browsable(false)]
    public RoofMaterialProperties RoofMaterialProps { get { return roofMaterialProps; } set { roofMaterialProps = value; } }

    /// <summary>
    /// Assigning this after construction does not rebuild the building-code material objects; only
    /// the null checks in the picker getters see the new value.
    /// </summary>
    [Browsable(false)]
    public IBuildingCode BuildingCode { get { return buildingCode; } set { buildingCode = value; } }

    /// <summary>
    /// On a vertical plane this returns the gable material object, so the roof supported-material
    /// picker repairs against the gable building-code material there.
    /// </summary>
    [Browsable(false)]
    public MaterialLoadingProperties RoofBuildingCodeMaterial { get { return IsPlaneVertical ? gableBuildingCodeMaterial : roofBuildingCodeMaterial; } }

    [Browsable(false)]
    public MaterialLoadingProperties CeilingBuildingCodeMaterial { get { return ceilingBuildingCodeMaterial; } }

    [Browsable(false)]
    public MaterialLoadingProperties GableBuildingCodeMaterial { get { return gableBuildingCodeMaterial; } }

    [Browsable(false)]
    public ePlaneMode Mode { get { return mode; } set { mode = value; } }

    /// <summary>
    /// Read with CategoryName by every DynamicCategorySortHint attribute in this class, so all
    /// displayed properties land in the same grid category.
    /// </summary>
    [Browsable(false)]
    public UInt16 CategoryHint
    {
      get { return categoryHint; }
      set { categoryHint = value; }
    }

    [Browsable(false)]
    public Strings.ID CategoryName
    {
      get { return categoryName; }
      set { categoryName = value; }
    }

    /// <summary>
    /// Minimum Batten length
    /// </summary>
    private float MinBattenLengthMinValue
    {
      // Lower bound of DisplayMinBattenLength: 100 mm converted to internal units; the upper bound
      // below is 1000 mm.
      get { return UnitsFactory.DefaultInstance.DistanceToInternal(100f, Units.LengthUnits.MM); }
    }

    /// <summary>
    /// Maximum Batten length
    /// </summary>
    private float MinBattenLengthMaxValue
    {
      get { return UnitsFactory.DefaultInstance.DistanceToInternal(1000f, Units.LengthUnits.MM); }
    }
    /// <summary>
    /// Minimum batten spacing
    /// </summary>
    private float BattenSpacingMinValue
    {
      get
      {
        // Piggyback planes and the Asia Pacific configuration get a fixed range of 300 to 1200 mm;
        // every other case takes its bounds from a supported material.
        if (roofMaterialProps.IsPiggyback || ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific))
        {
          // Batten spacing pertains to piggyback plane.
          return UnitsFactory.DefaultInstance.DistanceToInternal(300f, Units.LengthUnits.MM);
        }

        // When the roof supported-material picker is shown, the roof material's MinSpacing is the
        // bound; otherwise the ceiling material's MinSpacing is. DistanceFromSuite converts the
        // stored value for the Distance editor.
        return BrowsableDisplayRoofSupportedMaterial ?
          UnitsFactory.DefaultInstance.DistanceFromSuite(roofMaterialProps.RoofSupportedMaterial.MinSpacing) :
          UnitsFactory.DefaultInstance.DistanceFromSuite(roofMaterialProps.CeilingSupportedMaterial.MinSpacing);
      }
    }
    /// <summary>
    ///Maximum batten spacing
    /// </summary>
    private float BattenSpacingMaxValue
    {
      get
      {

        // Mirrors BattenSpacingMinValue: 1200 mm for piggyback or Asia Pacific, otherwise
        // MaxSpacing of the roof or ceiling supported material.
        if (roofMaterialProps.IsPiggyback || ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific))
        {
          // Batten spacing pertains to piggyback plane.
          return UnitsFactory.DefaultInstance.DistanceToInternal(1200f, Units.LengthUnits.MM);
        }

        // The choice between roof and ceiling follows the same
        // BrowsableDisplayRoofSupportedMaterial test as the lower bound, so both bounds always
        // come from the same material.
        return BrowsableDisplayRoofSupportedMaterial ?
          UnitsFactory.DefaultInstance.DistanceFromSuite(roofMaterialProps.RoofSupportedMaterial.MaxSpacing) :
          UnitsFactory.DefaultInstance.DistanceFromSuite(roofMaterialProps.CeilingSupportedMaterial.MaxSpacing);
      }
    }

    /// <summary>
    /// Restraint spacing shares the batten spacing bounds, which fits DisplayBattensSpacing writing
    /// one value into both spacings.
    /// </summary>
    private float RestraintSpacingMinValue
    {
      get
      {
        return (BattenSpacingMinValue);
      }
    }
    private float RestraintSpacingMaxValue
    {
      get
      {
        return (BattenSpacingMaxValue);
      }
    }

    private float OffsetFromEaveMinValue
    {
      get
      {
        // In the SAL configuration eave offsets may range from 0 to 1000 mm; elsewhere the range
        // is 100 to 300 mm. Ridge, hip and valley offsets repeat this rule.
        if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SAL))
        {
          return UnitsFactory.DefaultInstance.DistanceToInternal(0f, Units.LengthUnits.MM);
        }
        return UnitsFactory.DefaultInstance.DistanceToInternal(100f, Units.LengthUnits.MM);
      }
    }
    private float OffsetFromEaveMaxValue
    {
      get
      {
        // Upper bound of the eave offset: 1000 mm under SAL, otherwise 300 mm.
        if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SAL))
        {
          return UnitsFactory.DefaultInstance.DistanceToInternal(1000f, Units.LengthUnits.MM);
        }
        return UnitsFactory.DefaultInstance.DistanceToInternal(300f, Units.LengthUnits.MM);
      }
    }

    private float OffsetFromRidgeLineMinValue
    {
      get
      {
        // Ridge offset lower bound: 0 mm under SAL, otherwise 100 mm.
        if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SAL))
        {
          return UnitsFactory.DefaultInstance.DistanceToInternal(0f, Units.LengthUnits.MM);
        }
        return UnitsFactory.DefaultInstance.DistanceToInternal(100f, Units.LengthUnits.MM);
      }
    }
    private float OffsetFromRidgeLineMaxValue
    {
      get
      {
        if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SAL))
        {
          return UnitsFactory.DefaultInstance.DistanceToInternal(1000f, Units.LengthUnits.MM);
        }
        return UnitsFactory.DefaultInstance.DistanceToInternal(300f, Units.LengthUnits.MM);
      }
    }

    private float OffsetFromHipLineMinValue
    {
      get
      {
        // Hip offset lower bound, same values as eave and ridge.
        if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SAL))
        {
          return UnitsFactory.DefaultInstance.DistanceToInternal(0f, Units.LengthUnits.MM);
        }
        return UnitsFactory.DefaultInstance.DistanceToInternal(100f, Units.LengthUnits.MM);
      }
    }
    private float OffsetFromHipLineMaxValue
    {
      get
      {
        if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SAL))
        {
          return UnitsFactory.DefaultInstance.DistanceToInternal(1000f, Units.LengthUnits.MM);
        }
        return UnitsFactory.DefaultInstance.DistanceToInternal(300f, Units.LengthUnits.MM);
      }
    }

    private float OffsetFromValleyLineMinValue
    {
      get
      {
        // Valley offset lower bound, same values as the other offsets.
        if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SAL))
        {
          return UnitsFactory.DefaultInstance.DistanceToInternal(0f, Units.LengthUnits.MM);
        }
        return UnitsFactory.DefaultInstance.DistanceToInternal(100f, Units.LengthUnits.MM);
      }
    }
    private float OffsetFromValleyLineMaxValue
    {
      get
      {
        if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SAL))
        {
          return UnitsFactory.DefaultInstance.DistanceToInternal(1000f, Units.LengthUnits.MM);
        }
        return UnitsFactory.DefaultInstance.DistanceToInternal(300f, Units.LengthUnits.MM);
      }
    }
    #region Browsable Methods
    /// <summary>
    /// Many labels and Browsable members branch on this. It is evaluated on each read, so the grid
    /// sees the current configuration at every refresh.
    /// </summary>
    [Browsable(false)]
    public bool IsAsiaPacific { get { return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific); } }

    [Browsable(false)]
    public bool ReadOnlyPiggybackSpecifyRoofMaterial
    {
      // Target of DynamicReadOnly on DisplaySpecifyRoofMaterial. Its setter also checks it, so
      // piggyback planes in Asia Pacific keep their SpecifyRoofMaterial value even if a write gets
      // through.
      get { return IsAsiaPacific && roofMaterialProps.IsPiggyback; }
    }

    [Browsable(false)]
    public bool IsPlaneVertical
    {
      get {
        // True when the parent plane's pitch lies within ToleranceAngle of the vertical pitch.
        // Such a roof plane is treated as a gable: it uses the gable building-code material, the
        // gable loading list and gable labels, and the roof batten options are hidden.
        return Math.Abs(RoofMaterialProps.ParentPlaneProps.Pitch - DefaultConstants.Planes.VerticalPitch) < Units.ToleranceAngle;
      }
    }

    [Browsable(false)]
    public string DisplayRoofSupportedMaterialName
    {
      get
      {
        // Resolved through DynamicDisplayName on DisplayRoofSupportedMaterial. Outside Asia
        // Pacific the roof, ceiling and gable pickers share the same generic name and description
        // strings.
        return IsAsiaPacific ? Strings.Text(BuildingCodeStrings.BC_MTF_003) : Strings.Text(Strings.ID.COMPONENTSHAPE_INFO_017);
      }
    }

    [Browsable(false)]
    public string DisplayRoofSupportedMaterialDescr
    {
      get
      {
        return IsAsiaPacific ? Strings.Text(BuildingCodeStrings.BC_MTF_004) : Strings.Text(Strings.ID.COMPONENTSHAPE_INFO_018);
      }
    }

    [Browsable(false)]
    public string DisplayRoofTrussTopChordDeadLoadName
    {
      get
      {
        // Outside Asia Pacific a single generic label is used. In Asia Pacific the label depends
        // on whether the plane is vertical, so the same load row reads as a roof or a gable load.
        if (!IsAsiaPacific)
        {
          return Strings.Text(Strings.ID.COMPONENTSHAPE_INFO_019);
        }

        return !IsPlaneVertical ? Strings.Text(BuildingCodeStrings.BC_MTF_012) : Strings.Text(BuildingCodeStrings.BC_MTF_010);
      }
    }

    [Browsable(false)]
    public string DisplayRoofTrussTopChordDeadLoadDescr
    {
      get
      {
        // Description counterpart of the label above, chosen by the same two tests.
        if (!IsAsiaPacific)
        {
          return Strings.Text(Strings.ID.COMPONENTSHAPE_INFO_020);
        }

        return !IsPlaneVertical ? Strings.Text(BuildingCodeStrings.BC_MTF_013) : Strings.Text(BuildingCodeStrings.BC_MTF_011);
      }
    }

    [Browsable(false)]
    public string DisplayCeilingSupportedMaterialName
    {
      get
      {
        // Ceiling picker label; only Asia Pacific gets a ceiling-specific string.
        return IsAsiaPacific ? Strings.Text(BuildingCodeStrings.BC_MTF_023) : Strings.Text(Strings.ID.COMPONENTSHAPE_INFO_017);
      }
    }

    [Browsable(false)]
    public string DisplayCeilingSupportedMaterialDescr
    {
      get
      {
        return IsAsiaPacific ? Strings.Text(BuildingCodeStrings.BC_MTF_024) : Strings.Text(Strings.ID.COMPONENTSHAPE_INFO_018);
      }
    }

    [Browsable(false)]
    public string DisplayRoofTrussBottomChordDeadLoadName
    {
      get
      {
        // Label of the bottom chord (ceiling) dead load row; Asia Pacific uses building-code
        // strings.
        return IsAsiaPacific ? Strings.Text(BuildingCodeStrings.BC_MTF_025) : Strings.Text(Strings.ID.COMPONENTSHAPE_INFO_021);
      }
    }

    [Browsable(false)]
    public string DisplayRoofTrussBottomChordDeadLoadDescr
    {
      get
      {
        return IsAsiaPacific ? Strings.Text(BuildingCodeStrings.BC_MTF_026) : Strings.Text(Strings.ID.COMPONENTSHAPE_INFO_022);
      }
    }

    [Browsable(false)]
    public string DisplayGableSupportedMaterialName
    {
      get
      {
        // Gable picker label, chosen by configuration like the roof and ceiling labels.
        return IsAsiaPacific ? Strings.Text(BuildingCodeStrings.BC_MTF_008) : Strings.Text(Strings.ID.COMPONENTSHAPE_INFO_017);
      }
    }

    [Browsable(false)]
    public string DisplayGableSupportedMaterialDescr
    {
      get
      {
        return IsAsiaPacific ? Strings.Text(BuildingCodeStrings.BC_MTF_009) : Strings.Text(Strings.ID.COMPONENTSHAPE_INFO_018);
      }
    }

    [Browsable(false)]
    public string DisplayMaterialTypeHelp
    {
      get
      {
        // Help text for DisplayMaterialType: one string for ceiling planes and another for every
        // other plane type.
        return roofMaterialProps.PlaneType == PlaneType.Ceiling? 
          Strings.Text(Strings.ID.COMPONENTSHAPE_INFO_012) : 
          Strings.Text(Strings.ID.COMPONENTSHAPE_INFO_011);
      }
    }

    [Browsable(false)]
    public string DisplaySheathingMaterialTypeHelp
    {
      get
      {
        // Help text for the sheathing selection, split the same way by plane type.
        return roofMaterialProps.PlaneType == PlaneType.Ceiling ? 
          Strings.Text(Strings.ID.COMPONENTSHAPE_INFO_015) : 
          Strings.Text(Strings.ID.COMPONENTSHAPE_INFO_014);
      }
    }
    #endregion

    [Browsable(false)]
    public bool BrowsableAllPlaneAndSpecifyRoofMaterial
    {
      // Master visibility switch: most Browsable members below require it, so setting
      // SpecifyRoofMaterial to No hides the material detail rows.
      get { return roofMaterialProps.SpecifyRoofMaterial; }
    }

    /// <summary>
    /// Browsable is true for Restraint spacing
    /// </summary>
    private bool BrowsableRestraintSpacing
    {
      get
      {
        // Batten material never shows restraint spacing. Otherwise it needs SpecifyRoofMaterial
        // and set or component design mode. Roof planes then need sheathing with the roof
        // supported material's spacing method set to Spacing. Ceiling planes need sheathing or
        // Asia Pacific, with the ceiling material's spacing method set to Spacing. Every other
        // case, including other plane types, returns false.
        if (roofMaterialProps.IsBattensMaterialType)
        {
          return false;
        }

        if (BrowsableAllPlaneAndSpecifyRoofMaterial)
        {
          if (Mode == ePlaneMode.SetDesign || Mode == ePlaneMode.ComponentDesign)
          {
            if (roofMaterialProps.IsRoof)
            {
              return roofMaterialProps.IsSheathingMaterialType && roofMaterialProps.RoofSupportedMaterial.ML_SpacingMethod == MaterialLoadingProperties.SpacingMethod.Spacing;
            }
            else if (roofMaterialProps.IsCeiling)
            {
              return (roofMaterialProps.IsSheathingMaterialType || IsAsiaPacific) && roofMaterialProps.CeilingSupportedMaterial.ML_SpacingMethod == MaterialLoadingProperties.SpacingMethod.Spacing;
            }
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Browsable is true For Material Type Sheathing
    /// </summary>
    [Browsable(false)]
    public bool BrowsableSheathing
    {
      get
      {
        // Gates the sheathing selection and the decking orientation and row offset rows.
        return BrowsableAllPlaneAndSpecifyRoofMaterial && roofMaterialProps.IsSheathingMaterialType;
      }
    }

    /// <summary>
    /// Browsable is True For Material Type Battens
    /// </summary>
    [Browsable(false)]
    public bool BrowsableBattens
    {
      get
      {
        // Gates the batten material selection and minimum batten length.
        return BrowsableAllPlaneAndSpecifyRoofMaterial && roofMaterialProps.IsBattensMaterialType;
      }
    }

    /// <summary>
    /// Browsable is True Only the Component/Set Design.
    /// </summary>
    [Browsable(false)]
    public bool BrowsableBattenSpacing
    {
      get
      {
        // Batten spacing shows in set or component design; a piggyback plane shows it in any mode.
        // For example, a piggyback plane with battens and SpecifyRoofMaterial on shows the row
        // even outside design modes.
        return BrowsableAllPlaneAndSpecifyRoofMaterial && roofMaterialProps.IsBattensMaterialType && 
          (Mode == ePlaneMode.SetDesign || Mode == ePlaneMode.ComponentDesign || roofMaterialProps.IsPiggyback);
      }
    }

    /// <summary>
    /// Browsable is True when Material Type is Suspended
    /// </summary>
    [Browsable(false)]
    public bool BrowsableSpacingMethod
    {
      // Depends only on the suspended material type; unlike most gates it does not test
      // SpecifyRoofMaterial.
      get { return roofMaterialProps.IsSuspendedMaterialType; }
    }

    /// <summary>
    /// Browsable is True for roof planes
    /// Material Type is Battens
    /// </summary>
    [Browsable(false)]
    public bool BrowsableRoofBattens
    {
      get
      {
        // Battens on a sloped roof plane. The hip, valley, eave, ridge, cyclonic and
        // run-through-valley rows all require this.
        return BrowsableAllPlaneAndSpecifyRoofMaterial 
            && roofMaterialProps.IsRoof 
            && !IsPlaneVertical 
            && roofMaterialProps.IsBattensMaterialType;
      }
    }

    [Browsable(false)]
    public bool BrowsableCeilingBattens
    {
      get
      {
        // Ceiling counterpart of BrowsableRoofBattens; it has no vertical test.
        return BrowsableAllPlaneAndSpecifyRoofMaterial && roofMaterialProps.IsCeiling && roofMaterialProps.IsBattensMaterialType;
      }
    }

    [Browsable(false)]
    public bool BrowsableHipBattenProps
    {
      get
      {
        // Hip offset shows only when battens at hip lines are included.
        return BrowsableRoofBattens && RoofMaterialProps.IncludeHipLineBattens;
      }
    }
    [Browsable(false)]
    public bool BrowsableValleyBattenProps
    {
      get
      {
        // Valley offset, count and match rows show only when valley battens are included.
        return BrowsableRoofBattens && RoofMaterialProps.IncludeValleyLineBattens;
      }
    }
    [Browsable(false)]
    public bool BrowsableValleyBattenMaterial
    {
      get
      {
        // The separate valley batten material is offered only when it is not set to match the
        // normal batten material.
        return BrowsableValleyBattenProps && !RoofMaterialProps.MatchBattenMaterial;
      }
    }
    [Browsable(false)]
    public bool BrowsableDisplayRoofSupportedMaterial
    {
      get
      {
        // The roof picker needs a sloped roof plane, Asia Pacific and a design mode. The gable
        // picker below is the same test with the plane vertical, so at most one of the two shows
        // at a time.
        return BrowsableAllPlaneAndSpecifyRoofMaterial && roofMaterialProps.IsRoof && !IsPlaneVertical && IsAsiaPacific
            && (Mode == ePlaneMode.SetDesign || Mode == ePlaneMode.ComponentDesign);
      }
    }

    /// <summary>
    /// Browsable when APR and Material Type is Battens with Set and Component Design mode.
    /// </summary>
    [Browsable(false)]
    public bool BrowsableDisplayRoofOverhangMaterial
    {
      get
      {
        // Adds Asia Pacific and a design mode to the sloped-roof batten test.
        return IsAsiaPacific && BrowsableRoofBattens && (Mode == ePlaneMode.SetDesign || Mode == ePlaneMode.ComponentDesign);
      }
    }

    /// <summary>
    /// Browsable when APR with Set and Component Design mode and is in vertical plane
    /// </summary>
    [Browsable(false)]
    public bool BrowsableDisplayGableSupportedMaterial
    {
      get
      {
        // Vertical-plane counterpart of BrowsableDisplayRoofSupportedMaterial.
        return BrowsableAllPlaneAndSpecifyRoofMaterial && roofMaterialProps.IsRoof && IsPlaneVertical && IsAsiaPacific
            && (Mode == ePlaneMode.SetDesign || Mode == ePlaneMode.ComponentDesign);
      }
    }

    /// <summary>
    /// Browsable when the roof overhang material or the gable supported material is browsable
    /// </summary>
    [Browsable(false)]
    public bool BrowsableDisplayRoofOrGableSupportedMaterialLoad
    {
      get
      {
        // The top chord dead load row follows either gate, so it appears both with the overhang
        // material on sloped batten roofs and with the gable picker on vertical planes.
        return BrowsableDisplayRoofOverhangMaterial || BrowsableDisplayGableSupportedMaterial;
      }
    }

    [Browsable(false)]
    public bool BrowsableDisplayCeilingSupportedMaterial
    {
      get
      {
        // Ceiling picker: ceiling plane, Asia Pacific, SpecifyRoofMaterial and a design mode.
        return BrowsableAllPlaneAndSpecifyRoofMaterial && roofMaterialProps.IsCeiling && IsAsiaPacific
          && (Mode == ePlaneMode.SetDesign || Mode == ePlaneMode.ComponentDesign);
      }
    }

    [Browsable(false)]
    public bool BrowsableDisplayCeilingSupportedMaterialLoad
    {
      get
      {
        // The ceiling load row needs the ceiling picker to be shown, and then Asia Pacific or a
        // material type other than None.
        return BrowsableDisplayCeilingSupportedMaterial && (IsAsiaPacific
          || (roofMaterialProps.MaterialType != RoofMaterialProperties.RoofMaterialType.None));
      }
    }

    /// <summary>
    /// Read Only is always True for roof and ceiling plane.
    /// </summary>
    [Browsable(false)]
    public bool ReadOnlyMaterialLoad
    {
      // Both dead load rows are shown read-only, so their values change only when another
      // supported material is picked.
      get { return true; }
    }

    /// <summary>
    /// Visibility for Roof Permanent Action.
    /// (Material type must be Sheathing] and mode is Set Design
    /// </summary>
    [Browsable(false)]
    public bool BrowsableDisplayRoofPermanentAction
    {
      get
      {
        // && binds tighter than ||, so this is true when sheathing is shown and either the plane
        // is not a ceiling in set design, or the mode is component design.
        return BrowsableSheathing && (!roofMaterialProps.IsCeiling && Mode == ePlaneMode.SetDesign || Mode == ePlaneMode.ComponentDesign);
      }
    }

    #region CategoryHint & CategoryName
    /// <summary>
    /// Starting values behind CategoryHint and CategoryName; changing them moves every displayed
    /// property to another category or sort position.
    /// </summary>
    UInt16 categoryHint = (UInt16)CategorySortHint.Setup_MaterialProperties;
    Daldaren.LocalizedStrings.Strings.ID categoryName = Strings.ID.PARAMETRIC_PLANE_MATERIAL_PROPERTIES;
    #endregion
    /// <summary>
    /// Works directly on the plane's own RoofMaterialProps instance, so edits made through the grid
    /// go into the plane properties.
    /// </summary>
    public DisplayRoofMaterialProperties(PropertiesPlane props, IBuildingCode bCode)
    {
      roofMaterialProps = props.RoofMaterialProps;

      // Mode must be set before SetBuildingCodeMaterials, which tests it and may change it.
      Mode = props.Mode;

      BuildingCode = bCode;
      SetBuildingCodeMaterials(BuildingCode);
    }

    /// <summary>
    /// Works on a new RoofMaterialProperties built from props; GetBaseProperties hands that object
    /// back. The mode comes from the parent plane properties.
    /// </summary>
    public DisplayRoofMaterialProperties(RoofMaterialProperties props, IBuildingCode bCode)
    {
      roofMaterialProps = new RoofMaterialProperties(props);

      Mode = props.ParentPlaneProps.Mode;

      BuildingCode = bCode;
      // Runs after roofMaterialProps and Mode are assigned, because it reads both.
      SetBuildingCodeMaterials(BuildingCode);
    }

    /// <summary>
    /// Set the building code material object when we get the building code.
    /// We are doing this now because the building code will change when surfaceOptions changes
    /// Note: This step is more helpful in the pop up dialog but not a necessity.
    /// </summary>
    /// <param name="buildingCodeOverride">IBuildingCode</param>
    private void SetBuildingCodeMaterials(IBuildingCode buildingCodeOverride)
    {
      // With no building code, the building-code material objects stay null and the wrapped
      // properties are left as they are.
      if (buildingCodeOverride != null)
      {
        //We would as well want to display the building code material as it is. Even if we modify our properties 
        //We should make a copy of the building code material so that we un-ref to the building code
        roofBuildingCodeMaterial = new MaterialLoadingProperties(buildingCodeOverride.RoofPlaneMaterial);
        ceilingBuildingCodeMaterial = new MaterialLoadingProperties(buildingCodeOverride.CeilingPlaneMaterial);
        gableBuildingCodeMaterial = new MaterialLoadingProperties(buildingCodeOverride.GablePlaneMaterial);

        // Component design seeds all four supported materials from the building code. Roof,
        // ceiling and gable get the new objects built above, and the overhang gets the code's own
        // object. The mode then drops to SetDesign, so the seeding is not repeated for this
        // instance.
        if (Mode == ePlaneMode.ComponentDesign)
        {
          //Needed to preserve existing CEBD behavior to simply intialize the material to that of the
          //building code when no existing material is set
          roofMaterialProps.RoofSupportedMaterial = roofBuildingCodeMaterial;
          roofMaterialProps.CeilingSupportedMaterial = ceilingBuildingCodeMaterial;
          roofMaterialProps.GableSupportedMaterial = gableBuildingCodeMaterial;
          roofMaterialProps.RoofOverhangSupportedMaterial = buildingCodeOverride.RoofOverhangMaterial;

          MaterialLoadingProperties.FixingMethod fMethod;
          // In Asia Pacific the material type follows the building code's fixing method. For
          // example, a sloped roof whose code roof material uses FixingMethod.Direct becomes
          // Sheathing; a vertical plane reads the gable material's method instead.
          if (roofMaterialProps.IsRoof)
          {
            if (IsAsiaPacific)
            {
              fMethod = IsPlaneVertical ? gableBuildingCodeMaterial.ML_FixingMethod : roofBuildingCodeMaterial.ML_FixingMethod;
              roofMaterialProps.MaterialType = ConvertMaterialType(fMethod);
            }

            // Roof planes, vertical ones included, take the batten spacing from the roof supported
            // material's restraint spacing.
            roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(roofMaterialProps.RoofSupportedMaterial.RestraintSpacing));
          }
          else
          {
            if (IsAsiaPacific)
            {
              // Any plane that is not a roof takes its type from the ceiling material's fixing
              // method and its spacing from the ceiling supported material.
              roofMaterialProps.MaterialType = ConvertMaterialType(ceilingBuildingCodeMaterial.ML_FixingMethod);
            }

            roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(roofMaterialProps.CeilingSupportedMaterial.RestraintSpacing));
          }
          // From here on, every check for SetDesign or ComponentDesign is still satisfied, so
          // design-only rows stay visible.
          Mode = ePlaneMode.SetDesign;
        }
      }
    }

    #region all supported material properties

    /// <summary>
    /// Gets or sets set when creating new plane
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_SpecifyRoofMaterial_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_SpecifyRoofMaterial_DESCR)]
    [RefreshProperties(RefreshProperties.All), DynamicReadOnly("ReadOnlyPiggybackSpecifyRoofMaterial")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)0)]
    public YesNo DisplaySpecifyRoofMaterial
    {
      get
      {
        // Shown as Yes or No. RefreshProperties.All makes the grid re-evaluate every Browsable
        // gate after a change, since nearly all rows depend on this flag.
        return new YesNo(roofMaterialProps.SpecifyRoofMaterial);
      }
      set
      {
        // The piggyback read-only rule is enforced here as well as through the attribute.
        if (!ReadOnlyPiggybackSpecifyRoofMaterial)
        {
          roofMaterialProps.SpecifyRoofMaterial = value.Value;
        }
      }
    }

    /// <summary>
    /// Select the Material Type
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_COMP_COMP_GENERICAPPLICATION_MaterialType)]
    [DynamicDescription("DisplayMaterialTypeHelp"), DynamicBrowsable("BrowsableAllPlaneAndSpecifyRoofMaterial")]
    [RefreshProperties(RefreshProperties.All)]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)5)]
    public EnumPicker DisplayMaterialType
    {

      get
      {
          // Battens and Sheathing are offered by default; Asia Pacific ceiling planes also get
          // Suspended and None.
          Enum[] arr = new Enum[] {
              RoofMaterialProperties.RoofMaterialType.Battens, RoofMaterialProperties.RoofMaterialType.Sheathing };
          if (IsAsiaPacific && roofMaterialProps.PlaneType == PlaneType.Ceiling)
          {
            arr = new Enum[] {
                        RoofMaterialProperties.RoofMaterialType.Battens, RoofMaterialProperties.RoofMaterialType.Sheathing,
                        RoofMaterialProperties.RoofMaterialType.Suspended, RoofMaterialProperties.RoofMaterialType.None };
          }
          return new EnumPicker(roofMaterialProps.MaterialType, arr);
      }

      set
      {
        // The type is stored first, because HandleMaterialTypeSelection filters the loading list
        // by roofMaterialProps.MaterialType.
        roofMaterialProps.MaterialType = (RoofMaterialProperties.RoofMaterialType)value.CurrentData;

          MaterialLoadingProperties theNewSupportedMaterial;
          bool needUpdate = false;
          // Ceiling planes use the ceiling list, vertical planes the gable list, and other planes
          // the roof list. The current material passed next is chosen by the same rule, so list
          // and material always match.
          MaterialLoadingPropsCollection loadingMaterials =
                roofMaterialProps.PlaneType == PlaneType.Ceiling ? CeilingLoadingMaterials : (IsPlaneVertical ? GableLoadingMaterials : RoofLoadingMaterials);

          // The current material passed here is the one that matches the list chosen above.
          HandleMaterialTypeSelection(roofMaterialProps, loadingMaterials,
            roofMaterialProps.PlaneType == PlaneType.Ceiling ? roofMaterialProps.CeilingSupportedMaterial : (IsPlaneVertical ? roofMaterialProps.GableSupportedMaterial : roofMaterialProps.RoofSupportedMaterial),
            out theNewSupportedMaterial, out needUpdate);

          // A replacement exists only when the current material is missing from the filtered list.
          // For example, switching from Battens to Sheathing when the filter returns "X" and "Y"
          // makes the supported material a new instance built from "X", and batten spacing takes
          // X's restraint spacing.
          if (theNewSupportedMaterial != null && needUpdate)
          {
              if (roofMaterialProps.PlaneType == PlaneType.Ceiling)
              {
                  roofMaterialProps.CeilingSupportedMaterial = new MaterialLoadingProperties(theNewSupportedMaterial);
                  roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(roofMaterialProps.CeilingSupportedMaterial.RestraintSpacing));
              }
              else if (IsPlaneVertical)
              {
                  roofMaterialProps.GableSupportedMaterial = new MaterialLoadingProperties(theNewSupportedMaterial);
                  roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(roofMaterialProps.GableSupportedMaterial.RestraintSpacing));
              }
              else
              {
                  roofMaterialProps.RoofSupportedMaterial = new MaterialLoadingProperties(theNewSupportedMaterial);
                  roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(roofMaterialProps.RoofSupportedMaterial.RestraintSpacing));
              }
          }
      }
    }

    /// <summary>
    /// Select the Sheathing Material Selection
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_SelectSheathingMaterial_NAME)]
    [DynamicDescription("DisplaySheathingMaterialTypeHelp"), DynamicBrowsable("BrowsableSheathing")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)7)]
    public DisplayNonDesignMaterial DisplaySheathingMaterialSelection
    {
      get
      {
        // Wraps the current sheathing selection with FacilityAccessor from the base class; the
        // setter stores the selection the editor returns.
        return new DisplayNonDesignMaterial(roofMaterialProps.SheathingMaterialSelection, FacilityAccessor);
      }
      set
      {
        roofMaterialProps.SheathingMaterialSelection = value.MaterialSelection;
      }
    }

    /// <summary>
    /// Select the decking orientation
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_DeckingOrien_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_DecOrien_DESCR)]
    [DynamicBrowsable("BrowsableSheathing")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)12)]
    public EnumPicker DeckingOrientation
    {
      get
      {
        // Offers the DeckingOrientationType values, with the current orientation selected.
        return new EnumPicker(RoofMaterialProps.DeckingOrientation);
      }
      set
      {
        RoofMaterialProps.DeckingOrientation = (DeckingOrientationType)value.CurrentData;
      }
    }

    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_DeckingRowOffset_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_DeckingRowOffset_DESCR)]
    [DynamicBrowsable("BrowsableSheathing")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)13)]
    public Distance DeckingRowOffset
    {
      get
      {
        // Row offset is limited to the range StandardZero to StandardHeight.
        return new Distance(RoofMaterialProps.DeckingRowOffset, UnitsFactory.DefaultInstance.StandardZero, UnitsFactory.DefaultInstance.StandardHeight);
      }
      set
      {
        RoofMaterialProps.DeckingRowOffset = value.Value;
      }
    }

    /// <summary>
    /// Select the Battens Material Selection
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_BattenMaterial_DisplayString)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_BattenMaterial_Description)]
    [DynamicBrowsable("BrowsableBattens")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)7)]
    public DisplayNonDesignMaterial DisplayBattensMaterialSelection
    {
      get
      {
        // Same editor pattern as the sheathing selection, but bound to the normal batten
        // selection; valley battens have their own row further down.
        return new DisplayNonDesignMaterial(roofMaterialProps.NormalBattensMaterialSelection, FacilityAccessor);
      }
      set
      {
        roofMaterialProps.NormalBattensMaterialSelection = value.MaterialSelection;
      }
    }

    /// <summary>
    /// Select roof supported material
    /// Modifies DisplayBattenSpacing and DisplayRestraintSpacing based on supported material selection
    /// </summary>
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)8)]
    [DynamicDisplayName("DisplayRoofSupportedMaterialName"), DynamicDescription("DisplayRoofSupportedMaterialDescr")]
    [DynamicBrowsable("BrowsableDisplayRoofSupportedMaterial")]
    public StringPicker DisplayRoofSupportedMaterial
    {
      get
      {
        // This getter changes state before building the picker: it first repairs a missing or
        // unlisted material, then replaces it if it does not fit the current material type.
        bool needUpdate = false;
        MaterialLoadingProperties theNewSupportedMaterial;

        // RoofBuildingCodeMaterial gives the gable object on vertical planes, although the
        // repaired value is stored in RoofSupportedMaterial.
        PatchUpSupportedMaterial(roofMaterialProps, BuildingCode, RoofBuildingCodeMaterial,
            RoofLoadingMaterials, roofMaterialProps.RoofSupportedMaterial, out theNewSupportedMaterial);
        if (theNewSupportedMaterial != null)
          roofMaterialProps.RoofSupportedMaterial = theNewSupportedMaterial;

        // The filtered list is also the picker's choices, so only names matching the current
        // material type can be selected.
        List<string> filteredNamesList = HandleMaterialTypeSelection(roofMaterialProps, RoofLoadingMaterials, 
          roofMaterialProps.RoofSupportedMaterial, out theNewSupportedMaterial, out needUpdate);

        if (theNewSupportedMaterial != null && needUpdate)
        {
          roofMaterialProps.RoofSupportedMaterial = new MaterialLoadingProperties(theNewSupportedMaterial);
          roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(roofMaterialProps.RoofSupportedMaterial.RestraintSpacing));
        }

        // An empty filtered list returns null, so no picker is built; the stored material is then
        // left as repaired.
        if (filteredNamesList.Count > 0)
        {
          {
            return (new StringPicker(filteredNamesList, roofMaterialProps.RoofSupportedMaterial.DecoratedName)); 
          }
        }

        return null;
      }

      set
      {
        // The setter looks the name up in the roof list and ignores names it can't find and the
        // name already selected, so batten spacing resyncs only on a real change.
        string s = value.CurrentData as String;

        MaterialLoadingProperties material = RoofLoadingMaterials.FindCopy(s);
        if (material != null && s != roofMaterialProps.RoofSupportedMaterial.DecoratedName)
        {
          roofMaterialProps.RoofSupportedMaterial = new MaterialLoadingProperties(material);
          // Spacing comes from the list entry found, which has the same restraint spacing as the
          // instance just stored.
          roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(material.RestraintSpacing));
        }
      }
    }

    /// <summary>
    /// Select ceiling supported material
    /// Modifies DisplayBattenSpacing and DisplayRestraintSpacing based on supported material selection
    /// </summary>
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)8)]
    [DynamicDisplayName("DisplayCeilingSupportedMaterialName"), DynamicDescription("DisplayCeilingSupportedMaterialDescr")]
    [DynamicBrowsable("BrowsableDisplayCeilingSupportedMaterial")]
    public StringPicker DisplayCeilingSupportedMaterial
    {
      get
      {
        bool needUpdate = false;
        MaterialLoadingProperties theNewSupportedMaterial;

        // Same repair, filter and picker steps as the roof picker, applied to the ceiling list and
        // ceiling building-code material.
        PatchUpSupportedMaterial(roofMaterialProps, BuildingCode, CeilingBuildingCodeMaterial,
            CeilingLoadingMaterials, roofMaterialProps.CeilingSupportedMaterial, out theNewSupportedMaterial);
        if (theNewSupportedMaterial != null)
          roofMaterialProps.CeilingSupportedMaterial = theNewSupportedMaterial;

        List<string> filteredNamesList = HandleMaterialTypeSelection(roofMaterialProps,
          CeilingLoadingMaterials, roofMaterialProps.CeilingSupportedMaterial, out theNewSupportedMaterial, out needUpdate);

        if (theNewSupportedMaterial != null && needUpdate)
        {
          roofMaterialProps.CeilingSupportedMaterial = new MaterialLoadingProperties(theNewSupportedMaterial);
          roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(roofMaterialProps.CeilingSupportedMaterial.RestraintSpacing));
        }

        if (filteredNamesList.Count > 0)
        {
          {
            return (new StringPicker(filteredNamesList, roofMaterialProps.CeilingSupportedMaterial.DecoratedName));
          }
        }

        return null;
      }

      set
      {
        // Ceiling setter: an unknown name or the name already selected leaves material and spacing
        // unchanged.
        string s = value.CurrentData as String;

        MaterialLoadingProperties material = CeilingLoadingMaterials.FindCopy(s);
        if (material != null && s != roofMaterialProps.CeilingSupportedMaterial.DecoratedName)
        {
          roofMaterialProps.CeilingSupportedMaterial = new MaterialLoadingProperties(material);
          roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(material.RestraintSpacing));
        }
      }
    }

    /// <summary>
    /// Select gable supported material
    /// Modifies DisplayBattenSpacing and DisplayRestraintSpacing based on supported material selection
    /// </summary>
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)8)]
    [DynamicDisplayName("DisplayGableSupportedMaterialName"), DynamicDescription("DisplayGableSupportedMaterialDescr")]
    [DynamicBrowsable("BrowsableDisplayGableSupportedMaterial")]
    public StringPicker DisplayGableSupportedMaterial
    {
      get
      {
        bool needUpdate = false;
        MaterialLoadingProperties theNewSupportedMaterial;

        // Gable version of the same steps, using the gable list and the gable building-code
        // material.
        PatchUpSupportedMaterial(roofMaterialProps, BuildingCode, GableBuildingCodeMaterial,
            GableLoadingMaterials, roofMaterialProps.GableSupportedMaterial, out theNewSupportedMaterial);
        if (theNewSupportedMaterial != null)
          roofMaterialProps.GableSupportedMaterial = theNewSupportedMaterial;

        List<string> filteredNamesList = HandleMaterialTypeSelection(roofMaterialProps,
          GableLoadingMaterials, roofMaterialProps.GableSupportedMaterial, out theNewSupportedMaterial, out needUpdate);

        if (theNewSupportedMaterial != null && needUpdate)
        {
          roofMaterialProps.GableSupportedMaterial = new MaterialLoadingProperties(theNewSupportedMaterial);
          roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(roofMaterialProps.GableSupportedMaterial.RestraintSpacing));
        }

        if (filteredNamesList.Count > 0)
        {
          {
            return (new StringPicker(filteredNamesList, roofMaterialProps.GableSupportedMaterial.DecoratedName));
          }
        }

        return null;
      }

      set
      {
        string s = value.CurrentData as String;

        // Gable setter, with the same ignore rules as the roof and ceiling setters.
        MaterialLoadingProperties material = GableLoadingMaterials.FindCopy(s);
        if (material != null && s != roofMaterialProps.GableSupportedMaterial.DecoratedName)
        {
          roofMaterialProps.GableSupportedMaterial = new MaterialLoadingProperties(material);
          roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(material.RestraintSpacing));
        }
      }
    }

    /// <summary>
    /// Leaves newSupportedMaterial null when the current material can stay. With a building code, a
    /// missing material becomes the building-code material. Without one, it becomes the first list
    /// entry, or a generated "Default" direct material of 28 Pa when the list is empty. Both
    /// branches resync batten spacing in that case.
    /// </summary>
    private static void PatchUpSupportedMaterial(RoofMaterialProperties roofMaterialProps, IBuildingCode BuildingCode,
      MaterialLoadingProperties buildingCodeMaterial, MaterialLoadingPropsCollection loadingMaterials,
      MaterialLoadingProperties supportedMaterial, out MaterialLoadingProperties newSupportedMaterial)
    {
      newSupportedMaterial = null;

      if (BuildingCode != null)
      {
        if (supportedMaterial == null)
        {
          // initialize supported material with building code material
          newSupportedMaterial = buildingCodeMaterial;
          roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(newSupportedMaterial.RestraintSpacing));
        }
        else if (loadingMaterials.FindCopy(supportedMaterial.DecoratedName) == null)
        {
          // material set previously is no longer an item in the supported material list
          loadingMaterials.Add(supportedMaterial);
          // Only the building-code branch resyncs spacing for a re-added material; the branch
          // without a code only adds it.
          roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(supportedMaterial.RestraintSpacing));
        }
      }
      else
      {
        // no building code
        if (supportedMaterial == null)
        {
          if (loadingMaterials.Count > 0)
          {
            newSupportedMaterial = loadingMaterials[0] as MaterialLoadingProperties;
          }
          else
          {
            // The generated default is typed as roof loading even when called for the ceiling or
            // gable picker.
            newSupportedMaterial = BuildingCodeProperties.CreateDirectMaterial("Default",
              UnitsAPI.ConvertToInternal<PressureMeasurementUnit,float>(28.0f, PressureMeasurementUnit.Pascal),
              0.0f, false, MaterialLoadingProperties.PropertyType.RoofLoading, false);
          }
          roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(newSupportedMaterial.RestraintSpacing));
        }
        else if (loadingMaterials.FindCopy(supportedMaterial.DecoratedName) == null)
        {
          // material set previously is no longer an item in the supported material list
          loadingMaterials.Add(supportedMaterial);
        }
      }
    }

    /// <summary>
    /// Filters the collection to names matching the plane's material type and returns them for the
    /// picker. Only when the current name is missing and the list is not empty does it return the
    /// first match through newSupportedMaterial, with needUpdate true. An empty list changes
    /// nothing.
    /// </summary>
    private List<string> HandleMaterialTypeSelection(RoofMaterialProperties roofMaterialProps, MaterialLoadingPropsCollection loadingMaterials, MaterialLoadingProperties supportedMaterial, out MaterialLoadingProperties newSupportedMaterial, out bool needUpdate)
    {
      newSupportedMaterial = null;
      needUpdate = false;

      List<string> filteredNamesList = BuildingCodeProperties.FilterBasedOnMaterialType(loadingMaterials, ConvertMaterialType(roofMaterialProps.MaterialType));
      // A name missing from the filtered list counts only if the list has entries, so a type with
      // no materials keeps its old selection.
      if (!filteredNamesList.Contains(supportedMaterial.DecoratedName) && filteredNamesList.Count > 0)
      {
        string materialName = filteredNamesList[0];
        // selected material is no longer in filtered list. choose first material in list.
        MaterialLoadingProperties material = loadingMaterials.FindCopy(materialName);
        if (material != null)
        {
          newSupportedMaterial = material;
          needUpdate = true;
        }
      }
      return filteredNamesList;
    }

    /// <summary>
    /// Maps the plane material type to the filter used on loading lists: Sheathing filters on
    /// Decking, and None or any unlisted value gives the None filter.
    /// </summary>
    private static MaterialTypeFilter ConvertMaterialType(RoofMaterialProperties.RoofMaterialType t)
    {
      switch (t)
      {
        case RoofMaterialProperties.RoofMaterialType.Battens:
          {
            return MaterialTypeFilter.Battens;
          }
        case RoofMaterialProperties.RoofMaterialType.Sheathing:
          {
            return MaterialTypeFilter.Decking;
          }
        case RoofMaterialProperties.RoofMaterialType.Suspended:
          {
            return MaterialTypeFilter.Suspended;
          }
        case RoofMaterialProperties.RoofMaterialType.None:
          {
            return MaterialTypeFilter.None;
          }
        default:
          {
            return MaterialTypeFilter.None;
          }
      }
    }

    /// <summary>
    /// This method converts from MaterialLoadingProperties.FixingMethod to RoofMaterialProperties.RoofMaterialType
    /// </summary>
    /// <param name="t"></param>
    public static RoofMaterialProperties.RoofMaterialType ConvertMaterialType(MaterialLoadingProperties.FixingMethod t)
    {
      // Overload that maps a fixing method to a material type: Direct gives Sheathing,
      // SuspendedOrOverbattens gives Suspended, and any other method gives None. The overload is
      // picked by the argument type.
      switch (t)
      {
        case MaterialLoadingProperties.FixingMethod.Battens:
          {
            return RoofMaterialProperties.RoofMaterialType.Battens;
          }
        case MaterialLoadingProperties.FixingMethod.Direct:
          {
            return RoofMaterialProperties.RoofMaterialType.Sheathing;
          }
        case MaterialLoadingProperties.FixingMethod.SuspendedOrOverbattens:
          {
            return RoofMaterialProperties.RoofMaterialType.Suspended;
          }
        default:
          {
            return RoofMaterialProperties.RoofMaterialType.None;
          }
      }
    }

    /// <summary>
    /// This method converts from RoofMaterialProperties.RoofMaterialType to MaterialLoadingProperties.FixingMethod
    /// </summary>
    /// <param name="t"></param>
    public static MaterialLoadingProperties.FixingMethod ConvertFixingMethodType(RoofMaterialProperties.RoofMaterialType t)
    {
      // Inverse of the overload above: for Battens, Sheathing and Suspended the round trip gives
      // back the same value, and None or any other value maps to FixingMethod.None.
      switch (t)
      {
        case RoofMaterialProperties.RoofMaterialType.Battens:
          {
            return MaterialLoadingProperties.FixingMethod.Battens;
          }
        case RoofMaterialProperties.RoofMaterialType.Sheathing:
          {
            return MaterialLoadingProperties.FixingMethod.Direct;
          }
        case RoofMaterialProperties.RoofMaterialType.Suspended:
          {
            return MaterialLoadingProperties.FixingMethod.SuspendedOrOverbattens;
          }
        default:
          {
            return MaterialLoadingProperties.FixingMethod.None;
          }
      }
    }

    /// <summary>
    /// Display roof supported material CL in  Area Load in Pounds or kPa
    /// Read-only attribute is based on the selection of supported material > change supported material - Read-only is set to false
    /// </summary>
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)9)]
    [DynamicDisplayName("DisplayRoofTrussTopChordDeadLoadName"), DynamicDescription("DisplayRoofTrussTopChordDeadLoadDescr")]
    [DynamicBrowsable("BrowsableDisplayRoofOrGableSupportedMaterialLoad"), DynamicReadOnly("ReadOnlyMaterialLoad")]
    public LormeNix.DisplayProperties.UnitDisplayTypes.AreaLoad DisplayRoofTrussTopChordDeadLoad
    {
      get
      {
       // Always shows RoofSupportedMaterial's load, even on vertical planes where the gable picker
       // is shown, with a range from 0 to float.MaxValue.
       return new LormeNix.DisplayProperties.UnitDisplayTypes.AreaLoad(roofMaterialProps.RoofSupportedMaterial.LoadValue, 
           0f, float.MaxValue);
      }

      set
      {
        roofMaterialProps.RoofSupportedMaterial.LoadValue = value.Value;
      }
    }

    /// <summary>
    /// Display ceiling supported material CL in  Area Load in Pounds or kPa
    /// Read-only attribute is based on the selection of supported material > change supported material - Read-only is set to false
    /// </summary>
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)9)]
    [DynamicDisplayName("DisplayRoofTrussBottomChordDeadLoadName"), DynamicDescription("DisplayRoofTrussBottomChordDeadLoadDescr")]
    [DynamicBrowsable("BrowsableDisplayCeilingSupportedMaterialLoad"), DynamicReadOnly("ReadOnlyMaterialLoad")]
    public LormeNix.DisplayProperties.UnitDisplayTypes.AreaLoad DisplayRoofTrussBottomChordDeadLoad
    {
      get
      {
        // Ceiling supported material load, with the same open-ended range.
        return new LormeNix.DisplayProperties.UnitDisplayTypes.AreaLoad(roofMaterialProps.CeilingSupportedMaterial.LoadValue, 
          0f, float.MaxValue);
      }

      set
      {
        roofMaterialProps.CeilingSupportedMaterial.LoadValue = value.Value;
      }
    }

    /// <summary>
    /// Select the restrain spacing property for roof or ceiling plane
    /// Visibility Condition - Only for Sheathing wall material and Set and component design mode
    /// </summary>
    [LocDisplayName(BuildingCodeStrings.PROPERTIES_BC_PLANE_Restrain_DISPLAY)]
    [LocDescription(BuildingCodeStrings.PROPERTIES_BC_PLANE_Restrain_DISPLAY)]
    [DynamicBrowsable("BrowsableRestraintSpacing")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)10)]
    public Distance DisplayRestraintSpacing
    {
      get
      {
        // Bounds come from the batten spacing limits through RestraintSpacingMinValue and
        // RestraintSpacingMaxValue.
        return new Distance(roofMaterialProps.RestraintSpacing, RestraintSpacingMinValue, RestraintSpacingMaxValue);
      }

      set
      {
        //Linked property for restraint spacing and batten spacing
        roofMaterialProps.RestraintSpacing = value.Value;
      }
    }

    #endregion

    #region All Batten Material Properties
    /// <summary>
    /// All batten spacing value
    /// For APR parametric roof planes, the value is between 300-1200mm or 1-4ft and for ceiling planes, the value is defined by supported material properties
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_BattenSpacing_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_BattenSpacing_DESCR)]
    [DynamicBrowsable("BrowsableBattenSpacing")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)40)]
    public Distance DisplayBattensSpacing
    {
      get
      {
        // Range as computed in BattenSpacingMinValue and BattenSpacingMaxValue: 300 to 1200 mm for
        // piggyback or Asia Pacific, otherwise the supported material's limits.
        return new Distance(roofMaterialProps.BattensSpacing, BattenSpacingMinValue, BattenSpacingMaxValue);
      }

      set
      {
        roofMaterialProps.BattensSpacing = value.Value;
        roofMaterialProps.RestraintSpacing = value.Value; //Linked restraint spacing and batten spacing, because we are going to need the restraint spacing set 
      }
    }

    /// <summary>
    /// Select Batten spacing method 
    /// Spacing Method Options - Equal Length, Spacing up to max and RestrainedToValue
    /// Visibility Setting - Only for APR suspended material type which is applicable for both Parametric roof and ceiling planes
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_SpacingMethod_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_SpacingMethod_DESCR)]
    [DynamicBrowsable("BrowsableSpacingMethod")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)44)]
    public EnumPicker DisplaySpacingMethod
    {
      get
      {
        // The allowed options depend on the fixing method derived from the current material type,
        // so changing the type can change this list.
        List<Enum> listAllowedSpacingMethodOptions = MaterialLoadingProperties.GetAllowedSpacingMethodOptions(
          ConvertFixingMethodType(roofMaterialProps.MaterialType));
        return new EnumPicker(roofMaterialProps.SpacingMethod, listAllowedSpacingMethodOptions.ToArray());
      }

      set
      {
        roofMaterialProps.SpacingMethod = (MaterialLoadingProperties.SpacingMethod)value.CurrentData;
      }
    }

    /// <summary>
    /// Select Batten spacing method 
    /// Visibility Setting - Same as the batten spacing
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_SpacingMethod_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_BATTEN_SpacingMethod_DESCR)]
    [DynamicBrowsable("BrowsableBattenSpacing")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)45)]
    public EnumPicker DisplayBattenSpacingMethod
    {
      get
      {
        // No option list is passed here, unlike DisplaySpacingMethod, whose options are
        // restricted.
        return new EnumPicker(roofMaterialProps.BattenSpacingMethod);
      }

      set
      {
        roofMaterialProps.BattenSpacingMethod = (RoofMaterialProperties.BattensSpacingMethod)value.CurrentData;
      }
    }

    /// <summary>
    /// Select Min batten length
    /// Minimum length should be between 100 and 1000mm or  4 to 40inches
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_MinBatten_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_MinBatten_DESCR)]
    [DynamicBrowsable("BrowsableBattens")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)50)]
    public Distance DisplayMinBattenLength
    {
      get
      {
        // Limited to 100 to 1000 mm in internal units.
        return new Distance(roofMaterialProps.MinBattenLength, MinBattenLengthMinValue, MinBattenLengthMaxValue);
      }

      set
      {
        roofMaterialProps.MinBattenLength = value.Value;
      }
    }

    /// <summary>
    /// Run through valleys
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_RunThruValleys_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_RunThruValleys_DESCR)]
    [DynamicBrowsable("BrowsableRoofBattens")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)55)]
    public YesNo DisplayRunThruValleys
    {
      get
      {
        // A plain Yes or No toggle shown only for battens on sloped roofs.
        return new YesNo(roofMaterialProps.RunThruValleys);
      }

      set
      {
        roofMaterialProps.RunThruValleys = value.Value;
      }
    }

    /// <summary>
    /// Include battens at hip line
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_IncludeAtHip_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_IncludeAtHip_DESCR)]
    [DynamicBrowsable("BrowsableRoofBattens")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)60)]
    public YesNo DisplayIncludeHipLineBattens
    {
      get
      {
        // RefreshProperties is not set here, unlike the valley toggle, although the hip offset row
        // depends on this value.
        return new YesNo(roofMaterialProps.IncludeHipLineBattens);
      }

      set
      {
        roofMaterialProps.IncludeHipLineBattens = value.Value;
      }
    }

    /// <summary>
    /// Offset from hip line distance
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_OffsetHip_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_OffsetHip_DESCR)]
    [DynamicBrowsable("BrowsableHipBattenProps")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)61)]
    public Distance DisplayOffsetFromHipLine
    {
      get
      {
        // Limited to 0 to 1000 mm under SAL, otherwise 100 to 300 mm.
        return new Distance(RoofMaterialProps.OffsetFromHipLine, OffsetFromHipLineMinValue, OffsetFromHipLineMaxValue);
      }

      set
      {
        RoofMaterialProps.OffsetFromHipLine = value.Value;
      }
    }

    /// <summary>
    /// Allow the battens to land on top of batten material located at valley line so they do not overlap.
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_IncludeAtValley_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_IncludeAtValley_DESCR)]
    [DynamicBrowsable("BrowsableRoofBattens")]
    [RefreshProperties(RefreshProperties.All)]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)65)]
    public YesNo DisplayIncludeValleyLineBattens
    {
      get
      {
        // RefreshProperties.All re-evaluates the valley offset, count and material rows that
        // depend on this toggle.
        return new YesNo(roofMaterialProps.IncludeValleyLineBattens);
      }

      set
      {
        roofMaterialProps.IncludeValleyLineBattens = value.Value;
      }
    }

    /// <summary>
    /// Offset of battens at valley lines
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_OffsetValley_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_OffsetValley_DESCR)]
    [DynamicBrowsable("BrowsableValleyBattenProps")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)66)]
    public Distance DisplayOffsetFromValleyLine
    {
      get
      {
        // Same range rule as the other line offsets.
        return new Distance(RoofMaterialProps.OffsetFromValleyLine, OffsetFromValleyLineMinValue, OffsetFromValleyLineMaxValue);
      }

      set
      {
        RoofMaterialProps.OffsetFromValleyLine = value.Value;
      }
    }

    /// <summary>
    /// Number of battens around the valley lines ranges between 1 - 4
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_NumberOfBattensAtValleyLine_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_NumberOfBattensAtValleyLine_DESCR)]
    [DynamicBrowsable("BrowsableValleyBattenProps")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)67)]
    public Quantity DisplayNumberOfBattensAtValleyLine
    {
      get
      {
        // Limited to 1 to 4 battens.
        return new Quantity(RoofMaterialProps.NumberOfBattensAtValleyLine,
            1,
            4);
      }

      set
      {
        RoofMaterialProps.NumberOfBattensAtValleyLine = value.Value;
      }
    }

    /// <summary>
    /// When set, hides the valley batten material selection below
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_MatchBattenMaterial_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_MatchBattenMaterial_DESCR)]
    [RefreshProperties(RefreshProperties.All)]
    [DynamicBrowsable("BrowsableValleyBattenProps")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)68)]
    public YesNo DisplayMatchBattenMaterial
    {
      get
      {
        // Besides hiding the valley material row, this flag decides which selection the material
        // substitution methods read and write.
        return new YesNo(RoofMaterialProps.MatchBattenMaterial);
      }

      set
      {
        RoofMaterialProps.MatchBattenMaterial = value.Value;
      }
    }
    /// <summary>
    /// Select the valley battens material
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_ValleyBattenMaterial_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_ValleyBattenMaterial_DESCR)]
    [DynamicBrowsable("BrowsableValleyBattenMaterial")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)69)]
    public DisplayNonDesignMaterial DisplayValleyBattensMaterialSelection
    {
      get
      {
        // Valley batten selection, edited with the same editor type as the other selections.
        return new DisplayNonDesignMaterial(roofMaterialProps.ValleyBattensMaterialSelection, FacilityAccessor);
      }
      set
      {
        roofMaterialProps.ValleyBattensMaterialSelection = value.MaterialSelection;
      }
    }

    /// <summary>
    /// Offset from eave line distance
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_OffsetEave_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_OffsetEave_DESCR)]
    [DynamicBrowsable("BrowsableRoofBattens")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)70)]
    public Distance DisplayOffsetFromEaveLine
    {
      get
      {
        // Eave offset range depends on the SAL configuration, as computed above.
        return new Distance(roofMaterialProps.OffsetFromEaveLine, OffsetFromEaveMinValue, OffsetFromEaveMaxValue);
      }

      set
      {
        roofMaterialProps.OffsetFromEaveLine = value.Value;
      }
    }

    /// <summary>
    /// Offset from ridge line distance
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_OffsetRidge_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_OffsetRidge_DESCR)]
    [DynamicBrowsable("BrowsableRoofBattens")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)75)]
    public Distance DisplayOffsetFromRidgeLine
    {
      get
      {
        // Ridge offset range, same rule.
        return new Distance(roofMaterialProps.OffsetFromRidgeLine, OffsetFromRidgeLineMinValue, OffsetFromRidgeLineMaxValue);
      }

      set
      {
        roofMaterialProps.OffsetFromRidgeLine = value.Value;
      }
    }

    /// <summary>
    /// Cyclonic battens at ridge and eave lines
    /// the value can range from 0-5 
    /// </summary>
    [LocDisplayName(Strings.ID.PROPERTIES_PLANE_NumberOfCyclonicBattensAtRidgeAndEaveLines_NAME)]
    [LocDescription(Strings.ID.PROPERTIES_PLANE_NumberOfCyclonicBattensAtRidgeAndEaveLines_DESCR)]
    [DynamicBrowsable("BrowsableRoofBattens")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)80)]
    public Quantity DisplayNumCyclonicBattensAtRidgeAndEaveLns
    {
      get
      {
        // Limited to 0 to 5 cyclonic battens.
        return new Quantity(roofMaterialProps.NumCyclonicBattensAtRidgeAndEaveLns,
            0,
            5);
      }

      set
      {
        roofMaterialProps.NumCyclonicBattensAtRidgeAndEaveLns = value.Value;
      }
    }

    /// <summary>
    /// Select a soffit loading material for the parapet roof overhang
    /// </summary>
    [LocDisplayName(BuildingCodeStrings.BC_MTF_014)]
    [LocDescription(BuildingCodeStrings.BC_MTF_015)]
    [DynamicBrowsable("BrowsableDisplayRoofOverhangMaterial")]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)81)]
    public StringPicker DisplayRoofOverhangMaterial
    {
      get
      {
        // This getter repairs state too. With a building code, a missing overhang material, or one
        // absent from the soffit list, is replaced by the building code's own overhang object.
        if (BuildingCode != null)
        {
          if (roofMaterialProps.RoofOverhangSupportedMaterial == null ||
            SoffitLoadingMaterials.FindCopy(roofMaterialProps.RoofOverhangSupportedMaterial.DecoratedName) == null)
          {
            // try to use the one from building code if we have one.
            roofMaterialProps.RoofOverhangSupportedMaterial = BuildingCode.RoofOverhangMaterial;
          }
        }
        else
        {
          // Without a building code, the first soffit entry is used, or a generated 28 Pa
          // "Default" soffit-loading material when the list is empty.
          if (roofMaterialProps.RoofOverhangSupportedMaterial == null || 
            SoffitLoadingMaterials.FindCopy(roofMaterialProps.RoofOverhangSupportedMaterial.DecoratedName) == null)
          {
            // no match for roof overhang material so try to assign a new one based on semi random selection.
            if (SoffitLoadingMaterials.Count > 0)
            {
              // Use the first material if there is one
              roofMaterialProps.RoofOverhangSupportedMaterial = SoffitLoadingMaterials[0] as MaterialLoadingProperties;
            }
            else
            {
              // Use the default material if we don't have one for some reason.
              roofMaterialProps.RoofOverhangSupportedMaterial = BuildingCodeProperties.CreateDirectMaterial("Default", UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(28.0f, PressureMeasurementUnit.Pascal),
                0.0f, false, MaterialLoadingProperties.PropertyType.SoffitLoading, false);
            }
          }
        }


        // An empty soffit list returns null even after a default was assigned, so no picker is
        // shown.
        if (SoffitLoadingMaterials.NameList.Count > 0)
        {
          return new StringPicker(SoffitLoadingMaterials.NameList, roofMaterialProps.RoofOverhangSupportedMaterial.DecoratedName);
        }
        else
        {
          return null;
        }
      }
      set
      {
        string s = value.CurrentData as String;

        MaterialLoadingProperties material = SoffitLoadingMaterials.FindCopy(s);
        if (material != null)
        {
          // The comparison must be made before the assignment below overwrites the current name.
          bool needUpdate = s != roofMaterialProps.RoofOverhangSupportedMaterial.DecoratedName;
          roofMaterialProps.RoofOverhangSupportedMaterial = new MaterialLoadingProperties(material);

          // update the batten spacing to be in sync with the restraint spacing meaning update to batten spacing for roof overhang when is in ceiling mode
          if (needUpdate && roofMaterialProps.IsCeiling)
          {
            roofMaterialProps.UpdateBattenSpacing(UnitsFactory.DefaultInstance.DistanceFromSuite(material.RestraintSpacing));
          }
        }

      }
    }

    /// <summary>
    /// Dead load of the soffit loading material for the parapet roof overhang
    /// </summary>
    [LocDisplayName(BuildingCodeStrings.BC_MTF_016)]
    [LocDescription(BuildingCodeStrings.BC_MTF_017)]
    [DynamicBrowsable("BrowsableDisplayRoofOverhangMaterial")]
    [ReadOnly(true)]
    [DynamicCategorySortHint("CategoryName", "CategoryHint"), SortHint((UInt16)82)]
    public LormeNix.DisplayProperties.UnitDisplayTypes.AreaLoad DisplayRoofOverhangMaterialDeadLoad
    {
      get
      {
        // Read-only display of the overhang material's load; the getter above is what assigns that
        // material.
        return new LormeNix.DisplayProperties.UnitDisplayTypes.AreaLoad(roofMaterialProps.RoofOverhangSupportedMaterial.LoadValue, 
          0f, float.MaxValue);
      }
    }
    #endregion

    [Browsable(false)]
    public override string DisplayPropertyName
    {
      // Grid title and type name, both taken from building-code strings.
      get { return Strings.Text(BuildingCodeStrings.PROPERTIES_BC_PLANE_Battens); }
    }

    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return Strings.Text(BuildingCodeStrings.PROPERTIES_BC_PLANE); }
    }

    /// <summary>
    /// Returns the wrapped object: the plane's own instance or the new instance built from props,
    /// depending on the constructor used.
    /// </summary>
    public override PropertiesBase GetBaseProperties()
    {
      return roofMaterialProps;
    }


    [Browsable(false)]
    public ILibrarySettingsAccessor LibrarySettingsAccessor
    {
      get
      {
        return librarySettingsAccessor;
      }

      set
      {
        librarySettingsAccessor = value;
      }
    }

    [Browsable(false)]
    private BattenMaterialsLoadingLibrary BattenMaterialsLoadingLibrary
    {
      get
      {
        // Looked up again on every read by the display library type; the as cast gives null when
        // the setting is not a BattenMaterialsLoadingLibrary.
        return LibrarySettingsAccessor.GetLibrarySetting(typeof(DisplayBattenMaterialsLoadingLibrary))
            as BattenMaterialsLoadingLibrary;
      }
    }

    [Browsable(false)]
    public MaterialLoadingPropsCollection RoofLoadingMaterials
    {
      get
      {
        // Looks up the collection by its localized plane name, so the lookup depends on that text
        // matching the library's collection names. If nothing matches, an empty collection with
        // that name is used.
        if (_roofLoadingMaterials == null)
        {
          _roofLoadingMaterials = BattenMaterialsLoadingLibrary.FindCopy(Strings.Text(BuildingCodeStrings.PROPERTIES_BC_PLANE_RoofPlane));

          if (_roofLoadingMaterials == null)
          {
            _roofLoadingMaterials = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.PROPERTIES_BC_PLANE_RoofPlane)); // Dont add this guy (Automatically added)
          }
        }
        return _roofLoadingMaterials;
      }
    }

    [Browsable(false)]
    public MaterialLoadingPropsCollection CeilingLoadingMaterials
    {
      get
      {
        if (_ceilingLoadingMaterials == null)
        {
          // Ceiling collection, fetched and cached the same way under the ceiling name.
          _ceilingLoadingMaterials = BattenMaterialsLoadingLibrary.FindCopy(Strings.Text(BuildingCodeStrings.PROPERTIES_BC_PLANE_Ceiling));

          if (_ceilingLoadingMaterials == null)
          {
            _ceilingLoadingMaterials = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.PROPERTIES_BC_PLANE_Ceiling)); // Dont add this guy (Automatically added)
          }
        }
        return _ceilingLoadingMaterials;
      }
    }

    [Browsable(false)]
    public MaterialLoadingPropsCollection SoffitLoadingMaterials
    {
      get
      {
        if (_soffitLoadingMaterials == null)
        {
          // Soffit collection, which feeds the roof overhang picker.
          _soffitLoadingMaterials = BattenMaterialsLoadingLibrary.FindCopy(Strings.Text(BuildingCodeStrings.PROPERTIES_BC_PLANE_Soffit));

          if (_soffitLoadingMaterials == null)
          {
            _soffitLoadingMaterials = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.PROPERTIES_BC_PLANE_Soffit)); // Dont add this guy (Automatically added)
          }
        }
        return _soffitLoadingMaterials;
      }
    }

    [Browsable(false)]
    public MaterialLoadingPropsCollection GableLoadingMaterials
    {
      get
      {
        if (_gableLoadingMaterials == null)
        {
          // Gable collection; vertical planes use it in place of the roof list.
          _gableLoadingMaterials = BattenMaterialsLoadingLibrary.FindCopy(Strings.Text(BuildingCodeStrings.PROPERTIES_BC_PLANE_Gable));

          if (_gableLoadingMaterials == null)
          {
            _gableLoadingMaterials = new MaterialLoadingPropsCollection(Strings.Text(BuildingCodeStrings.PROPERTIES_BC_PLANE_Gable));
          }
        }
        return _gableLoadingMaterials;
      }
    }

    /// <summary>
    /// Method to reset all material loading properties collection
    /// </summary>
    public void ResetMaterials()
    {
      // Clears all four caches, including any materials the repair steps added, so each collection
      // is fetched again from the library on its next read.
      _roofLoadingMaterials = null;
      _ceilingLoadingMaterials = null;
      _soffitLoadingMaterials = null;
      _gableLoadingMaterials = null;
    }

    public MaterialSelectionBase GetMaterialSelectionSubstitution(MaterialApplicationCategory applicationCategory)
    {
      // Sheathing requests return the sheathing selection. Batten requests return the normal
      // selection when MatchBattenMaterial is set, otherwise the valley selection. Any other
      // category returns null.
      switch (applicationCategory)
      {
        case MaterialApplicationCategory.NonDesignSheathing:
          {
            return RoofMaterialProps.SheathingMaterialSelection;
          }
        case MaterialApplicationCategory.NonDesignBatten:
          {
            return RoofMaterialProps.MatchBattenMaterial 
              ? RoofMaterialProps.NormalBattensMaterialSelection 
              : RoofMaterialProps.ValleyBattensMaterialSelection;
          }
      }
      return null;
    }

    public void SetMaterialSelectionSubstitution(MaterialSelectionBase newMaterial)
    {
      // The cast requires a NonDesignMaterialSelection. The batten case routes the same way as the
      // getter, so a value written here can be read back through it. Other categories are ignored.
      var selection = (NonDesignMaterialSelection)newMaterial;
      switch (newMaterial.ApplicationCategory)
      {
        case MaterialApplicationCategory.NonDesignSheathing:
          {
            RoofMaterialProps.SheathingMaterialSelection = selection;
            break;
          }
        case MaterialApplicationCategory.NonDesignBatten:
          {
            if (RoofMaterialProps.MatchBattenMaterial)
            {
              RoofMaterialProps.NormalBattensMaterialSelection = selection;
            }
            else
            {
              RoofMaterialProps.ValleyBattensMaterialSelection = selection;
            }
            break;
          }
      }
    }
  }
}
