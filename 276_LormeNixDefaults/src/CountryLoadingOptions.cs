/*
 * Holds the country-specific truss loading settings (wind, snow, seismic, rain, safe and moving
 * loads, importance factors and several DOL objects) as one serializable options object layered on
 * LoadingOptions. Initialize sets the defaults through the property setters, so the DOL Plate
 * clamp and the ground-snow coupling apply from the start. Copy writes a source's values into an
 * existing instance and reuses that instance's DOL and list objects, while Clone builds a separate
 * instance whose reference members are cloned. Loading runs in stages: the serialization
 * constructor keeps the SerializationInfo, OnDeserialized uses it to default fields missing from
 * older data and to line up groundSnow with snowLoadLocation, and OnDeserialization clamps DOL
 * Plate values for data still marked with the earliest file version. Before saving,
 * GetObjectDataPreparation turns empty collections into null, and the lazy list getters recreate
 * them when they are next read.
 */
using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Cryptography;
using System.Xml.Serialization;
using LormeNix.Defaults;
using LormeNix.Defaults.Interfaces;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.Persistence.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.IntegrationInterfaces.Resources;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Deserialization goes through the (SerializationInfo, StreamingContext) constructor because
	/// of ISerializable. IDeserializationCallback adds OnDeserialization, which runs after the
	/// whole object graph has been rebuilt. The [OnDeserialized] method below runs as part of the
	/// same load.
	/// </summary>
	[Serializable]
	public class CountryLoadingOptions : LoadingOptions, ICountryLoadingOptions, ICloneable, ISerializable, IDeserializationCallback
	{
		/// <summary>
		/// Backing fields for the public properties. Each field added here needs matching lines in
		/// Initialize for the default, in Copy and Equals, and in OnDeserialized when older saved
		/// data can lack it, or loaded objects will keep the language default for it.
		/// </summary>
		double earthquake;
		double patternLoad;
		double minimumSpecLoad;
		double waterTankWeightPerTruss;
		double waterTankDist;
		double waterTankDim;
		ChordType waterTankChord;
       
		ACUnitSize waterTankUnit;
		double trennWand;

		double displacement;

		int lmtdAccessLoad;
		/// <summary>
		/// constrDOL, windDOL, snowDOL, floorDOL, deadOnlyDOL and seismicDOL are written by setters
		/// that cut Plate to at most 1. personDOL has no such setter clamp.
		/// </summary>
		DOL constrDOL;
		
		bool unbalRoofLiveLoads;
		bool applyWaterTank;
		bool safeLoadsFollowBldgCode;
		bool ubcFollowBldgCode;
		bool safeLoads;
		bool safeUniform;
		double safeLength;
		double safeWidth;
		bool safeMidPnl;
		bool safeNode;
		bool safeShearCheck;
		double safeShearCheckDist;
		double safeLoad;

		double roofTrussMovingLength;
		double roofTrussMovingWidth;
		double roofTrussMovingLoad;
		bool roofTrussMovingLoadUsed;
		bool roofTrussMovingUniform;
		double roofBeamMovingLength;
		double roofBeamMovingWidth;
		double roofBeamMovingLoad;
		bool roofBeamMovingLoadUsed;
		bool roofBeamMovingUniform;
		string safeLCTemplateFloor;
		string safeLCTemplateAttic;
		bool profLevelOverride;
		double brInstallLoad;

		double alfa;
		double zg;
		double d0;

		double i0;
		double i100;
		double windDistFromOcean;
		RoofZone windCCRoofZone;

		double windGCpiPositive;
		double windGCpiNegative;
		double windMaxTopDead;
		double windMaxBotDead;
		double windVelocityDefl;
		bool windPostDisastBld;
		double windWidth;
		double windLength;
		Geometry.Utilities.Location windOnCantilever;
		Geometry.Utilities.Location windOnPorch;
		Geometry.Utilities.Location windOnEndVert;
		int windSpeed;
		double windExtPressure;
		double windIntPressure;
		bool removeWindLC;
		bool windInterOnBotChord; // indicating whether truss should be considered a penetrating bottom chord or not
		double windOpening;
		bool windExtFromBCOnTC;
		RoofZone windMWFRSRoofZone;
		bool windAutoDefaultSet;
		double windTrussDistFromRoofEnd;

		/// <summary>
		/// Each roof-zone group pairs an Auto list and a Used list with an Edited flag. The list
		/// fields can be null after GetObjectDataPreparation or after loading. Their getters
		/// replace null with an empty list, so code that reads through the properties never sees
		/// null.
		/// </summary>
		bool windCCRoofZoneEdited;
		WindRoofZoneList windCCAutoRoofZoneList;
		WindRoofZoneList windCCUsedRoofZoneList;
		bool bFloridaExpCZone;
		WindTrussCategory windTrussCategory;
		Geometry.Utilities.Location windOnOverhang;
		
		WindRoofZoneList windCC2ndAutoRoofZoneList;
		WindRoofZoneList windCC2ndUsedRoofZoneList;
		
		bool windCC2ndRoofZoneEdited;
		
		WindRoofZoneList windMWFRS1stPerpAutoRoofZoneList;
		WindRoofZoneList windMWFRS1stPerpUsedRoofZoneList;
		WindRoofZoneList windMWFRS2ndPerpAutoRoofZoneList;
		WindRoofZoneList windMWFRS2ndPerpUsedRoofZoneList;
		
		bool windMWFRS1stPerpRoofZoneEdited;
		bool windMWFRS2ndPerpRoofZoneEdited;
		
		WindRoofZoneList windMWFRS1stParaAutoRoofZoneList;
		WindRoofZoneList windMWFRS1stParaUsedRoofZoneList;
		WindRoofZoneList windMWFRS2ndParaAutoRoofZoneList;
		WindRoofZoneList windMWFRS2ndParaUsedRoofZoneList;
		WindRoofZoneList windMWFRS3rdParaAutoRoofZoneList;
		WindRoofZoneList windMWFRS3rdParaUsedRoofZoneList;
		WindRoofZoneList windMWFRS4thParaAutoRoofZoneList;
		WindRoofZoneList windMWFRS4thParaUsedRoofZoneList;
		
		bool windMWFRS1stParaRoofZoneEdited;
		bool windMWFRS2ndParaRoofZoneEdited;
		bool windMWFRS3rdParaRoofZoneEdited;
		bool windMWFRS4thParaRoofZoneEdited;
		
		double windDeadLoadFactor;
		WindCCLoadCaseOption windNumCCLdCases;

		double snowAltitude;
		double botSnow;
		
		double cb;
		double cr;
		double ct;
		double ci;
		double cs;
		
		double ku;

		bool windsweptArea;
		double winterWindParameterW2;
		bool reduceByPitch;
		UnbalancedSnowLoadMethod unbalanceSnow;

		int snowStartPos;
		
		SnowTerrainExposureCategory snowTerrainExposureCategory;
		string snowLocID;			// long-lat based snow loads
		ProvinceType provinceEnum; // province for long-lat based snow loads

		bool inputCbIsFinalCb;
		bool groundSnow;
		double minSnowUnbal;

        /// <summary>
        /// groundSnow and snowLoadLocation mirror each other. The GroundSnow and SnowLoadLocation
        /// setters each rewrite the other field, and OnDeserialized derives whichever one older
        /// data lacks from the one it has.
        /// </summary>
        SnowLoadLocation snowLoadLocation;

		bool useEndSlope;
		bool piggyBackTruss;
		double hipEndSlope;
		double piggyBackLeftSlope;
		double piggyBackRightSlope;
        double piggyBackTCDead;
        double piggyBackLeftHeelHgt;
        double piggyBackRightHeelHgt;

		BottomChordLiveLoadType bottomChordLiveLoadType;
		double ibcBCLLMagnitude;

		RoofExposureCategory roofExposureCategory;

		bool ibcFollowBldCode;

		double snowTransverseRoofPitch;
        bool isRoofCompanionLiveLoadFullLoad;
        bool isUseLongSpanDesign;
        bool isAtticCompanionLiveLoadFullLoad;

        double importanceSnowStr;
        double importanceSnowDefl;
        double importanceWindStr;
        double importanceWindDefl;
        double importanceLiveStr;
        double importanceLiveDefl;
        double importanceSeismicStr;
        double importanceSeismicDefl;

		DOL floorDOL;
		DOL seismicDOL;
		DOL personDOL;
		DOL windDOL;

		DOL deadOnlyDOL;

		VibrationCheck vibCheck;

		bool fbcHiVelHurricaneZones;

		bool runComponentsAndCladdingOnGirders;

		double alfaCC;
		double zgCC;
		double d0CC;

		/// <summary>
		/// Exposed as UseUnbalanceSnowMethod, not under a property with a matching name.
		/// unbalanceSnow, the enum below, is a separate setting.
		/// </summary>
		bool unbalanceSnowMethod;
		string altUnbalSnowMethodID;

		double snowTransverseLu;

		DOL snowDOL;
		double minSnow;

		RoofZone windRoofZone;
		double closeDistToOcean;

		double ubcbcllDesignCode;

		double seismicS02;
		double seismicS05;
		double seismicS10;
		double seismicS20;
		double seismicPga;

        bool calcSeismicLoad;

        NBCCBotChdLoadCheck nbccBotChordLoadCheck;

        double distanceToOpenTerrain;	//used on a per job basis

		bool lalFollowBldgCode;
		LimitedAccessLoadSettings lal;

        bool useRoofRegularLoadAsMinimum;
        double minimumRoofRegularLoad;

		//Is the floor live load been selected as long term live load.
		bool isFloorLiveLongTermLive;

		//Is attic floor live load been selected as long term live load.
		bool isAtticFloorLiveLongTermLive;

		double depthOfSoil;

		double topographicFactorWind;
		double heightOfHillorEscarpment;
		TopologyShapeType topologyShapeType;
		double hillWidth;
		double distanceFromHillPeak;
		bool isOnHillSlopeSide;

		bool isTopolgraphicFactorWindUserDefined;

		/// <summary>
		/// Set by the serialization constructor and read and then cleared by OnDeserialized. The
		/// [OnDeserialized] callback receives only a StreamingContext, so the info has to be kept
		/// here. NonSerialized keeps it out of saved data.
		/// </summary>
		[NonSerialized]
		SerializationInfo _storedSerializationInfo;
		
		bool considerHillsOrEscarpments;

		public bool ConsiderHillsOrEscarpments
		{
			get { return considerHillsOrEscarpments; }
			set { considerHillsOrEscarpments = value; }
		}

		bool rainLoads;
		public bool RainLoads
		{
			get { return rainLoads; }
			set { rainLoads = value; }
		}

		double rainLoad;	//general rain load
		public double RainLoad
		{
			// Reads 0 while RainLoads is off, and the stored value is kept. Copy reads the
			// stored field, so the target keeps the source's value.
			get { return !RainLoads ? 0 : rainLoad; }
			set { rainLoad = value; }
		}

		double rainIntensity;	//intensity of the rain load
		public double RainIntensity
		{
			// Equals compares the rainIntensity and rainLoad fields directly. So two instances
			// with RainLoads off, one storing 5 and the other 0, both read 0 here but still
			// compare unequal.
			get { return !RainLoads ? 0 : rainIntensity; }
			set { rainIntensity = value; }
		}

		SolarLoadCondition solarLoadingCondition;
		public SolarLoadCondition SolarLoadingCondition
		{
			get { return solarLoadingCondition; }
			set { solarLoadingCondition = value; }
		}

		bool csForFarmApplications;
		public bool CsForFarmApplications
		{
			get { return csForFarmApplications; }
			set { csForFarmApplications = value; }
		}

		#region ICountryLoadingOptions Members
		#region IWindLoadOptions Members

		public bool IsTopolgraphicFactorWindUserDefined
		{
			get
			{
				return isTopolgraphicFactorWindUserDefined;
			}
			set
			{
				isTopolgraphicFactorWindUserDefined = value;
			}
		}

		public TopologyShapeType TopologyShapeType
		{
			get { return topologyShapeType; }
			set { topologyShapeType = value; }
		}

		public bool IsOnHillSlopeSide
		{
			get { return isOnHillSlopeSide; }
			set { isOnHillSlopeSide = value; }
		}

		public double HeightOfHillorEscarpment
		{
			get { return heightOfHillorEscarpment; }
			set { heightOfHillorEscarpment = value; }
		}

		public double DistanceFromHillPeak
		{
			get { return distanceFromHillPeak; }
			set { distanceFromHillPeak = value; }
		}

		public double HillWidth
		{
			get { return hillWidth; }
			set { hillWidth = value; }
		}

		public double TopographicFactorWind
		{
			get { return topographicFactorWind; }
			set { topographicFactorWind = value; }
		}
		#endregion

		public double UBCBCLLDesignCode
		{
			get { return ubcbcllDesignCode; }
			set { ubcbcllDesignCode = value; }
		}

		public double CloseDistToOcean
		{
			get { return closeDistToOcean; }
			set { closeDistToOcean = value; }
		}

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
		public DOL ConstrDOL
		{
			get { return constrDOL; }
			set {
				// Plate values above 1 are cut to 1 before the DOL is stored. For example, a DOL
				// with Plate 1.15 is stored with Plate 1, while Plate 0.9 is kept. The same rule
				// applies to the Wind, Snow, Floor, DeadOnly and Seismic DOL setters.
				if (value.Plate > 1) value.Plate = 1;
				constrDOL = value;
			}
		}
		public double Earthquake
		{
			get { return earthquake; }
			set { earthquake = value; }
		}
		public double PatternLoad
		{
			get { return patternLoad; }
			set { patternLoad = value; }
		}
		public double MinimumSpecLoad
		{
			get { return minimumSpecLoad; }
			set { minimumSpecLoad = value; }
		}
		public double WaterTankWeightPerTruss
		{
			get { return waterTankWeightPerTruss; }
			set { waterTankWeightPerTruss = value; }
		}
		public double WaterTankDist
		{
			get { return waterTankDist; }
			set { waterTankDist = value; }
		}
		public double WaterTankDim
		{
			get { return waterTankDim; }
			set { waterTankDim = value; }
		}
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
		public double TrennWand
		{
			get { return trennWand; }
			set { trennWand = value; }
		}
		public double Displacement
		{
			get { return displacement; }
			set { displacement = value; }
		}
		public bool UBCFollowBldgCode
		{
			get { return ubcFollowBldgCode; }
			set { ubcFollowBldgCode = value; }
		}
		public bool UnbalRoofLiveLoads
		{
			get { return unbalRoofLiveLoads; }
			set { unbalRoofLiveLoads = value; }
		}
		public BottomChordLiveLoadType BottomChordLiveLoadType
		{
			get { return bottomChordLiveLoadType; }
			set { bottomChordLiveLoadType = value; }
		}
        public bool IsIBCBottomChordLiveLoad
        {
            // True only for IBC2006. The serialization constructor maps a loaded IBC2000 value to
            // IBC2006, so older IBC2000 data also reads true here. The NBCC default set by
            // Initialize reads false.
            get { return BottomChordLiveLoadType == BottomChordLiveLoadType.IBC2006; }
		}
        public bool IsUBCBottomChordLiveLoad
        {
			get { return false; }
        }

		public bool LALFollowBldgCode
		{
			get { return lalFollowBldgCode; }
			set { lalFollowBldgCode = value; }
		}
		public int LmtdAccessLoad
		{
			get { return lmtdAccessLoad; }
			set { lmtdAccessLoad = value; }
		}
		public bool RemoveWindLC
		{
			get { return removeWindLC; }
			set { removeWindLC = value; }
		}

        public bool IsWindLoadingEnabled
        {
            // The inverse of RemoveWindLC. Initialize sets RemoveWindLC to false, so wind loading
            // reads as enabled by default.
            get { return !RemoveWindLC; }
        }

        public bool IsDragLoadingEnabled
        {
            // The inverse of RemoveDragLoads, which belongs to the base options.
            get { return !RemoveDragLoads; }
        }

		public bool IsIBCLoadingEnabled
		{
			// Follows only the bottom chord live load type. IBCFollowBldCode and IBCBCLLMagnitude
			// have no effect on this flag.
			get { return IsIBCBottomChordLiveLoad; }
		}

		public bool SafeLoadsFollowBldgCode
		{
			get { return safeLoadsFollowBldgCode; }
			set { safeLoadsFollowBldgCode = value; }
		}
		public bool SafeLoads
		{
			get { return safeLoads; }
			set { safeLoads = value; }
		}
		public bool SafeUniform
		{
			get { return safeUniform; }
			set { safeUniform = value; }
		}
		public bool RoofTrussMovingUniform
		{
			get { return roofTrussMovingUniform; }
			set { roofTrussMovingUniform = value; }
		}
		public bool RoofBeamMovingUniform
		{
			get { return roofBeamMovingUniform; }
			set { roofBeamMovingUniform = value; }
		}
		public double SafeLength
		{
			get { return safeLength; }
			set { safeLength = value; }
		}
		public double SafeWidth
		{
			get { return safeWidth; }
			set { safeWidth = value; }
		}
		public bool SafeMidPnl
		{
			get { return safeMidPnl; }
			set { safeMidPnl = value; }
		}
		public bool SafeNode
		{
			get { return safeNode; }
			set { safeNode = value; }
		}
		public bool SafeShearCheck
		{
			get { return safeShearCheck; }
			set { safeShearCheck = value; }
		}
		public double SafeShearCheckDist
		{
			get { return safeShearCheckDist; }
			set { safeShearCheckDist = value; }
		}
		public double SafeLoad
		{
			get { return safeLoad; }
			set { safeLoad = value; }
		}
		public double RoofTrussMovingLength
		{
			get { return roofTrussMovingLength; }
			set { roofTrussMovingLength = value; }
		}
		public double RoofTrussMovingWidth
		{
			get { return roofTrussMovingWidth; }
			set { roofTrussMovingWidth = value; }
		}
		public double RoofTrussMovingLoad
		{
			get { return roofTrussMovingLoad; }
			set { roofTrussMovingLoad = value; }
		}
		public bool RoofTrussMovingLoadUsed
		{
			get { return roofTrussMovingLoadUsed; }
			set { roofTrussMovingLoadUsed = value; }
		}
		public double RoofBeamMovingLength
		{
			get { return roofBeamMovingLength; }
			set { roofBeamMovingLength = value; }
		}
		public double RoofBeamMovingWidth
		{
			get { return roofBeamMovingWidth; }
			set { roofBeamMovingWidth = value; }
		}
		public double RoofBeamMovingLoad
		{
			get { return roofBeamMovingLoad; }
			set { roofBeamMovingLoad = value; }
		}
		public bool RoofBeamMovingLoadUsed
		{
			get { return roofBeamMovingLoadUsed; }
			set { roofBeamMovingLoadUsed = value; }
		}
		public string SafeLCTemplateFloor
		{
			get { return safeLCTemplateFloor; }
			set { safeLCTemplateFloor = value; }
		}
		public string SafeLCTemplateAttic
		{
			get { return safeLCTemplateAttic; }
			set { safeLCTemplateAttic = value; }
		}
		public double Alfa
		{
			get { return alfa; }
			set { alfa = value; }
		}
		public double Zg
		{
			get { return zg; }
			set { zg = value; }
		}
		public double D0
		{
			get { return d0; }
			set { d0 = value; }
		}
		public double AlfaCC
		{
			get { return alfaCC; }
			set { alfaCC = value; }
		}
		public double ZgCC
		{
			get { return zgCC; }
			set { zgCC = value; }
		}
		public double D0CC
		{
			get { return d0CC; }
			set { d0CC = value; }
		}
		public double I0
		{
			get { return i0; }
			set { i0 = value; }
		}
		public double I100
		{
			get { return i100; }
			set { i100 = value; }
		}
		public double WindDistFromOcean // Not used, but kept for file-structures
		{
			get { return windDistFromOcean; }
			set { windDistFromOcean = value; }
		}

		
		public RoofZone WindCCRoofZone
		{
			get { return windCCRoofZone; }
			set { windCCRoofZone = value; }
		}



		public RoofZone WindMWFRSRoofZone
		{
			get { return windMWFRSRoofZone; }
			set { windMWFRSRoofZone = value; }
		}

		public double WindOpening
		{
			get { return windOpening; }
			set { windOpening = value; }
		}
		public double WindGCpiPositive
		{
			get { return windGCpiPositive; }
			set { windGCpiPositive = value; }
		}
		public double WindGCpiNegative
		{
			get { return windGCpiNegative; }
			set { windGCpiNegative = value; }
		}
		public double WindMaxTopDead
		{
			get { return windMaxTopDead; }
			set { windMaxTopDead = value; }
		}
		public double WindMaxBotDead
		{
			get { return windMaxBotDead; }
			set { windMaxBotDead = value; }
		}
		public double WindVelocityDefl
		{
			get { return windVelocityDefl; }
			set { windVelocityDefl = value; }
		}
		public bool WindPostDisastBld
		{
			get { return windPostDisastBld; }
			set { windPostDisastBld = value; }
		}
		public double WindWidth
		{
			get { return windWidth; }
			set { windWidth = value; }
		}
		public double WindLength
		{
			get { return windLength; }
			set { windLength = value; }
		}
		public bool WindInterOnBotChord
		{
			get { return windInterOnBotChord; }
			set { windInterOnBotChord = value; }
		}
		public bool WindExtFromBCOnTC
		{
			get { return windExtFromBCOnTC; }
			set { windExtFromBCOnTC = value; }
		}
		public Geometry.Utilities.Location WindOnCantilever
		{
			get { return windOnCantilever; }
			set { windOnCantilever = value; }
		}
		public Geometry.Utilities.Location WindOnPorch
		{
			get { return windOnPorch; }
			set { windOnPorch = value; }
		}
		public Geometry.Utilities.Location WindOnEndVert
		{
			get { return windOnEndVert; }
			set { windOnEndVert = value; }
		}
		public int WindSpeed
		{
			get { return windSpeed; }
			set { windSpeed = value; }
		}
		public double WindExtPressure
		{
			get { return windExtPressure; }
			set { windExtPressure = value; }
		}
		public double WindIntPressure
		{
			get { return windIntPressure; }
			set { windIntPressure = value; }
		}
		public DOL WindDOL
		{
			get { return windDOL; }
			set {
				// Same Plate clamp as ConstrDOL. A WindDOL with Plate 1.33 is stored with Plate 1.
				if (value.Plate > 1) value.Plate = 1;
				windDOL = value;
			}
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
		/// <summary>
			/// Reset to false if any wind loading option has been changed.
			/// </summary>
		public bool WindAutoDefaultSet
		{
			get { return windAutoDefaultSet; }
			set { windAutoDefaultSet = value; }
		}
		public bool WindCCRoofZoneEdited
		{
			get { return windCCRoofZoneEdited; }
			set { windCCRoofZoneEdited = value; }
		}
		public WindRoofZoneList WindCCAutoRoofZoneList
		{
			get
			{
				// Creates and stores an empty list when the field is null, so the getter never
				// returns null. Every roof-zone list getter below follows this pattern. Copy
				// depends on it: it calls Copy on both the target's list and the source's list
				// through these getters without checking for null. Reading the getter also changes
				// the field, from null to an empty list.
				if (windCCAutoRoofZoneList == null)
					windCCAutoRoofZoneList = new WindRoofZoneList();
				return windCCAutoRoofZoneList;
			}
			set { windCCAutoRoofZoneList = value; }
		}
		public WindRoofZoneList WindCCUsedRoofZoneList
		{
			get
			{
				if (windCCUsedRoofZoneList == null)
					windCCUsedRoofZoneList = new WindRoofZoneList();
				return windCCUsedRoofZoneList;
			}
			set { windCCUsedRoofZoneList = value; }
		}

		public WindRoofZoneList WindCC2ndAutoRoofZoneList
		{
			get
			{
				if (windCC2ndAutoRoofZoneList == null)
					windCC2ndAutoRoofZoneList = new WindRoofZoneList();
				return windCC2ndAutoRoofZoneList;
			}
			set { windCC2ndAutoRoofZoneList = value; }
		}
		public WindRoofZoneList WindCC2ndUsedRoofZoneList
		{
			get
			{
				if (windCC2ndUsedRoofZoneList == null)
					windCC2ndUsedRoofZoneList = new WindRoofZoneList();
				return windCC2ndUsedRoofZoneList;
			}
			set { windCC2ndUsedRoofZoneList = value; }
		}
		public bool WindCC2ndRoofZoneEdited
		{
			get { return windCC2ndRoofZoneEdited; }
			set { windCC2ndRoofZoneEdited = value; }
		}

		public bool WindMWFRS1stPerpRoofZoneEdited
		{
			get { return windMWFRS1stPerpRoofZoneEdited; }
			set { windMWFRS1stPerpRoofZoneEdited = value; }
		}
		public WindRoofZoneList WindMWFRS1stPerpAutoRoofZoneList
		{
			get
			{
				if (windMWFRS1stPerpAutoRoofZoneList == null)
					windMWFRS1stPerpAutoRoofZoneList = new WindRoofZoneList();
				return windMWFRS1stPerpAutoRoofZoneList;
			}
			set { windMWFRS1stPerpAutoRoofZoneList = value; }
		}
		public WindRoofZoneList WindMWFRS1stPerpUsedRoofZoneList
		{
			get
			{
				if (windMWFRS1stPerpUsedRoofZoneList == null)
					windMWFRS1stPerpUsedRoofZoneList = new WindRoofZoneList();
				return windMWFRS1stPerpUsedRoofZoneList;
			}
			set { windMWFRS1stPerpUsedRoofZoneList = value; }
		}

		public bool WindMWFRS2ndPerpRoofZoneEdited
		{
			get { return windMWFRS2ndPerpRoofZoneEdited; }
			set { windMWFRS2ndPerpRoofZoneEdited = value; }
		}
		public WindRoofZoneList WindMWFRS2ndPerpAutoRoofZoneList
		{
			get
			{
				if (windMWFRS2ndPerpAutoRoofZoneList == null)
					windMWFRS2ndPerpAutoRoofZoneList = new WindRoofZoneList();
				return windMWFRS2ndPerpAutoRoofZoneList;
			}
			set { windMWFRS2ndPerpAutoRoofZoneList = value; }
		}
		public WindRoofZoneList WindMWFRS2ndPerpUsedRoofZoneList
		{
			get
			{
				if (windMWFRS2ndPerpUsedRoofZoneList == null)
					windMWFRS2ndPerpUsedRoofZoneList = new WindRoofZoneList();
				return windMWFRS2ndPerpUsedRoofZoneList;
			}
			set { windMWFRS2ndPerpUsedRoofZoneList = value; }
		}

		public bool WindMWFRS1stParaRoofZoneEdited
		{
			get { return windMWFRS1stParaRoofZoneEdited; }
			set { windMWFRS1stParaRoofZoneEdited = value; }
		}
		public WindRoofZoneList WindMWFRS1stParaAutoRoofZoneList
		{
			get
			{
				if (windMWFRS1stParaAutoRoofZoneList == null)
					windMWFRS1stParaAutoRoofZoneList = new WindRoofZoneList();
				return windMWFRS1stParaAutoRoofZoneList;
			}
			set { windMWFRS1stParaAutoRoofZoneList = value; }
		}
		public WindRoofZoneList WindMWFRS1stParaUsedRoofZoneList
		{
			get
			{
				if (windMWFRS1stParaUsedRoofZoneList == null)
					windMWFRS1stParaUsedRoofZoneList = new WindRoofZoneList();
				return windMWFRS1stParaUsedRoofZoneList;
			}
			set { windMWFRS1stParaUsedRoofZoneList = value; }
		}

		public bool WindMWFRS2ndParaRoofZoneEdited
		{
			get { return windMWFRS2ndParaRoofZoneEdited; }
			set { windMWFRS2ndParaRoofZoneEdited = value; }
		}
		public WindRoofZoneList WindMWFRS2ndParaAutoRoofZoneList
		{
			get
			{
				if (windMWFRS2ndParaAutoRoofZoneList == null)
					windMWFRS2ndParaAutoRoofZoneList = new WindRoofZoneList();
				return windMWFRS2ndParaAutoRoofZoneList;
			}
			set { windMWFRS2ndParaAutoRoofZoneList = value; }
		}
		public WindRoofZoneList WindMWFRS2ndParaUsedRoofZoneList
		{
			get
			{
				if (windMWFRS2ndParaUsedRoofZoneList == null)
					windMWFRS2ndParaUsedRoofZoneList = new WindRoofZoneList();
				return windMWFRS2ndParaUsedRoofZoneList;
			}
			set { windMWFRS2ndParaUsedRoofZoneList = value; }
		}

		public bool WindMWFRS3rdParaRoofZoneEdited
		{
			get { return windMWFRS3rdParaRoofZoneEdited; }
			set { windMWFRS3rdParaRoofZoneEdited = value; }
		}
		public WindRoofZoneList WindMWFRS3rdParaAutoRoofZoneList
		{
			get
			{
				if (windMWFRS3rdParaAutoRoofZoneList == null)
					windMWFRS3rdParaAutoRoofZoneList = new WindRoofZoneList();
				return windMWFRS3rdParaAutoRoofZoneList;
			}
			set { windMWFRS3rdParaAutoRoofZoneList = value; }
		}
		public WindRoofZoneList WindMWFRS3rdParaUsedRoofZoneList
		{
			get
			{
				if (windMWFRS3rdParaUsedRoofZoneList == null)
					windMWFRS3rdParaUsedRoofZoneList = new WindRoofZoneList();
				return windMWFRS3rdParaUsedRoofZoneList;
			}
			set { windMWFRS3rdParaUsedRoofZoneList = value; }
		}

		public bool WindMWFRS4thParaRoofZoneEdited
		{
			get { return windMWFRS4thParaRoofZoneEdited; }
			set { windMWFRS4thParaRoofZoneEdited = value; }
		}
		public WindRoofZoneList WindMWFRS4thParaAutoRoofZoneList
		{
			get
			{
				if (windMWFRS4thParaAutoRoofZoneList == null)
					windMWFRS4thParaAutoRoofZoneList = new WindRoofZoneList();
				return windMWFRS4thParaAutoRoofZoneList;
			}
			set { windMWFRS4thParaAutoRoofZoneList = value; }
		}
		public WindRoofZoneList WindMWFRS4thParaUsedRoofZoneList
		{
			get
			{
				if (windMWFRS4thParaUsedRoofZoneList == null)
					windMWFRS4thParaUsedRoofZoneList = new WindRoofZoneList();
				return windMWFRS4thParaUsedRoofZoneList;
			}
			set { windMWFRS4thParaUsedRoofZoneList = value; }
		}

		public double SnowAltitude
		{
			get { return snowAltitude; }
			set { snowAltitude = value; }
		}
		public double MinSnowUnbal
		{
			get { return minSnowUnbal; }
			set { minSnowUnbal = value; }
		}
		public double BotSnow
		{
			get { return botSnow; }
			set { botSnow = value; }
		}
		public double Cb
		{
			get { return cb; }
			set { cb = value; }
		}
		public double Cr
		{
			get { return cr; }
			set { cr = value; }
		}
		public double Cs
		{
			get { return cs; }
			set { cs = value; }
		}
		public double Ct
		{
			get { return ct; }
			set { ct = value; }
		}
		public double Ci
		{
			get { return ci; }
			set { ci = value; }
		}
		public double Ku
		{
			get { return ku; }
			set { ku = value; }
		}
		public bool WindsweptArea
		{
			get { return windsweptArea; }
			set { windsweptArea = value; }
		}
		public double WinterWindParameterW2
		{
			get { return winterWindParameterW2; }
			set { winterWindParameterW2 = value; }
		}
		public bool GroundSnow
		{
			get { return groundSnow; }
			set {
				groundSnow = value;
                // true maps to Ground and false maps to Roof. Any other SnowLoadLocation can be
                // set only through the SnowLoadLocation setter, and setting GroundSnow to true
                // afterwards replaces it with Ground.
                snowLoadLocation = groundSnow ? SnowLoadLocation.Ground : SnowLoadLocation.Roof;
			}
		}
        public SnowLoadLocation SnowLoadLocation
        {
            get { return snowLoadLocation; }
            set
            {
                snowLoadLocation = value;
                // Any value other than Roof sets groundSnow to true. For example, Ground gives
                // true and Roof gives false, so the two fields stay consistent whichever setter
                // was used last.
                groundSnow = (snowLoadLocation != SnowLoadLocation.Roof);
            }
        }
		public bool ReduceByPitch
		{
			get { return reduceByPitch; }
			set { reduceByPitch = value; }
		}
		public bool InputCbIsFinalCb
		{
			get { return inputCbIsFinalCb; }
			set { inputCbIsFinalCb = value; }
		}
		public UnbalancedSnowLoadMethod UnbalanceSnow
		{
			get { return unbalanceSnow; }
			set { unbalanceSnow = value; }
		}
		public bool UseUnbalanceSnowMethod
		{
			get { return unbalanceSnowMethod; }
			set { unbalanceSnowMethod = value; }
		}
		public string AltUnbalSnowMethodID
		{
			get { return altUnbalSnowMethodID; }
			set { altUnbalSnowMethodID = value; }
		}
		public int SnowStartPos
		{
			get { return 3; }
			set { snowStartPos = value; }
		}
		public SnowTerrainExposureCategory SnowTerrainExposureCategory
		{
			get { return snowTerrainExposureCategory; }
			set { snowTerrainExposureCategory = value; }
		}
		public bool UseEndSlope
		{
			get { return useEndSlope; }
			set { useEndSlope = value; }
		}
		public bool PiggyBackTruss
		{
			get { return piggyBackTruss; }
			set { piggyBackTruss = value; }
		}
		public double HipEndSlope
		{
			get { return hipEndSlope; }
			set { hipEndSlope = value; }
		}
		public double PiggyBackLeftSlope
		{
			get { return piggyBackLeftSlope; }
			set { piggyBackLeftSlope = value; }
		}
		public double PiggyBackRightSlope
		{
			get { return piggyBackRightSlope; }
			set { piggyBackRightSlope = value; }
		}

		public DOL SnowDOL
		{
			get { return snowDOL; }
			set {
				// Same Plate clamp as ConstrDOL, applied before the DOL is stored.
				if (value.Plate > 1) value.Plate = 1;
				snowDOL = value;
			}
		}


		#region ICountryLoadingOptions Members


		public string SnowLocID
		{
			get { return snowLocID; }
			set { snowLocID = value; }
		}

		public ProvinceType ProvinceEnum
		{
			get { return provinceEnum; }
			set { provinceEnum = value; }
		}

		#endregion

		public double BrInstallLoad
		{
			get { return brInstallLoad; }
			set { brInstallLoad = value; }
		}
		public Boolean ProfLevelOverride
		{
			get { return profLevelOverride; }
			set { profLevelOverride = value; }
		}

		public DOL FloorDOL
		{
			get { return floorDOL; }
			set {
				// Same Plate clamp as ConstrDOL. Copy later reuses the stored FloorDOL object and
				// copies the source's values into it.
				if (value.Plate > 1) value.Plate = 1;
				floorDOL = value;
			}
		}

		public DOL DeadOnlyDOL
		{
			get { return deadOnlyDOL; }
			set {
				if (value.Plate > 1) value.Plate = 1;
				deadOnlyDOL = value;
			}
		}

		public DOL SeismicDOL
		{
			get { return seismicDOL; }
			set {
				if (value.Plate > 1) value.Plate = 1;
				seismicDOL = value;
			}
		}
		public DOL PersonDOL
		{
			get { return personDOL; }
			// Stored as given, without the Plate clamp the other DOL setters apply.
			set { personDOL = value; }
		}

		public VibrationCheck VibCheck
		{
			get { return vibCheck; }
			set { vibCheck = value; }
		}
		public double IBCBCLLMagnitude
		{
			get { return ibcBCLLMagnitude; }
			set { ibcBCLLMagnitude = value; }
		}
		#region ICountryLoadingOptions Members


		public bool IBCFollowBldCode
		{
			get { return ibcFollowBldCode; }
			set { ibcFollowBldCode = value; }
		}

		#endregion

		#region ICountryLoadingOptions Members


		public bool ExposedToWind
		{
			get {
				// NotViaPDB and OkWithUserInput read as exposed, and UserInputEnclosed reads as
				// not exposed. Any other category falls through to false.
				switch (roofExposureCategory)
				{
					case RoofExposureCategory.NotViaPDB:
					case RoofExposureCategory.OkWithUserInput:
						return true;
					case RoofExposureCategory.UserInputEnclosed:
						return false;
				}
				return false;
			}
			set {
				// Only flips between exposed and enclosed. For example, OkWithUserInput set to
				// false becomes UserInputEnclosed, and setting it to true again gives NotViaPDB,
				// not OkWithUserInput. Writing the value the getter already returns leaves the
				// category unchanged, and categories not listed are never changed here.
				switch (roofExposureCategory)
				{
					case RoofExposureCategory.NotViaPDB:
					case RoofExposureCategory.OkWithUserInput:
						if (!value) roofExposureCategory = RoofExposureCategory.UserInputEnclosed;
						break;
					case RoofExposureCategory.UserInputEnclosed:
						if (value) roofExposureCategory = RoofExposureCategory.NotViaPDB;
						break;
				}
			}
		}

		public RoofExposureCategory RoofExposureCategory
		{
			get { return roofExposureCategory; }
			set { roofExposureCategory = value; }
		}

		public double SnowTransverseRoofPitch
		{
			get { return snowTransverseRoofPitch; }
			set { snowTransverseRoofPitch = value; }
		}

		public bool FBCHiVelHurricaneZones
		{
			get { return fbcHiVelHurricaneZones; }
			set { fbcHiVelHurricaneZones = value; }
		}

		public bool RunComponentsAndCladdingOnGirders
		{
			get { return runComponentsAndCladdingOnGirders; }
			set { runComponentsAndCladdingOnGirders = value; }
		}

		#endregion

		public bool FloridaExpCZone
		{
			get { return bFloridaExpCZone; }
			set { bFloridaExpCZone = value; }
		}

		public double WindDeadLoadFactor
		{
			get { return windDeadLoadFactor; }
			set { windDeadLoadFactor = value; }
		}

		public double SnowTransverseLu
		{
			get { return snowTransverseLu; }
			set { snowTransverseLu = value; }
		}

		public WindCCLoadCaseOption WindNumCCLdCases
		{
			get { return windNumCCLdCases; }
			set { windNumCCLdCases = value; }
		}

		public double PiggyBackLeftHeelHgt
		{
			get { return piggyBackLeftHeelHgt; }
			set { piggyBackLeftHeelHgt = value; }
		}

		public double PiggyBackRightHeelHgt
		{
			get { return piggyBackRightHeelHgt; }
			set { piggyBackRightHeelHgt = value; }
		}

		public Geometry.Utilities.Location WindOnOverhang
		{
			get { return windOnOverhang; }
			set { windOnOverhang = value; }
		}

		public double SeismicS02
		{
			get { return seismicS02; }
			set { seismicS02 = value; }
		}

		public double SeismicS05
		{
			get { return seismicS05; }
			set { seismicS05 = value; }
		}

		public double SeismicS10
		{
			get { return seismicS10; }
			set { seismicS10 = value; }
		}

		public double SeismicS20
		{
			get { return seismicS20; }
			set { seismicS20 = value; }
		}

		public double SeismicPga
		{
			get { return seismicPga; }
			set { seismicPga = value; }
		}

        
		public bool CalcSeismicLoad
		{
			get { return calcSeismicLoad; }
			set { calcSeismicLoad = value; }
		}
        #endregion

        #region ICountryLoadingOptions members

        #region ICountryLoadingOptions Members


        public double PiggyBackTCDead
        {
            get
            {
                return piggyBackTCDead;
            }
            set
            {
                piggyBackTCDead = value;
            }
        }

        public NBCCBotChdLoadCheck NBCCBotChordLoadCheck
        {
            get { return nbccBotChordLoadCheck; }
            set { nbccBotChordLoadCheck = value; }
        }

        #endregion

        #endregion

		#region ICountryLoadingOptions members

		public bool IsRoofCompanionLiveLoadFullLoad
		{
			get { return isRoofCompanionLiveLoadFullLoad; }
			set { isRoofCompanionLiveLoadFullLoad = value; }
		}
		public bool IsUseLongSpanDesign
		{
			get { return isUseLongSpanDesign; }
			set { isUseLongSpanDesign = value; }
		}

		public bool IsAtticCompanionLiveLoadFullLoad
		{
			get { return isAtticCompanionLiveLoadFullLoad; }
			set { isAtticCompanionLiveLoadFullLoad = value; }
		}

        #region ICountryLoadingOptions Members


        public double ImportanceSnowStr
        {
            get
            {
                return importanceSnowStr;
            }
            set
            {
                importanceSnowStr = value;
            }
        }

        public double ImportanceSnowDefl
        {
            get
            {
                return importanceSnowDefl;
            }
            set
            {
                importanceSnowDefl = value;
            }
        }

        public double ImportanceWindStr
        {
            get
            {
                return importanceWindStr;
            }
            set
            {
                importanceWindStr = value;
            }
        }

        public double ImportanceWindDefl
        {
            get
            {
                return importanceWindDefl;
            }
            set
            {
                importanceWindDefl = value;
            }
        }

        public double ImportanceLiveStr
        {
            get
            {
                return importanceLiveStr;
            }
            set
            {
                importanceLiveStr = value;
            }
        }

        public double ImportanceLiveDefl
        {
            get
            {
                return importanceLiveDefl;
            }
            set
            {
                importanceLiveDefl = value;
            }
        }

        public double ImportanceSeismicStr
        {
            get
            {
                return importanceSeismicStr;
            }
            set
            {
                importanceSeismicStr = value;
            }
        }

        public double ImportanceSeismicDefl
        {
            get
            {
                return importanceSeismicDefl;
            }
            set
            {
                importanceSeismicDefl = value;
            }
        }

        #region ICountryLoadingOptions members

        public double DistanceToOpenTerrain
            {
			get { return distanceToOpenTerrain; }
			set { distanceToOpenTerrain = value; }
		}

        #endregion

		#region ICountryLoadingOptions members

		public double MinimumRoofRegularLoad
			{
			get { return minimumRoofRegularLoad; }
			set { minimumRoofRegularLoad = value; }
		}

		public bool UseRoofRegularLoadAsMinimum
				{
			get { return useRoofRegularLoadAsMinimum; }
			set { useRoofRegularLoadAsMinimum = value; }
		}

		public LimitedAccessLoadSettings LAL
		{
			get { return lal; }
			set { lal = value; }
		}

		public bool IsFloorLiveLongTermLive
		{
			get { return isFloorLiveLongTermLive; }
			set { isFloorLiveLongTermLive = value; }
		}

		public bool IsAtticFloorLiveLongTermLive
		{
			get { return isAtticFloorLiveLongTermLive; }
			set { isAtticFloorLiveLongTermLive = value; }
		}

		public double DepthOfSoil
		{
			get { return depthOfSoil; }
			set { depthOfSoil = value; }
		}
        #endregion
        #endregion

        #endregion
		/// <summary>
		/// The constructor calls Initialize first and then stamps the object with the latest file
		/// version. Deserialized objects are built by the other constructor and do not pass through
		/// here.
		/// </summary>
		public CountryLoadingOptions()
		{
			Initialize();
            // New objects carry the current version, so they are never treated as old-format data.
            // A loaded object keeps whatever value it has after deserialization. A value of 0
            // selects the Plate clamp in OnDeserialization.
            _serializedVersion = (byte)FileVersion.Current;
		}
        
		public override void Initialize()
		{
            // Base defaults are applied first, and this class's defaults follow. Values are
            // assigned through the property setters rather than the fields, so the DOL clamps and
            // the snow-location coupling run during initialization.
            base.Initialize();

			#region AlmedexLoadingOptions
            ReduceByPitch = false;
            WindIntPressure = 0;
			#endregion

            // A fresh DOL passes through the ConstrDOL setter clamp like any other value.
            ConstrDOL = new DOL();
            Earthquake = 0;
            PatternLoad = 0;
            MinimumSpecLoad = 0;
            WaterTankWeightPerTruss = 0;
            WaterTankDist = 0;
            WaterTankDim = 0;
            WaterTankChord = ChordType.CT_TOP_CHORD;
            ApplyWaterTank = false;
            WaterTankUnit = ACUnitSize.Tons;
            TrennWand = 0;
		
            Displacement = 0;
            UBCFollowBldgCode = false;
            UnbalRoofLiveLoads = false;
            LALFollowBldgCode = false;
            LmtdAccessLoad = 0;
            RemoveWindLC = false;
            SafeLoadsFollowBldgCode = false;
            SafeLoads = false;

			RoofTrussMovingLength = 0;
			RoofTrussMovingWidth = 0;
			RoofTrussMovingLoad = 0;
			RoofTrussMovingLoadUsed = false;
			RoofTrussMovingUniform = false;
			RoofBeamMovingLength = 0;
			RoofBeamMovingWidth = 0;
			RoofBeamMovingLoad = 0;
			RoofBeamMovingLoadUsed = false;
			RoofBeamMovingUniform = false;

			SafeUniform = false;
            SafeLength = 0;
			SafeWidth = 0;

			SafeMidPnl = false;

			SafeNode = false;
			SafeShearCheck = false;
			SafeShearCheckDist = 0;
			SafeLoad = 0;
			SafeLCTemplateFloor = "";
			SafeLCTemplateAttic = "";

			Alfa = 0;
			Zg = 0;
			D0 = 0;

            AlfaCC = 0;
            ZgCC = 0;
            D0CC = 0;

            I0 = 0;
			I100 = 0;
			WindDistFromOcean = 0;

			WindCCRoofZone = RoofZone.A;

				WindMWFRSRoofZone = RoofZone.A;

            WindOpening = 0;
			WindGCpiPositive = 0;
			WindGCpiNegative   = 0;
			WindMaxTopDead  = 0;
			WindMaxBotDead = 0;
			WindVelocityDefl  = 0;
			WindPostDisastBld  = false;
			WindWidth = 0;
			WindLength = 0;
			WindInterOnBotChord = false;
			WindExtFromBCOnTC = false;
			WindOnCantilever = Geometry.Utilities.Location.None;
			WindOnPorch = Geometry.Utilities.Location.None;
			WindOnEndVert = Geometry.Utilities.Location.None;
			// Unlike the cantilever, porch and end-vertical settings, which default to None, the
			// overhang defaults to LeftOrRight.
			WindOnOverhang =Geometry.Utilities.Location.LeftOrRight;

			WindSpeed = 0;
			WindExtPressure = 0;
			WindDOL = new DOL();
			WindTrussCategory = WindTrussCategory.NonTypical;
			WindTrussDistFromRoofEnd = 0;
			WindAutoDefaultSet = false;

			WindCCRoofZoneEdited = false;
			// Every roof-zone list starts as a fresh empty list. If a list is still empty when the
			// object is saved, GetObjectDataPreparation replaces it with null.
			WindCCAutoRoofZoneList = new WindRoofZoneList();
			WindCCUsedRoofZoneList = new WindRoofZoneList();

			WindCC2ndRoofZoneEdited = false;
			WindCC2ndAutoRoofZoneList = new WindRoofZoneList();
			WindCC2ndUsedRoofZoneList = new WindRoofZoneList();

			WindMWFRS1stPerpRoofZoneEdited = false;
			WindMWFRS1stPerpAutoRoofZoneList = new WindRoofZoneList();
			WindMWFRS1stPerpUsedRoofZoneList = new WindRoofZoneList();

			WindMWFRS2ndPerpRoofZoneEdited = false;
			WindMWFRS2ndPerpAutoRoofZoneList = new WindRoofZoneList();
			WindMWFRS2ndPerpUsedRoofZoneList = new WindRoofZoneList();

			WindMWFRS1stParaRoofZoneEdited = false;
			WindMWFRS1stParaAutoRoofZoneList = new WindRoofZoneList();
			WindMWFRS1stParaUsedRoofZoneList = new WindRoofZoneList();

			WindMWFRS2ndParaRoofZoneEdited = false;
			WindMWFRS2ndParaAutoRoofZoneList = new WindRoofZoneList();
			WindMWFRS2ndParaUsedRoofZoneList = new WindRoofZoneList();

			WindMWFRS3rdParaRoofZoneEdited = false;
			WindMWFRS3rdParaAutoRoofZoneList = new WindRoofZoneList();
			WindMWFRS3rdParaUsedRoofZoneList = new WindRoofZoneList();

			WindMWFRS4thParaRoofZoneEdited = false;
			WindMWFRS4thParaAutoRoofZoneList = new WindRoofZoneList();
			WindMWFRS4thParaUsedRoofZoneList = new WindRoofZoneList();

			// Rain belongs to the base options. It is reset here and is also compared in Equals
			// and copied in Copy.
			Rain = 0;
			SnowAltitude = 0;
			
			MinSnowUnbal = 0;
			BotSnow = 0;
			
			Cb = 0;
			Cr = 0;
			Cs = 0;
			Ct = 0;
			Ci = 0;
			Ku = 0;
			
			WindsweptArea = false;
			// One of the few non-zero defaults. Others are WindDeadLoadFactor 0.6, the importance
			// factors 1, DistanceToOpenTerrain 1, DepthOfSoil 24 and TopographicFactorWind 1.
			WinterWindParameterW2 = 0.55;
			// Setting GroundSnow to false already sets the location to Roof. The next line sets
			// Roof again, leaving groundSnow false either way.
			GroundSnow = false;
            SnowLoadLocation = SnowLoadLocation.Roof;
			InputCbIsFinalCb = false;
			UnbalanceSnow = UnbalancedSnowLoadMethod.UniformSnowLoadCaseOnly;
			UseUnbalanceSnowMethod = false;
			AltUnbalSnowMethodID = "";
			SnowStartPos = 0;
			SnowTerrainExposureCategory = SnowTerrainExposureCategory.TypeB;
			
			UseEndSlope = false;
		
			PiggyBackTruss = false;
			HipEndSlope = 0;
			PiggyBackLeftSlope = 0;
			PiggyBackRightSlope = 0;
			
			SnowDOL = new DOL();
			SnowLocID = "";
			ProvinceEnum = ProvinceType.None;
			
			BrInstallLoad = 0;
			ProfLevelOverride = false;

			FloorDOL = new DOL();
			DeadOnlyDOL = new DOL();
			SeismicDOL = new DOL();
			PersonDOL = new DOL();
			VibCheck = new VibrationCheck();

			BottomChordLiveLoadType = BottomChordLiveLoadType.NBCC;

			IBCBCLLMagnitude = 0;

			IBCFollowBldCode = false;


			// With OkWithUserInput as the default category, ExposedToWind reads true for a new
			// object.
			RoofExposureCategory = RoofExposureCategory.OkWithUserInput;

			SnowTransverseRoofPitch = 0;


			FBCHiVelHurricaneZones = false;

			RunComponentsAndCladdingOnGirders = false;

			bFloridaExpCZone = false;

		    // The wind dead load factor starts at 0.6 rather than 0. Copy and Equals carry it like
		    // the other fields.
		    WindDeadLoadFactor = 0.6;

			SnowTransverseLu = 0;

			WindNumCCLdCases = WindCCLoadCaseOption.Automatic;

            MinSnow = 0;
            WindRoofZone = RoofZone.A;
            CloseDistToOcean = 0;
            UBCBCLLDesignCode = 0;

            SeismicS02 = 0;
            SeismicS05 = 0;
            SeismicS10 = 0;
            SeismicS20 = 0;
            SeismicPga = 0;

            CalcSeismicLoad = false;

            PiggyBackTCDead = 0;

            NBCCBotChordLoadCheck = new NBCCBotChdLoadCheck();
            
            
            PiggyBackLeftHeelHgt = 0;
            PiggyBackRightHeelHgt = 0;

            IsRoofCompanionLiveLoadFullLoad = false;
            // Long-span design is on by default, unlike the two companion live load flags next to
            // it.
            IsUseLongSpanDesign = true;
            IsAtticCompanionLiveLoadFullLoad = false;

            // Each importance factor starts at 1 for both strength and deflection, for snow, wind,
            // live and seismic loads.
            ImportanceSnowStr = 1;
            ImportanceSnowDefl = 1;
            ImportanceWindStr = 1;
            ImportanceWindDefl = 1;
            ImportanceLiveStr = 1;
            ImportanceLiveDefl = 1;
            ImportanceSeismicStr = 1;
            ImportanceSeismicDefl = 1;

            // Defaults to 1 rather than 0.
            DistanceToOpenTerrain = 1;

            LAL = new LimitedAccessLoadSettings();

            MinimumRoofRegularLoad = 0;
			UseRoofRegularLoadAsMinimum = true;

			IsFloorLiveLongTermLive = false;
			IsAtticFloorLiveLongTermLive = false;

			// The soil depth default is 24. Equals compares this field with a tolerance of 0.0001.
			DepthOfSoil = 24;

			// Topography defaults to a plain site with factor 1 and no hill dimensions.
			// OnDeserialized applies the same values when older data lacks these fields, so the
			// two places should change together.
			TopographicFactorWind = 1;
			HeightOfHillorEscarpment = 0;
			TopologyShapeType = TopologyShapeType.Plain;
			HillWidth = 0;
			DistanceFromHillPeak = 0;
			IsOnHillSlopeSide = false;

			IsTopolgraphicFactorWindUserDefined = false;

			ConsiderHillsOrEscarpments = false;

			// Rain loads start switched off. The stored load and intensity are also set to 0, so
			// turning RainLoads on later does not bring back stale values from this instance.
			RainLoads = false;
			RainLoad = 0;
			RainIntensity = 0;

			// A new default SolarLoadCondition. OnDeserialized sets the same default when older
			// data lacks this field.
			SolarLoadingCondition = new SolarLoadCondition();
			CsForFarmApplications = false;
		}


		#region Serializable Constructors / Destructors

		/// <summary>
		/// Used by ISerializable deserialization in place of the default constructor, so Initialize
		/// is not called on this path. Fields this class adds get their defaults in OnDeserialized
		/// instead.
		/// </summary>
		public CountryLoadingOptions(SerializationInfo info, StreamingContext context) :
			base(info, context)
		{
			// The info is kept for OnDeserialized, which needs to know which names the saved data
			// actually contained.
			_storedSerializationInfo = info;
			// A field holding IBC2000 at this point is mapped to IBC2006, so
			// IsIBCBottomChordLiveLoad and IsIBCLoadingEnabled read true for it.
			if (bottomChordLiveLoadType == BottomChordLiveLoadType.IBC2000)
				bottomChordLiveLoadType = BottomChordLiveLoadType.IBC2006;
		}

		/// <summary>
		/// All new properties must be initialized here
		/// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			// The stored info is taken once and the field is cleared. The info object is no longer
			// held, and a later call finds nothing to process.
			SerializationInfo info = _storedSerializationInfo;
			_storedSerializationInfo = null;
			// Without stored info there is nothing to check against, so fields keep the values
			// they already have.
			if (info == null)
				return;

			// Each named field missing from the saved data gets the same default Initialize would
			// give it. For example, data lacking topographicFactorWind gets 1 instead of the
			// language default 0.
			if (!SerializationHelper.ContainsName(info, "topographicFactorWind")) topographicFactorWind = 1;
			if (!SerializationHelper.ContainsName(info, "heightOfHillorEscarpment")) heightOfHillorEscarpment = 0;
			if (!SerializationHelper.ContainsName(info, "topologyShapeType")) topologyShapeType = TopologyShapeType.Plain;
			if (!SerializationHelper.ContainsName(info, "hillWidth")) hillWidth = 0;
			if (!SerializationHelper.ContainsName(info, "distanceFromHillPeak")) distanceFromHillPeak = 0;
			if (!SerializationHelper.ContainsName(info, "isOnHillSlopeSide")) isOnHillSlopeSide = false;
			if (!SerializationHelper.ContainsName(info, "isTopolgraphicFactorWindUserDefined")) isTopolgraphicFactorWindUserDefined = false;
			if (!SerializationHelper.ContainsName(info, "considerHillsOrEscarpments")) considerHillsOrEscarpments = false;
			if (!SerializationHelper.ContainsName(info, "csForFarmApplications")) csForFarmApplications = false;
			if (!SerializationHelper.ContainsName(info, "solarLoadingCondition")) solarLoadingCondition = new SolarLoadCondition();


			// For example, older data with groundSnow true and no snowLoadLocation ends with
			// snowLoadLocation set to Ground. Newer data holding Roof sets groundSnow to false.
			if (!SerializationHelper.ContainsName(info, "snowLoadLocation")) // check if new var is included
				SnowLoadLocation = groundSnow ? SnowLoadLocation.Ground : SnowLoadLocation.Roof;   // if not, set it based on old value
			else
				groundSnow = (snowLoadLocation != SnowLoadLocation.Roof); // otherwise, set the old value based on the new one
		}
        #endregion
        /// <summary>
        /// Compares this class's fields one by one and then defers to base.Equals. Most doubles use
        /// exact comparison, while a few use a 0.0001 tolerance.
        /// </summary>
        public override bool Equals(object obj)
		{
			//Member by member comparison of CountryLoadingOption objects.
			#region Local Function
			bool AreEqual(WindRoofZoneList list1, WindRoofZoneList list2)
			{
				// Handles null through the Count comparison. Two null lists have equal counts and
				// compare equal. A null list and an empty list compare unequal, because
				// null?.Count is null, not 0. Lists of different lengths return false before any
				// matching is done.
				if (list1?.Count != list2?.Count)
					return false;

				if (list1 == null)
					return true;

				// Order is ignored: each zone has to match a zone in the other list that no earlier
				// zone matched, so A,A and A,B compare unequal.
				var unmatched = new System.Collections.Generic.List<WindRoofZone>();
				// Matching works on a working copy of list2, so matched entries can be removed
				// without changing list2 itself. Each zone in list1 scans the remaining entries,
				// giving about n*m Equals calls for lists of n and m zones.
				foreach (WindRoofZone roofZone2 in list2)
					unmatched.Add(roofZone2);
				foreach (WindRoofZone roofZone1 in list1)
				{
					// Zones match through WindRoofZone.Equals. Matching does not use references or
					// positions.
					int index = unmatched.FindIndex(roofZone2 => roofZone1.Equals(roofZone2));
					if (index < 0)
						return false;
					unmatched.RemoveAt(index);
				}

				return true;
			}
			#endregion

			// Any exception thrown while comparing, for example from a member that is null on one
			// side, makes the method return false instead of propagating.
			try
			{
				// The runtime types must match exactly. A CountryLoadingOptions never equals an
				// instance of a derived or base type, even when all shared fields agree.
				if (obj == null || this.GetType() != obj.GetType())
					return false;

				CountryLoadingOptions clo = (CountryLoadingOptions)obj;

				// !! new member variables? ==> update Copy and GetHashCode as well !!! //
				
				#region CountryLoadingOptions Variables
				if (constrDOL != clo.constrDOL) return false;
				if (earthquake != clo.earthquake) return false;
				if (patternLoad != clo.patternLoad) return false;
				if (minimumSpecLoad != clo.minimumSpecLoad) return false;
				if (waterTankWeightPerTruss != clo.waterTankWeightPerTruss) return false;
				if (waterTankDist != clo.waterTankDist) return false;
				if (waterTankDim != clo.waterTankDim) return false;
				if (waterTankChord != clo.waterTankChord) return false;
				if (applyWaterTank != clo.applyWaterTank) return false;
				if (waterTankUnit != clo.waterTankUnit) return false;
				if (trennWand != clo.trennWand) return false;
				if (displacement != clo.displacement) return false;
				if (ubcFollowBldgCode != clo.ubcFollowBldgCode) return false;
				if (unbalRoofLiveLoads != clo.unbalRoofLiveLoads) return false;
				if (BottomChordLiveLoadType != clo.BottomChordLiveLoadType) return false;
				if (lalFollowBldgCode != clo.lalFollowBldgCode) return false;
				if (lmtdAccessLoad != clo.lmtdAccessLoad) return false;
				// LAL is compared through four of its members rather than as a whole object.
				if (LAL.MinimumHeight != clo.LAL.MinimumHeight) return false;
				if (LAL.MinimumWidth != clo.LAL.MinimumWidth) return false;
				if (LAL.Load != clo.LAL.Load) return false;
				if (LAL.IsApplyToFullPanel != clo.LAL.IsApplyToFullPanel) return false;
				if (removeWindLC != clo.removeWindLC) return false;
				if (safeLoadsFollowBldgCode != clo.safeLoadsFollowBldgCode) return false;
				if (safeLoads != clo.safeLoads) return false;
				if (safeUniform != clo.safeUniform) return false;
				if (safeLength != clo.safeLength) return false;
				if (safeWidth != clo.safeWidth) return false;
				if (safeMidPnl != clo.safeMidPnl) return false;
				if (safeNode != clo.safeNode) return false;
				if (roofTrussMovingUniform != clo.roofTrussMovingUniform) return false;
				if (roofBeamMovingUniform != clo.roofBeamMovingUniform) return false;
				if (roofTrussMovingLength != clo.roofTrussMovingLength) return false;
				if (roofTrussMovingWidth != clo.roofTrussMovingWidth) return false;
				if (roofTrussMovingLoad != clo.roofTrussMovingLoad) return false;
				if (roofTrussMovingLoadUsed != clo.roofTrussMovingLoadUsed) return false;
				if (roofBeamMovingLength != clo.roofBeamMovingLength) return false;
				if (roofBeamMovingWidth != clo.roofBeamMovingWidth) return false;
				if (roofBeamMovingLoad != clo.roofBeamMovingLoad) return false;
				if (roofBeamMovingLoadUsed != clo.roofBeamMovingLoadUsed) return false;
				if (safeShearCheck != clo.safeShearCheck) return false;
				if (safeShearCheckDist != clo.safeShearCheckDist) return false;
				if (safeLoad != clo.safeLoad) return false;
				if (safeLCTemplateFloor != clo.safeLCTemplateFloor) return false;
				if (safeLCTemplateAttic != clo.safeLCTemplateAttic) return false;
				if (alfa != clo.alfa) return false;
				if (zg != clo.zg) return false;
				if (d0 != clo.d0) return false;
				if (alfaCC != clo.alfaCC) return false;
				if (zgCC != clo.zgCC) return false;
				if (d0CC != clo.d0CC) return false;
				if (i0 != clo.i0) return false;
				if (i100 != clo.i100) return false;
				if (windDistFromOcean != clo.windDistFromOcean) return false;
				if (windCCRoofZone != clo.windCCRoofZone) return false;
				if (windMWFRSRoofZone != clo.windMWFRSRoofZone) return false;
				if (windOpening != clo.windOpening) return false;
				if (windGCpiPositive != clo.windGCpiPositive) return false;
				if (windGCpiNegative != clo.windGCpiNegative) return false;
				if (windMaxTopDead != clo.windMaxTopDead) return false;
				if (windMaxBotDead != clo.windMaxBotDead) return false;
				if (windVelocityDefl != clo.windVelocityDefl) return false;
				if (windPostDisastBld != clo.windPostDisastBld) return false;
				if (windWidth != clo.windWidth) return false;
				if (windLength != clo.windLength) return false;
				if (windInterOnBotChord != clo.windInterOnBotChord) return false;
				if (windExtFromBCOnTC != clo.windExtFromBCOnTC) return false;
				if (windOnCantilever != clo.windOnCantilever) return false;
				if (windOnPorch != clo.windOnPorch) return false;
				if (windOnEndVert != clo.windOnEndVert) return false;
				if (windOnOverhang != clo.windOnOverhang) return false;
				if (WindSpeed != clo.WindSpeed) return false;
				if (windExtPressure != clo.windExtPressure) return false;
				if (windIntPressure != clo.windIntPressure) return false;
				if (windDOL != clo.windDOL) return false;
				if (windTrussCategory != clo.windTrussCategory) return false;
				if (windTrussDistFromRoofEnd != clo.windTrussDistFromRoofEnd) return false;
				if (windAutoDefaultSet != clo.windAutoDefaultSet) return false;
				if (windCCRoofZoneEdited != clo.windCCRoofZoneEdited) return false;
				if (!AreEqual(windCCAutoRoofZoneList, clo.windCCAutoRoofZoneList)) return false;
				if (!AreEqual(windCCUsedRoofZoneList, clo.windCCUsedRoofZoneList)) return false;
				if (windCC2ndRoofZoneEdited != clo.windCC2ndRoofZoneEdited) return false;
				if (!AreEqual(windCC2ndAutoRoofZoneList, clo.windCC2ndAutoRoofZoneList)) return false;
				if (!AreEqual(windCC2ndUsedRoofZoneList, clo.windCC2ndUsedRoofZoneList)) return false;
				if (windMWFRS1stPerpRoofZoneEdited != clo.windMWFRS1stPerpRoofZoneEdited) return false;
				if (!AreEqual(windMWFRS1stPerpAutoRoofZoneList, clo.windMWFRS1stPerpAutoRoofZoneList)) return false;
				if (!AreEqual(windMWFRS1stPerpUsedRoofZoneList, clo.windMWFRS1stPerpUsedRoofZoneList)) return false;
				if (windMWFRS2ndPerpRoofZoneEdited != clo.windMWFRS2ndPerpRoofZoneEdited) return false;
				if (!AreEqual(windMWFRS2ndPerpAutoRoofZoneList, clo.windMWFRS2ndPerpAutoRoofZoneList)) return false;
				if (!AreEqual(windMWFRS2ndPerpUsedRoofZoneList, clo.windMWFRS2ndPerpUsedRoofZoneList)) return false;
				if (windMWFRS1stParaRoofZoneEdited != clo.windMWFRS1stParaRoofZoneEdited) return false;
				if (!AreEqual(windMWFRS1stParaAutoRoofZoneList, clo.windMWFRS1stParaAutoRoofZoneList)) return false;
				if (!AreEqual(windMWFRS1stParaUsedRoofZoneList, clo.windMWFRS1stParaUsedRoofZoneList)) return false;
				if (windMWFRS2ndParaRoofZoneEdited != clo.windMWFRS2ndParaRoofZoneEdited) return false;
				if (!AreEqual(windMWFRS2ndParaAutoRoofZoneList, clo.windMWFRS2ndParaAutoRoofZoneList)) return false;
				if (!AreEqual(windMWFRS2ndParaUsedRoofZoneList, clo.windMWFRS2ndParaUsedRoofZoneList)) return false;
				if (windMWFRS3rdParaRoofZoneEdited != clo.windMWFRS3rdParaRoofZoneEdited) return false;
				if (!AreEqual(windMWFRS3rdParaAutoRoofZoneList, clo.windMWFRS3rdParaAutoRoofZoneList)) return false;
				if (!AreEqual(windMWFRS3rdParaUsedRoofZoneList, clo.windMWFRS3rdParaUsedRoofZoneList)) return false;
				if (windMWFRS4thParaRoofZoneEdited != clo.windMWFRS4thParaRoofZoneEdited) return false;
				if (!AreEqual(windMWFRS4thParaAutoRoofZoneList, clo.windMWFRS4thParaAutoRoofZoneList)) return false;
				if (!AreEqual(windMWFRS4thParaUsedRoofZoneList, clo.windMWFRS4thParaUsedRoofZoneList)) return false;
				// Rain comes from the base options but is checked here along with the snow fields.
				if (Rain != clo.Rain) return false;
				if (snowAltitude != clo.snowAltitude) return false;
				if (MinSnowUnbal != clo.MinSnowUnbal) return false;
				if (botSnow != clo.botSnow) return false;
				if (cb != clo.cb) return false;
				if (cr != clo.cr) return false;
				if (cs != clo.cs) return false;
				if (ct != clo.ct) return false;
				if (ci != clo.ci) return false;
				if (ku != clo.ku) return false;
				if (windsweptArea != clo.windsweptArea) return false;
				if (winterWindParameterW2 != clo.winterWindParameterW2) return false;
				// Only snowLoadLocation is compared. groundSnow is derived from it by the setters
				// and by OnDeserialized.
				if (snowLoadLocation != clo.snowLoadLocation) return false;
				if (reduceByPitch != clo.reduceByPitch) return false;
				// ExposedToWind is derived from roofExposureCategory, which is also compared
				// exactly further down.
				if (ExposedToWind != clo.ExposedToWind) return false;
				if (inputCbIsFinalCb != clo.inputCbIsFinalCb) return false;
				if (unbalanceSnow != clo.unbalanceSnow) return false;
				if (unbalanceSnowMethod != clo.unbalanceSnowMethod) return false;
				if (altUnbalSnowMethodID != clo.altUnbalSnowMethodID) return false;
				if (snowTerrainExposureCategory != clo.snowTerrainExposureCategory) return false;
				if (useEndSlope != clo.useEndSlope) return false;
				if (piggyBackTruss != clo.piggyBackTruss) return false;
				if (hipEndSlope != clo.hipEndSlope) return false;
				if (piggyBackLeftSlope != clo.piggyBackLeftSlope) return false;
				if (piggyBackRightSlope != clo.piggyBackRightSlope) return false;
				if (snowDOL != clo.snowDOL) return false;
				if (snowLocID != clo.snowLocID) return false;
				if (provinceEnum != clo.provinceEnum) return false;
				if (brInstallLoad != clo.brInstallLoad) return false;
				if (profLevelOverride != clo.profLevelOverride) return false;
				if (floorDOL != clo.floorDOL) return false;
				if (deadOnlyDOL != clo.deadOnlyDOL) return false;
				if (seismicDOL != clo.seismicDOL) return false;
				if (personDOL != clo.personDOL) return false;
				if (vibCheck != clo.vibCheck) return false;
				if (ibcBCLLMagnitude != clo.ibcBCLLMagnitude) return false;
				if (ibcFollowBldCode != clo.ibcFollowBldCode) return false;
				if (roofExposureCategory != clo.roofExposureCategory) return false;
				if (snowTransverseRoofPitch != clo.snowTransverseRoofPitch) return false;
				if (fbcHiVelHurricaneZones != clo.fbcHiVelHurricaneZones) return false;
				if (RunComponentsAndCladdingOnGirders != clo.RunComponentsAndCladdingOnGirders) return false;
				if (bFloridaExpCZone != clo.bFloridaExpCZone) return false;
				if (windDeadLoadFactor != clo.windDeadLoadFactor) return false;
				if (useRoofRegularLoadAsMinimum != clo.UseRoofRegularLoadAsMinimum) return false;
				// Tolerance comparison: 12 and 12.00005 count as equal, while 12 and 12.001 do
				// not. The exact != checks elsewhere treat 0.1 + 0.2 and 0.3 as different doubles.
				if (!Geometry.Utilities.Tolerance.IsNearEqual(minimumRoofRegularLoad, clo.MinimumRoofRegularLoad, 0.0001)) return false;
				if (isFloorLiveLongTermLive != clo.IsFloorLiveLongTermLive) return false;
				if (isAtticFloorLiveLongTermLive != clo.IsAtticFloorLiveLongTermLive) return false;
				if (!Geometry.Utilities.Tolerance.IsNearEqual(depthOfSoil, clo.DepthOfSoil, 0.0001)) return false;
				if (!Geometry.Utilities.Tolerance.IsNearEqual(topographicFactorWind, clo.topographicFactorWind, 0.0001)) return false;
				if (!Geometry.Utilities.Tolerance.IsNearEqual(heightOfHillorEscarpment, clo.heightOfHillorEscarpment, 0.0001)) return false;
				if (topologyShapeType != clo.topologyShapeType) return false;
				if (!Geometry.Utilities.Tolerance.IsNearEqual(hillWidth, clo.hillWidth, 0.0001)) return false;
				if (!Geometry.Utilities.Tolerance.IsNearEqual(distanceFromHillPeak, clo.distanceFromHillPeak, 0.0001)) return false;
				if (isOnHillSlopeSide != clo.isOnHillSlopeSide) return false;
				if (isTopolgraphicFactorWindUserDefined != clo.isTopolgraphicFactorWindUserDefined) return false;
				if (considerHillsOrEscarpments != clo.considerHillsOrEscarpments) return false;
				if (rainLoads != clo.rainLoads) return false;
				// The raw fields are compared, not the RainLoad and RainIntensity getters, so
				// stored values count even while RainLoads is off.
				if (rainLoad != clo.rainLoad) return false;
				if (rainIntensity != clo.rainIntensity) return false;
				if (csForFarmApplications != clo.csForFarmApplications) return false;
				if (SolarLoadingCondition != clo.SolarLoadingCondition) return false;
				#endregion

				// Base fields are checked last, after every field declared here has matched.
				return base.Equals(clo);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Both null, or the same object, gives true. A null left side with a non-null right side
		/// gives false. Otherwise the result comes from Equals, which also returns false for a null
		/// right side.
		/// </summary>
		public static bool operator ==(CountryLoadingOptions l1, CountryLoadingOptions l2)
		{
			if (ReferenceEquals(l1, l2))
				return true;
			return !ReferenceEquals(l1, null) && l1.Equals(l2);
		}
		/// <summary>
		/// The mirror of ==. It is written out rather than negating ==, with the same null and
		/// reference cases.
		/// </summary>
		public static bool operator !=(CountryLoadingOptions l1, CountryLoadingOptions l2)
		{
			if (ReferenceEquals(l1, l2))
				return false;
			return ReferenceEquals(l1, null) || !l1.Equals(l2);
		}
		public override int GetHashCode()
		{
			// The hash comes from the base alone. Fields declared here do not feed into it, so
			// instances that differ only in these fields share a hash code.
			return base.GetHashCode();
		}
        #region ICloneable Members

        public Object Clone()
        {
            // Relies on base.Clone returning a CountryLoadingOptions, since the cast would
            // otherwise throw.
            CountryLoadingOptions clo = (CountryLoadingOptions)base.Clone();
            // Each reference member is replaced with its own Clone, so the new instance shares no
            // DOL, roof-zone list or LAL object with this one. A null member stays null.
            clo.constrDOL = this.constrDOL == null ? null : (DOL)this.constrDOL.Clone();
            clo.windDOL = this.windDOL == null ? null : (DOL)this.windDOL.Clone();

            clo.windCCAutoRoofZoneList = this.windCCAutoRoofZoneList == null ? null : (WindRoofZoneList)this.windCCAutoRoofZoneList.Clone();
            clo.windCCUsedRoofZoneList = this.windCCUsedRoofZoneList == null ? null : (WindRoofZoneList)this.windCCUsedRoofZoneList.Clone();
            clo.windCC2ndAutoRoofZoneList = this.windCC2ndAutoRoofZoneList == null ? null : (WindRoofZoneList)this.windCC2ndAutoRoofZoneList.Clone();
            clo.windCC2ndUsedRoofZoneList = this.windCC2ndUsedRoofZoneList == null ? null : (WindRoofZoneList)this.windCC2ndUsedRoofZoneList.Clone();
            clo.windMWFRS1stPerpAutoRoofZoneList = this.windMWFRS1stPerpAutoRoofZoneList == null ? null : (WindRoofZoneList)this.windMWFRS1stPerpAutoRoofZoneList.Clone();
            clo.windMWFRS1stPerpUsedRoofZoneList = this.windMWFRS1stPerpUsedRoofZoneList == null ? null : (WindRoofZoneList)this.windMWFRS1stPerpUsedRoofZoneList.Clone();
            clo.windMWFRS2ndPerpAutoRoofZoneList = this.windMWFRS2ndPerpAutoRoofZoneList == null ? null : (WindRoofZoneList)this.windMWFRS2ndPerpAutoRoofZoneList.Clone();
            clo.windMWFRS2ndPerpUsedRoofZoneList = this.windMWFRS2ndPerpUsedRoofZoneList == null ? null : (WindRoofZoneList)this.windMWFRS2ndPerpUsedRoofZoneList.Clone();
            clo.windMWFRS1stParaAutoRoofZoneList = this.windMWFRS1stParaAutoRoofZoneList == null ? null : (WindRoofZoneList)this.windMWFRS1stParaAutoRoofZoneList.Clone();
            clo.windMWFRS1stParaUsedRoofZoneList = this.windMWFRS1stParaUsedRoofZoneList == null ? null : (WindRoofZoneList)this.windMWFRS1stParaUsedRoofZoneList.Clone();
            clo.windMWFRS2ndParaAutoRoofZoneList = this.windMWFRS2ndParaAutoRoofZoneList == null ? null : (WindRoofZoneList)this.windMWFRS2ndParaAutoRoofZoneList.Clone();
            clo.windMWFRS2ndParaUsedRoofZoneList = this.windMWFRS2ndParaUsedRoofZoneList == null ? null : (WindRoofZoneList)this.windMWFRS2ndParaUsedRoofZoneList.Clone();
            clo.windMWFRS3rdParaAutoRoofZoneList = this.windMWFRS3rdParaAutoRoofZoneList == null ? null : (WindRoofZoneList)this.windMWFRS3rdParaAutoRoofZoneList.Clone();
            clo.windMWFRS3rdParaUsedRoofZoneList = this.windMWFRS3rdParaUsedRoofZoneList == null ? null : (WindRoofZoneList)this.windMWFRS3rdParaUsedRoofZoneList.Clone();
            clo.windMWFRS4thParaAutoRoofZoneList = this.windMWFRS4thParaAutoRoofZoneList == null ? null : (WindRoofZoneList)this.windMWFRS4thParaAutoRoofZoneList.Clone();
            clo.windMWFRS4thParaUsedRoofZoneList = this.windMWFRS4thParaUsedRoofZoneList == null ? null : (WindRoofZoneList)this.windMWFRS4thParaUsedRoofZoneList.Clone();

            clo.snowDOL = this.snowDOL == null ? null : (DOL)this.snowDOL.Clone();
            clo.floorDOL = this.floorDOL == null ? null : (DOL)this.floorDOL.Clone();

            clo.deadOnlyDOL = this.deadOnlyDOL == null ? null : (DOL)this.deadOnlyDOL.Clone();
            clo.seismicDOL = this.seismicDOL == null ? null : (DOL)this.seismicDOL.Clone();
            clo.personDOL = this.personDOL == null ? null : (DOL)this.personDOL.Clone();
            clo.vibCheck = this.vibCheck == null ? null : (VibrationCheck)this.vibCheck.Clone();

            clo.LAL = this.LAL == null ? null : (LimitedAccessLoadSettings)this.LAL.Clone();

			// The moving-load settings are assigned explicitly through their setters from this
			// instance's fields.
			clo.RoofTrussMovingLength = this.roofTrussMovingLength;
			clo.RoofTrussMovingLoad = this.roofTrussMovingLoad;
			clo.RoofTrussMovingLoadUsed = this.roofTrussMovingLoadUsed;
			clo.RoofTrussMovingUniform = this.roofTrussMovingUniform;
			clo.RoofTrussMovingWidth = this.roofTrussMovingWidth;
			clo.RoofBeamMovingLength = this.roofBeamMovingLength;
			clo.RoofBeamMovingLoad = this.roofBeamMovingLoad;
			clo.RoofBeamMovingLoadUsed = this.roofBeamMovingLoadUsed;
			clo.RoofBeamMovingUniform = this.roofBeamMovingUniform;
			clo.RoofBeamMovingWidth = this.roofBeamMovingWidth;

			return clo;
        }

		/// <summary>
		/// Copies values into this existing instance rather than replacing it. DOL, LAL,
		/// VibrationCheck and roof-zone list objects already held here are reused and updated in
		/// place, so other code holding references to them sees the new values.
		/// </summary>
		public override void Copy(AlmedexLoadingOptions from)
        {
            // A null source, or copying an object onto itself, changes nothing.
            if (from == null || (Object)this == (Object)from) { return; }

			// Base fields are copied first, and this class's fields follow.
			base.Copy(from);

            // If the source is only a AlmedexLoadingOptions, just the base fields are copied.
            CountryLoadingOptions clo = from as CountryLoadingOptions;

            if (clo != null)
            {
				// Values go through the property setters, so the Plate clamps and the
				// snow-location coupling apply to the copied values as well.
				ReduceByPitch = clo.ReduceByPitch;
				WindIntPressure = clo.WindIntPressure;

				Earthquake = clo.Earthquake; PatternLoad = clo.PatternLoad;
				MinimumSpecLoad = clo.MinimumSpecLoad;
				WaterTankWeightPerTruss = clo.WaterTankWeightPerTruss;
				WaterTankDist = clo.WaterTankDist;
				WaterTankDim = clo.WaterTankDim;
				WaterTankChord = clo.WaterTankChord;
				ApplyWaterTank = clo.ApplyWaterTank;
				WaterTankUnit = clo.WaterTankUnit;
				TrennWand = clo.TrennWand;
            
				Displacement = clo.Displacement;
				UBCFollowBldgCode = clo.UBCFollowBldgCode;
				UBCBCLLDesignCode = clo.UBCBCLLDesignCode;
				UnbalRoofLiveLoads = clo.UnbalRoofLiveLoads;
				BottomChordLiveLoadType = clo.BottomChordLiveLoadType;
				LALFollowBldgCode = clo.LALFollowBldgCode;
				LmtdAccessLoad = clo.LmtdAccessLoad;
				
				RemoveWindLC = clo.RemoveWindLC;
            
				SafeLoadsFollowBldgCode = clo.SafeLoadsFollowBldgCode;
				SafeLoads = clo.SafeLoads;
				SafeUniform = clo.SafeUniform;
				SafeLength = clo.SafeLength; SafeWidth = clo.SafeWidth;

				SafeMidPnl = clo.SafeMidPnl; SafeNode = clo.SafeNode;

				RoofTrussMovingLength = clo.RoofTrussMovingLength;
				RoofTrussMovingWidth = clo.RoofTrussMovingWidth;
				RoofTrussMovingLoad = clo.RoofTrussMovingLoad;
				RoofTrussMovingLoadUsed = clo.RoofTrussMovingLoadUsed;
				RoofTrussMovingUniform = clo.RoofTrussMovingUniform;
				RoofBeamMovingLength = clo.RoofBeamMovingLength;
				RoofBeamMovingWidth = clo.RoofBeamMovingWidth;
				RoofBeamMovingLoad = clo.RoofBeamMovingLoad;
				RoofBeamMovingLoadUsed = clo.RoofBeamMovingLoadUsed;
				RoofBeamMovingUniform = clo.RoofBeamMovingUniform;

				SafeShearCheck = clo.SafeShearCheck;
				SafeShearCheckDist = clo.SafeShearCheckDist;
				SafeLoad = clo.SafeLoad;
				SafeLCTemplateFloor = clo.SafeLCTemplateFloor;
				SafeLCTemplateAttic = clo.SafeLCTemplateAttic;
            
				Alfa = clo.Alfa;
				Zg = clo.Zg;
				D0 = clo.D0;

				AlfaCC = clo.AlfaCC; ZgCC = clo.ZgCC;
				D0CC = clo.D0CC;

				I0 = clo.I0;
				I100 = clo.I100;
				WindDistFromOcean = clo.WindDistFromOcean;
				CloseDistToOcean = clo.CloseDistToOcean;
				WindRoofZone = clo.WindRoofZone;
				WindCCRoofZone = clo.WindCCRoofZone;
				WindMWFRSRoofZone = clo.WindMWFRSRoofZone;
				
				WindOpening = clo.WindOpening;
				
				WindGCpiPositive = clo.WindGCpiPositive;
				WindGCpiNegative = clo.WindGCpiNegative;
				
				WindMaxTopDead = clo.WindMaxTopDead;
				WindMaxBotDead = clo.WindMaxBotDead;
				WindVelocityDefl = clo.WindVelocityDefl ;
				WindPostDisastBld = clo.WindPostDisastBld ;
				
				WindWidth = clo.WindWidth ;
				WindLength = clo.WindLength;
				WindInterOnBotChord = clo.WindInterOnBotChord;
				WindExtFromBCOnTC = clo.WindExtFromBCOnTC;
				WindOnCantilever = clo.WindOnCantilever;
				WindOnPorch = clo.WindOnPorch;
				WindOnEndVert = clo.WindOnEndVert;
				WindOnOverhang = clo.WindOnOverhang;

				WindSpeed = clo.WindSpeed;
				WindExtPressure = clo.WindExtPressure;
				WindTrussCategory = clo.WindTrussCategory;
				WindTrussDistFromRoofEnd = clo.WindTrussDistFromRoofEnd;
				WindAutoDefaultSet = clo.WindAutoDefaultSet;
				
				WindCCRoofZoneEdited = clo.WindCCRoofZoneEdited;
				WindCC2ndRoofZoneEdited = clo.WindCC2ndRoofZoneEdited;
				WindMWFRS1stPerpRoofZoneEdited = clo.WindMWFRS1stPerpRoofZoneEdited;
				WindMWFRS2ndPerpRoofZoneEdited = clo.WindMWFRS2ndPerpRoofZoneEdited;
				WindMWFRS1stParaRoofZoneEdited = clo.WindMWFRS1stParaRoofZoneEdited;
				WindMWFRS2ndParaRoofZoneEdited = clo.WindMWFRS2ndParaRoofZoneEdited;
				WindMWFRS3rdParaRoofZoneEdited = clo.WindMWFRS3rdParaRoofZoneEdited;
				WindMWFRS4thParaRoofZoneEdited = clo.WindMWFRS4thParaRoofZoneEdited;
							
				Rain = clo.Rain;
				SnowAltitude = clo.SnowAltitude;

				MinSnow = clo.MinSnow;

				MinSnowUnbal = clo.MinSnowUnbal;
				BotSnow = clo.BotSnow;

				Cb = clo.Cb;
				Cr = clo.Cr;
				Cs = clo.Cs;
				Ct = clo.Ct;
				Ci = clo.Ci;
				Ku = clo.Ku;

				WindsweptArea = clo.WindsweptArea ;
				WinterWindParameterW2 = clo.WinterWindParameterW2;
				// GroundSnow is set first and SnowLoadLocation second, so the location's setter
				// decides the final pair. For example, a source with Ground leaves
				// snowLoadLocation as Ground and groundSnow as true.
				GroundSnow = clo.GroundSnow;
				SnowLoadLocation = clo.SnowLoadLocation; // this should propagate the groundsnow variable, too
				InputCbIsFinalCb = clo.InputCbIsFinalCb;
				UnbalanceSnow = clo.UnbalanceSnow;
				UseUnbalanceSnowMethod = clo.UseUnbalanceSnowMethod;
				AltUnbalSnowMethodID = clo.AltUnbalSnowMethodID;

				SnowStartPos = clo.SnowStartPos;
				SnowTerrainExposureCategory = clo.SnowTerrainExposureCategory;
				UseEndSlope = clo.UseEndSlope ;
				PiggyBackTruss = clo.PiggyBackTruss;
				HipEndSlope = clo.HipEndSlope;
				PiggyBackLeftSlope = clo.PiggyBackLeftSlope;
				PiggyBackRightSlope = clo.PiggyBackRightSlope;

				PiggyBackTCDead = clo.PiggyBackTCDead;
				
				SnowLocID = clo.SnowLocID;
				ProvinceEnum = clo.ProvinceEnum;
				BrInstallLoad = clo.BrInstallLoad;
				ProfLevelOverride = clo.ProfLevelOverride;

				IBCBCLLMagnitude = clo.IBCBCLLMagnitude;

				IBCFollowBldCode = clo.IBCFollowBldCode;


				RoofExposureCategory = clo.RoofExposureCategory;

				SnowTransverseRoofPitch = clo.SnowTransverseRoofPitch;

				FBCHiVelHurricaneZones = clo.FBCHiVelHurricaneZones ;

				RunComponentsAndCladdingOnGirders = clo.RunComponentsAndCladdingOnGirders;

				FloridaExpCZone = clo.FloridaExpCZone;

			    WindDeadLoadFactor = clo.WindDeadLoadFactor;
				SnowTransverseLu = clo.SnowTransverseLu;

				WindNumCCLdCases = clo.WindNumCCLdCases;

				PiggyBackLeftHeelHgt = clo.PiggyBackLeftHeelHgt;
				PiggyBackRightHeelHgt = clo.PiggyBackRightHeelHgt;

                SeismicS02 = clo.SeismicS02;
                SeismicS05 = clo.SeismicS05;
                SeismicS10 = clo.SeismicS10;
                SeismicS20 = clo.SeismicS20;
                SeismicPga = clo.SeismicPga;

                CalcSeismicLoad = clo.CalcSeismicLoad;

				IsRoofCompanionLiveLoadFullLoad = clo.IsRoofCompanionLiveLoadFullLoad;
				IsUseLongSpanDesign = clo.IsUseLongSpanDesign;
				IsAtticCompanionLiveLoadFullLoad = clo.IsAtticCompanionLiveLoadFullLoad;

				ImportanceSnowStr = clo.ImportanceSnowStr;
				ImportanceSnowDefl = clo.ImportanceSnowDefl;
				ImportanceWindStr = clo.ImportanceWindStr;
				ImportanceWindDefl = clo.ImportanceWindDefl;
				ImportanceLiveStr = clo.ImportanceLiveStr;
				ImportanceLiveDefl = clo.ImportanceLiveDefl;
				ImportanceSeismicStr = clo.ImportanceSeismicStr;
				ImportanceSeismicDefl = clo.ImportanceSeismicDefl;
                
                DistanceToOpenTerrain = clo.DistanceToOpenTerrain;

				// There are three cases. A null source makes the target null. A null target gets a
				// clone of the source. Otherwise the existing DOL object takes the source's values
				// through DOL.Copy and keeps its identity.
				if (clo.ConstrDOL == null)
				{
					ConstrDOL = null;
				}
				else if (ConstrDOL == null)
				{
					ConstrDOL = (DOL)clo.ConstrDOL.Clone();
				}
				else
				{
					ConstrDOL.Copy(clo.constrDOL);
				}
				if (clo.WindDOL == null)
				{
					WindDOL = null;
				}
				else if (WindDOL == null)
				{
					WindDOL = (DOL)clo.WindDOL.Clone();
				}
				else
				{
					WindDOL.Copy(clo.WindDOL);
				}
				if (clo.SnowDOL == null)
				{
					SnowDOL = null;
				}
				else if (SnowDOL == null)
				{
					SnowDOL = (DOL)clo.SnowDOL.Clone();
				}
				else
				{
					SnowDOL.Copy(clo.SnowDOL);
				}

				if (clo.LAL == null)
				{
					LAL = null;
				}
				else if (LAL == null)
				{
					LAL = (LimitedAccessLoadSettings)clo.LAL.Clone();
				}
				else
				{
					LAL.Copy(clo.LAL);
				}

				// Each side goes through a lazy getter, so neither is null. The target's list
				// objects are kept and their contents replaced.
				WindCCAutoRoofZoneList.Copy(clo.WindCCAutoRoofZoneList);
				WindCCUsedRoofZoneList.Copy(clo.WindCCUsedRoofZoneList);
				WindCC2ndAutoRoofZoneList.Copy(clo.WindCC2ndAutoRoofZoneList);
				WindCC2ndUsedRoofZoneList.Copy(clo.WindCC2ndUsedRoofZoneList);
				WindMWFRS1stPerpAutoRoofZoneList.Copy(clo.WindMWFRS1stPerpAutoRoofZoneList);
				WindMWFRS1stPerpUsedRoofZoneList.Copy(clo.WindMWFRS1stPerpUsedRoofZoneList);
				WindMWFRS2ndPerpAutoRoofZoneList.Copy(clo.WindMWFRS2ndPerpAutoRoofZoneList);
				WindMWFRS2ndPerpUsedRoofZoneList.Copy(clo.WindMWFRS2ndPerpUsedRoofZoneList);
				WindMWFRS1stParaAutoRoofZoneList.Copy(clo.WindMWFRS1stParaAutoRoofZoneList);
				WindMWFRS1stParaUsedRoofZoneList.Copy(clo.WindMWFRS1stParaUsedRoofZoneList);
				WindMWFRS2ndParaAutoRoofZoneList.Copy(clo.WindMWFRS2ndParaAutoRoofZoneList);
				WindMWFRS2ndParaUsedRoofZoneList.Copy(clo.WindMWFRS2ndParaUsedRoofZoneList);
				WindMWFRS3rdParaAutoRoofZoneList.Copy(clo.WindMWFRS3rdParaAutoRoofZoneList);
				WindMWFRS3rdParaUsedRoofZoneList.Copy(clo.WindMWFRS3rdParaUsedRoofZoneList);
				WindMWFRS4thParaAutoRoofZoneList.Copy(clo.WindMWFRS4thParaAutoRoofZoneList);
				WindMWFRS4thParaUsedRoofZoneList.Copy(clo.WindMWFRS4thParaUsedRoofZoneList);


				// The target's FloorDOL is kept when it exists, or a new DOL is created, and then
				// the source values are copied into it. A null source leaves FloorDOL null. The
				// next three DOLs follow the same steps.
				FloorDOL = clo.FloorDOL == null ? null :
                    (FloorDOL == null ? new DOL() : FloorDOL);
				if (FloorDOL != null)
				{
					FloorDOL.Copy(clo.FloorDOL);
				}
				DeadOnlyDOL = clo.DeadOnlyDOL == null ? null :
                    (DeadOnlyDOL == null ? new DOL() : DeadOnlyDOL);
				if (DeadOnlyDOL != null)
				{
					DeadOnlyDOL.Copy(clo.DeadOnlyDOL);
				}
				SeismicDOL = clo.SeismicDOL == null ? null :
                    (SeismicDOL == null ? new DOL() : SeismicDOL);
				if (SeismicDOL != null)
				{
					SeismicDOL.Copy(clo.SeismicDOL);
				}
				PersonDOL = clo.PersonDOL == null ? null :
                    (PersonDOL == null ? new DOL() : PersonDOL);
				if (PersonDOL != null)
				{
					PersonDOL.Copy(clo.PersonDOL);
				}

				VibCheck = clo.VibCheck == null ? null :
                    (VibCheck == null ? new VibrationCheck() : VibCheck);
				// Checking the source is enough here: the line above left VibCheck non-null
				// exactly when clo.VibCheck is non-null.
				if (clo.VibCheck != null)
				{
					VibCheck.Copy(clo.VibCheck);
				}

				// The remaining settings are copied directly through their setters.
				MinimumRoofRegularLoad = clo.MinimumRoofRegularLoad;
				UseRoofRegularLoadAsMinimum = clo.UseRoofRegularLoadAsMinimum;
				IsFloorLiveLongTermLive = clo.IsFloorLiveLongTermLive;
				IsAtticFloorLiveLongTermLive = clo.IsAtticFloorLiveLongTermLive;
				DepthOfSoil = clo.DepthOfSoil;
                
				TopographicFactorWind = clo.TopographicFactorWind;
				HeightOfHillorEscarpment = clo.HeightOfHillorEscarpment;
				TopologyShapeType = clo.TopologyShapeType;
				HillWidth = clo.HillWidth;
				DistanceFromHillPeak = clo.DistanceFromHillPeak;
				IsOnHillSlopeSide = clo.IsOnHillSlopeSide;
				IsTopolgraphicFactorWindUserDefined = clo.IsTopolgraphicFactorWindUserDefined;

				ConsiderHillsOrEscarpments = clo.ConsiderHillsOrEscarpments;

				RainLoads = clo.RainLoads;
				RainLoad = clo.rainLoad;
				RainIntensity = clo.rainIntensity;


				// The source's SolarLoadingCondition value is assigned as it stands, without
				// calling Clone or Copy on it.
				SolarLoadingCondition = clo.SolarLoadingCondition;
				CsForFarmApplications = clo.CsForFarmApplications;
			}
        }
		#endregion
		/// <summary>
		/// Runs the base preparation first, then replaces each empty roof-zone list and an empty
		/// DragLoadConditionArray with null, so empty collections are stored as absent. After this
		/// the fields stay null until their getters are read. Clone and Equals read the fields
		/// directly, so they see null.
		/// </summary>
		protected override void GetObjectDataPreparation()
		{
			base.GetObjectDataPreparation();

            if (windCCAutoRoofZoneList != null && windCCAutoRoofZoneList.Count == 0)
                windCCAutoRoofZoneList = null;
            if (windCCUsedRoofZoneList != null && windCCUsedRoofZoneList.Count == 0)
                windCCUsedRoofZoneList = null;
            if (windCC2ndAutoRoofZoneList != null && windCC2ndAutoRoofZoneList.Count == 0)
                windCC2ndAutoRoofZoneList = null;
            if (windCC2ndUsedRoofZoneList != null && windCC2ndUsedRoofZoneList.Count == 0)
                windCC2ndUsedRoofZoneList = null;
            if (windMWFRS1stPerpAutoRoofZoneList != null && windMWFRS1stPerpAutoRoofZoneList.Count == 0)
                windMWFRS1stPerpAutoRoofZoneList = null;
            if (windMWFRS1stPerpUsedRoofZoneList != null && windMWFRS1stPerpUsedRoofZoneList.Count == 0)
                windMWFRS1stPerpUsedRoofZoneList = null;
            if (windMWFRS2ndPerpAutoRoofZoneList != null && windMWFRS2ndPerpAutoRoofZoneList.Count == 0)
                windMWFRS2ndPerpAutoRoofZoneList = null;
            if (windMWFRS2ndPerpUsedRoofZoneList != null && windMWFRS2ndPerpUsedRoofZoneList.Count == 0)
                windMWFRS2ndPerpUsedRoofZoneList = null;
            if (windMWFRS1stParaAutoRoofZoneList != null && windMWFRS1stParaAutoRoofZoneList.Count == 0)
                windMWFRS1stParaAutoRoofZoneList = null;
            if (windMWFRS1stParaUsedRoofZoneList != null && windMWFRS1stParaUsedRoofZoneList.Count == 0)
                windMWFRS1stParaUsedRoofZoneList = null;
            if (windMWFRS2ndParaAutoRoofZoneList != null && windMWFRS2ndParaAutoRoofZoneList.Count == 0)
                windMWFRS2ndParaAutoRoofZoneList = null;
            if (windMWFRS2ndParaUsedRoofZoneList != null && windMWFRS2ndParaUsedRoofZoneList.Count == 0)
                windMWFRS2ndParaUsedRoofZoneList = null;
            if (windMWFRS3rdParaAutoRoofZoneList != null && windMWFRS3rdParaAutoRoofZoneList.Count == 0)
                windMWFRS3rdParaAutoRoofZoneList = null;
            if (windMWFRS3rdParaUsedRoofZoneList != null && windMWFRS3rdParaUsedRoofZoneList.Count == 0)
                windMWFRS3rdParaUsedRoofZoneList = null;
            if (windMWFRS4thParaAutoRoofZoneList != null && windMWFRS4thParaAutoRoofZoneList.Count == 0)
                windMWFRS4thParaAutoRoofZoneList = null;
            if (windMWFRS4thParaUsedRoofZoneList != null && windMWFRS4thParaUsedRoofZoneList.Count == 0)
                windMWFRS4thParaUsedRoofZoneList = null;
            if (DragLoadConditionArray != null && DragLoadConditionArray.Count == 0)
                DragLoadConditionArray = null;
        }

		/// <summary>
		/// Marks the layout of saved data. Version 0 is data whose DOL Plate values may exceed 1.
		/// Current is 1, which new objects get from the default constructor.
		/// </summary>
		private enum FileVersion
		{
			WrongPlateMetalDOL = 0,
			Current = FileVersion.WrongPlateMetalDOL + 1
		}
		/// <summary>
		/// Compared with FileVersion in OnDeserialization. A value of 0 sends the object through
		/// the Plate clamp.
		/// </summary>
		private byte _serializedVersion;

		/// <summary>
		/// Runs through IDeserializationCallback after the whole object graph has been rebuilt, so
		/// the DOL members are fully loaded by then. For version-0 data, every DOL Plate above 1 is
		/// cut to 1 (for example, 1.15 becomes 1), including ManDOL from the base options. The
		/// version is then raised so a repeated call does nothing.
		/// </summary>
		public void OnDeserialization(object sender)
		{
			if (_serializedVersion == (byte)FileVersion.WrongPlateMetalDOL)
			{
				if (constrDOL.Plate > 1) constrDOL.Plate = 1;
				if (snowDOL.Plate > 1) snowDOL.Plate = 1;
				if (seismicDOL.Plate > 1) seismicDOL.Plate = 1;
				if (windDOL.Plate > 1) windDOL.Plate = 1;
				if (deadOnlyDOL.Plate > 1) deadOnlyDOL.Plate = 1;
				if (floorDOL.Plate > 1) floorDOL.Plate = 1;
				if (ManDOL.Plate > 1) ManDOL.Plate = 1;

				// we have updated to the latest file format version
				_serializedVersion = (byte)FileVersion.Current;
			}
		}
    }
}
