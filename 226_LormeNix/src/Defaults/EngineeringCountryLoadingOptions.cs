/*
 * Holds one set of country-specific engineering loading options on top of the inherited
 * EngineeringLoadingOptions: load values, wind, snow, seismic and importance settings,
 * duration-of-load (DOL) objects and paired roof zone lists. The public constructor calls
 * Initialize, which runs the base Initialize first and then gives this class's fields their
 * defaults, creating fresh DOL, roof zone list, vibration check, bottom chord check and LAL
 * objects. Equals, Clone and Copy each walk the fields by hand. Equals compares them one by one,
 * Clone deep-copies reference members after the base clone, and Copy overwrites this instance from
 * another while reusing child objects it already holds. Serialization goes through
 * SerializationHelper; the deserializing constructor reconciles the groundSnow flag with
 * snowLoadLocation and keeps the SerializationInfo until GetAndClearSerializationInfo takes it.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
    /// <summary>
    /// This class is used to store the user preferences for engineering loading options that are specific to IBC/UBC.
    /// </summary>
    [Serializable]
    public class EngineeringCountryLoadingOptions : EngineeringLoadingOptions, ICloneable, ISerializable
    {
        #region Fields

        /// <summary>
        /// Initialize sets the numeric fields from here on to 0.0 unless it names another default
        /// (0.55, 0.6, 240.0 and 1.00 appear there), and sets the flags to false except
        /// isUseLongSpanDesign.
        /// </summary>
        private double earthquake; //earthquake value for dead-only and load case
        private double patternLoad; //pattern load value
        private double minimumSpecLoad; //Minimum specified load for dead-only and load case combinations.
        private double trennWand;
        private double displacement; //Maximum slope of bottom chords for dead load (larger defl)
        /// <summary>
        /// Integer value kept apart from the LimitedAccessLoadSettings object in lal; Equals
        /// compares both this number and four properties of lal, and Copy copies this number but
        /// leaves lal alone.
        /// </summary>
        private int lmtdAccessLoad;
        //
        private DOL constrDOL = null;
        private bool unbalRoofLiveLoads; //UnbalRoofLiveLoads
        // Bottom chord live load
        private bool ubcFollowBldgCode; // follow building code BCLL
        //
        private bool profLevelOverride;
        private double brInstallLoad; //Bracing install load.
        /// <summary>
        /// Created by Initialize and deep-cloned by Clone; Copy copies into the existing instance
        /// when the source has one, creating a new VibrationCheck first if this one is null.
        /// </summary>
        private VibrationCheck vibCheck;
        //Vars for dual factor method
        private double alfa, zg, d0, i0, i100;
        private double windDistFromOcean;
        private double windGCpiPositive;  //to create additional LCs for enclosed bldg with positive GCpi < 0.18
        private double windGCpiNegative;  //to create additional LCs for enclosed bldg with negative GCpi > 0.18
        private double windVelocityDefl;
        private bool windPostDisastBld;
        private bool removeWindLC;
        private bool windInterOnBotChord; //for open or partial sheathing bldgs, add intenal LC GCpi = -0.35 for Components & Cladding)
        private double windOpening;    //for Alaska, CCLoads opening size in square foot
        private bool windExtFromBCOnTC;
        //vars for roof zones for Components & Cladding
        private bool windAutoDefaultSet;
        /// <summary>
        /// Each flag belongs to one Auto/Used roof-zone list pair declared below, matching by name;
        /// Initialize clears them, and Equals and Copy treat them as plain values next to their
        /// lists.
        /// </summary>
        private bool windCCRoofZoneEdited, windCC2ndRoofZoneEdited, windMWFRS1stPerpRoofZoneEdited, windMWFRS2ndPerpRoofZoneEdited,
          windMWFRS1stParaRoofZoneEdited, windMWFRS2ndParaRoofZoneEdited, windMWFRS3rdParaRoofZoneEdited, windMWFRS4thParaRoofZoneEdited;
        private double windDeadLoadFactor;
        /// <summary>
        /// Initialize sets this to WindCCLoadCaseOption.SingleEnvelope; Copy carries it across
        /// through the WindNumCCLdCases property.
        /// </summary>
        private WindCCLoadCaseOption windNumCCLdCases; //0-default value -  LRFD, 1 - LRFD w/ balanced load
        private bool bFloridaExpCZone;

        /// <summary>
        /// Eight Auto/Used pairs, one per roof-zone group: CC, CC 2nd, MWFRS 1st and 2nd
        /// perpendicular, and MWFRS 1st to 4th parallel. Initialize gives each a new list, Clone
        /// clones each non-null one, Equals compares them by content through AreEqual, and Copy
        /// copies into the lists already held, so none of this instance's sixteen lists may be null
        /// when Copy runs.
        /// </summary>
        private WindRoofZoneList windCCAutoRoofZoneList, windCCUsedRoofZoneList,
                                windCC2ndAutoRoofZoneList, windCC2ndUsedRoofZoneList,
                                windMWFRS1stPerpAutoRoofZoneList, windMWFRS1stPerpUsedRoofZoneList,
                                windMWFRS2ndPerpAutoRoofZoneList, windMWFRS2ndPerpUsedRoofZoneList,
                                windMWFRS1stParaAutoRoofZoneList, windMWFRS1stParaUsedRoofZoneList,
                                windMWFRS2ndParaAutoRoofZoneList, windMWFRS2ndParaUsedRoofZoneList,
                                windMWFRS3rdParaAutoRoofZoneList, windMWFRS3rdParaUsedRoofZoneList,
                                windMWFRS4thParaAutoRoofZoneList, windMWFRS4thParaUsedRoofZoneList;

        //Vars for Snow
        private double snowAltitude;
        private double botSnow; // Bottom snow loading
        private double cr, ci, cs, ku;
        private bool windsweptArea; //Whether amply exposed by strong winds
        /// <summary>
        /// Only snow parameter with a non-zero default: Initialize sets it to 0.55.
        /// </summary>
        private double winterWindParameterW2;

        private bool reduceByPitch; //should we apply steep slope reduction
        /// <summary>
        /// Initialize sets this to UnbalancedSnowLoadMethod.UniformSnowLoadCaseOnly; the separate
        /// flag unbalanceSnowMethod, exposed as UseUnbalanceSnowMethod, is kept independently of
        /// this enum.
        /// </summary>
        private UnbalancedSnowLoadMethod unbalanceSnow;
        private int snowStartPos;

        //snow datacheck vars
        private SnowTerrainExposureCategory snowTerrainExposureCategory; //closed, open, partial
        /// <summary>
        /// In Copy a null source SnowDOL makes this one null; otherwise the source is cloned when
        /// this one is null and copied into the existing object when it is not.
        /// </summary>
        private DOL snowDOL = null; // migrate from BlgCond
        private string snowLocID;
        private double minSnowUnbal;
        //
        private bool groundSnow;

        /// <summary>
        /// Mirror of groundSnow: groundSnow is true exactly when this is SnowLoadLocation.Ground.
        /// Both property setters and the deserializing constructor keep the pair in step, so code
        /// that writes one field directly must also write the other.
        /// </summary>
        private SnowLoadLocation snowLoadLocation;

        //UBC-Bottom chord live load mods
        private BottomChordLiveLoadType bottomChordLiveLoadType;
        private double ibcBCLLMagnitude;
        //
        private RoofExposureCategory roofExposureCategory;
        private bool ibcFollowBldCode;                    // supercedes pitchtable, uses pitch ranges like snowload
        private double snowTransverseRoofPitch;
        private bool fbcHiVelHurricaneZones;		// ASCE 7-05 and FBC compliant hi velocity hurricane zones
        private bool runComponentsAndCladdingOnGirders;		// ASCE 7-05 specific, FBC adds this as a requirement for all

        //Wind data check vars
        private double alfaCC, zgCC, d0CC;
        /// <summary>
        /// Backs UseUnbalanceSnowMethod; Initialize sets it to false, and it is independent of the
        /// unbalanceSnow enum above.
        /// </summary>
        private bool unbalanceSnowMethod;
        private string altUnbalSnowMethodID;
        /// <summary>
        /// Initialize defaults this to 240.0; Copy carries it through SnowTransverseLu.
        /// </summary>
        private double snowTransverseLu; //ft, for determining CS2 for 843

        //Fields for migrate from Blgcond
        private DOL floorDOL = null;
        /// <summary>
        /// floorDOL, deadOnlyDOL, seismicDOL and personDOL are handled alike in Copy: null when the
        /// source is null, otherwise the existing object (or a new DOL) receives the source values.
        /// constrDOL, windDOL and snowDOL instead clone the source when this side is null.
        /// </summary>
        private DOL deadOnlyDOL = null;
        private DOL seismicDOL = null;
        private DOL personDOL = null; // all three DOLs used to be stored in EngComboBlock;
        //
        private NBCCBotChdLoadCheck nbccBotChordLoadCheck;
        //
        private DOL windDOL = null;
        //
        private double minSnow;
        /// <summary>
        /// Initialize sets this to RoofZone.NoZone; Copy carries it through WindRoofZone.
        /// </summary>
        private RoofZone windRoofZone;

        private double closeDistToOcean;
        /// <summary>
        /// Backs UBCBCLLDesignCode; Initialize sets it to 0.0 and Copy carries it across.
        /// </summary>
        private double ubcbcllDesignCode;

        private bool lalFollowBldgCode; //"Follow the Building Code" LAL option specific

        /// <summary>
        /// The five seismic values start at 0.0 with calcSeismicLoad false, and Copy carries all
        /// six through their properties.
        /// </summary>
        private double seismicS02, seismicS05, seismicS10, seismicS20;
        private double seismicPga;
        private bool calcSeismicLoad;
        private bool isRoofCompanionLiveLoadFullLoad; //This flag is used to enable/disable companion load for roof live load.
        private bool isUseLongSpanDesign;
       //isAtticCompanionLiveLoadFullLoad is used to enable/disable companion load for attic (non roof) structures.
        private bool isAtticCompanionLiveLoadFullLoad;

        /// <summary>
        /// One strength and one deflection factor for each of snow, wind, live and seismic load;
        /// Initialize sets all eight to 1.00 and Copy carries each through its property.
        /// </summary>
        private double importanceSnowStr, importanceSnowDefl, importanceWindStr, importanceWindDefl, importanceLiveStr,
                       importanceLiveDefl, importanceSeismicStr, importanceSeismicDefl;

        #endregion Fields

        //Storing the UBC Bottom Chord Live Load
        public double UBCBCLLDesignCode
        {
            get { return ubcbcllDesignCode; }
            set { ubcbcllDesignCode = value; }
        }
        //Close to Ocean distance used for Wind Load Calc

        public double CloseDistToOcean
        {
            get { return closeDistToOcean; }
            set { closeDistToOcean = value; }
        }

        /// <summary>
        /// Initialize sets this to RoofZone.NoZone.
        /// </summary>
        public RoofZone WindRoofZone
        {
            get { return windRoofZone; }
            set { windRoofZone = value; }
        }
        public double MinSnow
        {
            get { return minSnow; }
            set { minSnow = value; }
        }
        //

        public DOL ConstrDOL { get { return constrDOL; } set { constrDOL = value; } }
        public double Earthquake { get { return earthquake; } set { earthquake = value; } }
        public double PatternLoad { get { return patternLoad; } set { patternLoad = value; } }
        public double MinimumSpecLoad { get { return minimumSpecLoad; } set { minimumSpecLoad = value; } }
        public double TrennWand { get { return trennWand; } set { trennWand = value; } }
        public double Displacement { get { return displacement; } set { displacement = value; } }
        public bool UBCFollowBldgCode { get { return ubcFollowBldgCode; } set { ubcFollowBldgCode = value; } }
        //
        public bool UnbalRoofLiveLoads { get { return unbalRoofLiveLoads; } set { unbalRoofLiveLoads = value; } }

        public BottomChordLiveLoadType BottomChordLiveLoadType
        {
            get { return bottomChordLiveLoadType; }
            set { bottomChordLiveLoadType = value; }
        }
        /// <summary>
        /// True only when bottomChordLiveLoadType is IBC; Initialize sets the type to None, so a
        /// freshly built instance reports false.
        /// </summary>
        public bool IsIBCBottomChordLiveLoad { get { return bottomChordLiveLoadType == BottomChordLiveLoadType.IBC; } }
        /// <summary>
        /// Ignores bottomChordLiveLoadType entirely, so any caller branching on this property takes
        /// the non-UBC path for every stored type.
        /// </summary>
        public bool IsUBCBottomChordLiveLoad { get { return false; } } // Never go back to UBC bottom chord live load

        //
        public bool LALFollowBldgCode { get { return lalFollowBldgCode; } set { lalFollowBldgCode = value; } }
        public int LmtdAccessLoad { get { return lmtdAccessLoad; } set { lmtdAccessLoad = value; } }

        public bool RemoveWindLC { get { return removeWindLC; } set { removeWindLC = value; } }
        //Vars for dual factor method
        public double Alfa { get { return alfa; } set { alfa = value; } }
        public double Zg { get { return zg; } set { zg = value; } }
        public double D0 { get { return d0; } set { d0 = value; } }
        //Vars for Bldg Cond
        public double AlfaCC { get { return alfaCC; } set { alfaCC = value; } }
        public double ZgCC { get { return zgCC; } set { zgCC = value; } }
        public double D0CC { get { return d0CC; } set { d0CC = value; } }
        public double I0 { get { return i0; } set { i0 = value; } }
        public double I100 { get { return i100; } set { i100 = value; } }
        public double WindDistFromOcean { get { return windDistFromOcean; } set { windDistFromOcean = value; } }
        //
        public double WindOpening { get { return windOpening; } set { windOpening = value; } }
        public double WindGCpiPositive { get { return windGCpiPositive; } set { windGCpiPositive = value; } }
        public double WindGCpiNegative { get { return windGCpiNegative; } set { windGCpiNegative = value; } }
        //
        public double WindVelocityDefl { get { return windVelocityDefl; } set { windVelocityDefl = value; } }
        public bool WindPostDisastBld { get { return windPostDisastBld; } set { windPostDisastBld = value; } }
        //
        public bool WindInterOnBotChord { get { return windInterOnBotChord; } set { windInterOnBotChord = value; } }
        public bool WindExtFromBCOnTC { get { return windExtFromBCOnTC; } set { windExtFromBCOnTC = value; } }
        //
        public DOL WindDOL
        {
            get { return windDOL; }
            set { windDOL = value; }
        }
        //
        public bool WindAutoDefaultSet { get { return windAutoDefaultSet; } set { windAutoDefaultSet = value; } }
        //Vars for windCC roofzones
        public bool WindCCRoofZoneEdited { get { return windCCRoofZoneEdited; } set { windCCRoofZoneEdited = value; } }
        public WindRoofZoneList WindCCAutoRoofZoneList
        {
            get { return windCCAutoRoofZoneList; }
            set { windCCAutoRoofZoneList = value; }
        }
        public WindRoofZoneList WindCCUsedRoofZoneList
        {
            get { return windCCUsedRoofZoneList; }
            set { windCCUsedRoofZoneList = value; }
        }
        //
        public WindRoofZoneList WindCC2ndAutoRoofZoneList
        {
            get { return windCC2ndAutoRoofZoneList; }
            set { windCC2ndAutoRoofZoneList = value; }
        }
        public WindRoofZoneList WindCC2ndUsedRoofZoneList
        {
            get { return windCC2ndUsedRoofZoneList; }
            set { windCC2ndUsedRoofZoneList = value; }
        }
        public bool WindCC2ndRoofZoneEdited { get { return windCC2ndRoofZoneEdited; } set { windCC2ndRoofZoneEdited = value; } }

        //Vars for windMWFRS1stPerp roofzones
        public bool WindMWFRS1stPerpRoofZoneEdited
        {
            get { return windMWFRS1stPerpRoofZoneEdited; }
            set { windMWFRS1stPerpRoofZoneEdited = value; }
        }
        public WindRoofZoneList WindMWFRS1stPerpAutoRoofZoneList
        {
            get { return windMWFRS1stPerpAutoRoofZoneList; }
            set { windMWFRS1stPerpAutoRoofZoneList = value; }
        }
        public WindRoofZoneList WindMWFRS1stPerpUsedRoofZoneList
        {
            get { return windMWFRS1stPerpUsedRoofZoneList; }
            set { windMWFRS1stPerpUsedRoofZoneList = value; }
        }

        //Vars for wind windMWFRS2ndPerp roofzones
        public bool WindMWFRS2ndPerpRoofZoneEdited
        {
            get { return windMWFRS2ndPerpRoofZoneEdited; }
            set { windMWFRS2ndPerpRoofZoneEdited = value; }
        }
        public WindRoofZoneList WindMWFRS2ndPerpAutoRoofZoneList
        {
            get { return windMWFRS2ndPerpAutoRoofZoneList; }
            set { windMWFRS2ndPerpAutoRoofZoneList = value; }
        }
        public WindRoofZoneList WindMWFRS2ndPerpUsedRoofZoneList
        {
            get { return windMWFRS2ndPerpUsedRoofZoneList; }
            set { windMWFRS2ndPerpUsedRoofZoneList = value; }
        }

        //Vars for wind windMWFRS1stPara roofzones
        public bool WindMWFRS1stParaRoofZoneEdited
        {
            get { return windMWFRS1stParaRoofZoneEdited; }
            set { windMWFRS1stParaRoofZoneEdited = value; }
        }
        public WindRoofZoneList WindMWFRS1stParaAutoRoofZoneList
        {
            get { return windMWFRS1stParaAutoRoofZoneList; }
            set { windMWFRS1stParaAutoRoofZoneList = value; }
        }
        public WindRoofZoneList WindMWFRS1stParaUsedRoofZoneList
        {
            get { return windMWFRS1stParaUsedRoofZoneList; }
            set { windMWFRS1stParaUsedRoofZoneList = value; }
        }

        //Vars for wind windMWFRS2ndPara roofzones
        public bool WindMWFRS2ndParaRoofZoneEdited
        {
            get { return windMWFRS2ndParaRoofZoneEdited; }
            set { windMWFRS2ndParaRoofZoneEdited = value; }
        }
        public WindRoofZoneList WindMWFRS2ndParaAutoRoofZoneList
        {
            get { return windMWFRS2ndParaAutoRoofZoneList; }
            set { windMWFRS2ndParaAutoRoofZoneList = value; }
        }
        public WindRoofZoneList WindMWFRS2ndParaUsedRoofZoneList
        {
            get { return windMWFRS2ndParaUsedRoofZoneList; }
            set { windMWFRS2ndParaUsedRoofZoneList = value; }
        }

        //Vars for wind windMWFRS3rdPara roofzones
        public bool WindMWFRS3rdParaRoofZoneEdited
        {
            get { return windMWFRS3rdParaRoofZoneEdited; }
            set { windMWFRS3rdParaRoofZoneEdited = value; }
        }
        public WindRoofZoneList WindMWFRS3rdParaAutoRoofZoneList
        {
            get { return windMWFRS3rdParaAutoRoofZoneList; }
            set { windMWFRS3rdParaAutoRoofZoneList = value; }
        }
        public WindRoofZoneList WindMWFRS3rdParaUsedRoofZoneList
        {
            get { return windMWFRS3rdParaUsedRoofZoneList; }
            set { windMWFRS3rdParaUsedRoofZoneList = value; }
        }
        //Vars for wind windMWFRS4thPara roofzones
        public bool WindMWFRS4thParaRoofZoneEdited
        {
            get { return windMWFRS4thParaRoofZoneEdited; }
            set { windMWFRS4thParaRoofZoneEdited = value; }
        }
        public WindRoofZoneList WindMWFRS4thParaAutoRoofZoneList
        {
            get { return windMWFRS4thParaAutoRoofZoneList; }
            set { windMWFRS4thParaAutoRoofZoneList = value; }
        }
        public WindRoofZoneList WindMWFRS4thParaUsedRoofZoneList
        {
            get { return windMWFRS4thParaUsedRoofZoneList; }
            set { windMWFRS4thParaUsedRoofZoneList = value; }
        }

        public double SnowAltitude { get { return snowAltitude; } set { snowAltitude = value; } }
        public double MinSnowUnbal { get { return minSnowUnbal; } set { minSnowUnbal = value; } }
        public double BotSnow { get { return botSnow; } set { botSnow = value; } }
        //
        public double Cr { get { return cr; } set { cr = value; } }
        public double Ci { get { return ci; } set { ci = value; } }
        public double Cs { get { return cs; } set { cs = value; } }
        public double Ku { get { return ku; } set { ku = value; } }

        // IBC/UBC raw pitches
        public bool WindsweptArea { get { return windsweptArea; } set { windsweptArea = value; } }
        public double WinterWindParameterW2 { get { return winterWindParameterW2; } set { winterWindParameterW2 = value; } }

        /// <summary>
        /// Setting this also rewrites snowLoadLocation: true gives Ground, false gives Roof. For
        /// example, assigning false while the location is Ground leaves the location at Roof.
        /// </summary>
        public bool GroundSnow
        {
            get { return groundSnow; }
            set
            {
                groundSnow = value;
                snowLoadLocation = groundSnow ? SnowLoadLocation.Ground : SnowLoadLocation.Roof;
            }
        }

        /// <summary>
        /// Setting this also rewrites groundSnow, which becomes true only for Ground and false for
        /// any other location.
        /// </summary>
        public SnowLoadLocation SnowLoadLocation
        {
            get { return snowLoadLocation; }
            set
            {
                snowLoadLocation = value;
                groundSnow = SnowLoadLocation.Ground == value;
            }
        }

        public bool ReduceByPitch { get { return reduceByPitch; } set { reduceByPitch = value; } }
        //
        public UnbalancedSnowLoadMethod UnbalanceSnow { get { return unbalanceSnow; } set { unbalanceSnow = value; } }

        /// <summary>
        /// Exposes the unbalanceSnowMethod flag, which is stored separately from the UnbalanceSnow
        /// enum.
        /// </summary>
        public bool UseUnbalanceSnowMethod
        {
            get { return unbalanceSnowMethod; }
            set { unbalanceSnowMethod = value; }
        }

        /// <summary>
        /// This is used to override the calculated unbalance snow method name and display name.
        /// </summary>
        public string AltUnbalSnowMethodID
        {
            get { return altUnbalSnowMethodID; }
            set { altUnbalSnowMethodID = value; }
        }

        public int SnowStartPos { get { return snowStartPos; } set { snowStartPos = value; } }

        public SnowTerrainExposureCategory SnowTerrainExposureCategory
        {
            get { return snowTerrainExposureCategory; }
            set { snowTerrainExposureCategory = value; }
        }

        //
        public string SnowLocID { get { return snowLocID; } set { snowLocID = value; } }
        //
        public DOL SnowDOL { get { return snowDOL; } set { snowDOL = value; } }
        //
        public double BrInstallLoad { get { return brInstallLoad; } set { brInstallLoad = value; } }
        public bool ProfLevelOverride { get { return profLevelOverride; } set { profLevelOverride = value; } }
        //
        public DOL FloorDOL { get { return floorDOL; } set { floorDOL = value; } }
        public DOL DeadOnlyDOL { get { return deadOnlyDOL; } set { deadOnlyDOL = value; } }
        public DOL SeismicDOL { get { return seismicDOL; } set { seismicDOL = value; } }
        public DOL PersonDOL { get { return personDOL; } set { personDOL = value; } }
        public VibrationCheck VibCheck { get { return vibCheck; } set { vibCheck = value; } }
        public double IBCBCLLMagnitude { get { return ibcBCLLMagnitude; } set { ibcBCLLMagnitude = value; } }
        public bool IBCFollowBldCode { get { return ibcFollowBldCode; } set { ibcFollowBldCode = value; } }
        public RoofExposureCategory RoofExposureCategory
        {
            get { return roofExposureCategory; }
            set { roofExposureCategory = value; }
        }
        public double SnowTransverseRoofPitch { get { return snowTransverseRoofPitch; } set { snowTransverseRoofPitch = value; } }
        public bool FBCHiVelHurricaneZones { get { return fbcHiVelHurricaneZones; } set { fbcHiVelHurricaneZones = value; } }
        public bool RunComponentsAndCladdingOnGirders { get { return runComponentsAndCladdingOnGirders; } set { runComponentsAndCladdingOnGirders = value; } }
        //
        public bool FloridaExpCZone { get { return bFloridaExpCZone; } set { bFloridaExpCZone = value; } }
        public double WindDeadLoadFactor { get { return windDeadLoadFactor; } set { windDeadLoadFactor = value; } }
        public double SnowTransverseLu { get { return snowTransverseLu; } set { snowTransverseLu = value; } }
        public WindCCLoadCaseOption WindNumCCLdCases { get { return windNumCCLdCases; } set { windNumCCLdCases = value; } }

        //Storing the Seismic variables for retrieving/processing at a later time 
                public double SeismicS02 { get { return seismicS02; } set { seismicS02 = value; } }
                public double SeismicS05 { get { return seismicS05; } set { seismicS05 = value; } }
                public double SeismicS10 { get { return seismicS10; } set { seismicS10 = value; } }
                public double SeismicS20 { get { return seismicS20; } set { seismicS20 = value; } }
                public double SeismicPga { get { return seismicPga; } set { seismicPga = value; } }
                public bool CalcSeismicLoad { get { return calcSeismicLoad; } set { calcSeismicLoad = value; } }

        //
        public NBCCBotChdLoadCheck NBCCBotChordLoadCheck
        {
            get { return nbccBotChordLoadCheck; }
            set { nbccBotChordLoadCheck = value; }
        }
        /// <summary>
        /// This flag is used to enable/disable companion load for roof live load.
        /// </summary>
        public bool IsRoofCompanionLiveLoadFullLoad
        {
            get { return isRoofCompanionLiveLoadFullLoad; }
            set { isRoofCompanionLiveLoadFullLoad = value; }
        }
       
        /// <summary>
        /// This flag is used to use long live/snow for design
        /// </summary>
        public bool IsUseLongSpanDesign
        {
            get { return isUseLongSpanDesign; }
            set { isUseLongSpanDesign = value; }
        }

        /// <summary>
        /// This flag is used to enable/disable companion load for attic (non roof) structures.
        /// </summary>
        public bool IsAtticCompanionLiveLoadFullLoad
        {
            get { return isAtticCompanionLiveLoadFullLoad; }
            set { isAtticCompanionLiveLoadFullLoad = value; }
        }

        #region Code Specific Importance Methods

        public double ImportanceSnowStr
        {
            get { return importanceSnowStr; }
            set { importanceSnowStr = value; }
        }

        public double ImportanceSnowDefl
        {
            get { return importanceSnowDefl; }
            set { importanceSnowDefl = value; }
        }

        public double ImportanceWindStr
        {
            get { return importanceWindStr; }
            set { importanceWindStr = value; }
        }

        public double ImportanceWindDefl
        {
            get { return importanceWindDefl; }
            set { importanceWindDefl = value; }
        }

        public double ImportanceLiveStr
        {
            get { return importanceLiveStr; }
            set { importanceLiveStr = value; }
        }

        public double ImportanceLiveDefl
        {
            get { return importanceLiveDefl; }
            set { importanceLiveDefl = value; }
        }

        public double ImportanceSeismicStr
        {
            get { return importanceSeismicStr; }
            set { importanceSeismicStr = value; }
        }
        public double ImportanceSeismicDefl
        {
            get { return importanceSeismicDefl; }
            set { importanceSeismicDefl = value; }
        }

        #endregion

        #region LAL

        private LimitedAccessLoadSettings lal;
        /// <summary>
        /// Created by Initialize and cloned by Clone, but Copy does not touch it. Equals reads
        /// MinimumHeight, MinimumWidth, Load and IsApplyToFullPanel from it on both sides, so a
        /// null LAL on either side throws inside Equals and ends in its catch, giving false.
        /// </summary>
        public LimitedAccessLoadSettings LAL
        {
            get { return lal; }
            set { lal = value; }
        }

        #endregion LAL

        #region Serialization

        /// <summary>
        /// Filled only by the deserializing constructor, so it is null for instances built by the
        /// public constructor or whose info has already been taken.
        /// </summary>
        [NonSerialized]
        private SerializationInfo _serializationInfo;

        /// <summary>
        /// One-shot hand-off: the first call after deserialization returns true with the stored
        /// info and clears the field. Every later call returns false with a null out value.
        /// </summary>
        internal bool GetAndClearSerializationInfo(out SerializationInfo serializationInfo)
        {
            serializationInfo = _serializationInfo;
            // Clearing here releases the reference and makes the hand-off happen at most once per
            // deserialization.
            _serializationInfo = null;
            return serializationInfo != null;
        }

        // implementation of ISerializable
        private EngineeringCountryLoadingOptions(SerializationInfo info, StreamingContext context)
        {
            // SerializationHelper fills the fields from info first; the snow location pair is then
            // reconciled below, so the two snow fields agree even when the stream held only one of
            // them.
            SerializationHelper.SetFields(this, info, context);
            // Streams without a snowLoadLocation entry carry only the groundSnow flag, so the
            // location is rebuilt from it.
            if (!SerializationHelper.ContainsName(info, "snowLoadLocation"))
            {
                // SerializationInfo.GetBoolean throws SerializationException if groundSnow is also
                // absent, so such a stream fails to load here.
                bool test = info.GetBoolean("groundSnow");
                snowLoadLocation = test ? SnowLoadLocation.Ground : SnowLoadLocation.Roof;
            }
            else
            {
                // With a stored location, groundSnow is derived from it: Ground gives true, and
                // any other location gives false.
                var location = (SnowLoadLocation)info.GetValue("snowLoadLocation", typeof(SnowLoadLocation));
                groundSnow = SnowLoadLocation.Ground == location;
            }
            // Keeps info so that a later GetAndClearSerializationInfo call can read further values
            // from it after construction.
            _serializationInfo = info;
        }

        /// <summary>
        /// A default constructor that sets the default values.
        /// </summary>
        public EngineeringCountryLoadingOptions()
        {
            // Initialize is virtual, so an override in a subclass runs here before that subclass's
            // constructor body has run.
            Initialize();
        }

        /// <summary>
        /// All writing is delegated to SerializationHelper.GetFieldData; reading back goes through
        /// the private constructor above, which expects the same field names, including
        /// snowLoadLocation or groundSnow.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion Serialization

        #region Methods
        public override void Initialize()
        {
            // The base defaults go in first so the assignments below win where they overlap; for
            // example the inherited Rain is set to 0.0 here whatever the base Initialize chose.
            base.Initialize();

            // Goes through the property rather than the field; the ReduceByPitch setter only
            // stores the value, so the effect is the same.
            ReduceByPitch = false;	//should we apply steep slope reduction

            // Each DOL gets its own new instance, so two options objects built this way never
            // share a DOL.
            constrDOL = new DOL();
            earthquake = 0.0;
            patternLoad = 0.0;
            minimumSpecLoad = 0.0;
            trennWand = 0.0;
            displacement = 0.0;
            ubcFollowBldgCode = false;
            unbalRoofLiveLoads = false;
            lalFollowBldgCode = false;
            lmtdAccessLoad = 0;
            removeWindLC = false;
            //Vars for dual factor method
            alfa = 0.0;
            zg = 0.0;
            d0 = 0.0;
            //
            alfaCC = 0.0;
            zgCC = 0.0;
            d0CC = 0.0;
            //
            i0 = 0.0;
            i100 = 0.0;
            windDistFromOcean = 0.0;
            windOpening = 0.0;
            windGCpiPositive = 0.0;
            windGCpiNegative = 0.0;
            windVelocityDefl = 0.0;
            windPostDisastBld = false;
            windInterOnBotChord = false;
            windExtFromBCOnTC = false;
            windDOL = new DOL();
            windAutoDefaultSet = false;
            //
            windCCRoofZoneEdited = false;
            // Every roof zone list is created here, which the in-place list copies in Copy depend
            // on.
            windCCAutoRoofZoneList = new WindRoofZoneList();
            windCCUsedRoofZoneList = new WindRoofZoneList();

            windCC2ndRoofZoneEdited = false;
            windCC2ndAutoRoofZoneList = new WindRoofZoneList();
            windCC2ndUsedRoofZoneList = new WindRoofZoneList();
            //
            windMWFRS1stPerpRoofZoneEdited = false;
            windMWFRS1stPerpAutoRoofZoneList = new WindRoofZoneList();
            windMWFRS1stPerpUsedRoofZoneList = new WindRoofZoneList();

            windMWFRS2ndPerpRoofZoneEdited = false;
            windMWFRS2ndPerpAutoRoofZoneList = new WindRoofZoneList();
            windMWFRS2ndPerpUsedRoofZoneList = new WindRoofZoneList();

            //
            windMWFRS1stParaRoofZoneEdited = false;
            windMWFRS1stParaAutoRoofZoneList = new WindRoofZoneList();
            windMWFRS1stParaUsedRoofZoneList = new WindRoofZoneList();
            //
            windMWFRS2ndParaRoofZoneEdited = false;
            windMWFRS2ndParaAutoRoofZoneList = new WindRoofZoneList();
            windMWFRS2ndParaUsedRoofZoneList = new WindRoofZoneList();
            //
            windMWFRS3rdParaRoofZoneEdited = false;
            windMWFRS3rdParaAutoRoofZoneList = new WindRoofZoneList();
            windMWFRS3rdParaUsedRoofZoneList = new WindRoofZoneList();

            //
            windMWFRS4thParaRoofZoneEdited = false;
            windMWFRS4thParaAutoRoofZoneList = new WindRoofZoneList();
            windMWFRS4thParaUsedRoofZoneList = new WindRoofZoneList();
            //
            Rain = 0.0;
            snowAltitude = 0.0;
            minSnowUnbal = 0.0;
            botSnow = 0.0;
            cr = 0.0;
            ci = 0.0;
            cs = 0.0;
            ku = 0.0;
            windsweptArea = false;
            // Default W2 of 0.55, the only snow value here that does not start at zero.
            winterWindParameterW2 = 0.55;
            groundSnow = false;
            // groundSnow is already false from the line above; the property setter writes it again
            // as false and sets the location to Roof, so the pair starts consistent.
            SnowLoadLocation = SnowLoadLocation.Roof;
            unbalanceSnow = UnbalancedSnowLoadMethod.UniformSnowLoadCaseOnly;
            unbalanceSnowMethod = false;
            altUnbalSnowMethodID = "";
            snowStartPos = 0;
            snowTerrainExposureCategory = SnowTerrainExposureCategory.OpenTerrain;
            snowDOL = new DOL();
            snowLocID = "";
            brInstallLoad = 0.0;
            profLevelOverride = false;
            floorDOL = new DOL();
            deadOnlyDOL = new DOL();
            seismicDOL = new DOL();
            personDOL = new DOL();
            // Fresh vibration check object, replaced by a deep clone in Clone and copied into in
            // Copy.
            vibCheck = new VibrationCheck();
            // new UBC bottom chord live load
            bottomChordLiveLoadType = BottomChordLiveLoadType.None;
            ibcBCLLMagnitude = 0;
            ibcFollowBldCode = false; // IBC uses pitches ranges
            //
            roofExposureCategory = RoofExposureCategory.PartiallyExposed;
            snowTransverseRoofPitch = 0.0;
            fbcHiVelHurricaneZones = false;
            runComponentsAndCladdingOnGirders = false;
            //
            bFloridaExpCZone = false;
            // Wind dead load factor defaults to 0.6.
            windDeadLoadFactor = 0.6;
            // Transverse length defaults to 240.0, in feet per the field's comment.
            snowTransverseLu = 240.0;
            windNumCCLdCases = WindCCLoadCaseOption.SingleEnvelope;
            //
            minSnow = 0.0;
            windRoofZone = RoofZone.NoZone;
            closeDistToOcean = 0.0;
            ubcbcllDesignCode = 0.0;

            seismicS02 = 0.0;
            seismicS05 = 0.0;
            seismicS10 = 0.0;
            seismicS20 = 0.0;
            seismicPga = 0.0;
            calcSeismicLoad = false;
            nbccBotChordLoadCheck = new NBCCBotChdLoadCheck();
            isRoofCompanionLiveLoadFullLoad = false;
            // The only one of the three companion and design flags that defaults to true.
            isUseLongSpanDesign = true;
            isAtticCompanionLiveLoadFullLoad = false;
            // All eight importance factors start at 1.00.
            importanceSnowStr = 1.00;
            importanceSnowDefl = 1.00;
            importanceWindStr = 1.00;
            importanceWindDefl = 1.00;
            importanceLiveStr = 1.00;
            importanceLiveDefl = 1.00;
            importanceSeismicStr = 1.00;
            importanceSeismicDefl = 1.00;

            // New limited access load settings, which Equals later reads property by property.
            lal = new LimitedAccessLoadSettings();
        }

        /// <summary>
        /// This function determines if one object is equal to another based on their values.
        /// </summary>
        /// <param name="obj">The object being compared with this object.</param>
        /// <returns>true if both the objects are equal; Otherwise false.</returns>
        public override bool Equals(Object obj)
        {
            // Any exception thrown while comparing, such as a null LAL on either side, is caught
            // below and turns into false instead of reaching the caller.
            try
            {
                // Requires the exact same runtime type, so an instance of a subclass is never
                // equal to a plain instance of this class, and the other way round.
                if (obj == null || GetType() != obj.GetType()) return false;
                EngineeringCountryLoadingOptions compare = (EngineeringCountryLoadingOptions)obj;

                // The DOL fields are compared with DOL's != operator, so whether two separate DOL
                // objects match depends on how DOL defines that operator.
                if (constrDOL != compare.constrDOL) return false;
                if (earthquake != compare.earthquake) return false;
                if (patternLoad != compare.patternLoad) return false;
                if (minimumSpecLoad != compare.minimumSpecLoad) return false;
                if (trennWand != compare.trennWand) return false;
                if (displacement != compare.displacement) return false;
                if (ubcFollowBldgCode != compare.ubcFollowBldgCode) return false;
                //
                if (unbalRoofLiveLoads != compare.unbalRoofLiveLoads) return false;

                // bottom chord live load
                if (BottomChordLiveLoadType != compare.BottomChordLiveLoadType) return false;
                //
                if (lalFollowBldgCode != compare.lalFollowBldgCode) return false;
                if (lmtdAccessLoad != compare.lmtdAccessLoad) return false;

                // LAL is compared through four of its properties rather than as a whole object, so
                // only those four values affect equality here.
                if (LAL.MinimumHeight != compare.LAL.MinimumHeight) return false;
                if (LAL.MinimumWidth != compare.LAL.MinimumWidth) return false;
                if (LAL.Load != compare.LAL.Load) return false;
                if (LAL.IsApplyToFullPanel != compare.LAL.IsApplyToFullPanel) return false;
                if (removeWindLC != compare.removeWindLC) return false;
                //Vars for dual factor method
                if (alfa != compare.alfa) return false;
                if (zg != compare.zg) return false;
                if (d0 != compare.d0) return false;
                //Vars for Bldg Cond
                if (alfaCC != compare.alfaCC) return false;
                if (zgCC != compare.zgCC) return false;
                if (d0CC != compare.d0CC) return false;
                //
                if (i0 != compare.i0) return false;
                if (i100 != compare.i100) return false;
                if (windDistFromOcean != compare.windDistFromOcean) return false;
                if (windOpening != compare.windOpening) return false;
                if (windGCpiPositive != compare.windGCpiPositive) return false;
                if (windGCpiNegative != compare.windGCpiNegative) return false;
                if (windVelocityDefl != compare.windVelocityDefl) return false;
                if (windPostDisastBld != compare.windPostDisastBld) return false;
                if (windInterOnBotChord != compare.windInterOnBotChord) return false;
                if (windExtFromBCOnTC != compare.windExtFromBCOnTC) return false;
                if (windDOL != compare.windDOL) return false;
                //
                if (windAutoDefaultSet != compare.windAutoDefaultSet) return false;
                //Vars for windCC roofzones
                if (windCCRoofZoneEdited != compare.windCCRoofZoneEdited) return false;
                // Roof zone lists are compared zone by zone, so separate lists with equal contents
                // count as equal.
                if (!AreEqual(windCCAutoRoofZoneList, compare.windCCAutoRoofZoneList)) return false;
                if (!AreEqual(windCCUsedRoofZoneList, compare.windCCUsedRoofZoneList)) return false;
                //Vars for windCC2nd roofzones
                if (windCC2ndRoofZoneEdited != compare.windCC2ndRoofZoneEdited) return false;
                if (!AreEqual(windCC2ndAutoRoofZoneList, compare.windCC2ndAutoRoofZoneList)) return false;
                if (!AreEqual(windCC2ndUsedRoofZoneList, compare.windCC2ndUsedRoofZoneList)) return false;
                //Vars for wind windMWFRS1stPerp roofzones
                if (windMWFRS1stPerpRoofZoneEdited != compare.windMWFRS1stPerpRoofZoneEdited) return false;
                if (!AreEqual(windMWFRS1stPerpAutoRoofZoneList, compare.windMWFRS1stPerpAutoRoofZoneList)) return false;
                if (!AreEqual(windMWFRS1stPerpUsedRoofZoneList, compare.windMWFRS1stPerpUsedRoofZoneList)) return false;
                //Vars for wind windMWFRS2ndPerp roofzones
                if (windMWFRS2ndPerpRoofZoneEdited != compare.windMWFRS2ndPerpRoofZoneEdited) return false;
                if (!AreEqual(windMWFRS2ndPerpAutoRoofZoneList, compare.windMWFRS2ndPerpAutoRoofZoneList)) return false;
                if (!AreEqual(windMWFRS2ndPerpUsedRoofZoneList, compare.windMWFRS2ndPerpUsedRoofZoneList)) return false;
                //Vars for wind windMWFRS1stPara roofzones
                if (windMWFRS1stParaRoofZoneEdited != compare.windMWFRS1stParaRoofZoneEdited) return false;
                if (!AreEqual(windMWFRS1stParaAutoRoofZoneList, compare.windMWFRS1stParaAutoRoofZoneList)) return false;
                if (!AreEqual(windMWFRS1stParaUsedRoofZoneList, compare.windMWFRS1stParaUsedRoofZoneList)) return false;
                //Vars for wind windMWFRS2ndPara roofzones
                if (windMWFRS2ndParaRoofZoneEdited != compare.windMWFRS2ndParaRoofZoneEdited) return false;
                if (!AreEqual(windMWFRS2ndParaAutoRoofZoneList, compare.windMWFRS2ndParaAutoRoofZoneList)) return false;
                if (!AreEqual(windMWFRS2ndParaUsedRoofZoneList, compare.windMWFRS2ndParaUsedRoofZoneList)) return false;
                //Vars for wind windMWFRS3rdPara roofzones
                if (windMWFRS3rdParaRoofZoneEdited != compare.windMWFRS3rdParaRoofZoneEdited) return false;
                if (!AreEqual(windMWFRS3rdParaAutoRoofZoneList, compare.windMWFRS3rdParaAutoRoofZoneList)) return false;
                if (!AreEqual(windMWFRS3rdParaUsedRoofZoneList, compare.windMWFRS3rdParaUsedRoofZoneList)) return false;
                //Vars for wind windMWFRS4thPara roofzones
                if (windMWFRS4thParaRoofZoneEdited != compare.windMWFRS4thParaRoofZoneEdited) return false;
                if (!AreEqual(windMWFRS4thParaAutoRoofZoneList, compare.windMWFRS4thParaAutoRoofZoneList)) return false;
                if (!AreEqual(windMWFRS4thParaUsedRoofZoneList, compare.windMWFRS4thParaUsedRoofZoneList)) return false;
                //
                if (Rain != compare.Rain) return false;
                if (snowAltitude != compare.snowAltitude) return false;
                if (minSnowUnbal != compare.minSnowUnbal) return false;
                if (botSnow != compare.botSnow) return false;
                if (cr != compare.cr) return false;
                if (ci != compare.ci) return false;
                if (cs != compare.cs) return false;
                if (ku != compare.ku) return false;
                if (windsweptArea != compare.windsweptArea) return false;
                if (winterWindParameterW2 != compare.winterWindParameterW2) return false;
                // GroundSnow and SnowLoadLocation are compared separately even though the setters
                // keep them in step, so a mismatch in either pair member gives false.
                if (GroundSnow != compare.GroundSnow) return false;
                if (SnowLoadLocation != compare.SnowLoadLocation) return false;
                if (reduceByPitch != compare.reduceByPitch) return false;
                // ExposedToWind is an inherited member that this class compares alongside its own
                // snow fields.
                if (ExposedToWind != compare.ExposedToWind) return false;
                if (unbalanceSnow != compare.unbalanceSnow) return false;
                if (unbalanceSnowMethod != compare.unbalanceSnowMethod) return false;
                // C# string != compares contents, so two distinct strings with the same characters
                // pass this check.
                if (altUnbalSnowMethodID != compare.altUnbalSnowMethodID) return false;
                if (snowStartPos != compare.snowStartPos) return false;
                if (snowTerrainExposureCategory != compare.snowTerrainExposureCategory) return false;
                if (snowDOL != compare.snowDOL) return false;
                if (snowLocID != compare.snowLocID) return false;
                //
                if (brInstallLoad != compare.brInstallLoad) return false;
                if (profLevelOverride != compare.profLevelOverride) return false;
                //
                if (floorDOL != compare.floorDOL) return false;
                if (deadOnlyDOL != compare.deadOnlyDOL) return false;
                if (seismicDOL != compare.seismicDOL) return false;
                if (personDOL != compare.personDOL) return false;
                // Like the DOL fields, vibCheck relies on VibrationCheck's != operator for the
                // comparison.
                if (vibCheck != compare.vibCheck) return false;
                if (ibcBCLLMagnitude != compare.ibcBCLLMagnitude) return false;
                if (ibcFollowBldCode != compare.ibcFollowBldCode) return false;
                if (roofExposureCategory != compare.roofExposureCategory) return false;
                if (snowTransverseRoofPitch != compare.snowTransverseRoofPitch) return false;
                if (fbcHiVelHurricaneZones != compare.fbcHiVelHurricaneZones) return false;
                if (runComponentsAndCladdingOnGirders != compare.runComponentsAndCladdingOnGirders) return false;
                //
                if (bFloridaExpCZone != compare.bFloridaExpCZone) return false;
                if (windDeadLoadFactor != compare.windDeadLoadFactor) return false;
                //
                return base.Equals(obj);
            }
            catch (System.Exception)
            {
                // Swallows every exception from the comparisons above and reports the objects as
                // unequal.
                return false;
            }
        }
        /// <summary>
        /// Two roof zone lists are equal when both are null or they hold equal zones in the same order.
        /// </summary>
        private static bool AreEqual(WindRoofZoneList list1, WindRoofZoneList list2)
        {
            // True when both references are the same, including both null; false when only one is
            // null; otherwise the zones are compared pairwise in order with their default
            // equality. For example, zones [A, B] against [A, B] gives true, but [A, B] against
            // [B, A] gives false.
            return ReferenceEquals(list1, list2) || (list1 != null && list2 != null && System.Linq.Enumerable.SequenceEqual(list1, list2));
        }
        /// <summary>
        /// Checks if two objects are equal.
        /// </summary>
        /// <param name="l1">The object to be compared with the right side object.</param>
        /// <param name="l2">The object to be compared with the left side object.</param>
        /// <returns>true if both the objects are equal; Otherwise false.</returns>
        public static bool operator ==(EngineeringCountryLoadingOptions l1, EngineeringCountryLoadingOptions l2)
        {
            // Reference equality covers both operands being the same object and both being null,
            // before Equals is called.
            if (ReferenceEquals((Object)l1, l2)) return true;
            // A null left operand with a non-null right one is unequal; a null right operand
            // reaches Equals, which returns false for null.
            if (ReferenceEquals(l1, null)) return false;
            return l1.Equals(l2);
        }
        /// <summary>
        /// Checks if two objects are not equal.
        /// </summary>
        /// <param name="l1">The object to be compared with the right side object.</param>
        /// <param name="l2">The object to be compared with the left side object.</param>
        /// <returns>true if both the objects are not equal; Otherwise false.</returns>
        public static bool operator !=(EngineeringCountryLoadingOptions l1, EngineeringCountryLoadingOptions l2)
        {
            // Mirrors operator == with the results inverted, so the two operators always disagree
            // for the same pair of operands.
            if (ReferenceEquals((Object)l1, l2)) return false;
            if (ReferenceEquals(l1, null)) return true;
            return !l1.Equals(l2);
        }
        /// <summary>
        /// Over writes the Base class GetHashCode() function.
        /// </summary>
        /// <returns>The hash code of the base class.</returns>
        public override int GetHashCode()
        {
            // Returns the base hash, so none of the fields declared in this class contribute to
            // the hash code.
            return base.GetHashCode();
        }

        /// <summary>
        /// Clones a classes properties to another object.
        /// </summary>
        /// <returns>The class being cloned.</returns>
        public object Clone()
        {
            // The base clone must produce an instance of this runtime type, or this cast throws
            // InvalidCastException. The lines below then replace each reference member with its
            // own clone.
            var clone = (EngineeringCountryLoadingOptions)base.Clone();
            // Each reference member is cloned only when non-null, and a null member stays null on
            // the clone, so the clone shares no DOL, list, vibration check or LAL object with this
            // instance.
            clone.constrDOL = constrDOL == null ? null : (DOL)constrDOL.Clone();
            clone.windDOL = windDOL == null ? null : (DOL)windDOL.Clone();
            clone.windCCAutoRoofZoneList = windCCAutoRoofZoneList == null ? null : (WindRoofZoneList)windCCAutoRoofZoneList.Clone();
            clone.windCCUsedRoofZoneList = windCCUsedRoofZoneList == null ? null : (WindRoofZoneList)windCCUsedRoofZoneList.Clone();
            //
            clone.windCC2ndAutoRoofZoneList = windCC2ndAutoRoofZoneList == null ? null : (WindRoofZoneList)windCC2ndAutoRoofZoneList.Clone();
            clone.windCC2ndUsedRoofZoneList = windCC2ndUsedRoofZoneList == null ? null : (WindRoofZoneList)windCC2ndUsedRoofZoneList.Clone();
            //
            clone.windMWFRS1stPerpAutoRoofZoneList = windMWFRS1stPerpAutoRoofZoneList == null ? null : (WindRoofZoneList)windMWFRS1stPerpAutoRoofZoneList.Clone();
            clone.windMWFRS1stPerpUsedRoofZoneList = windMWFRS1stPerpUsedRoofZoneList == null ? null : (WindRoofZoneList)windMWFRS1stPerpUsedRoofZoneList.Clone();
            //
            clone.windMWFRS2ndPerpAutoRoofZoneList = windMWFRS2ndPerpAutoRoofZoneList == null ? null : (WindRoofZoneList)windMWFRS2ndPerpAutoRoofZoneList.Clone();
            clone.windMWFRS2ndPerpUsedRoofZoneList = windMWFRS2ndPerpUsedRoofZoneList == null ? null : (WindRoofZoneList)windMWFRS2ndPerpUsedRoofZoneList.Clone();
            //
            clone.windMWFRS1stParaAutoRoofZoneList = windMWFRS1stParaAutoRoofZoneList == null ? null : (WindRoofZoneList)windMWFRS1stParaAutoRoofZoneList.Clone();
            clone.windMWFRS1stParaUsedRoofZoneList = windMWFRS1stParaUsedRoofZoneList == null ? null : (WindRoofZoneList)windMWFRS1stParaUsedRoofZoneList.Clone();
            //
            clone.windMWFRS2ndParaAutoRoofZoneList = windMWFRS2ndParaAutoRoofZoneList == null ? null : (WindRoofZoneList)windMWFRS2ndParaAutoRoofZoneList.Clone();
            clone.windMWFRS2ndParaUsedRoofZoneList = windMWFRS2ndParaUsedRoofZoneList == null ? null : (WindRoofZoneList)windMWFRS2ndParaUsedRoofZoneList.Clone();
            //
            clone.windMWFRS3rdParaAutoRoofZoneList = windMWFRS3rdParaAutoRoofZoneList == null ? null : (WindRoofZoneList)windMWFRS3rdParaAutoRoofZoneList.Clone();
            clone.windMWFRS3rdParaUsedRoofZoneList = windMWFRS3rdParaUsedRoofZoneList == null ? null : (WindRoofZoneList)windMWFRS3rdParaUsedRoofZoneList.Clone();
            //
            clone.windMWFRS4thParaAutoRoofZoneList = windMWFRS4thParaAutoRoofZoneList == null ? null : (WindRoofZoneList)windMWFRS4thParaAutoRoofZoneList.Clone();
            clone.windMWFRS4thParaUsedRoofZoneList = windMWFRS4thParaUsedRoofZoneList == null ? null : (WindRoofZoneList)windMWFRS4thParaUsedRoofZoneList.Clone();
            //
            clone.snowDOL = snowDOL == null ? null : (DOL)snowDOL.Clone();
            clone.floorDOL = floorDOL == null ? null : (DOL)floorDOL.Clone();
            clone.deadOnlyDOL = deadOnlyDOL == null ? null : (DOL)deadOnlyDOL.Clone();
            clone.seismicDOL = seismicDOL == null ? null : (DOL)seismicDOL.Clone();
            clone.personDOL = personDOL == null ? null : (DOL)personDOL.Clone();
            // vibCheck is deep-cloned like the DOLs; LAL is cloned next through its property.
            clone.vibCheck = vibCheck == null ? null : (VibrationCheck)vibCheck.Clone();
            //
            clone.LAL = LAL == null ? null : (LimitedAccessLoadSettings)LAL.Clone();

            return clone;
        }

        /// <summary>
        /// Copies the loading options from another object into this one.
        /// </summary>
        /// <param name="from">The options to copy from.</param>
        public override void Copy(EngineeringLoadingOptions from)
        {
            // Copying from null or from this same instance does nothing, not even the base copy.
            if (from == null || ReferenceEquals(this, from)) return;
            // The base copy runs for any EngineeringLoadingOptions source, including one that is
            // not of this class.
            base.Copy(from);
            // The fields declared here are copied only when the source is of this class; for any
            // other source only the base part changes.
            var cfrom = (from as EngineeringCountryLoadingOptions);
            if (cfrom != null)
            {

                // The values are assigned through the property setters, so the paired snow setters
                // below keep groundSnow and snowLoadLocation consistent.
                ReduceByPitch = cfrom.ReduceByPitch;
                Earthquake = cfrom.Earthquake;
                PatternLoad = cfrom.PatternLoad;
                MinimumSpecLoad = cfrom.MinimumSpecLoad;
                TrennWand = cfrom.TrennWand;
                Displacement = cfrom.Displacement;
                UBCFollowBldgCode = cfrom.UBCFollowBldgCode;
                UBCBCLLDesignCode = cfrom.UBCBCLLDesignCode;
                UnbalRoofLiveLoads = cfrom.UnbalRoofLiveLoads;

                //bottom chord live load
                BottomChordLiveLoadType = cfrom.BottomChordLiveLoadType;

                LALFollowBldgCode = cfrom.LALFollowBldgCode;
                LmtdAccessLoad = cfrom.LmtdAccessLoad;
                RemoveWindLC = cfrom.RemoveWindLC;
                //Vars for dual factor method
                Alfa = cfrom.Alfa;
                Zg = cfrom.Zg;
                D0 = cfrom.D0;
                //Vars for Bldg Cond
                AlfaCC = cfrom.AlfaCC;
                ZgCC = cfrom.ZgCC;
                D0CC = cfrom.D0CC;
                I0 = cfrom.I0;
                I100 = cfrom.I100;
                WindDistFromOcean = cfrom.WindDistFromOcean;
                CloseDistToOcean = cfrom.CloseDistToOcean;
                WindRoofZone = cfrom.WindRoofZone;
                //
                WindOpening = cfrom.WindOpening;
                WindGCpiPositive = cfrom.WindGCpiPositive;
                WindGCpiNegative = cfrom.WindGCpiNegative;
                WindVelocityDefl = cfrom.WindVelocityDefl;
                WindPostDisastBld = cfrom.WindPostDisastBld;
                WindInterOnBotChord = cfrom.WindInterOnBotChord;
                WindExtFromBCOnTC = cfrom.WindExtFromBCOnTC;
                //
                WindAutoDefaultSet = cfrom.WindAutoDefaultSet;
                //Vars for windCC roofzones
                WindCCRoofZoneEdited = cfrom.WindCCRoofZoneEdited;
                //Vars for windCC2nd roofzones
                WindCC2ndRoofZoneEdited = cfrom.WindCC2ndRoofZoneEdited;
                //Vars for windMWFRS1stPerp roofzones
                WindMWFRS1stPerpRoofZoneEdited = cfrom.WindMWFRS1stPerpRoofZoneEdited;
                //Vars for windMWFRS2ndPerp roofzones
                WindMWFRS2ndPerpRoofZoneEdited = cfrom.WindMWFRS2ndPerpRoofZoneEdited;
                //Vars for windMWFRS1stPara roofzones
                WindMWFRS1stParaRoofZoneEdited = cfrom.WindMWFRS1stParaRoofZoneEdited;
                //Vars for windMWFRS2ndPara roofzones
                WindMWFRS2ndParaRoofZoneEdited = cfrom.WindMWFRS2ndParaRoofZoneEdited;

                //Vars for windMWFRS3rdPara roofzones
                WindMWFRS3rdParaRoofZoneEdited = cfrom.WindMWFRS3rdParaRoofZoneEdited;

                //Vars for windMWFRS4thPara roofzones
                WindMWFRS4thParaRoofZoneEdited = cfrom.WindMWFRS4thParaRoofZoneEdited;

                //
                Rain = cfrom.Rain;
                SnowAltitude = cfrom.SnowAltitude;
                MinSnow = cfrom.MinSnow;
                MinSnowUnbal = cfrom.MinSnowUnbal;
                BotSnow = cfrom.BotSnow;
                Cr = cfrom.Cr;
                Ci = cfrom.Ci;
                Cs = cfrom.Cs;
                Ku = cfrom.Ku;

                // IBC/UBC raw pitches
                WindsweptArea = cfrom.WindsweptArea;
                WinterWindParameterW2 = cfrom.WinterWindParameterW2;
                // GroundSnow is written first and SnowLoadLocation second; the second setter
                // rewrites groundSnow, so the end state follows the source's location. For
                // example, a source at Ground sets true and Ground, then Ground and true again.
                GroundSnow = cfrom.GroundSnow;
                SnowLoadLocation = cfrom.SnowLoadLocation;
                UnbalanceSnow = cfrom.UnbalanceSnow;
                UseUnbalanceSnowMethod = cfrom.UseUnbalanceSnowMethod;
                AltUnbalSnowMethodID = cfrom.AltUnbalSnowMethodID;
                SnowStartPos = cfrom.SnowStartPos;
                SnowTerrainExposureCategory = cfrom.SnowTerrainExposureCategory;
                SnowLocID = cfrom.SnowLocID;
                //
                BrInstallLoad = cfrom.BrInstallLoad;
                ProfLevelOverride = cfrom.ProfLevelOverride;
                //
                IBCBCLLMagnitude = cfrom.IBCBCLLMagnitude;
                IBCFollowBldCode = cfrom.IBCFollowBldCode;
                RoofExposureCategory = cfrom.RoofExposureCategory;
                SnowTransverseRoofPitch = cfrom.SnowTransverseRoofPitch;

                FBCHiVelHurricaneZones = cfrom.FBCHiVelHurricaneZones;
                RunComponentsAndCladdingOnGirders = cfrom.RunComponentsAndCladdingOnGirders;
                FloridaExpCZone = cfrom.FloridaExpCZone;
                WindDeadLoadFactor = cfrom.WindDeadLoadFactor;
                SnowTransverseLu = cfrom.SnowTransverseLu;
                WindNumCCLdCases = cfrom.WindNumCCLdCases;

                // seismic options
                SeismicS02 = cfrom.SeismicS02;
                SeismicS05 = cfrom.SeismicS05;
                SeismicS10 = cfrom.SeismicS10;
                SeismicS20 = cfrom.SeismicS20;
                SeismicPga = cfrom.SeismicPga;
                CalcSeismicLoad = cfrom.CalcSeismicLoad;

                //load companion option
                IsRoofCompanionLiveLoadFullLoad = cfrom.IsRoofCompanionLiveLoadFullLoad;
                IsUseLongSpanDesign = cfrom.IsUseLongSpanDesign;
                //more companion option
                IsAtticCompanionLiveLoadFullLoad = cfrom.IsAtticCompanionLiveLoadFullLoad;

                //Importance
                ImportanceSnowStr = cfrom.ImportanceSnowStr;
                ImportanceSnowDefl = cfrom.ImportanceSnowDefl;
                ImportanceWindStr = cfrom.ImportanceWindStr;
                ImportanceWindDefl = cfrom.ImportanceWindDefl;
                ImportanceLiveStr = cfrom.ImportanceLiveStr;
                ImportanceLiveDefl = cfrom.ImportanceLiveDefl;
                ImportanceSeismicStr = cfrom.ImportanceSeismicStr;
                ImportanceSeismicDefl = cfrom.ImportanceSeismicDefl;


                // Three cases: a null source DOL makes this one null; a null DOL here becomes a
                // clone of the source; otherwise the source is copied into the DOL already held,
                // so other code holding that same object sees the new values.
                if (cfrom.ConstrDOL == null)
                {
                    ConstrDOL = null;
                }
                else
                {
                    if (ConstrDOL == null)
                    {
                        ConstrDOL = (DOL)cfrom.ConstrDOL.Clone();
                    }
                    else
                    {
                        // Reads the source's field directly; the ConstrDOL property returns that
                        // same field.
                        ConstrDOL.Copy(cfrom.constrDOL);
                    }
                }

                if (cfrom.WindDOL == null)
                {
                    WindDOL = null;
                }
                else
                {
                    if (WindDOL == null)
                    {
                        WindDOL = (DOL)cfrom.WindDOL.Clone();
                    }
                    else
                    {
                        WindDOL.Copy(cfrom.WindDOL);
                    }
                }

                if (cfrom.SnowDOL == null)
                {
                    SnowDOL = null;
                }
                else
                {
                    if (SnowDOL == null)
                    {
                        SnowDOL = (DOL)cfrom.SnowDOL.Clone();
                    }
                    else
                    {
                        SnowDOL.Copy(cfrom.SnowDOL);
                    }
                }
                // Each list is copied into the instance this object already holds, so every target
                // list must be non-null here or this line throws NullReferenceException.
                WindCCAutoRoofZoneList.Copy(cfrom.WindCCAutoRoofZoneList);
                WindCCUsedRoofZoneList.Copy(cfrom.WindCCUsedRoofZoneList);
                WindCC2ndAutoRoofZoneList.Copy(cfrom.WindCC2ndAutoRoofZoneList);
                WindCC2ndUsedRoofZoneList.Copy(cfrom.WindCC2ndUsedRoofZoneList);
                WindMWFRS1stPerpAutoRoofZoneList.Copy(cfrom.WindMWFRS1stPerpAutoRoofZoneList);
                WindMWFRS1stPerpUsedRoofZoneList.Copy(cfrom.WindMWFRS1stPerpUsedRoofZoneList);
                WindMWFRS2ndPerpAutoRoofZoneList.Copy(cfrom.WindMWFRS2ndPerpAutoRoofZoneList);
                WindMWFRS2ndPerpUsedRoofZoneList.Copy(cfrom.WindMWFRS2ndPerpUsedRoofZoneList);
                WindMWFRS1stParaAutoRoofZoneList.Copy(cfrom.WindMWFRS1stParaAutoRoofZoneList);
                WindMWFRS1stParaUsedRoofZoneList.Copy(cfrom.WindMWFRS1stParaUsedRoofZoneList);
                WindMWFRS2ndParaAutoRoofZoneList.Copy(cfrom.WindMWFRS2ndParaAutoRoofZoneList);
                WindMWFRS2ndParaUsedRoofZoneList.Copy(cfrom.WindMWFRS2ndParaUsedRoofZoneList);
                WindMWFRS3rdParaAutoRoofZoneList.Copy(cfrom.WindMWFRS3rdParaAutoRoofZoneList);
                WindMWFRS3rdParaUsedRoofZoneList.Copy(cfrom.WindMWFRS3rdParaUsedRoofZoneList);
                WindMWFRS4thParaAutoRoofZoneList.Copy(cfrom.WindMWFRS4thParaAutoRoofZoneList);
                WindMWFRS4thParaUsedRoofZoneList.Copy(cfrom.WindMWFRS4thParaUsedRoofZoneList);

                // A null source gives null; otherwise the existing FloorDOL is kept, or a new DOL
                // is created, and the source values are copied into it. For example, with FloorDOL
                // null here and set on the source, a new DOL is made and then filled.
                FloorDOL = null == cfrom.FloorDOL ? null : FloorDOL ?? new DOL();
                if (FloorDOL != null)
                {
                    FloorDOL.Copy(cfrom.FloorDOL);
                }

                DeadOnlyDOL = null == cfrom.DeadOnlyDOL ? null : DeadOnlyDOL ?? new DOL();
                if (DeadOnlyDOL != null)
                {
                    DeadOnlyDOL.Copy(cfrom.DeadOnlyDOL);
                }

                SeismicDOL = null == cfrom.SeismicDOL ? null : SeismicDOL ?? new DOL();
                if (SeismicDOL != null)
                {
                    SeismicDOL.Copy(cfrom.SeismicDOL);
                }

                PersonDOL = null == cfrom.PersonDOL ? null : PersonDOL ?? new DOL();
                if (PersonDOL != null)
                {
                    PersonDOL.Copy(cfrom.PersonDOL);
                }

                // Same pattern as the DOLs above, but the guard that follows tests the source
                // instead of the target.
                VibCheck = null == cfrom.VibCheck ? null : VibCheck ?? new VibrationCheck();
                // When the source VibCheck is non-null, the line above has already made this
                // VibCheck non-null, so the Copy call has a target.
                if (cfrom.VibCheck != null)
                {
                    VibCheck.Copy(cfrom.VibCheck);
                }
             } // end if
        } // end Copy
        #endregion Methods
    }
}
