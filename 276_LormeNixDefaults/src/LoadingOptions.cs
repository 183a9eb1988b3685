using System;
using System.Linq;
using System.Runtime.Serialization;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults 
{
    /// <summary>
    /// Settings object for truss loading. Clone returns an independent copy with its own
    /// sub-objects; Copy overwrites this instance in place and keeps its own sub-objects where it
    /// can. Serialization goes field by field through SerializationHelper.
    /// </summary>
    [Serializable()]
    /// <summary/>
    public class LoadingOptions : AlmedexLoadingOptions, ICloneable, ISerializable
    {
        #region Constants
        /// <summary>
        /// Fixed size of the MDSMLoadCases array that Initialize creates. Copy clones the source
        /// array at whatever length it has, so this size holds only for arrays made by Initialize.
        /// </summary>
        private const int MaxMDSMLoadCases = 16;

        /// <summary>
        /// Represents the index based value of load tree selection option "Standard load combinations".
        /// </summary>
        public const int StandardLoadCombinations = 0;        
        #endregion

        #region Private Attribute

        // Drag loads are stored in a vector, AND the loads are used in the order they are stored.
        // No sorting is done when the comparisons are made for bending, shear, or deflection.
        // The "shift left" of the vector is done when a drag load is marked as Ignorable.

        /// <summary/>
        private DragLoadCondArray dragLoadConditionArray;

		/// <summary/>
        private bool useLCombDOL;
        
        /// <summary/>
        private bool removeDragLoads;
        
        /// <summary/>
        private double topCollar;
        // Axial load from member lateral support in top ply of truss at heel section
        
        /// <summary/>
        private double mvLength;

        /// <summary/>
        private bool mvUniform;

        /// <summary/>
        private double topMvPnt;

        /// <summary/>
        private double botMvPnt;

        /// <summary/>
        private bool automaticManLoadPlacement;		// If true, the end of the top chord is measured from the first joint which is "galvanized steel". the bottom starts from the last joint. If false, a starting position from the top of the first joint and a starting position from the bottom of the last joint are used.
                            
        /// <summary/>
        private bool manOnlyDeadConcurrentLoads;	// If true, all top and bottom manual loads are considered dead load and a concurrent live load will not be generated.

        // for MDSM
        private bool manLoadsSelected;           // Boolean
        private bool manUniformSelected;        // Distributed or trapezoidal loads
        private double manLengthSelected;        // Starting position of the load measured from the left start joint
        private double manWidthSelected;         // Length of the load (meaningless for concen.)
        private bool manApplyToTopChdSelected;
        private bool manApplyToBotChdSelected;
        private bool manMidPnlSelected;
        private bool manNodeSelected;			// true = check design at "manCheckDist"
        private bool manShearCheckSelected;      // True = use "manShearCheckDist", false = use code defaults
        private double manShearCheckDistSelected;// Used when manShearCheckSel is true, false = use code defaults
        private double manLoadSelected;          // Direction is normal to top chord in psf or plf... weird OK
        private double manLoadSelectedDead;      // Direction is normal to top chord in psf or plf... weird OK
        private bool manUseOnlyBasicDeadLdsSelected; // If yes, then use basic dead load for manual roof loads, else use DOL calc parameters
        private bool manLoadsByCode;
        private bool manUniformByCode;
        private double manLengthByCode;
        private double manWidthByCode;
        private bool manMidPnlByCode;
        private bool manNodeByCode;              // Used internally for analysis (No user control)
        private bool manShearCheckByCode;
        private double manShearCheckDistByCode; // Depends on code settings and geometry
        private double manLoadByCode;            // Not likely used
        private double manLoadByCodeDead;
        private bool manApplyToTopChdByCode;          // Apply manual line loads to top chord
        private bool manApplyToBotChdByCode;          // Apply manual line loads to bot chord
        private bool manUseOnlyBasicDeadLdsByCode;    // If yes, then use basic dead load for manual roof loads, else use DOL calc parameters

        /// <summary/>
        private bool manIncludeTopExt;
        
        /// <summary/>
        private bool manIncludeBotExt;

        /// <summary/>
        private DOL manDOL;			// Default loads for floor and roof

        /// <summary/>
        private string manCTemplateFloor;	// Whether to apply default stresses and what template to use
        
        /// <summary/>
        private string manCTemplateRoof;

        /// <summary/>
        private ManualManLoadList manLoadsList;  // Keep track of Manual Line Loads
        private int selfWeight;                 // 0 = None, 1 = Bridging included, 2 = Panel trusses only
        private int noMDSMLoadCasesToUse;
        private int[] mdsmLoadCases;
        private bool applySheathingLoad;
        private bool projected;                 // For big top chord span... not projected when driven into an end wall
        private bool projectedLive;
        private bool patternFloorLive;			// Whether to use pattern floor live loads
        ///*! This string tells what engineering organization is sealing off on the design.*/
        private string trussApp;					// FL=Florida TX=Texas
        private int altLCFact;                        // 0 = DOW, 1 = DOL...used in gae94

        /// <summary>Design Method for the Stick House (otherwise used for the "Initial Layout".</summary>
        private LoadDistributionDesignMethodsEnum loadDistributionDesignMethod;

        /// <summary></summary>
        private double _rain;
        private double _topDead;
        private double _topLive;
        private double _botDead;
        private double _botLive;
        /// <summary>Attribute to store profile geometry related options</summary>
        private GeometryOptions _manualProfileInfo;
        /// <summary/>
        private MDSMLayoutLoadedTrussDesignMethodsEnum _mdsmLayoutLoadedTrussDesignMethod;
        /// <summary/>
        private bool _applyTrussToTrussLoadsFromLayout;
        /// <summary/>
        private bool applySolarPanelLoadCases;
        /// <summary/>
        private SolarPanelLoadCondition solarPanelLoadCondition;
        /// <summary/>
        private float roofBottomChordLiveLoadByCode;
        /// <summary/>
        private float floorBottomChordLiveLoadByCode;

        private bool _generatePatternSnowLoadcases;
        private bool _generatePartialSnowLoadcases;
        #endregion Private Attribute

        #region Constructors

        /// <summary/>
        public LoadingOptions()
        {
        }

        /// <summary/>
        public override void Initialize()
        {
            // The base defaults run first, so any value that both levels set ends up with the
            // value given below. This includes the overridden TopDead, TopLive, BotDead, BotLive
            // and RemoveDragLoads.
            base.Initialize();

            DragLoadConditionArray  = new DragLoadCondArray();

            UseLCombDOL = false;
            // Drag-load removal is on by default, while UseLCombDOL above is off.
            RemoveDragLoads = true;

            TopCollar = 0;
            MvLength = 0;
            MvUniform = false;
            TopMvPnt = 0;
            BotMvPnt = 0;

            // By default, manual loads are placed automatically and treated as dead load only, so
            // no concurrent live load is generated.
            AutomaticManLoadPlacement = true;
            ManOnlyDeadConcurrentLoads = true;
            ManLoadsSelected = false;              // Boolean
            ManUniformSelected = false;            // Distributed or trapezoidal loads
            ManLengthSelected = 0;                 // Starting position of the load measured from the left start joint
            ManWidthSelected = 0;                  // Length of the load (meaningless for concen.)
            ManApplyToTopChdSelected = false;
            ManApplyToBotChdSelected = false;
            ManMidPnlSelected = false;
            ManNodeSelected = false;               // true = check design at "manCheckDist"
            ManShearCheckSelected = false;         // True = use "manShearCheckDist", false = use code defaults
            ManShearCheckDistSelected = 0;         // Used when manShearCheckSel is true, false = use code defaults
            ManLoadSelected = 0;                    // Direction is normal to top chord in psf or plf... weird OK
            ManLoadSelectedDead = 0;                // Direction is normal to top chord in psf or plf... weird OK
            ManUseOnlyBasicDeadLdsSelected = false; // If yes, then use basic dead load for manual roof loads, else use DOL calc parameters
            ManLoadsByCode = false;
            ManUniformByCode = false;
            ManLengthByCode = 0;
            ManWidthByCode = 0;
            ManMidPnlByCode = false;
            ManNodeByCode = false;              // Used internally for analysis (No user control)
            ManShearCheckByCode = false;
            ManShearCheckDistByCode = 0;       // Depends on code settings and geometry
            ManLoadByCode = 0;                    // Not likely used
            ManLoadByCodeDead = 0;
            ManApplyToTopChdByCode = false;          // Apply manual line loads to top chord
            ManApplyToBotChdByCode = false;          // Apply manual line loads to bot chord
            ManUseOnlyBasicDeadLdsByCode = false;    // If yes, then use basic dead load for manual roof loads, else use DOL calc parameters
            ManIncludeTopExt = false;
            ManIncludeBotExt = false;
            ManDOL = new DOL();				// Default loads for floor and roof
            ManCTemplateFloor = "";	// Whether to apply default stresses and what template to use
            ManCTemplateRoof = "";
            ManLoadsList = new ManualManLoadList();  // Keep track of Manual Line Loads
            SelfWeight = 0;                 // 0 = None, 1 = Bridging included, 2 = Panel trusses only
            // Starts with no MDSM load cases in use. Any value set later must not exceed the
            // length of MDSMLoadCases, because Equals indexes the array up to this count.
            NoMDSMLoadCasesToUse = (int)LoadingOptions.StandardLoadCombinations;
            // Allocated at MaxMDSMLoadCases (16) slots, all zero. Only the first
            // NoMDSMLoadCasesToUse slots mean anything.
            MDSMLoadCases = new int[MaxMDSMLoadCases];
            Projected = false;                 // For big top chord span... not projected when driven into an end wall
            ProjectedLive = false;
            ApplySheathingLoad = false;
            PatternFloorLive = false;			// Whether to use pattern floor live loads
            TrussApp = "";					// FL=Florida TX=Texas
            AltLCFact = 0;                        // 0 = DOW, 1 = DOL...used in gae94

            LoadDistributionDesignMethod = LoadDistributionDesignMethodsEnum.Truss;

            Rain = 0;
            TopDead = 0;
            TopLive = 0;
            BotDead = 0;
            BotLive = 0;
            ManualProfileInfo = new GeometryOptions();
            MDSMLayoutLoadedTrussDesignMethod = MDSMLayoutLoadedTrussDesignMethodsEnum.ModelVerticalWebLoadsSelectively;
            ApplyTrussToTrussLoadsFromLayout = true;
            
            RoofBottomChordLiveLoadByCode = 0;
            floorBottomChordLiveLoadByCode = 0;
            SolarPanelLoadCondition = new SolarPanelLoadCondition();
            GeneratePatternSnowLoadcases = false;
            GeneratePartialSnowLoadcases = false;
        }
        #endregion

        #region Serialization Constructors

        // Necessary so that EKSaveWrapper classes constructor is called in serialization.
        // NOTE:  If inherited from a serializable class, then it the following Constructor will need to be PROTECTED for EKSaveWrapper-like classes
        /// <summary/>
        public LoadingOptions(SerializationInfo info, StreamingContext context)
        {
            // Fields are restored directly from the stream, and Initialize is not called here. A
            // drag-load or manual-load list that was saved as null comes back as null. The lazy
            // getters of DragLoadConditionArray and ManLoadsList turn that into an empty list.
            // Other reference members, such as manDOL, mdsmLoadCases and the profile or solar
            // options, have no such fallback and stay as read.
            SerializationHelper.SetFields(this, info, context);
        }
        #endregion

        #region Properties

        /// <summary/>
        public bool ApplyTrussToTrussLoadsFromLayout
        {
            get
            {
                return _applyTrussToTrussLoadsFromLayout;
            }
            set
            {
                _applyTrussToTrussLoadsFromLayout = value;
            }
        }

        /// <summary/>
        public DragLoadCondArray DragLoadConditionArray
        {
            get
            {
                // The getter never returns null. A null set here, or one left by deserialization,
                // is replaced with a new empty list on the next read, and that read also stores
                // the list in the field.
                if (dragLoadConditionArray == null)
                    dragLoadConditionArray = new DragLoadCondArray();
                return dragLoadConditionArray;
            }
            set
            {
                dragLoadConditionArray = value;
            }
        }

        /// <summary/>
        public bool UseLCombDOL
        {
            get
            {
                return useLCombDOL;
            }
            set
            {
                useLCombDOL = value;
            }
        }

        /// <summary/>
        public double TopCollar
        {
            get
            {
                return topCollar;
            }
            set
            {
                topCollar = value;
            }
        }
        // Axial load from member lateral support in top ply of truss at heel section

        /// <summary/>
        public double MvLength
        {
            get
            {
                return mvLength;
            }
            set
            {
                mvLength = value;
            }
        }

        /// <summary/>
        public bool MvUniform
        {
            get
            {
                return mvUniform;
            }
            set
            {
                mvUniform = value;
            }
        }

        /// <summary/>
        public double TopMvPnt
        {
            get
            {
                return topMvPnt;
            }
            set
            {
                topMvPnt = value;
            }
        }

        /// <summary/>
        public double BotMvPnt
        {
            get
            {
                return botMvPnt;
            }
            set
            {
                botMvPnt = value;
            }
        }

        // If true, the end of the top chord is measured from the first joint which is "galvanized steel".... truss
        // the bottom starts from the last joint.  If false, a starting position from the top of the first joint and a
        // starting position from the bottom of the last joint are used.
        /// <summary/>
        public bool AutomaticManLoadPlacement
        {
            get
            {
                return automaticManLoadPlacement;
            }
            set
            {
                automaticManLoadPlacement = value;
            }
        }

        // If true, all top and bottom manual loads are considered dead load and a concurrent live load
        // will not be generated.
        /// <summary/>
        public bool ManOnlyDeadConcurrentLoads
        {
            get
            {
                return manOnlyDeadConcurrentLoads;
            }
            set
            {
                manOnlyDeadConcurrentLoads = value;
            }
        }

        // for MDSM
        /// <summary/>
        public bool ManLoadsSelected
        {
            get
            {
                return manLoadsSelected;
            }
            set
            {
                manLoadsSelected = value;
            }
        }

        /// <summary/>
        public bool ManUniformSelected
        {
            get
            {
                return manUniformSelected;
            }
            set
            {
                manUniformSelected = value;
            }
        }
        // Distributed or trapezoidal loads

        /// <summary/>
        public double ManLengthSelected
        {
            get
            {
                return manLengthSelected;
            }
            set
            {
                manLengthSelected = value;
            }
        }
        // Starting position of the load measured from the left start joint

        /// <summary/>
        public double ManWidthSelected
        {
            get
            {
                return manWidthSelected;
            }
            set
            {
                manWidthSelected = value;
            }
        }
        // Length of the load (meaningless for concen.)

        /// <summary/>
        public bool ManApplyToTopChdSelected
        {
            get
            {
                return manApplyToTopChdSelected;
            }
            set
            {
                manApplyToTopChdSelected = value;
            }
        }

        /// <summary/>
        public bool ManApplyToBotChdSelected
        {
            get
            {
                return manApplyToBotChdSelected;
            }
            set
            {
                manApplyToBotChdSelected = value;
            }
        }

        /// <summary/>
        public bool ManMidPnlSelected
        {
            get
            {
                return manMidPnlSelected;
            }
            set
            {
                manMidPnlSelected = value;
            }
        }

        // true = check design at "manCheckDist"
        /// <summary/>
        public bool ManNodeSelected
        {
            get
            {
                return manNodeSelected;
            }
            set
            {
                manNodeSelected = value;
            }
        }

        // True = use "manShearCheckDist", false = use code defaults
        /// <summary/>
        public bool ManShearCheckSelected
        {
            get
            {
                return manShearCheckSelected;
            }
            set
            {
                manShearCheckSelected = value;
            }
        }

        // Used when manShearCheckSel is true, false = use code defaults
        /// <summary/>
        public double ManShearCheckDistSelected
        {
            get
            {
                return manShearCheckDistSelected;
            }
            set
            {
                manShearCheckDistSelected = value;
            }
        }

        // Direction is normal to top chord in psf or plf... weird OK
        /// <summary/>
        public double ManLoadSelected
        {
            get
            {
                return manLoadSelected;
            }
            set
            {
                manLoadSelected = value;
            }
        }

        // Direction is normal to top chord in psf or plf... weird OK
        /// <summary/>
        public double ManLoadSelectedDead
        {
            get
            {
                return manLoadSelectedDead;
            }
            set
            {
                manLoadSelectedDead = value;
            }
        }

        // If yes, then use basic dead load for manual roof loads, else use DOL calc parameters
        /// <summary/>
        public bool ManUseOnlyBasicDeadLdsSelected
        {
            get
            {
                return manUseOnlyBasicDeadLdsSelected;
            }
            set
            {
                manUseOnlyBasicDeadLdsSelected = value;
            }
        }
        //  MANUAL LOADS USING CODE SPECIFIED VALUES 

        /// <summary/>
        public bool ManLoadsByCode
        {
            get
            {
                return manLoadsByCode;
            }
            set
            {
                manLoadsByCode = value;
            }
        }

        /// <summary/>
        public bool ManUniformByCode
        {
            get
            {
                return manUniformByCode;
            }
            set
            {
                manUniformByCode = value;
            }
        }

        /// <summary/>
        public double ManLengthByCode
        {
            get
            {
                return manLengthByCode;
            }
            set
            {
                manLengthByCode = value;
            }
        }

        /// <summary/>
        public double ManWidthByCode
        {
            get
            {
                return manWidthByCode;
            }
            set
            {
                manWidthByCode = value;
            }
        }

        /// <summary/>
        public bool ManMidPnlByCode
        {
            get
            {
                return manMidPnlByCode;
            }
            set
            {
                manMidPnlByCode = value;
            }
        }

        // Used internally for analysis (No user control)
        /// <summary/>
        public bool ManNodeByCode
        {
            get
            {
                return manNodeByCode;
            }
            set
            {
                manNodeByCode = value;
            }
        }

        /// <summary/>
        public bool ManShearCheckByCode
        {
            get
            {
                return manShearCheckByCode;
            }
            set
            {
                manShearCheckByCode = value;
            }
        }

        /// <summary/>
        public double ManShearCheckDistByCode
        {
            get
            {
                return manShearCheckDistByCode;
            }
            set
            {
                manShearCheckDistByCode = value;
            }
        }

        // Not likely used
        /// <summary/>
        public double ManLoadByCode
        {
            get
            {
                return manLoadByCode;
            }
            set
            {
                manLoadByCode = value;
            }
        }

        /// <summary/>
        public double ManLoadByCodeDead
        {
            get
            {
                return manLoadByCodeDead;
            }
            set
            {
                manLoadByCodeDead = value;
            }
        }

        // Apply manual line loads to top chord
        /// <summary/>
        public bool ManApplyToTopChdByCode
        {
            get
            {
                return manApplyToTopChdByCode;
            }
            set
            {
                manApplyToTopChdByCode = value;
            }
        }
        /// <summary/>
        public bool ManApplyToBotChdByCode
        {
            get
            {
                return manApplyToBotChdByCode;
            }
            set
            {
                manApplyToBotChdByCode = value;
            }
        }

        // If yes, then use basic dead load for manual roof loads, else use DOL calc parameters
        /// <summary/>
        public bool ManUseOnlyBasicDeadLdsByCode
        {
            get
            {
                return manUseOnlyBasicDeadLdsByCode;
            }
            set
            {
                manUseOnlyBasicDeadLdsByCode = value;
            }
        }

        /// <summary/>
        public bool ManIncludeTopExt
        {
            get
            {
                return manIncludeTopExt;
            }
            set
            {
                manIncludeTopExt = value;
            }
        }

        /// <summary/>
        public bool ManIncludeBotExt
        {
            get
            {
                return manIncludeBotExt;
            }
            set
            {
                manIncludeBotExt = value;
            }
        }

        // Default loads for floor and roof
        /// <summary/>
        public DOL ManDOL 
        {
            get
            {
                return manDOL;
            }
            set
            {
                manDOL = value;
            }
        }

        // Whether to apply default stresses and what template to use
        /// <summary/>
        public string ManCTemplateFloor
        {
            get
            {
                return manCTemplateFloor;
            }
            set
            {
                manCTemplateFloor=value;
            }
        }

        /// <summary/>
        public string ManCTemplateRoof
        {
            get
            {
                return manCTemplateRoof;
            }
            set
            {
                manCTemplateRoof=value;
            }
        }

        // Keep track of Manual Line Loads
        /// <summary/>
        public ManualManLoadList ManLoadsList
        {
            get
            {
                // Same lazy rule as the drag-load list. Reading the property never gives null and
                // stores the new empty list in the field.
                if (manLoadsList == null)
                    manLoadsList = new ManualManLoadList();

                return manLoadsList;
            }
            set
            {
                manLoadsList = value;
            }
        }

        // 0 = None, 1 = Bridging included, 2 = Panel trusses only
        /// <summary/>
        public int SelfWeight
        {
            get
            {
                return selfWeight;
            }
            set
            {
                selfWeight = value;
            }
        }

        /// <summary/>
        public int NoMDSMLoadCasesToUse
        {
            get
            {
                return noMDSMLoadCasesToUse;
            }
            set
            {
                noMDSMLoadCasesToUse = value;
            }
        }

        /// <summary/>
        public int[] MDSMLoadCases
        {
            get
            {
                return mdsmLoadCases;
            }
            set
            {
                mdsmLoadCases = value;
            }
        }

        // For big top chord span... not projected when driven into an end wall
        /// <summary/>
        public bool Projected
        {
            get
            {
                return projected;
            }
            set
            {
                projected = value;
            }
        }

        // For big top chord span... not projected when driven into an end wall
        /// <summary/>
        public bool ProjectedLive
        {
            get
            {
                return projectedLive;
            }
            set
            {
                projectedLive=value;
            }
        }

        /// <summary/>
        public bool ApplySheathingLoad
        {
            get
            {
                return applySheathingLoad;
            }
            set
            {
                applySheathingLoad = value;
            }
        }

        // Whether to use pattern floor live loads
        /// <summary/>
        public bool PatternFloorLive
        {
            get
            {
                return patternFloorLive;
            }
            set
            {
                patternFloorLive=value;
            }
        }

        // FL=Florida TX=Texas  This string tells what engineering organization is sealing off on the design.
        /// <summary/>
        public string TrussApp
        {
            get
            {
                return trussApp;
            }
            set
            {
                trussApp=value;
            }
        }

        // 0 = DOW, 1 = DOL...used in gae94
        /// <summary/>
        public int AltLCFact 
        {
            get
            {
                return altLCFact;
            }
            set
            {
                altLCFact = value;
            }
        }

        /// <summary/>
        public LoadDistributionDesignMethodsEnum LoadDistributionDesignMethod
        {
            get
            {
                return loadDistributionDesignMethod;
            }
            set
            {
               loadDistributionDesignMethod= value ;
            }
        }

        /// <summary/>
        public double Rain
        {
            get
            {
                return _rain;
            }
            set
            {
                this._rain = value;
            }
        }

        /// <summary/>
        public override double TopDead
        {
            get
            {
                return this._topDead;
            }
            set
            {
                this._topDead = value;
            }
        }

        /// <summary/>
        public override double TopLive
        {
            get
            {
                return this._topLive;
            }
            set
            {
                this._topLive = value;
            }
        }

        /// <summary/>
        public override double BotDead
        {
            get
            {
                return this._botDead;
            }
            set
            {
                this._botDead = value;
            }
        }

        /// <summary/>
        public override double BotLive
        {
            get
            {
                return this._botLive;
            }
            set
            {
                this._botLive = value;
            }
        }

        /// <summary/>
        public override bool RemoveDragLoads
        {
            get
            {
                return removeDragLoads;
            }
            set
            {
                removeDragLoads = value;
            }
        }

        /// <summary/>
        public float RoofBottomChordLiveLoadByCode
        {
            get
            {
                return roofBottomChordLiveLoadByCode;
            }
            set
            {
                roofBottomChordLiveLoadByCode = value;
            }
        }

        /// <summary/>
        public float FloorBottomChordLiveLoadByCode
        {
            get
            {
                return floorBottomChordLiveLoadByCode;
            }
            set
            {
                floorBottomChordLiveLoadByCode = value;
            }
        }

        /// <summary>Manual Profile information</summary>
        public GeometryOptions ManualProfileInfo
        {
            get
            {
                return this._manualProfileInfo;
            }
            set
            {
                this._manualProfileInfo = value;
            }
        }

        /// <summary/>
        public MDSMLayoutLoadedTrussDesignMethodsEnum MDSMLayoutLoadedTrussDesignMethod
        {
            get
            {
                return _mdsmLayoutLoadedTrussDesignMethod;
            }
            set
            {
                _mdsmLayoutLoadedTrussDesignMethod = value;
            }
        }

        /// <summary/>
        public bool ApplySolarPanelLoadCases
        {
            get
            {
                return applySolarPanelLoadCases;
            }
            set
            {
                applySolarPanelLoadCases = value;
            }
        }

        /// <summary/>
        public SolarPanelLoadCondition SolarPanelLoadCondition
        {
            get
            {
                return solarPanelLoadCondition;
            }
            set
            {
                solarPanelLoadCondition = value;
            }
        }

        /// <summary/>
        public bool GeneratePatternSnowLoadcases
        {
            get
            {
                return this._generatePatternSnowLoadcases;
            }
            set
            {
                this._generatePatternSnowLoadcases = value;
            }
        }
        /// <summary/>
        public bool GeneratePartialSnowLoadcases
        {
            get { return this._generatePartialSnowLoadcases; }
            set { this._generatePartialSnowLoadcases = value; }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// None public methods inherited from baseclass
        /// -Copy
        /// Note:
        /// Copy is not tailored for any generic need to be tailored for a specific usage by subclass
        /// </summary>

        /// <summary/>
        public override bool Equals(object obj)
        {
            // The runtime types must match exactly, so a subclass instance is never equal to a
            // plain LoadingOptions holding the same values. Only the fields of this class are
            // compared below, and base.Equals is not consulted.
            if (obj == null || GetType() != obj.GetType())
                return false;

            LoadingOptions loadingOptionsObj = (LoadingOptions)obj;
            // This goes through the property, so a null list on either side is first replaced by
            // an empty one. The comparison therefore also fills in the field on both objects.
            if (!DragLoadConditionArray.Equals(loadingOptionsObj.DragLoadConditionArray))
                return false;
            if (useLCombDOL != loadingOptionsObj.useLCombDOL)
                return false;
            if (removeDragLoads != loadingOptionsObj.removeDragLoads)
                return false;
            // Doubles are compared exactly. A value computed as 0.1 + 0.2 does not equal a stored
            // 0.3. A NaN is never equal, not even to itself.
            if (this._topDead != loadingOptionsObj._topDead)
                return false;
            if (this._topLive != loadingOptionsObj._topLive)
                return false;
            if (this._botDead != loadingOptionsObj._botDead)
                return false;
            if (this._botLive != loadingOptionsObj._botLive)
                return false;
            if (this._rain != loadingOptionsObj._rain)
                return false;
            if (topCollar != loadingOptionsObj.topCollar)
                return false;
            if (mvLength != loadingOptionsObj.mvLength)
                return false;
            if (mvUniform != loadingOptionsObj.mvUniform)
                return false;
            if (topMvPnt != loadingOptionsObj.topMvPnt)
                return false;
            if (botMvPnt != loadingOptionsObj.botMvPnt)
                return false;
            if (automaticManLoadPlacement != loadingOptionsObj.automaticManLoadPlacement)
                return false;
            if (manOnlyDeadConcurrentLoads != loadingOptionsObj.manOnlyDeadConcurrentLoads)
                return false;
            if (manLoadsSelected != loadingOptionsObj.manLoadsSelected)
                return false;
            if (manUniformSelected != loadingOptionsObj.manUniformSelected)
                return false;
            if (manLengthSelected != loadingOptionsObj.manLengthSelected)
                return false;
            if (manWidthSelected != loadingOptionsObj.manWidthSelected)
                return false;
            if (manApplyToTopChdSelected != loadingOptionsObj.manApplyToTopChdSelected)
                return false;
            if (manApplyToBotChdSelected != loadingOptionsObj.manApplyToBotChdSelected)
                return false;
            if (manMidPnlSelected != loadingOptionsObj.manMidPnlSelected)
                return false;
            if (manNodeSelected != loadingOptionsObj.manNodeSelected)
                return false;
            if (manShearCheckSelected != loadingOptionsObj.manShearCheckSelected)
                return false;
            if (manShearCheckDistSelected != loadingOptionsObj.manShearCheckDistSelected)
                return false;
            if (manLoadSelected != loadingOptionsObj.manLoadSelected)
                return false;
            if (manLoadSelectedDead != loadingOptionsObj.manLoadSelectedDead)
                return false;
            if (manUseOnlyBasicDeadLdsSelected != loadingOptionsObj.manUseOnlyBasicDeadLdsSelected)
                return false;
            if (manLoadsByCode != loadingOptionsObj.manLoadsByCode)
                return false;
            if (manUniformByCode != loadingOptionsObj.manUniformByCode)
                return false;
            if (manLengthByCode != loadingOptionsObj.manLengthByCode)
                return false;
            if (manWidthByCode != loadingOptionsObj.manWidthByCode)
                return false;
            if (manMidPnlByCode != loadingOptionsObj.manMidPnlByCode)
                return false;
            if (manNodeByCode != loadingOptionsObj.manNodeByCode)
                return false;
            if (manShearCheckByCode != loadingOptionsObj.manShearCheckByCode)
                return false;
            if (manShearCheckDistByCode != loadingOptionsObj.manShearCheckDistByCode)
                return false;
            if (manLoadByCode != loadingOptionsObj.manLoadByCode)
                return false;
            if (manLoadByCodeDead != loadingOptionsObj.manLoadByCodeDead)
                return false;
            if (manApplyToTopChdByCode != loadingOptionsObj.manApplyToTopChdByCode)
                return false;
            if (manApplyToBotChdByCode != loadingOptionsObj.manApplyToBotChdByCode)
                return false;
            if (manUseOnlyBasicDeadLdsByCode != loadingOptionsObj.manUseOnlyBasicDeadLdsByCode)
                return false;
            if (manIncludeTopExt != loadingOptionsObj.manIncludeTopExt)
                return false;
            if (manIncludeBotExt != loadingOptionsObj.manIncludeBotExt)
                return false;
            if (manDOL != loadingOptionsObj.manDOL)
                return false;
            // Strings compare by content. A null template and an empty "" template are different,
            // so an instance whose template was set to null does not equal one fresh from
            // Initialize.
            if (manCTemplateFloor != loadingOptionsObj.manCTemplateFloor)
                return false;
            if (manCTemplateRoof != loadingOptionsObj.manCTemplateRoof)
                return false;
            // This is an order-free, set-like test. Each list must contain no element that is
            // missing from the other. Except relies on the elements' Equals and GetHashCode and
            // drops duplicates, so {A, A, B} and {B, A} pass this test. Reading ManLoadsList here
            // also creates the list on both objects if it was null.
            if (((ManLoadsList?.Except(loadingOptionsObj.ManLoadsList)?.Any()) == true) ||
                ((loadingOptionsObj.ManLoadsList?.Except(ManLoadsList)?.Any()) == true))
                return false;
            if (selfWeight != loadingOptionsObj.selfWeight)
                return false;
            if (noMDSMLoadCasesToUse != loadingOptionsObj.noMDSMLoadCasesToUse)
                return false;
            // This reads the fields directly. They are non-null at this point only because the
            // property reads just above have created the lists. The test requires the same count,
            // the same order and equal elements, so a reordered list fails here even though it
            // passed the set test above.
            if (!(this.manLoadsList.SequenceEqual(loadingOptionsObj.manLoadsList)))
                return false;
            if (projected != loadingOptionsObj.projected)
                return false;
            if (projectedLive != loadingOptionsObj.projectedLive)
                return false;
            if (patternFloorLive != loadingOptionsObj.patternFloorLive)
                return false;
            if (trussApp != loadingOptionsObj.trussApp)
                return false;
            if (altLCFact != loadingOptionsObj.altLCFact)
                return false;
            if (loadDistributionDesignMethod != loadingOptionsObj.loadDistributionDesignMethod)
                return false;
            if (this.ManualProfileInfo != loadingOptionsObj.ManualProfileInfo)
                return false;
            if (this.ApplyTrussToTrussLoadsFromLayout != loadingOptionsObj.ApplyTrussToTrussLoadsFromLayout)
                return false;
            if (this.RoofBottomChordLiveLoadByCode != loadingOptionsObj.RoofBottomChordLiveLoadByCode)
                return false;
            if (this.FloorBottomChordLiveLoadByCode != loadingOptionsObj.floorBottomChordLiveLoadByCode)
                return false;
            if (this.ApplySolarPanelLoadCases != loadingOptionsObj.ApplySolarPanelLoadCases)
                return false;
            if (this.SolarPanelLoadCondition != loadingOptionsObj.SolarPanelLoadCondition)
                return false;
            if (this.GeneratePatternSnowLoadcases != loadingOptionsObj.GeneratePatternSnowLoadcases)
                return false;
            if (this.GeneratePartialSnowLoadcases != loadingOptionsObj.GeneratePartialSnowLoadcases)
                return false;


            if (this.MDSMLayoutLoadedTrussDesignMethod != loadingOptionsObj.MDSMLayoutLoadedTrussDesignMethod)
                return false;

            // Only the first NoMDSMLoadCasesToUse entries count. For example, with a count of 3,
            // entries 0 to 2 are compared and entries 3 to 15 are ignored. The counts are already
            // known to match, and both arrays must hold at least that many entries.
            if (NoMDSMLoadCasesToUse > 0)
            {
                for (int i = 0; i < NoMDSMLoadCasesToUse; i++)
                {
                    if (MDSMLoadCases[i] != loadingOptionsObj.MDSMLoadCases[i])
                        return false;
                }
            }
            return true;
        }

        /// <summary/>
        public static bool operator ==(LoadingOptions l1, LoadingOptions l2) 
        {
            // The same instance, or two nulls, counts as equal without any field comparison. Every
            // other case is decided by l1.Equals.
            if (ReferenceEquals(l1, l2))
                return true;
            else
                return !ReferenceEquals(l1, null) && l1.Equals(l2);
        }

        /// <summary/>
        public static bool operator !=(LoadingOptions l1, LoadingOptions l2)
        {
            // Mirrors operator == so that the two always give opposite answers.
            if (ReferenceEquals(l1, l2))
                return false;
            else
                return ReferenceEquals(l1, null) || ! l1.Equals(l2);
        }

        /// <summary/>
        public override int GetHashCode()
        {
        	return base.GetHashCode();
        }

        #region ICloneable Members

        /// <summary/>
        public override object Clone()
        {
            // MemberwiseClone copies every field as it stands, so the clone would share each
            // reference-typed member with this instance. The lines below give the clone its own
            // copy of each one, so editing the clone's lists or sub-options leaves this instance
            // untouched. A null member stays null. Strings stay shared, which is harmless because
            // they are immutable.
            LoadingOptions _clone = (LoadingOptions)MemberwiseClone();
            // This uses the field rather than the lazy property, so a null list stays null in the
            // clone instead of becoming an empty one.
            _clone.dragLoadConditionArray = dragLoadConditionArray == null ? null : (DragLoadCondArray)dragLoadConditionArray.Clone();
            _clone.manLoadsList = manLoadsList == null ? null : (ManualManLoadList)manLoadsList.Clone();
            // A plain array clone is enough here because the elements are ints. The clone keeps
            // the full array length, not only the entries in use.
            _clone.mdsmLoadCases = mdsmLoadCases == null ? null : (int[])mdsmLoadCases.Clone();
            _clone.manDOL = manDOL == null ? null : (DOL)manDOL.Clone();
            _clone.ManualProfileInfo = this.ManualProfileInfo == null ? null : (GeometryOptions)this.ManualProfileInfo.Clone();
            _clone.SolarPanelLoadCondition = solarPanelLoadCondition == null ? null : (SolarPanelLoadCondition)solarPanelLoadCondition.Clone();
            return _clone;
        }

        /// <summary/>
        public override void Copy(AlmedexLoadingOptions from)
        {
            // A null source leaves this instance unchanged. Copying from itself is skipped,
            // because the sub-object Copy calls further down would otherwise copy each object onto
            // itself.
            if (from == null || from == this)
                return;
            // The base part is always copied. If the source is only a AlmedexLoadingOptions, the
            // fields of this class keep their current values.
            base.Copy(from);
            LoadingOptions lo = from as LoadingOptions;
            if (lo != null)
            {
                UseLCombDOL = lo.UseLCombDOL;
                RemoveDragLoads = lo.RemoveDragLoads;

                TopCollar = lo.TopCollar;
                MvLength = lo.MvLength;
                MvUniform = lo.MvUniform;
                TopMvPnt = lo.TopMvPnt;
                BotMvPnt = lo.BotMvPnt;

                AutomaticManLoadPlacement = lo.AutomaticManLoadPlacement;
                ManOnlyDeadConcurrentLoads = lo.ManOnlyDeadConcurrentLoads;
                ManLoadsSelected = lo.ManLoadsSelected;              // Boolean
                ManUniformSelected = lo.ManUniformSelected;            // Distributed or trapezoidal loads
                ManLengthSelected = lo.ManLengthSelected;                 // Starting position of the load measured from the left start joint
                ManWidthSelected = lo.ManWidthSelected;                  // Length of the load (meaningless for concen.)
                ManApplyToTopChdSelected = lo.ManApplyToTopChdSelected;
                ManApplyToBotChdSelected = lo.ManApplyToBotChdSelected;
                ManMidPnlSelected = lo.ManMidPnlSelected;
                ManNodeSelected = lo.ManNodeSelected;               // true = check design at "manCheckDist"
                ManShearCheckSelected = lo.ManShearCheckSelected;         // True = use "manShearCheckDist", false = use code defaults
                ManShearCheckDistSelected = lo.ManShearCheckDistSelected;      // Used when manShearCheckSel is true, false = use code defaults
                ManLoadSelected = lo.ManLoadSelected;                    // Direction is normal to top chord in psf or plf... weird OK
                ManLoadSelectedDead = lo.ManLoadSelectedDead;                // Direction is normal to top chord in psf or plf... weird OK
                ManUseOnlyBasicDeadLdsSelected = lo.ManUseOnlyBasicDeadLdsSelected; // If yes, then use basic dead load for manual roof loads, else use DOL calc parameters
                ManLoadsByCode = lo.ManLoadsByCode;
                ManUniformByCode = lo.ManUniformByCode;
                ManLengthByCode = lo.ManLengthByCode;
                ManWidthByCode = lo.ManWidthByCode;
                ManMidPnlByCode = lo.ManMidPnlByCode;
                ManNodeByCode = lo.ManNodeByCode;              // Used internally for analysis (No user control)
                ManShearCheckByCode = lo.ManShearCheckByCode;
                ManShearCheckDistByCode = lo.ManShearCheckDistByCode; // Depends on code settings and geometry
                ManLoadByCode = lo.ManLoadByCode;                    // Not likely used
                ManLoadByCodeDead = lo.ManLoadByCodeDead;
                ManApplyToTopChdByCode = lo.ManApplyToTopChdByCode;          // Apply manual line loads to top chord
                ManApplyToBotChdByCode = lo.ManApplyToBotChdByCode;          // Apply manual line loads to bot chord
                ManUseOnlyBasicDeadLdsByCode = lo.ManUseOnlyBasicDeadLdsByCode;    // If yes, then use basic dead load for manual roof loads, else use DOL calc parameters
                ManIncludeTopExt = lo.ManIncludeTopExt;
                ManIncludeBotExt = lo.ManIncludeBotExt;
                ManCTemplateFloor = lo.ManCTemplateFloor;
                ManCTemplateRoof = lo.ManCTemplateRoof;

                SelfWeight = lo.SelfWeight;                 // 0 = None, 1 = Bridging included, 2 = Panel trusses only
                // The count comes from the same source as the array copied further down. Once Copy
                // finishes, the count and the array are consistent with each other.
                NoMDSMLoadCasesToUse = lo.NoMDSMLoadCasesToUse;

                Projected = lo.Projected;                 // For big top chord span... not projected when driven into an end wall

                ProjectedLive = lo.ProjectedLive;

                ApplySheathingLoad = lo.ApplySheathingLoad;
                PatternFloorLive = lo.PatternFloorLive;			// Whether to use pattern floor live loads

                TrussApp = lo.TrussApp;					// FL=Florida TX=Texas
                AltLCFact = lo.AltLCFact;                        // 0 = DOW, 1 = DOL...used in gae94
                LoadDistributionDesignMethod = lo.LoadDistributionDesignMethod;

                ApplyTrussToTrussLoadsFromLayout = lo.ApplyTrussToTrussLoadsFromLayout;

                Rain   = lo.Rain;
                TopDead = lo.TopDead;
                TopLive = lo.TopLive;
                BotDead = lo.BotDead;
                BotLive = lo.BotLive;
                MDSMLayoutLoadedTrussDesignMethod = lo.MDSMLayoutLoadedTrussDesignMethod;

                // The source's drag loads are copied into this instance's own list, which the
                // getter creates if it is missing. The reference is never reassigned, so this
                // instance does not end up sharing the source's list object.
                DragLoadConditionArray.Copy(lo.DragLoadConditionArray);
                
                // Same rule as the drag loads. The manual-load list object held by this instance
                // stays the same one, and only its content comes from the source.
                ManLoadsList.Copy(lo.ManLoadsList);

                // There are three cases. If the source has no DOL, this one becomes null. If the
                // source has one and this instance has none, a new DOL is made and then filled. If
                // both have one, the existing object is reused and overwritten. In every case the
                // source's DOL object itself is never shared.
                ManDOL = lo.ManDOL == null ? null : ManDOL == null ? new DOL() : ManDOL;
                if (ManDOL != null)
                {
                    ManDOL.Copy(lo.ManDOL);// Default loads for floor and roof
                }
                // Cloning gives this instance its own array, so later edits on either side do not
                // leak to the other. The whole source array is copied, including the slots beyond
                // NoMDSMLoadCasesToUse.
                MDSMLoadCases = (int[])lo.MDSMLoadCases.Clone();

                // Same three-case rule as ManDOL: null follows null, a missing target is created,
                // and an existing target is reused and filled by Copy.
                ManualProfileInfo = lo.ManualProfileInfo == null ? null : ManualProfileInfo == null ? new GeometryOptions() : ManualProfileInfo;
                if (ManualProfileInfo != null)
                {
                    ManualProfileInfo.Copy(lo.ManualProfileInfo);
                }
                RoofBottomChordLiveLoadByCode = lo.RoofBottomChordLiveLoadByCode;
                FloorBottomChordLiveLoadByCode = lo.FloorBottomChordLiveLoadByCode;
                ApplySolarPanelLoadCases = lo.ApplySolarPanelLoadCases;
                GeneratePatternSnowLoadcases = lo.GeneratePatternSnowLoadcases;
                GeneratePartialSnowLoadcases = lo.GeneratePartialSnowLoadcases;

                // Same three-case rule again, so this instance keeps its own solar-panel object
                // and never holds the source's.
                SolarPanelLoadCondition = lo.SolarPanelLoadCondition == null ? null : SolarPanelLoadCondition == null ? new SolarPanelLoadCondition() : SolarPanelLoadCondition;
                if (this.SolarPanelLoadCondition != null)
                {
                    SolarPanelLoadCondition.Copy(lo.SolarPanelLoadCondition);
                }
            }
        }
        #endregion

        /// <summary/>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Preparation must run before the fields are gathered, so that empty lists are already
            // null when written.
            GetObjectDataPreparation();            
            SerializationHelper.GetFieldData(this, info, context);
        }
        /// <summary/>
        protected virtual void GetObjectDataPreparation()
        {
            // Empty drag-load and manual-load lists are written as null instead of as empty
            // collections. This changes the live object: after saving, these fields stay null
            // until their property getter is next read. Code that reads the fields directly has to
            // allow for null. Reads through the properties still see an empty list.
            if ((dragLoadConditionArray != null) && (dragLoadConditionArray.Count == 0))
                dragLoadConditionArray = null;
            if ((manLoadsList != null) && (manLoadsList.Count == 0))
                manLoadsList = null;

        }

        #endregion
        // Methods
    }
}
