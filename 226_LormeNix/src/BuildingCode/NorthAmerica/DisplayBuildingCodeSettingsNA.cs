/*
 * Builds the property-grid entries for North American building code settings and reads or writes
 * their values on a BuildingCodePropertiesNA instance. GetDisplaySettings resets the category
 * counter, creates a fresh settings object and calls the abstract MakeDisplayCategories, which
 * subclasses implement with the Setup methods here and their own. Each Setup method numbers its
 * category from the shared _categoryCounter and registers pseudo-properties whose getter and
 * setter lambdas run later against whatever properties object the grid edits. Deflection rows are
 * addressed by truss application type, load set and a parameter index from 0 to 9 that the name,
 * get and set switches all map the same way. A few setters check related wind or rain values and
 * show a message box when the input conflicts with them.
 */
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Units;
using LormeNix.FabricatedItems;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.BuildingCode.Resources;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Geometry.Utilities;
using LormeNix.BuildingCode;
using LormeNix.TrussBase;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LormeNix.Settings;

namespace LormeNix.BuildingCode.NorthAmerica
{
   /// <summary>
   /// Subclasses supply the country-specific categories, the deflection value factory, the absolute
   /// deflection cap and the Ranges object; this base holds the shared setup code and the
   /// deflection index plumbing.
   /// </summary>
   public abstract class DisplayBuildingCodeSettingsNA : DisplaySettingsPlugin, IExposesBuildingCodeRanges
   {
      /// <summary>
      /// Lower bound given to the roof area-load rows; the upper bound for those rows and for the
      /// floor top and bottom chord rows is MaxPressure.
      /// </summary>
      internal static readonly float MinPressure = 0f;
      internal static readonly float MaxPressure = 10000f;
      /// <summary>
      /// Number of decimals shown for absolute deflection limits in
      /// MakeAbsoluteDeflectionDisplayProperty.
      /// </summary>
      internal static readonly int deflectionDecimalPlaces = 3;
      /// <summary>
      /// Equals the case 8 ("Horizontal") index used by GetIthDeflectionParameterName,
      /// GetDeflectionConstant and SetDeflectionConstant.
      /// </summary>
      public static readonly int HorizontalDeflectionIndex = 8;

      /// <summary>
      /// Pre-incremented by every Setup method, so after GetDisplaySettings resets it to 0 the
      /// first category created gets order 1, the next 2, and so on.
      /// </summary>
      protected short _categoryCounter;
      /// <summary>
      /// Replaced by GetDisplaySettings on each call; the Setup methods register their properties
      /// on the instance passed to them.
      /// </summary>
      protected IConfigurableDisplaySettings<BuildingCodePropertiesNA> _displaySettings;

      /// <summary>
      /// When null, GetTrussApplicationType reports Undefined and the attic, gambrel and profile
      /// checks return false.
      /// </summary>
      protected TrussBase.ITruss _aTruss;
      /// <summary>
      /// Set from the constructor argument, which is null when the parameterless constructor is
      /// used.
      /// </summary>
      protected BuildingCodePropertiesNA _buildingCodeProperties;

      /// <summary>
      /// These lists, like the others below, are created empty by the constructor.
      /// </summary>
      protected List<System.Enum> _availableDesignCodes;
      protected List<System.Enum> _availableRoofExposureCategories;
      protected List<System.Enum> _availableSnowDesignMethods;
      protected List<System.Enum> _availableWindDesignMethods;
      protected List<System.Enum> _availableEnclosureClassifications;
      protected List<System.Enum> _availableWaterTankChordTypes;
      protected List<System.Enum> _availableThermalFactors;
      protected List<System.Enum> _availableExposureCategories;
      protected List<System.Enum> _availableMWRFSRoofZones;
      protected List<System.Enum> _availableCCRoofZones;
      protected List<System.Enum> _excludedRoofExposureCategories;
      protected List<System.Enum> _availableConstructionTypes;

      /// <summary>
      /// Cached by the CheckEngineeringNotStandalone getter so the same delegate instance is handed
      /// out on each call.
      /// </summary>
      private Func<BuildingCodePropertiesNA, bool> _checkEngineeringNotStandalone;

