/*
 * Holds the North American loading inputs that truss design reads and edits: wind zones and
 * pressures, building size, water tank placement, man loads, office and roof moving loads, a
 * scissors stabilizer load and floor loads by area. Derived code-specific classes supply the
 * abstract members, chiefly the min/max range getters and the code minimums for floor chord loads,
 * which InitializeDefaultValues reads when it sets the floor defaults. The parameterless
 * constructor sets defaults through InitializeDefaultValues, while the protected constructor
 * copies field values from another instance. Only the water tank setters validate input, and only
 * after a host has switched checking on through the set-only span properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Design;

using LormeNix.BuildingCode.NorthAmerica.Resources;
using LormeNix.DisplayProperties;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Utilities;


namespace LormeNix.BuildingCode.NorthAmerica.Loading
{
    /// <summary>
    /// Serializable, so every field without [NonSerialized] is stored with the object; the span
    /// limits and the two checking flags are left out and come back as false or zero after
    /// deserialization, which turns water tank checking off until the host sets them again.
    /// </summary>
    [Serializable()]
    abstract public class LoadingStandardPropertiesNA : LoadingStandardProperties
    {
        /// <summary>
        /// Unit of the literal default floor loads in InitializeDefaultValues (40, 10 and 5) and of
        /// the zero in FloorBottomChordLiveLoadByCode, before conversion to internal units.
        /// </summary>
        private const PressureMeasurementUnit DefaultLoadUnit = (PressureMeasurementUnit)8;

        /// <summary>
        /// Stored MWFRS and C&amp;C roof zones; the setters do not check them against
        /// AvailableMWFRSRoofZones or AvailableCCRoofZones.
        /// </summary>
        private RoofZone mwfrsRoofZoneNA;
        private RoofZone ccRoofZoneNA;
        private double windExtPressure;
        private double windIntPressure;
        private double buildingWidth;
        private double buildingLength;
        private Location windOnCantilever;
        private Location windOnPorch;
        private Location windOnEndVert;
        private Location windOnOverhang;
        private WindTrussCategory windTrussCategory;
        private double windTrussDistFromRoofEnd;
        private double waterTankWeightPerTruss;

        //Variables used to hide unnusable defaults
        // These are lacal, because these are separated from other decars which avoids slow
        // broadcast events tied to general Defaults members
        // (Those who need to use these defaults advertise them through thier own decars)
        [NonSerialized()]
        private bool _trussLevelInputChecking;
        /// <summary>
        /// Span limits read only by the water tank setters: off the top chord the allowed span runs
        /// from 0 to _spanLimit, on the top chord both ends come from the top-chord pair.
        /// </summary>
        [NonSerialized()]
        private float _spanLimit;
        [NonSerialized()]
        private float _tcSpanLimitMin;
        [NonSerialized()]
        private float _tcSpanLimitMax;

        /// <summary>
        /// Water tank checking runs only while both this flag and _trussLevelInputChecking are
        /// true; if either is false any distance or width is stored unchecked.
        /// </summary>
        [NonSerialized()]
        private bool _allowUIMessages;

        /// <summary>
        /// Tank centre distance; with waterTankDim as the width, the tank covers centre minus half
        /// the width to centre plus half the width, which is what the setters compare against the
        /// span limits.
        /// </summary>
        private double waterTankDist;
        private double waterTankDim;
        private ChordType waterTankChord;
        private bool applyWaterTank;
        private ACUnitSize waterTankUnit;
        private bool manLoadsSelected;
        private bool automaticManLoadPlacement;
        private ConcurrentLoadType manConcurrentLoads;
        private bool manApplyToBotChdSelected;
        private bool manApplyToTopChdSelected;
        private double manLoadSelected;
        private double manLoadSelectedDead;
        /// <summary>
        /// Null until first read through ManLoadsList, which creates an empty list on demand.
        /// </summary>
        private ManualManLoadList manLoadsList;
        /// <summary>
        /// Protected, unlike its neighbours, so derived classes can read or set it without going
        /// through the property.
        /// </summary>
        protected bool considerOfficeMovingLoad;
        private bool considerRoofTrussMovingLoad;
        private bool considerRoofBeamMovingLoad;
        private bool officeMovingLoadFollowsBuildingCode;
        private double officeMovingLoad;
        private double movingLoadRoof;
        private double officeMovingLoadLength;
        private double movingLoadLengthRoof;
        private bool isOfficeMovingLoadUniform;
        private double officeMovingLoadWidth;
        private double movingLoadWidthRoof;
        private bool isOfficeMovingLoadMidPnl;
        private bool isOfficeMovingLoadAtPanelPoints;
        private bool shouldPerformOfficeMovingLoadShearCheck;
        private double officeMovingLoadShearCheckDist;
        private string officeMovingLoadLCTemplateFloor;
        private string officeMovingLoadLCTemplateAttic;
        private double stabilizerInstallationLoad;
        /// <summary>
        /// Floor loads by area; their defaults are fixed literals raised to the derived class's
        /// code minimums, but the setters store any value.
        /// </summary>
        private float floorTopChordLiveLoad;
        private float floorTopChordDeadLoad;
        private float floorBottomChordLiveLoad;
        private float floorBottomChordDeadLoad;
        private float floorMassDeadLoad;

        // Explicit copy:
        protected LoadingStandardPropertiesNA(LoadingStandardPropertiesNA src) : base(src)
        {
            // Copies every persisted field; the [NonSerialized] span limits and checking flags are
            // not copied, so a copy starts with water tank checking off.
            this.mwfrsRoofZoneNA = src.mwfrsRoofZoneNA;
            this.ccRoofZoneNA = src.ccRoofZoneNA;
            this.windIntPressure = src.windIntPressure;
            this.windExtPressure = src.windExtPressure;
            this.buildingLength = src.buildingLength;
            this.buildingWidth = src.buildingWidth;
            this.windOnCantilever = src.windOnCantilever;
            this.windOnEndVert = src.windOnEndVert;
            this.windOnPorch = src.windOnPorch;
            this.windOnOverhang = src.windOnOverhang;
            // Goes through the property, which is a plain assignment, so the effect matches
            // copying the field.
            this.WindTrussCategory = src.WindTrussCategory;
            this.windTrussDistFromRoofEnd = src.windTrussDistFromRoofEnd;
            this.waterTankWeightPerTruss = src.waterTankWeightPerTruss;

            this.applyWaterTank = src.applyWaterTank;
            this.waterTankUnit = src.waterTankUnit;
            this.waterTankDist = src.waterTankDist;
            this.waterTankDim = src.waterTankDim;
            this.waterTankChord = src.waterTankChord;
            this.buildingWidth = src.buildingWidth;
            this.buildingLength = src.buildingLength;

            this.manConcurrentLoads = src.manConcurrentLoads;
            this.manLoadSelectedDead = src.manLoadSelectedDead;
            this.manApplyToBotChdSelected = src.manApplyToBotChdSelected;
            this.manApplyToTopChdSelected = src.manApplyToTopChdSelected;
            this.manLoadSelected = src.manLoadSelected;
            this.manLoadsSelected = src.manLoadsSelected;
            this.automaticManLoadPlacement = src.automaticManLoadPlacement;
            // Assigns the reference, so the copy and the source share one man load list and edits
            // through either appear in both.
            this.manLoadsList = src.manLoadsList;

            //Office Moving Loads:
            this.considerOfficeMovingLoad = src.considerOfficeMovingLoad;
            this.considerRoofTrussMovingLoad = src.considerRoofTrussMovingLoad;
            this.considerRoofBeamMovingLoad = src.considerRoofBeamMovingLoad;

            this.officeMovingLoad = src.officeMovingLoad;
            this.movingLoadRoof = src.movingLoadRoof;
            this.officeMovingLoadFollowsBuildingCode = src.officeMovingLoadFollowsBuildingCode;
            this.officeMovingLoadLength = src.officeMovingLoadLength;
            this.movingLoadLengthRoof = src.movingLoadLengthRoof;
            this.isOfficeMovingLoadUniform = src.isOfficeMovingLoadUniform;
            this.officeMovingLoadWidth = src.officeMovingLoadWidth;
            this.movingLoadWidthRoof = src.movingLoadWidthRoof;
            this.isOfficeMovingLoadMidPnl = src.isOfficeMovingLoadMidPnl;
            this.isOfficeMovingLoadAtPanelPoints = src.isOfficeMovingLoadAtPanelPoints;
            this.shouldPerformOfficeMovingLoadShearCheck = src.shouldPerformOfficeMovingLoadShearCheck;
            this.officeMovingLoadShearCheckDist = src.officeMovingLoadShearCheckDist;
            this.officeMovingLoadLCTemplateFloor = src.officeMovingLoadLCTemplateFloor;
            this.officeMovingLoadLCTemplateAttic = src.officeMovingLoadLCTemplateAttic;
            //[Scissors]:
            this.stabilizerInstallationLoad = src.stabilizerInstallationLoad;
            //Load by Area:
            this.floorTopChordLiveLoad = src.floorTopChordLiveLoad;
            this.floorTopChordDeadLoad = src.floorTopChordDeadLoad;
            this.floorBottomChordLiveLoad = src.floorBottomChordLiveLoad;
            this.floorBottomChordDeadLoad = src.floorBottomChordDeadLoad;
            // Copied through the property, whose getter and setter touch only the backing field.
            this.FloorMassDeadLoad = src.FloorMassDeadLoad;
        }

        // Constructor - Initializes variables to defaults.
        public LoadingStandardPropertiesNA() : base()
        {
            // Sets every field to its default; the floor defaults reach the concrete class's
            // abstract AllowedMin* getters from here.
            InitializeDefaultValues();
        }
        #region Methods
        /// <summary>
        /// Resets every field this class owns and can be called again later to restore defaults;
        /// the copy constructor does not call it.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            // Base defaults first, so the base's fields are in place before the NA fields and a
            // derived override that calls this can adjust the results afterwards.
            base.InitializeDefaultValues();
            mwfrsRoofZoneNA = Defaults.RoofZone.ExteriorRoof;
            ccRoofZoneNA = Defaults.RoofZone.Automatic;
            windExtPressure = 0.0F;
            windIntPressure = 0.0F;
            windOnCantilever = Location.None;
            windOnEndVert = Location.None;
            windOnOverhang = Location.None;
            windOnPorch = Location.None;
            this.windTrussCategory = WindTrussCategory.UndefinedTruss;
            this.windTrussDistFromRoofEnd = 0.0F;
            this.waterTankWeightPerTruss = 0.0F;

            this.applyWaterTank = false;
            this.waterTankUnit = Defaults.ACUnitSize.None;
            this.waterTankDist = 0.0F;
            this.waterTankDim = 0.0F;
            this.waterTankChord = ChordType.CT_TOP_CHORD;
            this.buildingWidth = 0.0F;
            this.buildingLength = 0.0F;

            // Man load defaults: none selected, dead load only, zero magnitudes and automatic
            // placement on.
            this.manConcurrentLoads = ConcurrentLoadType.DeadOnly;
            this.manLoadSelectedDead = 0.0F;
            this.manApplyToBotChdSelected = false;
            this.manApplyToTopChdSelected = false;
            this.manLoadSelected = 0.0F;
            this.manLoadsSelected = false;
            this.automaticManLoadPlacement = true;
            // Null here, so the next ManLoadsList read builds a fresh empty list instead of
            // reusing the previous one.
            this.manLoadsList = null;

            // Office Moving Load and Roof Truss/Beam Moving load Default Values:
            // Initializing Office Moving Loads and related prameters:
            this.considerOfficeMovingLoad = false; //Moving Loads Dialog
            // Roof truss and beam moving loads start switched on while the office moving load
            // starts off, with every magnitude and size at zero.
            this.considerRoofTrussMovingLoad = true; //Moving Loads Dialog
            this.considerRoofBeamMovingLoad = true; //Moving Loads Dialog
            this.officeMovingLoad = 0.0F;   //Moving Loads Dialog
            this.movingLoadRoof = 0.0F; //Moving Loads Dialog
            this.officeMovingLoadFollowsBuildingCode = true;    //Moving Loads Dialog
            this.officeMovingLoadLength = 0.0F; //Moving Loads Dialog
            this.movingLoadLengthRoof = 0.0F;   //Moving Loads Dialog
            this.isOfficeMovingLoadUniform = false; //Moving Loads Dialog
            this.officeMovingLoadWidth = 0.0F;  //Moving Loads Dialog
            this.movingLoadWidthRoof = 0.0F; //Moving Loads Dialog
            this.isOfficeMovingLoadMidPnl = false;  //Moving Loads Dialog
            this.isOfficeMovingLoadAtPanelPoints = false;//Moving Loads Dialog
            this.shouldPerformOfficeMovingLoadShearCheck = false; //Moving Loads Dialog
            this.officeMovingLoadShearCheckDist = 0.0F; //Moving Loads Dialog
            // Load case template names start from the NA standard defaults rather than empty
            // strings.
            this.officeMovingLoadLCTemplateFloor = LormeNix.Defaults.NAStandardLC.StandardOfficeMovingLoadFloorTemplate; //Moving Loads Dialog
            this.officeMovingLoadLCTemplateAttic = LormeNix.Defaults.NAStandardLC.StandardOfficeMovingLoadAtticTemplate; //Moving Loads Dialog

            //[Scissors]:
            this.stabilizerInstallationLoad = 0.0F;

            //Load by Area:
            this.floorTopChordLiveLoad = (float)Math.Max(UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(40f, DefaultLoadUnit), AllowedMinFloorTopChordLiveLoad);
            // Uses the code-derived value so a reset and FloorBottomChordLiveLoadByCode agree.
            this.floorBottomChordLiveLoad = FloorBottomChordLiveLoadByCode;
            // Same clamp as the live load, with 10 for the top chord dead load here and 5 for the
            // bottom chord dead load on the next line.
            this.floorTopChordDeadLoad = (float)Math.Max(UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10f, DefaultLoadUnit), AllowedMinFloorTopChordDeadLoad);
            this.floorBottomChordDeadLoad = (float)Math.Max(UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5f, DefaultLoadUnit), AllowedMinFloorBottomChordDeadLoad);
            this.FloorMassDeadLoad = 0.0f;
        }

        /// <summary>
        /// Bottom chord live load implied by the code, recomputed on every read: converted zero
        /// raised to AllowedMinFloorBottomChordLiveLoad, so it equals that minimum whenever the
        /// minimum is not below the converted zero.
        /// </summary>
        public float FloorBottomChordLiveLoadByCode
        {
            get
            {
                return (float)Math.Max(UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(0f, DefaultLoadUnit), AllowedMinFloorBottomChordLiveLoad);
            }
        }

        #endregion Methods


        #region Properties

        /// <summary>
        /// A new array on every read, so callers may change the returned array without affecting
        /// later reads; derived classes can override to change the choices.
        /// </summary>
        public virtual RoofZone[] AvailableMWFRSRoofZones
        {
            get { return new RoofZone[] { RoofZone.InteriorRoof, RoofZone.ExteriorRoof }; }
        }
        /// <summary>
        /// Includes Automatic, which is the CCRoofZone default, while the MWFRS list leaves it out
        /// and defaults to ExteriorRoof.
        /// </summary>
        public virtual RoofZone[] AvailableCCRoofZones
        {
            get { return new RoofZone[] { RoofZone.InteriorRoof, RoofZone.ExteriorRoof, 
                RoofZone.CornerRoof, RoofZone.Automatic }; }
        }

        /// <summary>
        /// Slope is ignored here and the full C&amp;C list is returned; overrides may vary the list
        /// by slope.
        /// </summary>
        public virtual RoofZone[] GetAvailableCCRoofZones(float slope)
        {
            return AvailableCCRoofZones;
        }
        /// <summary>
        /// A one-element array holding the enum's default value, not an empty array.
        /// </summary>
        public virtual RoofZone[] AvailableCCRoofZones_Flat
        {
            get { return new RoofZone[1]; }
        }
        

        /// <summary>
        /// Supplied by each derived code; this class does not read these four members itself.
        /// </summary>
        abstract public float WindHtAboveGrd
        {
            get; set;
        }

        abstract public MDSMLayoutLoadedTrussDesignMethodsEnum MDSMLayoutLoadedTrussDesignMethod
        {
            get;
            set;
        }

        abstract public bool AllowGSLFactorLC1Edit
        {
            get; set;
        }

        abstract public SolarLoadCondition SolarLoadingCondition
        {
            get; set;
        }

        // MWFRS Roof Zone Per Code
        public RoofZone MWFRSRoofZone
        {
            get { return mwfrsRoofZoneNA; }
            set { mwfrsRoofZoneNA = value; }
        }

        // C&C Roof Zone Per Code
        public RoofZone CCRoofZone
        {
            get { return ccRoofZoneNA; }
            set { ccRoofZoneNA = value; }
        }

        // Net Uplift Pressures for Overall Building (psf)
        //

        public double WindExtPressure
        {
            get { return windExtPressure; }
            set { windExtPressure = value; }
        }

        // Minimum Design Pressures on Openings (psf)
        public double WindIntPressure
        {
            get { return windIntPressure; }
            set { windIntPressure = value;  }
        }


        /// <summary>
        /// The GetMinMax getters give each derived code's bounds for the inputs; no setter in this
        /// class applies them, so any range check depends on callers reading them.
        /// </summary>
        abstract public double[] GetMinMaxWindExternalPressure { get; }

        abstract public double[] GetMinMaxWindInternalPressure { get; }

        abstract public double[] GetMinMaxBuildingWidth { get; }

        abstract public double[] GetMinMaxBuildingLength { get; }

        // Building Width
        public double BuildingWidth
        {
            get { return buildingWidth; }
            set { buildingWidth = value; }
        }


        // Building Length
        public double BuildingLength
        {
            get { return buildingLength; }
            set { buildingLength = value; }
        }

        // WindOnCantilever
        public Location WindOnCantilever
        {
            get { return windOnCantilever; }
            set { windOnCantilever = value; }
        }

        // WindOnPorch
        public Location WindOnPorch
        {
            get { return windOnPorch; }
            set { windOnPorch = value;}
        }

        // WindOnEndVert
        public Location WindOnEndVert
        {
            get { return windOnEndVert; }
            set { windOnEndVert = value; }
        }

        //WindOnOverhang
        public Location WindOnOverhang
        {
            get { return windOnOverhang; }
            set { windOnOverhang = value; }
        }

        public WindTrussCategory WindTrussCategory
        {
            get { return windTrussCategory; }
            set { windTrussCategory = value; }
        }

        public double WindTrussDistFromRoofEnd
        {
            get { return windTrussDistFromRoofEnd; }
            set { windTrussDistFromRoofEnd = value; }
        }

        abstract public double[] GetMinMaxWindTrussDistFromRoofEnd { get; }

        public double WaterTankWeightPerTruss
        {
            get { return waterTankWeightPerTruss; }
            set { waterTankWeightPerTruss = value; }
        }

        abstract public double[] GetMinMaxAllowedWaterTankDim { get; }

        abstract public double[] GetMinMaxWaterTankDist { get; }

        abstract public double[] GetMinMaxWaterTankWeightPerTruss { get; }



        // Used to hide unusable defaults...
        public bool TrussLevelInputChecking { set { _trussLevelInputChecking = value; } }
        /// <summary>
        /// Set-only values pushed in by the host for water tank checking; nothing reads them except
        /// the WaterTankDist and WaterTankDim setters.
        /// </summary>
        public float SpanLimit { set { _spanLimit = value; } }
        public float TCSpanLimitMin { set { _tcSpanLimitMin = value; } }
        public float TCSpanLimitMax { set { _tcSpanLimitMax = value; } }
        public bool AllowUIMessages { set { _allowUIMessages = value; } }

        // 
        // Water Tank Distance
        //
        private static bool WaterTankWithinSpan(float spanMin, float spanMax, double width, double dist)
        {
            // Tank extent from its centre: for dist 10 and width 4 the tank covers 8 to 12, which
            // passes for a span of 0 to 20 but fails for 0 to 12, since 12 is not below 12.
            double limitHi = dist + width * 0.5;
            double limitLow = dist - width * 0.5;

            // Strict comparisons, so a tank touching either end fails; with dist 2 and width 4 the
            // low end is 0, which fails against spanMin 0.
            return (limitHi < spanMax && limitLow > spanMin);

        }

        /// <summary>
        /// Distance to the tank centre; when checking is on, a rejected value is not stored and the
        /// previous distance stays.
        /// </summary>
        public double WaterTankDist
        {
            get { return waterTankDist; }
            // Cannot have UI specific messgae constructions here, isolate to host application
            // which sets the _trussLevelInputChecking and _allowUIMessages Chaches, which permits
            // person operating the UI to process experience through limiting.
            set
            {
                // Both host flags must be set; otherwise the value is stored as given, including
                // negative values.
                if (_trussLevelInputChecking && _allowUIMessages)
                {
                    // Note defaulting to 0, but it is set form t.limits
                    // if chord tupe == TC
                    float spanMin = 0;
                    // Span chosen by the chord already stored, so set WaterTankChord before the
                    // distance or width when both change.
                    float spanMax = _spanLimit;
                    if (waterTankChord == ChordType.CT_TOP_CHORD)
                    {
                        spanMin = _tcSpanLimitMin;
                        spanMax = _tcSpanLimitMax;
                    }


                    // Uncached version of this method, used subtraction calcs
                    // based from tank center
                    if (!WaterTankWithinSpan(spanMin,
                                         spanMax,
                                         this.waterTankDim,
                                         value))
                    {
                        // Out-of-span input shows a modal message box with an OK button and drops
                        // the value; the setter does not throw, so callers see the rejection only
                        // by reading the property back.
                        System.Windows.Forms.MessageBox.Show
                        (
                            DisplayNameStrings.Text(DisplayNameStrings.DisplayNameStringID.WaterTank_TooClose),
                            DisplayNameStrings.Text(DisplayNameStrings.DisplayNameStringID.WaterTank_Input_Problem),
                            System.Windows.Forms.MessageBoxButtons.OK
                        );
                    }
                    else
                    {
                        // Stored only when the new centre, with the current width, lies strictly
                        // inside the span.
                        waterTankDist = value;
                    }
                }
                else
                {
                    waterTankDist = value;
                }

            }
        }

        // 
        // Water Tank Width
        //
        public double WaterTankDim
        {
            get { return waterTankDim; }
            // Width is checked against the current distance, so when both change each intermediate
            // pair must fit: moving a width-4 tank from dist 3 to dist 10 while widening it to 8
            // must set the distance first, since width 8 at dist 3 reaches down to -1 and fails.
            set
            {
                // Can't have UI specific message constructions hered, so 
                // isolate to host application which sets the _trussLevelInputChecking and _allowUIMessages
                // Cache, which permits person operating the UI to process 
                // experience through limiting.
                if (_trussLevelInputChecking && _allowUIMessages)
                {
                    // Note defaulting to 0, but it is set form t.limits
                    // if chord tupe == TC
                    float spanMin = 0;
                    float spanMax = _spanLimit;
                    if (waterTankChord == ChordType.CT_TOP_CHORD)
                    {
                        spanMin = _tcSpanLimitMin;
                        spanMax = _tcSpanLimitMax;
                    }

                    // Uncached version of this method, used subtraction calcs
                    // based from tank center
                    if (!WaterTankWithinSpan(spanMin,
                                         spanMax,
                                         value,
                                         this.waterTankDist))
                    {
                        // A rejected width leaves the old width in place after the message.
                        System.Windows.Forms.MessageBox.Show
                        (
                            DisplayNameStrings.Text(DisplayNameStrings.DisplayNameStringID.WaterTank_TooClose),
                            DisplayNameStrings.Text(DisplayNameStrings.DisplayNameStringID.WaterTank_Input_Problem),
                            System.Windows.Forms.MessageBoxButtons.OK
                        );

                    }
                    else
                    {
                        waterTankDim = value;
                    }

                }
                else
                {
                    waterTankDim = value;
                }

            }
        }

        /// <summary>
        /// Plain setter: switching chord does not re-check the stored distance and width against
        /// the other chord's limits.
        /// </summary>
        public ChordType WaterTankChord
        {
            get { return waterTankChord; }
            set { waterTankChord = value; }
        }

        public bool ApplyWaterTank
        {
            get { return applyWaterTank; }
            set { applyWaterTank = value; }
        }

        public ACUnitSize WaterTankUnit
        {
            get { return waterTankUnit; }
            set { waterTankUnit = value; }
        }

        public bool ManLoadsSelected
        {
            get { return manLoadsSelected; }
            set { manLoadsSelected = value; }
        }

        public bool AutomaticManLoadPlacement
        {
            get { return automaticManLoadPlacement; }
            set { automaticManLoadPlacement = value; }
        }

        //
        // Manual Loads List
        //
        public ManualManLoadList ManLoadsList
        {
            // Never returns null: a missing list is created on first read and kept, so a read
            // after a null assignment gets a new empty list.
            get
            {
                if (manLoadsList == null)
                    manLoadsList = new ManualManLoadList();
                return manLoadsList;
            }
            set
            {
                // Accepts null; the getter replaces it with an empty list on the next read.
                manLoadsList = value;
            }
        }

        // Info on manual load selected
        public double ManLoadSelected
        {
            get { return manLoadSelected; }
            set { manLoadSelected = value; }
        }

        public double ManLoadSelectedDead
        {
            get { return manLoadSelectedDead; }
            set { manLoadSelectedDead = value; }
        }

        public ConcurrentLoadType ManConcurrentLoads
        {
            get { return manConcurrentLoads; }
            set { manConcurrentLoads = value; }
        }

        public bool ManApplyToBotChdSelected
        {
            get { return manApplyToBotChdSelected; }
            set { manApplyToBotChdSelected = value; }
        }

        public bool ManApplyToTopChdSelected
        {
            get { return manApplyToTopChdSelected; }
            set { manApplyToTopChdSelected = value; }
        }


        /// <summary>
        /// Used to handle Moving Loads calculations... Information is inputed through Moving Loads Dialog and 
        /// this information is used to create a load case out of moving load information:
        /// </summary>

        public bool ConsiderOfficeMovingLoad
        {
            get { return considerOfficeMovingLoad; }
            set { considerOfficeMovingLoad = value; }
        }


        // Consider Roof Truss Moving Load
        public bool ConsiderRoofTrussMovingLoad
        {
            get { return considerRoofTrussMovingLoad; }
            set { considerRoofTrussMovingLoad = value; }
        }

        // Consider Roof Beam Moving Load:
        public bool ConsiderRoofBeamMovingLoad
        {
            get { return considerRoofBeamMovingLoad; }
            set { considerRoofBeamMovingLoad = value; }
        }

        public bool OfficeMovingLoadFollowsBuildingCode
        {
            get { return officeMovingLoadFollowsBuildingCode; }
            set { officeMovingLoadFollowsBuildingCode = value; }
        }
        public double OfficeMovingLoad
        {
            get { return officeMovingLoad; }
            set { officeMovingLoad = value; }
        }
        public double MovingLoadRoof
        {
            get { return movingLoadRoof; }
            set { movingLoadRoof = value; }
        }

        public double OfficeMovingLoadLength
        {
            get { return officeMovingLoadLength; }
            set { officeMovingLoadLength = value; }
        }

        public double MovingLoadLengthRoof
        {
            get { return movingLoadLengthRoof; }
            set { movingLoadLengthRoof = value; }
        }

        public bool IsOfficeMovingLoadUniform
        {
            get { return isOfficeMovingLoadUniform; }
            set { isOfficeMovingLoadUniform = value; }
        }

        public double OfficeMovingLoadWidth
        {
            get { return officeMovingLoadWidth; }
            set { officeMovingLoadWidth = value; }
        }

        public double MovingLoadWidthRoof
        {
            get { return movingLoadWidthRoof; }
            set { movingLoadWidthRoof = value; }
        }

        public bool IsOfficeMovingLoadMidPnl
        {
            get { return isOfficeMovingLoadMidPnl; }
            set { isOfficeMovingLoadMidPnl = value; }
        }

        public bool IsOfficeMovingLoadAtPanelPoints
        {
            get { return isOfficeMovingLoadAtPanelPoints; }
            set { isOfficeMovingLoadAtPanelPoints = value; }
        }

        abstract public double[] GetMinMaxOfficeMovingLoad { get; }

        abstract public double[] GetMinMaxOfficeMovingLoadLength { get; }

        public bool ShouldPerformOfficeMovingLoadShearCheck
        {
            get { return shouldPerformOfficeMovingLoadShearCheck; }
            set { shouldPerformOfficeMovingLoadShearCheck = value; }
        }

        public double OfficeMovingLoadShearCheckDist
        {
            get { return officeMovingLoadShearCheckDist; }
            set { officeMovingLoadShearCheckDist = value; }
        }

        public string OfficeMovingLoadLCTemplateFloor
        {
            get { return officeMovingLoadLCTemplateFloor; }
            set { officeMovingLoadLCTemplateFloor = value; }
        }

        public string OfficeMovingLoadLCTemplateAttic
        {
            get { return officeMovingLoadLCTemplateAttic; }
            set { officeMovingLoadLCTemplateAttic = value; }
        }

        public double StabilizerInstallationLoad
        {
            get { return this.stabilizerInstallationLoad; }
            set { this.stabilizerInstallationLoad = value; }
        }

        abstract public double[] GetMinMaxStabilizerInstallationLoad { get; }

        //
        // Floor By Area Support
        //
        public float FloorTopChordLiveLoad
        {
            get
            {
                return floorTopChordLiveLoad;
            }
            set
            {
                // Stored as given; the code minimum applied by InitializeDefaultValues is not
                // enforced here, nor in the other three chord load setters.
                floorTopChordLiveLoad = value;
            }
        }

        public float FloorTopChordDeadLoad
        {
            get
            {
                return floorTopChordDeadLoad;
            }
            set
            {
                floorTopChordDeadLoad = value;
            }
        }

        public float FloorBottomChordLiveLoad
        {
            get
            {
                return floorBottomChordLiveLoad;
            }
            set
            {
                floorBottomChordLiveLoad = value;
            }
        }

        public float FloorBottomChordDeadLoad
        {
            get
            {
                return floorBottomChordDeadLoad;
            }
            set
            {
                floorBottomChordDeadLoad = value;
            }
        }

        /// <summary>
        /// Defaults to zero with no code minimum, unlike the four chord loads.
        /// </summary>
        public float FloorMassDeadLoad
        {
            get
            {
                return this.floorMassDeadLoad;
            }
            set
            {
                this.floorMassDeadLoad = value;
            }
        }
 

        abstract public double[] GetMinMaxSprinklerLiveLoad { get; }

        abstract public double[] GetMinMaxSprinklerDeadLoad { get; }


        /// <summary>
        /// Deflection limits default to the range 0 through 9.999; derived codes may override
        /// either end.
        /// </summary>
        virtual public float DeflectionAbsoluteMin
        {
            get { return 0.0f; }
        }

        virtual public float DeflectionAbsoluteMax
        {
            get
            {
                return 9.999f;
            }
        }


        /// <summary>
        /// Code minimums for the floor chord loads, read by InitializeDefaultValues and
        /// FloorBottomChordLiveLoadByCode; since the constructor reaches them, an implementation
        /// runs before its own class's constructor body and sees only that class's field
        /// initializers.
        /// </summary>
        abstract public float AllowedMinFloorTopChordLiveLoad { get; }

        abstract public float AllowedMinFloorTopChordDeadLoad { get; }

        abstract public float AllowedMinFloorBottomChordLiveLoad { get; }

        abstract public float AllowedMinFloorBottomChordDeadLoad { get; }



        #endregion Properties

    }
}