      protected abstract DisplayCategory SetupGeneral(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      protected abstract DisplayCategory SetupGeneralAtticLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      protected abstract DisplayCategory SetupSnowLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      protected abstract DisplayCategory SetupGeometry(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      protected abstract DisplayCategory SetupWindLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      protected abstract DisplayCategory SetupRainLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      protected abstract DisplayCategory SetupSolarLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      protected abstract DisplayCategory SetupACLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      protected abstract DisplayCategory SetupFloorDeflectionCategory(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      protected abstract DisplayCategory SetupFloorBeamDeflectionCategory(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      protected abstract DisplayCategory SetupRoofDeflectionCategory(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      protected abstract DisplayCategory SetupHeaderDeflectionCategory(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      protected abstract DisplayCategory SetupSprinklerLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      /// <summary>
      /// Unlike the other Setup methods, this one also takes the truss, passed in by the caller.
      /// </summary>
      protected abstract DisplayCategory SetupMovingOfficeLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, ITruss _aTruss);
      protected abstract DisplayCategory SetupStabilizerLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      /// <summary>
      /// Expected to call the Setup methods and return their categories; GetDisplaySettings calls
      /// it once per build.
      /// </summary>
      protected abstract List<DisplayCategory> MakeDisplayCategories(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings);
      /// <summary>
      /// Supplies the value behind each L/R deflection row; the setter side is shared and goes
      /// through SetDeflectionConstantValue.
      /// </summary>
      protected abstract DeflectionConstantValue MakeDeflectionConstantValue(BuildingCodePropertiesNA bcs, TrussApplicationType tat, int loadSet, int ithDeflectionParameter, bool useAlternate, string countryID);
      /// <summary>
      /// Returned value caps the maximum of each absolute deflection row, together with the loading
      /// standard's own maximum.
      /// </summary>
      protected abstract float GetMinimumAbsoluteDeflectionLimit(int ithDeflectionParameter);

      /// <summary>
      /// Chains to the main constructor with null properties; all lists are still created.
      /// </summary>
      public DisplayBuildingCodeSettingsNA()
         : this(null)
      {
      }

      public DisplayBuildingCodeSettingsNA(BuildingCodePropertiesNA data)
         : base()
      {
         _buildingCodeProperties = data;

         // The lists start empty so code that reads them never sees null, even before any subclass
         // fills them.
         _availableDesignCodes = new List<System.Enum>();
         _availableRoofExposureCategories = new List<System.Enum>();
         _availableSnowDesignMethods = new List<System.Enum>();
         _availableWindDesignMethods = new List<System.Enum>();
         _availableEnclosureClassifications = new List<System.Enum>();
         _availableWaterTankChordTypes = new List<System.Enum>();
         _availableThermalFactors = new List<System.Enum>();
         _availableExposureCategories = new List<System.Enum>();
         _availableMWRFSRoofZones = new List<System.Enum>();
         _availableCCRoofZones = new List<System.Enum>();
         _excludedRoofExposureCategories = new List<System.Enum>();
         _availableConstructionTypes = new List<System.Enum>();
      }

      public ITruss ATruss
      {
         get
         {
            return _aTruss;
         }
      }

      protected TrussApplicationType GetTrussApplicationType
      {
         get
         {
            // A null truss counts as Undefined, which is what makes IsJobLevel true when no truss
            // is held.
            return _aTruss != null ? _aTruss.Defaults.TrussApplicationType : TrussApplicationType.Undefined;
         }
      }

      /// <summary>
      /// Used as a BrowsableIf predicate by the bearing stress rows to hide them when the
      /// application runs as standalone engineering.
      /// </summary>
      protected Func<BuildingCodePropertiesNA, bool> CheckEngineeringNotStandalone
      {
         get
         {
            // Created once and reused, so later calls return the same delegate.
            if (_checkEngineeringNotStandalone == null)
            {
               // The lambda ignores its argument and reads
               // ApplicationSettings.IsStandaloneEngineering each time it runs, so visibility
               // follows the current setting, not the one at creation.
               _checkEngineeringNotStandalone = c => !ApplicationSettings.IsStandaloneEngineering;
            }
            return _checkEngineeringNotStandalone;
         }
      }

      public bool IsJobLevel
      {
         get
         {
            // True for no truss and for a truss whose application type is Undefined; any defined
            // type makes it false.
            return GetTrussApplicationType == TrussApplicationType.Undefined;
         }
      }

      //--------------------------------
      // ISettingsPlugin Implementation

      public override string DisplayPropertyName
      {
         get
         {
            return Strings.Text(BuildingCodeStrings.DisplayName_Engineering_Building_Code_Settings);
         }
      }

      public override string DisplayPropertyTypeName
      {
         get
         {
            // Returns the runtime type's full name, so each subclass reports its own name rather
            // than this base class.
            return GetType().ToString();
         }
      }

      public override bool Browsable
      {
         get
         {
            // Always false for every instance of this base and its subclasses unless they override
            // it.
            return false;
         }
      }

      public override SettingCategory SettingDefaultCategory
      {
         get
         {
            return SettingCategory.Design;
         }
      }

      public override Guid SettingsID
      {
         get
         {
            // A new Guid is built on each call, but from the same fixed string, so every call
            // returns an equal value.
            return new Guid("B270E502-D82F-4589-BD41-CDB94B67B347");
         }
      }

      /// <summary>
      /// Obtains the minimum and maximum ranges for various building code properties.
      /// </summary>
      public abstract BuildingCodeSettingRanges Ranges
      {
         get;
      }

      //--------------------------------
      protected virtual string _dynamicCategoryNameForBearingStress
      {
         get
         {
            // Virtual so subclasses can rename the bearing stress category;
            // SetupAllowableBearingStress reads it when it creates the category.
            return GlobalResources.GetString("AllowableBearingStress_C");
         }
      }

      //--------------------------------
      // Technical Information Settings

      protected virtual DisplayCategory SetupRoofTruss(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
      {
         // The pre-increment gives this category the next order number after any category built
         // earlier in the same GetDisplaySettings run.
         DisplayCategory category = new DisplayCategory("Roof Truss Options", ++_categoryCounter);

         // The ceiling type is stored as an int and shown as a CeilingState; the getter casts int
         // to enum and the setter casts back, so stored values outside the enum still pass through
         // unchanged.
         var ceilingTypeProp = displaySettings.RegisterPseudoProperty(
            "CeilingTypeRoofNA",
            (c) => (CeilingState)c.CeilingTypeRoof,
            (c, value) =>
            {
               c.CeilingTypeRoof = (int)value;
            });
         // Lets the grid show and pick CeilingState values through the enum display converter
         // instead of raw numbers.
         ceilingTypeProp.TypeConverter(typeof(EnumToDisplayTypeConverter<CeilingState>));
         category.AddAndUpdateProperty(ceilingTypeProp);
         
         // YesNo wraps the stored bool for display; the setter unwraps it with value.Value.
         var useRoofChangeLoadFactorForCompanionLLProp = displaySettings.RegisterPseudoProperty(
            "RoofChangeLoadFactorForCompanionLL",
            (c) => new YesNo(c.RoofChangeLoadFactorForCompanionLiveLoad),
            (c, value) => c.RoofChangeLoadFactorForCompanionLiveLoad = value.Value);
         category.AddAndUpdateProperty(useRoofChangeLoadFactorForCompanionLLProp);

         var useLongSpanDesignProp = displaySettings.RegisterPseudoProperty(
            "UsingLongSpanDesign",
            (c) => new YesNo(c.UseLongSpanDesign),
            (c, value) => c.UseLongSpanDesign = value.Value);
         category.AddAndUpdateProperty(useLongSpanDesignProp);

         return category;
      }

      //--------------------------------
      protected virtual DisplayCategory SetupFloorTruss(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
      {
         // Same pattern as SetupRoofTruss, but against the floor ceiling type and the unbalanced
         // floor live load flag.
         DisplayCategory category = new DisplayCategory("Floor Truss Options", ++_categoryCounter);

         var ceilingTypeProp = displaySettings.RegisterPseudoProperty(
            "CeilingTypeFloorNA",
            (c) => (CeilingState)c.CeilingTypeFloor,
            (c, value) =>
            {
               c.CeilingTypeFloor = (int)value;
            });
         ceilingTypeProp.TypeConverter(typeof(EnumToDisplayTypeConverter<CeilingState>));
         category.AddAndUpdateProperty(ceilingTypeProp);

         var considerUnbalancedFloorLiveLoadProp = displaySettings.RegisterPseudoProperty(
            "ConsiderUnbalancedFloorLL",
            (c) => new YesNo(c.ConsiderUnbalancedFloorLiveLoad),
            (c, value) => c.ConsiderUnbalancedFloorLiveLoad = value.Value);
         category.AddAndUpdateProperty(considerUnbalancedFloorLiveLoadProp);

         return category;
      }

      //--------------------------------
      protected virtual DisplayCategory SetupGeneralFloorLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
      {
         // Floor chord loads live on LoadingStandardProperties and are only read or written when
         // that object is a LoadingStandardPropertiesNA; otherwise the getter shows NaN and the
         // setter does nothing.
         DisplayCategory category = new DisplayCategory("Loading General - Floor Load", ++_categoryCounter);

         // The row's minimum is the standard's AllowedMinFloorTopChordLiveLoad and its maximum is
         // MaxPressure.
         var floorTopChordLiveLoad = displaySettings.RegisterPseudoProperty(
            "FloorTopChordLiveLoadNA",
            (c) => new AreaLoad(
               MappingHelperGet<float, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, (d) => d.FloorTopChordLiveLoad, float.NaN),
               ((LoadingStandardPropertiesNA)c.LoadingStandardProperties).AllowedMinFloorTopChordLiveLoad,
               MaxPressure),
            (c, value) =>
            {
               // Inputs below the allowed minimum are raised to it: with a minimum of 40, entering
               // 30 stores 40 while entering 50 stores 50.
               MappingHelperSet<float, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, (d, v) => d.FloorTopChordLiveLoad = v >= d.AllowedMinFloorTopChordLiveLoad ? v : d.AllowedMinFloorTopChordLiveLoad, value.Value);
            });
         category.AddAndUpdateProperty(floorTopChordLiveLoad);

         var floorTopChordDeadLoad = displaySettings.RegisterPseudoProperty(
            "FloorTopChordDeadLoadNA",
            (c) => new AreaLoad(
               MappingHelperGet<float, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, (d) => d.FloorTopChordDeadLoad, float.NaN),
               ((LoadingStandardPropertiesNA)c.LoadingStandardProperties).AllowedMinFloorTopChordDeadLoad,
               MaxPressure),
            (c, value) =>
            {
               MappingHelperSet<float, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, (d, v) => d.FloorTopChordDeadLoad = v >= d.AllowedMinFloorTopChordDeadLoad ? v : d.AllowedMinFloorTopChordDeadLoad, value.Value);
            });
         category.AddAndUpdateProperty(floorTopChordDeadLoad);

         var floorBottomChordLiveLoad = displaySettings.RegisterPseudoProperty(
            "FloorBottomChordLiveLoadNA",
            (c) => new AreaLoad(
               MappingHelperGet<float, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, (d) => d.FloorBottomChordLiveLoad, float.NaN),
               ((LoadingStandardPropertiesNA)c.LoadingStandardProperties).AllowedMinFloorBottomChordLiveLoad,
               MaxPressure),
            (c, value) =>
            {
               MappingHelperSet<float, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, (d, v) => d.FloorBottomChordLiveLoad = v >= d.AllowedMinFloorBottomChordLiveLoad ? v : d.AllowedMinFloorBottomChordLiveLoad, value.Value);
   });
         category.AddAndUpdateProperty(floorBottomChordLiveLoad);

         var floorBottomChordDeadLoad = displaySettings.RegisterPseudoProperty(
            "FloorBottomChordDeadLoadNA",
            (c) => new AreaLoad(
               MappingHelperGet<float, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, (d) => d.FloorBottomChordDeadLoad, float.NaN),
               ((LoadingStandardPropertiesNA)c.LoadingStandardProperties).AllowedMinFloorBottomChordDeadLoad,
               MaxPressure),
            (c, value) =>
            {
               MappingHelperSet<float, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, (d, v) => d.FloorBottomChordDeadLoad = v >= d.AllowedMinFloorBottomChordDeadLoad ?(float) v : d.AllowedMinFloorBottomChordDeadLoad, value.Value);
            });
         category.AddAndUpdateProperty(floorBottomChordDeadLoad);

         // Range for this row comes from the subclass's Ranges object, read each time the getter
         // or setter runs.
         var floorMassDeadLoad = displaySettings.RegisterPseudoProperty(
               "FloorMassDeadLoadNA",
               (c) => new AreaLoad(
                  MappingHelperGet<float, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, (d) => d.FloorMassDeadLoad, float.NaN),
                  Ranges.FloorMassDeadLoadMin,
                  Ranges.FloorMassDeadLoadMax),
               (c, value) =>
               {
                  // Clamped only at the bottom: an entry below Ranges.FloorMassDeadLoadMin is
                  // stored as that minimum, and larger entries are stored unchanged.
                  MappingHelperSet<float, LoadingStandardPropertiesNA>(c.LoadingStandardProperties, (d, v) => d.FloorMassDeadLoad = v >= Ranges.FloorMassDeadLoadMin ? v : Ranges.FloorMassDeadLoadMin, value.Value);
               })
            .BrowsableIf(c => ApplicationSettings.IsEORVertical && LoadingUtilsNA.IsASCE710OrLater(c));
         category.AddAndUpdateProperty(floorMassDeadLoad);

         return category;
      }


      /// <summary>
      /// Top chord live, top chord dead and bottom chord dead loads go through virtual setters that
      /// apply extra checks; bottom chord live load and mass dead load are assigned directly.
      /// </summary>
      protected virtual DisplayCategory SetupGeneralRoofLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
      {
         DisplayCategory category = new DisplayCategory("Loading General - Roof Load", ++_categoryCounter);

         var roofTopChordLiveLoad = displaySettings.RegisterPseudoProperty(
            "RoofTopChordLiveLoadNA",
            (c) => new AreaLoad(
               c.RoofTopChordLiveLoad,
               MinPressure,
               MaxPressure),
            (c, value) => SetRoofTopChordLiveLoad(c, value));
         category.AddAndUpdateProperty(roofTopChordLiveLoad);

         var roofTopChordDeadLoad = displaySettings.RegisterPseudoProperty(
            "RoofTopChordDeadLoadNA",
            (c) => new AreaLoad(
               c.RoofTopChordDeadLoad,
               MinPressure,
               MaxPressure),
            (c, value) => SetRoofTopChordDeadLoad(c, value));
         category.AddAndUpdateProperty(roofTopChordDeadLoad);

         var roofBottomChordLiveLoad = displaySettings.RegisterPseudoProperty(
            "RoofBottomChordLiveLoadNA",
            (c) => new AreaLoad(
               c.RoofBottomChordLiveLoad,
               MinPressure,
               MaxPressure),
            (c, value) => c.RoofBottomChordLiveLoad = value.Value);
         // Assigned directly with no cross-check against wind, rain or snow values.
         category.AddAndUpdateProperty(roofBottomChordLiveLoad);

         var roofBottomChordDeadLoad = displaySettings.RegisterPseudoProperty(
            "RoofBottomChordDeadLoadNA",
            (c) => new AreaLoad(
               c.RoofBottomChordDeadLoad,
               MinPressure,
               MaxPressure),
            (c, value) => SetRoofBottomChordDeadLoad(c, value));
         category.AddAndUpdateProperty(roofBottomChordDeadLoad);

         // Ranges for this row come from the subclass; the setter stores the entered value without
         // clamping, and the row has the same visibility rule as the floor mass dead load.
         var roofMassDeadLoad = displaySettings.RegisterPseudoProperty(
            "RoofMassDeadLoadNA",
            (c) => new AreaLoad(
               c.RoofMassDeadLoad,
               Ranges.RoofMassDeadLoadMin,
               Ranges.RoofMassDeadLoadMax),
            (c, value) => c.RoofMassDeadLoad = value.Value)
            .BrowsableIf(c => ApplicationSettings.IsEORVertical && LoadingUtilsNA.IsASCE710OrLater(c));
         category.AddAndUpdateProperty(roofMassDeadLoad);

         return category;
      }

      //--------------------------------
      protected virtual void SetRoofTopChordDeadLoad(BuildingCodePropertiesNA bcs, AreaLoad load)
      {
         // Stored before the check because IsWindTopDeadValid reads the updated properties; the
         // new value is kept even when the warning is shown.
         bcs.RoofTopChordDeadLoad = load.Value;
         // The cast requires bcs to be a BuildingCodePropertiesIBC at runtime, otherwise it throws
         // InvalidCastException; the warning appears only while wind load cases are not removed.
         if (!((BuildingCodePropertiesIBC)bcs).ASCEProperties.IsWindTopDeadValid(bcs) && !bcs.LoadingOptions.RemoveWindLC)
         {
            MessageBox.Show(GlobalResources.GetString("WindTopDeadLoadWarning"),
               "SE",
               MessageBoxButtons.OK);
            // Updating the WindMaxTopDead
            ((BuildingCodePropertiesIBC)bcs).ASCEProperties.WindMaxTopDead = ((BuildingCodePropertiesIBC)bcs).ASCEProperties.GetWindMaxTopDead(bcs);

         }
      }

      //--------------------------------
      protected virtual void SetRoofTopChordLiveLoad(BuildingCodePropertiesNA bcs, AreaLoad load)
      {
         // Compared against the roof rain load below to decide whether rain loading sets the floor
         // for this input.
         float groundSnowLoad = LoadingUtilsNA.GetGroundSnowLoad(bcs);
         // When rain loading is on and the ground snow load is below the roof rain load, the
         // entered live load must be at least that rain load.
         if (((BuildingCodePropertiesIBC)bcs).ASCEProperties.IsRainLoadingEnabled && groundSnowLoad < ((BuildingCodePropertiesIBC)bcs).ASCEProperties.RainLoadRoof)
         {
            // Example: rain load 20 and ground snow 15; entering 18 shows the warning and leaves
            // the old value, entering 25 stores 25.
            if (load.Value < ((BuildingCodePropertiesIBC)bcs).ASCEProperties.RainLoadRoof)
            {
               MessageBox.Show(GlobalResources.GetString("RainLoad_RoofLoadInputWarning"),
                  "SE",
                  MessageBoxButtons.OK);
            }
            else
            {
               bcs.RoofTopChordLiveLoad = load.Value;
            }
         }
         else
         {
            // With rain loading off, or ground snow at or above the rain load, any entered value
            // is stored.
            bcs.RoofTopChordLiveLoad = load.Value;
         }
      }

      //--------------------------------
      protected virtual void SetRoofBottomChordDeadLoad(BuildingCodePropertiesNA bcs, AreaLoad load)
      {
         // Same order as SetRoofTopChordDeadLoad: store, validate against the wind limit, then
         // warn and recompute WindMaxBotDead; the entered value stays even when invalid.
         bcs.RoofBottomChordDeadLoad = load.Value;
         if (!((BuildingCodePropertiesIBC)bcs).ASCEProperties.IsWindBottomDeadValid(bcs) && !bcs.LoadingOptions.RemoveWindLC)
         {
            MessageBox.Show(GlobalResources.GetString("WindBotDeadLoadWarning"),
               "SE",
               MessageBoxButtons.OK);
            // Updating the WindMaxBotDead
            ((BuildingCodePropertiesIBC)bcs).ASCEProperties.WindMaxBotDead = ((BuildingCodePropertiesIBC)bcs).ASCEProperties.GetWindMaxBotDead(bcs);

         }
      }

      //--------------------------------
      protected virtual DisplayCategory SetupAllowableBearingStress(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
      {
         // Category title comes from the virtual _dynamicCategoryNameForBearingStress, so
         // subclasses can change it without overriding this method.
         DisplayCategory category = new DisplayCategory(_dynamicCategoryNameForBearingStress, ++_categoryCounter);

         // Selects the bearing plate material; unlike the stress rows below, this row has no
         // BrowsableIf and shows in standalone engineering too.
         var bearingPlateUseMaterialEnum = displaySettings.RegisterPseudoProperty(
            "SupportingMember",
            (c) => c.BearingPlateStress.BearingPlateUseMaterialEnum,
            (c, value) =>
            {
               c.BearingPlateStress.BearingPlateUseMaterialEnum = value;
            });
         // Each description key is built by inserting the property's Name into a fixed resource
         // key pattern, so renaming a property also changes which resource string it reads.
         bearingPlateUseMaterialEnum.TypeConverter(typeof(EnumToDisplayTypeConverter<BearingStressMaterialType>))
                                    .SetDescription(GlobalResources.GetString(String.Format("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__{0}_IBC_D", bearingPlateUseMaterialEnum.Name)));
         category.AddAndUpdateProperty(bearingPlateUseMaterialEnum);

         // Captured by the getter lambda below, so it lives as long as that registration and is
         // shared by every later call.
         DisplayArray<BuildingCodePropertiesNA, Stress> list = null;
         var bearingPlateBeam = displaySettings.RegisterPseudoProperty(
            "Beam",
            (c) =>
            {
               // The sub-property array is built the first time the getter runs and that same
               // instance is returned afterwards, even for a different properties object.
               if (list == null)
               {
                  // The array is constructed with the first properties object seen; its three
                  // entries read and write through their own parameter e instead.
                  list = new DisplayArray<BuildingCodePropertiesNA, Stress>(c);

                  // Each beam entry is a Stress bounded by BuildingCodeUtility.BearingPlateMin and
                  // BearingPlateMax and writes back only the raw Value.
                  var p = new TransientDisplayProperty<BuildingCodePropertiesNA, Stress>("PlateBeamSCL",
                     (e) => new Stress(
                        e.BearingPlateStress.BearingPlateBeamSCL,
                        BuildingCodeUtility.BearingPlateMin,
                        BuildingCodeUtility.BearingPlateMax),
                     (e, value) => e.BearingPlateStress.BearingPlateBeamSCL = value.Value);
                  p.SetDescription(GlobalResources.GetString(String.Format("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__{0}_IBC_D", p.Name)));
                  list.Add(p);

                  p = new TransientDisplayProperty<BuildingCodePropertiesNA, Stress>("PlateBeamDimension",
                     (e) => new Stress(
                        e.BearingPlateStress.BearingPlateBeamDimension,
                        BuildingCodeUtility.BearingPlateMin,
                        BuildingCodeUtility.BearingPlateMax),
                     (e, value) => e.BearingPlateStress.BearingPlateBeamDimension = value.Value);
                  p.SetDescription(GlobalResources.GetString(String.Format("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__{0}_IBC_D", p.Name)));
                  list.Add(p);

                  p = new TransientDisplayProperty<BuildingCodePropertiesNA, Stress>("PlateBeamUDM",
                     (e) => new Stress(
                        e.BearingPlateStress.BearingPlateBeamUDM,
                        BuildingCodeUtility.BearingPlateMin,
                        BuildingCodeUtility.BearingPlateMax),
                     (e, value) => e.BearingPlateStress.BearingPlateBeamUDM = value.Value);
                  p.SetDescription(GlobalResources.GetString(String.Format("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__{0}_IBC_D", p.Name)));
                  list.Add(p);
               }
               return list;
            },
            (c, value) =>
            {
            });
            // The parent Beam row is read-only and only groups the three beam entries; editing
            // happens on the entries, shown in Pressure units.
            bearingPlateBeam.ReadOnly(true)
                            .Units(MeasurementType.Pressure, "Medium")
                            .TypeConverter(typeof(BeamConverter));
            bearingPlateBeam.BrowsableIf(CheckEngineeringNotStandalone)
                            .SetDescription(GlobalResources.GetString(String.Format("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__{0}_IBC_D", bearingPlateBeam.Name)));
         category.AddAndUpdateProperty(bearingPlateBeam);

         // When BearingPlateStress is not a BearingPlateStressProperties, or is null, the row
         // shows Stress(0,0,0) and edits are dropped.
         var bearingPlateOther = displaySettings.RegisterPseudoProperty(
            "bearingPlateOther",
            (c) => MappingHelperGet<Stress, BearingPlateStressProperties>(c.BearingPlateStress, (d) => new Stress(d.BearingPlateOther, BuildingCodeUtility.BearingPlateMin, BuildingCodeUtility.BearingPlateMax), new Stress(0,0,0)),
            (c, value) =>
            {
               MappingHelperSet<Stress, BearingPlateStressProperties>(c.BearingPlateStress, (d, v) => d.BearingPlateOther = v.Value, value);
            })
            .BrowsableIf(CheckEngineeringNotStandalone);
            bearingPlateOther.SetDescription(GlobalResources.GetString(String.Format("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__{0}_IBC_D", bearingPlateOther.Name)));
         category.AddAndUpdateProperty(bearingPlateOther);

         var bearingPlatePlate = displaySettings.RegisterPseudoProperty(
            "bearingPlatePlate",
            (c) => MappingHelperGet<Stress, BearingPlateStressProperties>(c.BearingPlateStress, (d) => new Stress(d.BearingPlatePlate, BuildingCodeUtility.BearingPlateMin, BuildingCodeUtility.BearingPlateMax),new Stress(0,0,0)),
            (c, value) =>
            {
               MappingHelperSet<Stress, BearingPlateStressProperties>(c.BearingPlateStress, (d, v) => d.BearingPlatePlate = v.Value, value);
            })
            .BrowsableIf(CheckEngineeringNotStandalone);
            bearingPlatePlate.SetDescription(GlobalResources.GetString(String.Format("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__{0}_IBC_D", bearingPlatePlate.Name)));
         category.AddAndUpdateProperty(bearingPlatePlate);

         var bearingPlateSolidWallPocket = displaySettings.RegisterPseudoProperty(
            "bearingPlateSolidWallPocket",
            (c) => MappingHelperGet<Stress, BearingPlateStressProperties>(c.BearingPlateStress, (d) => new Stress(d.BearingPlateSolidWallPocket, BuildingCodeUtility.BearingPlateMin, BuildingCodeUtility.BearingPlateMax),new Stress(0,0,0)),
            (c, value) =>
            {
               MappingHelperSet<Stress, BearingPlateStressProperties>(c.BearingPlateStress, (d, v) => d.BearingPlateSolidWallPocket = v.Value, value);
            })
            .BrowsableIf(CheckEngineeringNotStandalone);
         bearingPlateSolidWallPocket.SetDescription(GlobalResources.GetString(String.Format("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__{0}_IBC_D", bearingPlateSolidWallPocket.Name)));
         category.AddAndUpdateProperty(bearingPlateSolidWallPocket);

         var bearingPlateVerticalMember = displaySettings.RegisterPseudoProperty(
            "bearingPlateVerticalMember",
            (c) => MappingHelperGet<Stress, BearingPlateStressProperties>(c.BearingPlateStress, (d) => new Stress(d.BearingPlateVerticalMember, BuildingCodeUtility.BearingPlateMin, BuildingCodeUtility.BearingPlateMax),new Stress(0,0,0)),
            (c, value) =>
            {
               MappingHelperSet<Stress, BearingPlateStressProperties>(c.BearingPlateStress, (d, v) => d.BearingPlateVerticalMember = v.Value, value);
            })
            .BrowsableIf(CheckEngineeringNotStandalone);
         bearingPlateVerticalMember.SetDescription(GlobalResources.GetString(String.Format("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__{0}_IBC_D", bearingPlateVerticalMember.Name)));
         category.AddAndUpdateProperty(bearingPlateVerticalMember);

         return category;
      }

      //--------------------------------
      protected static RetType MappingHelperGet<RetType, CheckType>(
         object t,
         Func<CheckType, RetType> f,
         RetType defaultRetVal = default(RetType))
      {
         // The is test fails for null too, so a null t returns defaultRetVal without calling f.
         if (!(t is CheckType))
         {
            return defaultRetVal;
         }
         return f((CheckType)t);
      }

      //--------------------------------
      // Same, for callers whose lambda takes the static type of t.
      protected static RetType MappingHelperGet<RetType, CheckType>(
         CheckType t,
         Func<CheckType, RetType> f,
         RetType defaultRetVal = default(RetType))
      {
         // Boxes t and defers to the object overload, so the same null and type rules apply.
         return MappingHelperGet<RetType, CheckType>((object)t, f, defaultRetVal);
      }

      //--------------------------------
      protected static void MappingHelperSet<SetType, CheckType>(
         object t,
         Action<CheckType, SetType> f,
         SetType value)
      {
         // A null or mismatched t is skipped without error; the caller gets no sign that nothing
         // was written.
         if (!(t is CheckType))
         {
            return;
         }
         f((CheckType)t, value);
      }

      //--------------------------------
      // Same, for callers whose lambda takes the static type of t.
      protected static void MappingHelperSet<SetType, CheckType>(
         CheckType t,
         Action<CheckType, SetType> f,
         SetType value)
      {
         // Forwards through the object overload so the null and type checks are made in one place.
         MappingHelperSet<SetType, CheckType>((object)t, f, value);
      }

      //--------------------------------
      protected string GetIthDeflectionParameterName(int ithDeflectionParameter)
      {
         // Maps a deflection index to the name part used to build pseudo-property names; the
         // mapping must match GetDeflectionConstant and SetDeflectionConstant.
         string name = string.Empty;

         switch (ithDeflectionParameter)
         {
            case 0:
               name = "Truss";
               break;
            case 1:
               name = "TopChordPanel";
               break;
            case 2:
               name = "BottomChordPanel";
               break;
            case 3:
               name = "Cantilever";
               break;
            case 4:
               name = "Overhang";
               break;
            case 5:
               name = "Web";
               break;
            case 6:
               name = "Collar";
               break;
            case 7:
               name = "Wall";
               break;
            case 8:
               name = "Horizontal";
               break;
            // Every index outside 0 to 8, including 9 and negatives, maps to ParapetEndVertical.
            default:
               name = "ParapetEndVertical";
               break;
         }

         return name;
      }
      //--------------------------------
      private static DeflectionParameter GetDeflectionParameter(
         BuildingCodePropertiesNA bcs,
         TrussApplicationType tat,
         int loadSet,
         bool useAlternate)
      {
         // Floor trusses always use the floor array; useAlternate applies only to non-floor types.
         DeflectionParameter deflectionParameter;
         if (tat == TrussApplicationType.Floor)
         {
            deflectionParameter = bcs.FloorDeflectionParameters[loadSet];
         }
         else
         {
            // The alternate array exists only on NBCC properties; for any other type useAlternate
            // is ignored and the normal roof array is used.
            if (useAlternate && bcs is BuildingCodePropertiesNBCC)
            {
               deflectionParameter = ((BuildingCodePropertiesNBCC)bcs).RoofAltDeflectionParameters[loadSet];
            }
            else
            {
               // Any application type other than Floor, including Undefined, uses the roof arrays;
               // loadSet must be a valid index into the chosen array.
               deflectionParameter = bcs.RoofDeflectionParameters[loadSet];
            }
         }

         return deflectionParameter;
      }

      //--------------------------------
      protected static DeflectionConstant GetDeflectionConstant(
         BuildingCodePropertiesNA bcs,
         TrussApplicationType tat,
         int loadSet,
         int ithDeflectionParameter,
         bool useAlternate)
      {
         // Picks the parameter set for the type, load set and alternate flag, then the index picks
         // one of its ten constants.
         DeflectionParameter deflectionParameter = GetDeflectionParameter(bcs, tat, loadSet, useAlternate);

         // Same index mapping as GetIthDeflectionParameterName: 0 to 8 are named slots and
         // anything else reads the parapet end vertical constant.
         switch (ithDeflectionParameter)
         {
            case 0: return deflectionParameter.TrussDeflectionConstant;
            case 1: return deflectionParameter.TopChordPanelDeflectionConstant;
            case 2: return deflectionParameter.BottomChordPanelDeflectionConstant;
            case 3: return deflectionParameter.CantileverDeflectionConstant;
            case 4: return deflectionParameter.OverhangDeflectionConstant;
            case 5: return deflectionParameter.WebDeflectionConstant;
            case 6: return deflectionParameter.CollarDeflectionConstant;
            case 7: return deflectionParameter.WallDeflectionConstant;
            case 8: return deflectionParameter.HorizontalDeflectionConstant;
            default: return deflectionParameter.ParapetEndVerticalDeflectionConstant;
         }
      }

      //--------------------------------
      private static void SetDeflectionConstant(DeflectionParameter deflectionParameter, int ithDeflectionParameter, DeflectionConstant newConstant)
      {
         // Mirrors the getter switch so a value read from an index is written back to the same
         // slot.
         switch (ithDeflectionParameter)
         {
            case 0: deflectionParameter.TrussDeflectionConstant = newConstant; break;
            case 1: deflectionParameter.TopChordPanelDeflectionConstant = newConstant; break;
            case 2: deflectionParameter.BottomChordPanelDeflectionConstant = newConstant; break;
            case 3: deflectionParameter.CantileverDeflectionConstant = newConstant; break;
            case 4: deflectionParameter.OverhangDeflectionConstant = newConstant; break;
            case 5: deflectionParameter.WebDeflectionConstant = newConstant; break;
            case 6: deflectionParameter.CollarDeflectionConstant = newConstant; break;
            case 7: deflectionParameter.WallDeflectionConstant = newConstant; break;
            case 8: deflectionParameter.HorizontalDeflectionConstant = newConstant; break;
            default: deflectionParameter.ParapetEndVerticalDeflectionConstant = newConstant; break;
         }
      }

      //--------------------------------
      private static void SetDeflectionConstantValue(
         BuildingCodePropertiesNA bcs,
         TrussApplicationType tat,
         int loadSet,
         int ithDeflectionParameter,
         DeflectionConstantValue value,
         bool useAlternate)
      {
         try
         {
            // The current constant is passed to the factory so the new one can be built from it
            // with only the L/R value changed by this call.
            DeflectionConstant currentDeflection = GetDeflectionConstant(bcs, tat, loadSet, ithDeflectionParameter, useAlternate);
            DeflectionConstant newDeflection = DeflectionConstant.New_AllowableLR(value.LOverR, currentDeflection);
            // The parameter set is looked up again with the same arguments, so the new constant is
            // written into the same slot it was read from.
            SetDeflectionConstant(GetDeflectionParameter(bcs, tat, loadSet, useAlternate), ithDeflectionParameter, newDeflection);
         }
         catch (InvalidOperationException)
         {
            // OK - Can happen after backdrop handle shift. It is very important to suppress this exception!
         }
      }

      //--------------------------------
      private static float GetAbsoluteDeflectionLimit(
         BuildingCodePropertiesNA bcs,
         TrussApplicationType tat,
         int loadSet,
         int ithDeflectionParameter,
         bool useAlternate)
      {
         try
         {
            // Same lookup as the setter; the index selects which constant's limit is returned.
            DeflectionConstant deflectionConstant = GetDeflectionConstant(bcs, tat, loadSet, ithDeflectionParameter, useAlternate);
            // Index 9 is the parapet end vertical slot; under a TPI 2022 or later design code a
            // stored limit of exactly 99.0 is displayed as 1.0, and other values pass through.
            if (ithDeflectionParameter == 9 && BuildingCodeSettingsUtilsNA.IsTPI2022OrLaterDesignCode(bcs.DesignCode)
               && deflectionConstant.AllowableMaxDeflectionLimit == 99.0)
            {
               return 1.0f;
            }
            return deflectionConstant.AllowableMaxDeflectionLimit;
         }
         catch (InvalidOperationException)
         {
            // A failed lookup shows 0 in the row rather than propagating the exception to the
            // grid.
            return 0.0f;
         }
      }

      //--------------------------------
      private static void SetAbsoluteDeflectionLimit(
         BuildingCodePropertiesNA bcs,
         TrussApplicationType tat,
         int loadSet,
         int ithDeflectionParameter,
         float value,
         bool useAlternate)
      {
         try
         {
            // Same read, rebuild and write-back sequence as SetDeflectionConstantValue, but
            // changing the absolute limit instead of L/R.
            DeflectionConstant currentDeflection = GetDeflectionConstant(bcs, tat, loadSet, ithDeflectionParameter, useAlternate);
            DeflectionConstant newDeflection = DeflectionConstant.New_AllowableMaxDeflectionLimit(value, currentDeflection);
            SetDeflectionConstant(GetDeflectionParameter(bcs, tat, loadSet, useAlternate), ithDeflectionParameter, newDeflection);
         }
         catch (InvalidOperationException)
         {
            // OK - Can happen after backdrop handle shift. It is very important to suppress this exception!
         }
      }

      //--------------------------------
      protected PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DeflectionConstantValue> MakeLOverRDisplayProperty(
         IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings,
         TrussApplicationType tat,
         int loadSet,
         int ithDeflectionParameter,
         string countryID,
         bool useAlternate = false)
      {
         // Builds a unique row name per type, parameter, alternate flag, country and load set so
         // each combination registers separately.
         String ithParameterName = GetIthDeflectionParameterName(ithDeflectionParameter);
         // Example: a roof truss, index 1, alternate true, load set 2 gives "Roof" +
         // "TopChordPanel" + "LOverR" + "ALT" + countryID + "2".
         var setting = displaySettings.RegisterPseudoProperty(
               AddPrefix((ithParameterName + "LOverR" + (useAlternate ? "ALT" : "") + countryID + loadSet.ToString()), tat),
               (c) => MakeDeflectionConstantValue(c, tat, loadSet, ithDeflectionParameter, useAlternate, countryID),
               (c, value) =>
               {
                  SetDeflectionConstantValue(c, tat, loadSet, ithDeflectionParameter, value, useAlternate);
               });
         // Only alternate rows get a visibility rule; regular rows keep the default visibility.
         if (useAlternate)
         {
            setting.BrowsableIf(c => ShouldAlternativeDeflectionBeBrowsable(c));
         }
         return setting;
      }
      //--------------------------------
      protected virtual bool ShouldAlternativeDeflectionBeBrowsable(BuildingCodePropertiesNA buildingCodeProperties)
      {
         // Default keeps alternate rows visible; subclasses can override it to hide them.
         return true;
      }
      //--------------------------------
      private static string AddPrefix(string name, TrussApplicationType tat)
      {
         // Only Floor gets the floor prefix; every other type, including Undefined, is named as a
         // roof row.
         if (tat == TrussApplicationType.Floor)
         {
            return "Floor" + name;
         }
         return "Roof" + name;
      }

      //--------------------------------
      protected PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> MakeAbsoluteDeflectionDisplayProperty(
         IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings,
         TrussApplicationType tat,
         int loadSet,
         int ithDeflectionParameter,
         string countryID,
         bool useAlternate = false)
      {
         // Names follow the same scheme as the L/R rows with "Absolute" in place of "LOverR", so
         // the two rows for one slot never collide.
         String ithParameterName = GetIthDeflectionParameterName(ithDeflectionParameter);
         // The maximum is the smaller of the standard's DeflectionAbsoluteMax and the subclass
         // cap: with 2.0 and 1.5 the row allows up to 1.5.
         var setting = displaySettings.RegisterPseudoProperty(
               AddPrefix((ithParameterName + "Absolute" + (useAlternate ? "ALT" : "") + countryID + loadSet.ToString()), tat),
               (c) => new DecimalQuantity(
                  GetAbsoluteDeflectionLimit(c, tat, loadSet, ithDeflectionParameter, useAlternate),
                  ((LoadingStandardPropertiesNA)c.LoadingStandardProperties).DeflectionAbsoluteMin,
                  Math.Min(((LoadingStandardPropertiesNA)c.LoadingStandardProperties).DeflectionAbsoluteMax,
                    GetMinimumAbsoluteDeflectionLimit(ithDeflectionParameter)),
                  deflectionDecimalPlaces),
               (c, value) =>
               {
                  SetAbsoluteDeflectionLimit(c, tat, loadSet, ithDeflectionParameter, value.Value, useAlternate);
               });
         if (useAlternate)
         {
            setting.BrowsableIf(c => ShouldAlternativeDeflectionBeBrowsable(c));
         }
         return setting;
      }


      //--------------------------------
      public override IDisplaySettings GetDisplaySettings()
      {
         // Reset so category order numbers start at 1 on every build instead of continuing from a
         // previous call.
         _categoryCounter = 0;
         // A new settings object per call; all properties registered by the Setup methods land on
         // this instance.
         _displaySettings = DefaultDisplaySettings.Create<BuildingCodePropertiesNA>(false);

         // The returned category list is not kept here; the Setup methods add their properties to
         // _displaySettings as they run.
         MakeDisplayCategories(_displaySettings);

         return _displaySettings;
      }

      protected bool IsAttic()
      {
         // Requires both attic wind height and attic length to be set on the truss's entity
         // results; either one alone returns false.
         return _aTruss != null && _aTruss.EntityTypeResults != null && _aTruss.EntityTypeResults.IsPropertySet(EntityTypeProperty.AtticWindHeight)
                && _aTruss.EntityTypeResults.IsPropertySet(EntityTypeProperty.AtticLength);
      }

      protected bool HasAtticProfile()
      {
         // Decides from the real, non-detail, non-heel kerf members whether the truss has an attic
         // profile, independent of the entity properties IsAttic checks.
         if (_aTruss != null && _aTruss.EntityTypeResults != null)
         {
            // Members are copied into a list and scanned from the end; the order does not change
            // the result because the loop only counts and sets a flag.
            List<ITrussMember> pieces = new List<ITrussMember>(_aTruss.Pieces.Members.AllPieces());
            int counter = 0;
            bool hasTKerf = false;
            // 90 degrees converted to internal angle units, used to spot vertical P-kerf members.
            float parallelVerticalTheta = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(90.0f, AngleMeasurementUnit.Degrees);
            for (int ithMember = pieces.Count - 1; ithMember > -1; ithMember--)
            {
               ITrussMember currentMember = pieces[ithMember];
               // Heel members never count toward either condition.
               if (currentMember.IsHeelMbr)
               {
                  continue;
               }

               // A null IsDetailMember is treated as false, so those members are still considered.
               if (currentMember.IsDetailMember.GetValueOrDefault() || currentMember.MemberType != LormeNix.FabricatedItems.MemberType.Real)
               {
                  continue;
               }

               // Only kerf members matter: a level T-kerf sets the flag, a P-kerf falls through to
               // the vertical test, and every other member type is skipped.
               switch (currentMember.EntityMemberType)
               {
                  case (EntityTypeMember.T_KerfMember):
                     // Only a T-kerf with an angle near zero counts; angled T-kerfs are ignored.
                     if (Tolerance.IsNearZero(currentMember.Angle, Tolerance.Angle))
                     {
                        hasTKerf = true;
                     }
                     continue;
                  case (EntityTypeMember.P_KerfMember):
                     break;
                  default:
                     continue;
               }

               // Counts P-kerf members that are vertical within the angle tolerance.
               if (Tolerance.IsNearEqual(currentMember.Angle, parallelVerticalTheta, Tolerance.Angle))
               {
                  counter++;
               }
            }

            // Integer division means at least two vertical P-kerfs are needed: a count of 1 gives
            // 0 and fails, 2 or 3 gives 1 and passes; a level T-kerf passes on its own.
            if (counter / 2 >= 1 || hasTKerf)
            {
               return true;
            }
         }
         return false;
      }

      protected bool IsGambrel()
      {
         // True only when a truss with entity results has the gambrel length property set.
         return _aTruss != null && _aTruss.EntityTypeResults != null && _aTruss.EntityTypeResults.IsPropertySet(EntityTypeProperty.GambrelLength);
      }
   }
}
