/*
 * Holds truss plating options on top of AlmedexPlatingOptions: extra settings live in private
 * fields behind plain properties, and Initialize writes a default for both inherited and local
 * settings. A `new` float indexer maps numbered slots up to 159 onto those settings, so callers
 * can read and write any option by number; booleans travel as 1 or 0 and enums as their integer
 * values. Copy duplicates another instance, the deserialization constructor upgrades older data by
 * checking the version field, and GetObjectData hands field capture to SerializationHelper. The
 * ConsiderList getter looks up a plating consider list on first read and caches it in the base
 * property.
 */
using LormeNix.BuildingCode;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Materials.Common.API;
using LormeNix.MaterialManagement.BusinessEntities.ExternalInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.EngMaterialsAPI;
using LormeNix.BuildingCode.NorthAmerica.Option.PlateTrussOption;
using Any = LormeNix.BuildingCode.NorthAmerica.Option.Any;
using LormeNix.EntityType.BusinessEntities;
using IOrganization = LormeNix.Common.IOrganization;
using Organization = LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Summary description for PlatingOptions.
    /// </summary>
    [Serializable]
    public class PlatingOptions : AlmedexPlatingOptions, ISettingsPluginProperties, ISerializable
    {
        /// <summary>
        /// field(boolean)       An attribute indicating whether or not minimum bite for concentrated loads is on.
        /// </summary>
        private bool minBiteForConcentratedLoads;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to use the perpendicular member reduction method.
        /// </summary>
        private bool perpMemberReduction;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to use the gross area method.
        /// </summary>
        private bool grossAreaMethod;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to check bearing plates.
        /// </summary>
        private bool bearingPlateCheck;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to check plastic metal.
        /// </summary>
        private bool plasticMetalCheck;

        /// <summary>
        /// field(float)         An attribute indicating the maximum plate extension.
        /// </summary>
        private float maxPlateExtension;

        /// <summary>
        /// field(float)         An attribute indicating the time per joint.
        /// </summary>
        private float timePerJoint;

        /// <summary>
        /// field(float)         An attribute indicating the eccentric joint moment.
        /// </summary>
        private float eccentricJointMoment;

        /// <summary>
        /// field(float)         An attribute indicating the moment area factor.
        /// </summary>
        private float momentAreaFactor;

        /// <summary>
        /// field(float)         An attribute indicating the moment area member factor.
        /// </summary>
        private float momentAreaMemberFactor;

        /// <summary>
        /// field(float)         An attribute indicating the moment area perpendicular factor.
        /// </summary>
        private float momentAreaPerpFactor;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to check metal shear.
        /// </summary>
        private bool metalShearCheck;

        /// <summary>
        /// field(UseTPlates)    An attribute indicating the usage of T plates.
        /// </summary>
        private UseTPlates useOfTPlates;

        /// <summary>
        /// field(float)         An attribute indicating the minimum T plating coverage.
        /// </summary>
        private float minTPlateCoverage;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to include isplit plates.
        /// </summary>
        private bool antiSplitPlates;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to stack plate bearings.
        /// </summary>
        private bool stackPlateBearings;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to use joint center plate locations.
        /// </summary>
        private bool jointCentersPlateLocations;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to include the plate tolerance heel joint.
        /// </summary>
        private bool plateToleranceHeelJoint;

        /// <summary>
        /// field(float)         An attribute indicating the plate tolerance heel plate.
        /// </summary>
        private float plateToleranceHeelPlate;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to exclude the span factor.
        /// </summary>
        private bool excludeSpanFactor;

        /// <summary>
        /// field(float)         An attribute indicating the turbo web factor.
        /// </summary>
        private float turbOWebFactor;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to plate the corner.
        /// </summary>
        private bool doNotPlateCorner;

        /// <summary>
        /// field(float)         An attribute indicating the grip reduction of additional factor on gross metal plate.
        /// </summary>
        private float gripReductionAddtlFactor;

        /// <summary>
        /// field(float)         An attribute indicating the tension reduction of additional factor on gross metal plate.
        /// </summary>
        private float tensionReductionAddtlFactor;

        /// <summary>
        /// field(float)         An attribute indicating the shear reduction of additional factor on gross metal plate.
        /// </summary>
        private float shearReductionAddtlFactor;

        /// <summary>
        /// field(float)         An attribute indicating the minimum span for the handling force.
        /// </summary>
        private float minSpanHandlingForce;

        /// <summary>
        /// field(float)         An attribute indicating the TPI 2002 angle tolerance in degrees.
        /// </summary>
        private float tpi2002Tolerance;

        /// <summary>
        /// field(int)           An attribute indicating the number of TPI 2002 moment equations.
        /// </summary>
        private int tpi2002MomentEquations;

        /// <summary>
        /// field(float)         An attribute indicating the fire retardent factor for green lumber. 
        /// </summary>
        private float fireRetardentGreenLumber;

        /// <summary>
        /// field(float)         An attribute indicating the fire retardent factor for dry lumber.
        /// </summary>
        private float fireRetardentDryLumber;

        /// <summary>
        /// field(float)         An attribute indicating the grip factor for preservative treated lumber.
        /// </summary>
        private float gripFactorPreservativeLumber;

        /// <summary>
        /// field(float)         An attribute indicating the preservative incised lumber.
        /// </summary>
        private float preservativeIncisedLumber;

        /// <summary>
        /// field(float)         An attribute indicating the quality control factor.
        /// </summary>
        private float qualityControlFactor;

        /// <summary>
        /// field(float)         An attribute indicating the flat plate quality control factor.
        /// </summary>
        private float flatPlateQualityControlFactor;

        /// <summary>
        /// field(float)         An attribute indicating the quality control factor increment.
        /// </summary>
        private float incrementQualityControlFactor;

        /// <summary>
        /// field(HingeAddtOptionsOnHinge) An attribute indicating the hinge options.
        /// </summary>
        private int addHingeShearPlate;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to center the hinge plate.
        /// </summary>
        private bool centerHinglePlate;

        /// <summary>
        /// field(float)         An attribute indicating the offset of the hinge plate.
        /// </summary>
        private float offsetHingePlate;

        /// <summary>
        /// field(float)         An attribute indicating the JSI value of the plate.
        /// </summary>
        private float userJSI;

        /// <summary>
        /// field(boolean)       An attribute indicating whether the required number of
        /// teeth are displayed on the PPM.
        /// </summary>
        private bool printRequiredTeethOnPPM;

        /// <summary>
        /// field(int)           An attribute indicating the minimum plate size truss type.
        /// </summary>
        private int minimumPlateSizeTrussType;  //older versions of the type were booleans.

        /// <summary>
        /// field(float)         An attribute indicating the minimum plate size width.
        /// </summary>
        private float minimumPlateSizeWidth;

        /// <summary>
        /// field(float)         An attribute indicating the minimum plate size length.
        /// </summary>
        private float minimumPlateSizeLength;

        /// <summary>
        /// field(float)         An attribute indicating the qr factor.
        /// </summary>
        private float qrFactor;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to jack rabbit.
        /// </summary>
        private bool jackRabbiT;

        /// <summary>
        /// field(float)         An attribute indicating the jack rabbit plate width.
        /// </summary>
        private float jackRabbitPlateWidth;

        /// <summary>
        /// field(float)         An attribute indicating the jack rabbit minimum plate length.
        /// </summary>
        private float jackRabbitMinPlateLength;

        /// <summary>
        /// field(float)         An attribute indicating the jack rabbit maximum plate length.
        /// </summary>
        private float jackRabbitMaxPlateLength;

        /// <summary>
        /// field(float)         An attribute indicating the jack rabbit maximum jack span.
        /// </summary>
        private float jackRabbitMaxJackSpan;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to retain/ignore the plate.
        /// </summary>
        private bool retainIgnoredPlate;

        /// <summary>
        /// field(float)         An attribute indicating the user JSI factor on metal plate connections.
        /// </summary>
        private float userJSIMetal;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to use the higher tension values.
        /// </summary>
        private bool useHigherTensionValues;

        /// <summary>
        /// field(float)         An attribute indicating the perpendicular member reduction factor.
        /// </summary>
        private float perpMemberRedFactor;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to include the TPI 2007 moment equations.
        /// </summary>
        private bool tPI2007UseCompFactor;

        /// <summary>
        /// field(int)           An attribute indicating the number of TPI 2007 moment equations.
        /// </summary>
        private int tPI2007MomentEquations;
        // InsetHeelPlate with Gauge Insetting

        /// <summary>
        /// field(int)           An attribute indicating an enumeration for the inset heel plates.
        /// </summary>
        private int insetHeelPlates;

        /// <summary>
        /// field(float)         An attribute indicating the resinset plate.
        /// </summary>
        private float insetPlateRes;

        /// <summary>
        /// field(float)         An attribute indicating the inset plate com.
        /// </summary>
        private float insetPlateCom;

        /// <summary>
        /// field(float)         An attribute indicating the inset plate AG.
        /// </summary>
        private float insetPlateAg;

        /// <summary>
        /// field(float)         An attribute indicating the inset plate ESS.
        /// </summary>
        private float insetPlateEss;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to avoid the face plate.
        /// </summary>
        private bool avoidFacePlate;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to use the simplified moment check.
        /// </summary>
        private bool useSimplifiedMomentCheck;

        /// <summary>
        /// field(GripFactorType)An attribute indicating the grip factor for chords.
        /// </summary>
        private GripFactorType gripFactorForChords;

        /// <summary>
        /// field(GripFactorType)An attribute indicating the grip factor for webs.
        /// </summary>
        private GripFactorType gripFactorForWebs;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to seat the plate.
        /// </summary>
        private bool seatPlate;

        /// <summary>
        /// field(float)         An attribute indicating the minimum cross section for webs.
        /// </summary>
        private float minCrossSectionForWebs;

        /// <summary>
        /// field(UseAPlates)    An attribute indicating the usage of A plates.
        /// </summary>
        private UseAPlates useOfAPlates;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to include the unblocked diaphram joints.
        /// </summary>
        private bool unblockedDiaphramJoints;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to use the single pass roller press.
        /// </summary>
        private bool useSinglePassRollerPress;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to use the lower Naional Buildiing Codes plate 
        /// values.
        ///</summary> 
        private bool useLowerNBCPlateValues;

        /// <summary>
        /// field(float)         An attribute indicating the perpendicular member reducation factor.
        /// </summary>
        private float perpMemberRedFactorTPI2014;

        /// <summary>
        /// field(boolean)       An attribute indicating whether to use the TPI 2014 Compression factor.
        /// </summary>
        private bool tPI2014UseCompFactor;

        /// <summary>
        /// field(float)         An attribute indicating a threshold for plating hanger supported joints with a flush
        /// plate for purlins instead of a normal plate.  
        /// </summary>
        private float minThresholdForHangerFlushPlate;

        /// <summary>
        /// ISettingsPluginProperties
        /// Provides a modifyable list of flags/properties that are known by the application.
        /// </summary>
        private PersistedPropertiesFlags _settingFlags;

        /// <summary>
        /// ISettingsPluginProperties
        /// a user defined name for the settings (if any)
        /// </summary>
        private string _settingName;

        /// <summary>
        /// Indicates if the '_settingFlags' property has been set to a non-default value
        /// </summary>
        private bool unique;

        /// <summary>
        /// Gets or sets whether or not the SettingFlags has been set.
        /// </summary>
        public bool Unique
        {
            // Only three places in this class change this value besides the setter. Initialize
            // resets it to false, the deserialization constructor sets it to true for data older
            // than version 1, and Copy takes it from a PlatingOptions source.
            get { return unique; }
            set { unique = value; }
        }

     /// <summary>
        /// version of the serialized data
        /// </summary>
        private sbyte version;

        /// <summary>
        /// current version of the serialized data
        /// </summary>
        private const sbyte currentVersion = 2;

        /// <summary>
        /// Object constructor.
        /// </summary>
        public PlatingOptions() : base()
        {
            // Marks a newly built object as current-format data. The deserialization constructor
            // and Copy assign the same constant at their end, so objects coming out of each of
            // these paths hold version 2.
            this.version = PlatingOptions.currentVersion;
        }



        /// <summary>
        /// Deserialize PlatingOptions
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public PlatingOptions(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // the FlatPlateQualityControlFactor is current version = 2
            if (version < 2 && FlatPlateQualityControlFactor > 1)
            {
                // Upgrade step for data older than version 2: a flat-plate quality-control factor
                // above 1 is clamped to exactly 1.0. For example, a stored 1.25 becomes 1.0, while
                // a stored 0.9 or 1.0 is kept. The test reads version before this constructor
                // assigns it, so it sees whatever value the field holds after base(info, context)
                // returns.
                FlatPlateQualityControlFactor = (float)1.0;
            }

            // This second upgrade step also depends on the version value left after base
            // construction. Both checks must run before version is restamped below, or neither
            // would ever fire.
            if (version < 1)
            {
                // For data older than version 1 this is the only way Unique becomes true during
                // loading. Data at version 1 or later keeps whatever value the field already
                // holds.
                unique = true;
            }

            // Assigned last so both upgrade checks above see the pre-upgrade version. Moving this
            // line earlier would make them compare against 2 and skip every upgrade.
            this.version = PlatingOptions.currentVersion;
        }

        /// <summary>
        /// Initialize the data.
        /// </summary>
        public override void Initialize()
        {
            // Base defaults are applied first and the assignments below then overwrite inherited
            // settings, so the value written here wins for each inherited property set in this
            // method. Calling the base after these lines would put those inherited properties back
            // to the base values.
            base.Initialize();

            //type
            MinPlateRatioX = 0;
            // Slots 1 and 2 of the indexer read and write these two ratios. Both start at 0, so
            // the getter's fallback 0 for unknown slots looks the same as these defaults.
            MinPlateRatioY = 0;

            //use float
            GripFactor = 1;
            // GripFactor, TensionFactor and ShearFactor all start at 1 and map to indexer slots 3,
            // 4 and 5.
            TensionFactor = 1;
            ShearFactor = 1;
            DistanceOnSliders = 24;
            GripFactorForGreenLumber = (float)0.8;
            LeftHeelFactor = (float)1.0;
            RightHeelFactor = (float)1.0;
            NetSectionCoverage = (float)1.0;
            AsymmetricPlating = false;
            EndDistance = (float)0.25;
            EdgeDistance = (float)0.25;
            PlatingTolerance = (float)0.25;

            // int
            BlockedSpliceTension = true;
            // BlockSplicingOptions is whole-numbered. Through indexer slot 16 a written float is
            // rounded by Convert.ToInt16, so writing 2.6 stores 3.
            BlockSplicingOptions = 0;

            //float
            MinHandlingForce = (float)375.0;
            MinBiteForWebs = (float)1.5;
            MaxUncoveredPart = (float)0.5;
            SliderFactor = (float)1.0;
            MinBiteWebsParallelToChord = (float)0.0;
            MaxSizeOfDennyTriangle = (float)1.0;
            MinBiteIntoWeb = (float)0.1;
            MaxUncoveredLenAtPeak = (float)8.0;
            // The peak and heel uncovered-length limits (slots 25 and 26) start at different
            // values: 8.0 at the peak, 6.0 at the heel.
            MaxUncoveredLenAtHeel = (float)6.0;

            //use bool
            OrientPlates = true;

            // int 
            OverhangPlating = 98;

            //use float
            MaxPlateLengthAtHeel = (float)20.0;
            AddOneWedgePlateLength = (float)3.0;
            // One-wedge and two-wedge extra plate lengths are separate settings, slots 30 and 31,
            // with defaults 3.0 and 20.0.
            AddTwoWedgePlateLength = (float)20.0;

            // use bool
            IncludeNonStockPlates = false;

            LenBetweenTopAndBottomChord = (float)3.0;
            // Slots 33 and 34 of the indexer map to these two distances.
            DistanceBetweenBlockTiePlates = (float)48.0;

            // use bool
            PlateInventoryOnly = true;
            PlateUseOpenAreas = true;
            PlumbPlateForSymmetricPeak = true;
            // These four flags all default to true and are read back through the indexer as 1.0
            // (slots 35 to 38).
            SplitPlateBeforeGauge = true;

            // int
            ConvertForcesB4Reduction = 3;

            // use bool
            AsymmetricB4Gauge = true;

            // use float
            AreaSavedB4NonCentredPlate = (float)50.0;

            // bool
            OptimisePlateTolLoss = true;

            // use float
            MaxPartOfHeelAllowedToUnplated = (float)0.5;

            // bool
            OverlappingPlates = false;

            // use float
            LoadToGrainStep = (float)90.0;
            // LoadToGrainStep and LoadToPlateStep share the default 90.0 but are independent
            // settings, slots 45 and 46.
            LoadToPlateStep = (float)90.0;

            // use int
            SpanRangesForMinPlates = 6;
            // SpanRangesForMinPlates, set to 6 just above, also backs the
            // AddTiePlatesToTCReinforcingWeb helper. That helper reads true only for exactly 1, so
            // with these defaults it reports false.
            ChordSizeRangesForMinPlates = 7;

            // use float
            MinBotChordLenOverBearing = (float)2.0;
            // The bottom-chord and top-chord lengths over bearing are separate settings, slots 49
            // and 50.
            MinTopChordLenOverBearing = (float)0.5;

            // use bool
            PlateForHandling = true;

            // use int
            ReduceShearLines = 1;

            // use float
            MinBearingCoverage = (float)0.01;
            MinConnectionCoverage = (float)0.25;
            MinSpanForLargeTruss = (float)720.0;
            // These four coverage, span and handling-force values map to indexer slots 53 to 56.
            MinHanForceForLargeTrusses = (float)1000.0;

            // use bool
            TensionCheckToGrain = false;

            // use float
            CheckLimitOnShearArea = (float)0.0;

            // use bool
            MarkupPlateCost = false;

            TensionStepAngle = (float)90.0;
            // TensionStepAngle and ShearStepAngle are slots 60 and 61. Their defaults differ: 90.0
            // for tension and 30.0 for shear.
            ShearStepAngle = (float)30.0;

            // use int
            PerimeterViolations = PerimViolations.NotAllowed;//0

            //use float
            MaxStackChordSpacing = (float)14.0;
            // Slots 63 and 64 map to these two stacked-chord values.
            StackedChordIntertiaFactor = (float)1.0;

            //use int
            PlateSymmetric = PlateTrussSymmetric.IgnoreSplicesOverhangsExtensions;//4

            // use float
            AMSGripFactor = (float)1.5;
            SqCutWebsTensionFactor = (float)1.5;
            SqCutWebsCompressionFactor = (float)1.5;
            MinPlateSizeTolerance = (float)0.0;
            MaxStackPlateFlat = (float)76.0;
            MaxStackPlateEdge = (float)36.0;
            // The three stack-plate limits (flat, edge, cant) map to slots 70, 71 and 72 in that
            // order.
            MaxStackPlateCant = (float)12.0;

            //use int
            DefaultPlateType = 0;

            //use bool      
            PlateOverstressed = false;

            // use float
            MinPosiStrutForce = (float)200.0;
            // MinPosiStrutForce and MaxWidthVertArea are slots 75 and 76.
            MaxWidthVertArea = (float)36.0;

            // use bool
            ApplyMinBite = false;

            // use int
            NonStructuralMemberOptions = NonStructMemberOptions.PlateSeperately;//2

            //use float
            TiePlateRibbonBlock = (float)0.0;

            //use int
            NumDefaultPlateLabel = 8;

            // use bool
            SplitJoint = false;

            // use float
            MinDistPlateTruss = (float)0.0;

            // use bool
            ShearPlateGirderHeels = true;

            // use bool
            SplitPlate = false;
            // UseBiggerPlate is slot 87 of the indexer, not next to SplitPlate, which is slot 84.
            UseBiggerPlate = true;

            // use float
            StepSizeX = (float)0.0;
            // Both step sizes start at zero and map to no indexer slot in this class.
            StepSizeY = (float)0.0;

            // two types: bool and float
            MinBiteForConcentratedLoads = true;

            // use bool
            PerpMemberReduction = false;
            // The first of this class's own settings: from here on, each assignment goes through a
            // property backed by a private field declared above.
            GrossAreaMethod = false;
            BearingPlateCheck = false;
            PlasticMetalCheck = false;

            // use float
            MaxPlateExtension = (float)1.5;

            // TimePerJoint through MomentAreaPerpFactor occupy consecutive slots 91 to 95. The
            // three moment-area factors share the default 1.0.
            TimePerJoint = (float)0.0;
            EccentricJointMoment = (float)600.0;
            MomentAreaFactor = (float)1.0;
            MomentAreaMemberFactor = (float)1.0;
            MomentAreaPerpFactor = (float)1.0;

            // use bool
            MetalShearCheck = false;

            // use int
            UseOfTPlates = UseTPlates.IfRequired;

            // use float
            MinTPlateCoverage = (float)1.5;

            // use bool
            AntiSplitPlates = false;
            // Slot 100 has no case in either branch of the indexer, so StackPlateBearings is
            // reached at slot 101, immediately after AntiSplitPlates at 99.
            StackPlateBearings = false;
            JointCentersPlateLocations = true;
            PlateToleranceHeelJoint = false;
            PlateToleranceHeelPlate = (float)0.0;
            // PlateToleranceHeelJoint is a flag and PlateToleranceHeelPlate a float; they sit in
            // neighbouring slots 103 and 104.
            ExcludeSpanFactor = false;

            // use float
            TurbOWebFactor = (float)0.0;

            // use bool
            DoNotPlateCorner = false;

            // use float
            GripReductionAddtlFactor = (float)0.0;
            TensionReductionAddtlFactor = (float)0.0;
            // The three additional reduction factors for gross metal start at 0.0 and map to slots
            // 108, 109 and 110.
            ShearReductionAddtlFactor = (float)0.0;
            MinSpanHandlingForce = (float)192.0;
            // The backing field for this property is named tpi2002Tolerance. The property name
            // adds Degrees, and the indexer uses slot 112.
            TPI2002ToleranceDegrees = (float)10.0;

            // use int
            TPI2002MomentEquations = 5;

            // use float
            FireRetardentGreenLumber = (float)0.6;
            FireRetardentDryLumber = (float)0.8;
            GripFactorPreservativeLumber = (float)0.8;
            // Treated-lumber factors (slots 114 to 117) get their own defaults: 0.6, 0.8, 0.8 and
            // 0.5 in order.
            PreservativeIncisedLumber = (float)0.5;
            QualityControlFactor = (float)1.25;
            FlatPlateQualityControlFactor = (float)1.0;
            // FlatPlateQualityControlFactor starts at 1.0. This equals the ceiling that the
            // deserialization constructor enforces on data older than version 2, so a fresh
            // default is never clamped.
            IncrementQualityControlFactor = (float)0.05;

            // use int
            AddHingeShearPlate = 0;

            // use bool
            CenterHinglePlate = false;

            // use float
            OffsetHingePlate = (float)0.0;
            // UserJSI starts at 1.0, as does UserJSIMetal further down. They are separate
            // settings, slots 124 and 136.
            UserJSI = (float)1.0;

            // use bool
            PrintRequiredTeethOnPPM = false;

            // use int
            MinimumPlateSizeTrussType = 0;

            // use float
            MinimumPlateSizeWidth = (float)1.0;
            MinimumPlateSizeLength = (float)1.0;
            // The minimum plate size width and length and QrFactor all start at 1.0 (slots 127 to
            // 129).
            QrFactor = (float)1.0;

            // use bool
            JackRabbiT = false;

            // use float
            JackRabbitPlateWidth = (float)0.0;
            JackRabbitMinPlateLength = (float)0.0;
            JackRabbitMaxPlateLength = (float)0.0;
            // The four jack rabbit dimensions start at 0.0 while the JackRabbiT flag above starts
            // false; they occupy slots 131 to 134.
            JackRabbitMaxJackSpan = (float)0.0;

            // use bool
            RetainIgnoredPlate = false;

            // use float
            UserJSIMetal = (float)1.0;

            // use bool
            UseHigherTensionValues = false;

            // use float
            PerpMemberRedFactor = (float)0.5;

            // use bool
            TPI2007UseCompFactor = true;

            // use int
            TPI2007MomentEquations = 5;
            // TPI2007MomentEquations and TPI2002MomentEquations both default to 5 but are stored
            // separately, slots 141 and 113.
            InsetHeelPlates = 0;

            // use float
            InsetPlateRes = (float)0.0;
            InsetPlateCom = (float)0.0;
            InsetPlateAg = (float)0.0;
            // The four inset plate values (slots 143 to 146) start at 0.0 alongside
            // InsetHeelPlates at 0.
            InsetPlateEss = (float)0.0;

            // use bool
            AvoidFacePlate = false;

            // use boolean
            UseSimplifiedMomentCheck = false;

            // use int
            GripFactorForChords = GripFactorType.TrussLevel;//0
            // Chords and webs each get their own grip factor type (slots 149 and 150), both
            // starting at TrussLevel.
            GripFactorForWebs = GripFactorType.TrussLevel;

            // use bool
            SeatPlate = false;

            // use float
            MinCrossSectionForWebs = (float)0.0;

            // use int
            UseOfAPlates = UseAPlates.AsInInventory;

            // use bool
            UnblockedDiaphramJoints = false;
            UseSinglePassRollerPress = false;
            // These three flags are read through the indexer with a conditional and written with a
            // test for f > 0 (slots 154 to 156).
            UseLowerNBCPlateValues = false;

            // use float
            PerpMemberRedFactorTPI2014 = (float)0.0;

            // use bool
            TPI2014UseCompFactor = true;

            // use float
            MinThresholdForHangerFlushPlate = (float)1500.0;

            // Resetting the flags, name and Unique together keeps an object that holds only
            // defaults from carrying export settings left from an earlier configuration.
            SettingFlags = (PersistedPropertiesFlags)0;//Intialize to an Unset value. 
            SettingName = string.Empty;
            this.Unique = false;
        }

        /// <summary>
        /// Indexor method.
        /// e.g Plate op;  op = plate[0];
        /// </summary>
        public new float this[int iIndex]
        {
            // Because this indexer is declared new rather than override, code that holds an
            // AlmedexPlatingOptions reference calls the base indexer. Only a reference typed as
            // PlatingOptions reaches these slots.
            get
            {
                // Starting at 0 makes every slot without a case return 0. This covers values below
                // 1, slot 100, anything above 159 and the retired slot 137, so a caller cannot
                // tell an unknown slot from a stored zero.
                float f = 0;
                switch (iIndex)
                {
                    // Plain float settings are returned as stored, with no scaling or unit
                    // conversion.
                    case 1:
                        f = MinPlateRatioX;
                        break;
                    case 2:
                        f = MinPlateRatioY;
                        break;
                    case 3:
                        f = GripFactor;
                        break;
                    case 4:
                        f = TensionFactor;
                        break;
                    case 5:
                        f = ShearFactor;
                        break;
                    case 6:
                        f = DistanceOnSliders;
                        break;
                    case 7:
                        f = GripFactorForGreenLumber;
                        break;
                    case 8:
                        f = LeftHeelFactor;
                        break;
                    case 9:
                        f = RightHeelFactor;
                        break;
                    case 10:
                        f = NetSectionCoverage;
                        break;
                    case 11:
                        // Booleans go through Convert.ToInt16, which yields 1 for true and 0 for
                        // false, so a true AsymmetricPlating reads back as 1.0f.
                        f = Convert.ToInt16(AsymmetricPlating);
                        break;
                    case 12:
                        f = EndDistance;
                        break;
                    case 13:
                        f = EdgeDistance;
                        break;
                    case 14:
                        f = PlatingTolerance;
                        break;
                    case 15:
                        f = Convert.ToInt16(BlockedSpliceTension);
                        break;
                    case 16:
                        // Whole-numbered options widen implicitly to float. Whole numbers up to
                        // 16,777,216 in magnitude convert exactly, so option codes survive the
                        // round trip.
                        f = BlockSplicingOptions;
                        break;
                    case 17:
                        f = Convert.ToInt16(MinBiteForConcentratedLoads);
                        break;
                    case 18:
                        f = MinHandlingForce;
                        break;
                    case 19:
                        f = MinBiteForWebs;
                        break;
                    case 20:
                        f = MaxUncoveredPart;
                        break;
                    case 21:
                        f = SliderFactor;
                        break;
                    case 22:
                        f = MinBiteWebsParallelToChord;
                        break;
                    case 23:
                        f = MaxSizeOfDennyTriangle;
                        break;
                    case 24:
                        f = MinBiteIntoWeb;
                        break;
                    case 25:
                        f = MaxUncoveredLenAtPeak;
                        break;
                    case 26:
                        f = MaxUncoveredLenAtHeel;
                        break;
                    case 27:
                        f = Convert.ToInt16(OrientPlates);
                        break;
                    case 28:
                        // OverhangPlating defaults to 98 in Initialize, and this slot reads it
                        // back as exactly 98.0f.
                        f = OverhangPlating;
                        break;
                    case 29:
                        f = MaxPlateLengthAtHeel;
                        break;
                    case 30:
                        f = AddOneWedgePlateLength;
                        break;
                    case 31:
                        f = AddTwoWedgePlateLength;
                        break;
                    case 32:
                        f = Convert.ToInt16(IncludeNonStockPlates);
                        break;
                    case 33:
                        f = LenBetweenTopAndBottomChord;
                        break;
                    case 34:
                        f = DistanceBetweenBlockTiePlates;
                        break;
                    case 35:
                        f = Convert.ToInt16(PlateInventoryOnly);
                        break;
                    case 36:
                        f = Convert.ToInt16(PlateUseOpenAreas);
                        break;
                    case 37:
                        f = Convert.ToInt16(PlumbPlateForSymmetricPeak);
                        break;
                    case 38:
                        f = Convert.ToInt16(SplitPlateBeforeGauge);
                        break;
                    case 39:
                        // ConvertForcesB4Reduction is a whole number. Its default 3 comes back as
                        // 3.0f, and writes through slot 39 are rounded before storage.
                        f = ConvertForcesB4Reduction;
                        break;
                    case 40:
                        f = Convert.ToInt16(AsymmetricB4Gauge);
                        break;
                    case 41:
                        f = AreaSavedB4NonCentredPlate;
                        break;
                    case 42:
                        f = Convert.ToInt16(OptimisePlateTolLoss);
                        break;
                    case 43:
                        f = MaxPartOfHeelAllowedToUnplated;
                        break;
                    case 44:
                        f = Convert.ToInt16(OverlappingPlates);
                        break;
                    case 45:
                        f = LoadToGrainStep;
                        break;
                    case 46:
                        f = LoadToPlateStep;
                        break;
                    case 47:
                        // This slot exposes the same stored number that
                        // AddTiePlatesToTCReinforcingWeb reinterprets as a flag.
                        f = SpanRangesForMinPlates;
                        break;
                    case 48:
                        f = ChordSizeRangesForMinPlates;
                        break;
                    case 49:
                        f = MinBotChordLenOverBearing;
                        break;
                    case 50:
                        f = MinTopChordLenOverBearing;
                        break;
                    case 51:
                        f = Convert.ToInt16(PlateForHandling);
                        break;
                    case 52:
                        f = ReduceShearLines;
                        break;
                    case 53:
                        f = MinBearingCoverage;
                        break;
                    case 54:
                        f = MinConnectionCoverage;
                        break;
                    case 55:
                        f = MinSpanForLargeTruss;
                        break;
                    case 56:
                        f = MinHanForceForLargeTrusses;
                        break;
                    case 57:
                        f = Convert.ToInt16(TensionCheckToGrain);
                        break;
                    case 58:
                        f = CheckLimitOnShearArea;
                        break;
                    case 59:
                        f = Convert.ToInt16(MarkupPlateCost);
                        break;
                    case 60:
                        f = TensionStepAngle;
                        break;
                    case 61:
                        f = ShearStepAngle;
                        break;
                    case 62:
                        // The enum is cast to int before widening, so the slot yields the member's
                        // underlying number rather than its name.
                        f = (int)PerimeterViolations;
                        break;
                    case 63:
                        f = MaxStackChordSpacing;
                        break;
                    case 64:
                        f = StackedChordIntertiaFactor;
                        break;
                    case 65:
                        // Same enum-to-number conversion as slot 62. The setter casts the rounded
                        // number back to PlateTrussSymmetric.
                        f = (int)PlateSymmetric;
                        break;
                    case 66:
                        f = AMSGripFactor;
                        break;
                    case 67:
                        f = SqCutWebsTensionFactor;
                        break;
                    case 68:
                        f = SqCutWebsCompressionFactor;
                        break;
                    case 69:
                        f = MinPlateSizeTolerance;
                        break;
                    case 70:
                        f = MaxStackPlateFlat;
                        break;
                    case 71:
                        f = MaxStackPlateEdge;
                        break;
                    case 72:
                        f = MaxStackPlateCant;
                        break;
                    case 73:
                        f = DefaultPlateType;
                        break;
                    case 74:
                        f = Convert.ToInt16(PlateOverstressed);
                        break;
                    case 75:
                        f = MinPosiStrutForce;
                        break;
                    case 76:
                        f = MaxWidthVertArea;
                        break;
                    case 77:
                        f = Convert.ToInt16(ApplyMinBite);
                        break;
                    case 78:
                        // NonStructuralMemberOptions is read as its underlying integer, the same
                        // way as slots 62 and 65.
                        f = (int)NonStructuralMemberOptions;
                        break;
                    case 79:
                        f = TiePlateRibbonBlock;
                        break;
                    case 80:
                        f = NumDefaultPlateLabel;
                        break;
                    case 81:
                        f = Convert.ToInt16(SplitJoint);
                        break;
                    case 82:
                        f = MinDistPlateTruss;
                        break;
                    case 83:
                        f = Convert.ToInt16(ShearPlateGirderHeels);
                        break;
                    case 84:
                        f = Convert.ToInt16(SplitPlate);
                        break;
                    case 85:
                        // Slots 85 to 89 are flags read as 1 or 0. UseBiggerPlate is placed among
                        // them at 87.
                        f = Convert.ToInt16(PerpMemberReduction);
                        break;
                    case 86:
                        f = Convert.ToInt16(GrossAreaMethod);
                        break;
                    case 87:
                        f = Convert.ToInt16(UseBiggerPlate);
                        break;
                    case 88:
                        f = Convert.ToInt16(BearingPlateCheck);
                        break;
                    case 89:
                        f = Convert.ToInt16(PlasticMetalCheck);
                        break;
                    case 90:
                        f = MaxPlateExtension;
                        break;
                    case 91:
                        f = TimePerJoint;
                        break;
                    case 92:
                        f = EccentricJointMoment;
                        break;
                    case 93:
                        f = MomentAreaFactor;
                        break;
                    case 94:
                        f = MomentAreaMemberFactor;
                        break;
                    case 95:
                        f = MomentAreaPerpFactor;
                        break;
                    case 96:
                        f = Convert.ToInt16(MetalShearCheck);
                        break;
                    case 97:
                        // UseOfTPlates travels as its underlying integer. Writing a float rounds
                        // it with Convert.ToInt16 and casts the result back to UseTPlates.
                        f = (int)UseOfTPlates;
                        break;
                    case 98:
                        f = MinTPlateCoverage;
                        break;
                    case 99:
                        f = Convert.ToInt16(AntiSplitPlates);
                        break;
                    // No case exists for slot 100, so the numbering jumps from 99 to 101. Reading
                    // slot 100 returns the default 0 set before the switch.
                    case 101:
                        f = Convert.ToInt16(StackPlateBearings);
                        break;
                    case 102:
                        f = Convert.ToInt16(JointCentersPlateLocations);
                        break;
                    case 103:
                        f = Convert.ToInt16(PlateToleranceHeelJoint);
                        break;
                    case 104:
                        f = PlateToleranceHeelPlate;
                        break;
                    case 105:
                        f = Convert.ToInt16(ExcludeSpanFactor);
                        break;
                    case 106:
                        f = TurbOWebFactor;
                        break;
                    case 107:
                        f = Convert.ToInt16(DoNotPlateCorner);
                        break;
                    case 108:
                        f = GripReductionAddtlFactor;
                        break;
                    case 109:
                        f = TensionReductionAddtlFactor;
                        break;
                    case 110:
                        f = ShearReductionAddtlFactor;
                        break;
                    case 111:
                        f = MinSpanHandlingForce;
                        break;
                    case 112:
                        f = TPI2002ToleranceDegrees;
                        break;
                    case 113:
                        // TPI2002MomentEquations is an int property; its default 5 reads as 5.0f.
                        f = TPI2002MomentEquations;
                        break;
                    case 114:
                        f = FireRetardentGreenLumber;
                        break;
                    case 115:
                        f = FireRetardentDryLumber;
                        break;
                    case 116:
                        f = GripFactorPreservativeLumber;
                        break;
                    case 117:
                        f = PreservativeIncisedLumber;
                        break;
                    case 118:
                        f = QualityControlFactor;
                        break;
                    case 119:
                        // This slot reads the flat-plate factor after any clamp the
                        // deserialization constructor applied, so data loaded from version 1 never
                        // shows more than 1.0 here.
                        f = FlatPlateQualityControlFactor;
                        break;
                    case 120:
                        f = IncrementQualityControlFactor;
                        break;
                    case 121:
                        // AddHingeShearPlate is stored as a plain int, so this slot returns its
                        // number directly.
                        f = AddHingeShearPlate;
                        break;
                    case 122:
                        f = Convert.ToInt16(CenterHinglePlate);
                        break;
                    case 123:
                        f = OffsetHingePlate;
                        break;
                    case 124:
                        f = UserJSI;
                        break;
                    case 125:
                        f = Convert.ToInt16(PrintRequiredTeethOnPPM);
                        break;
                    case 126:
                        // Stored as an int, so slot 126 returns whole values even though the
                        // setter accepts fractions and rounds them.
                        f = MinimumPlateSizeTrussType;
                        break;
                    case 127:
                        f = MinimumPlateSizeWidth;
                        break;
                    case 128:
                        f = MinimumPlateSizeLength;
                        break;
                    case 129:
                        f = QrFactor;
                        break;
                    case 130:
                        f = Convert.ToInt16(JackRabbiT);
                        break;
                    case 131:
                        f = JackRabbitPlateWidth;
                        break;
                    case 132:
                        f = JackRabbitMinPlateLength;
                        break;
                    case 133:
                        f = JackRabbitMaxPlateLength;
                        break;
                    case 134:
                        f = JackRabbitMaxJackSpan;
                        break;
                    case 135:
                        f = Convert.ToInt16(RetainIgnoredPlate);
                        break;
                    case 136:
                        f = UserJSIMetal;
                        break;
                    case 137:
                        // Slot 137 has no case in the setter, so writing to it changes nothing,
                        // and reading always gives 0 whatever was written.
                        f = 0; // Deprecated just return 0
                        break;

                    case 138:
                        f = Convert.ToInt16(UseHigherTensionValues);
                        break;
                    case 139:
                        f = PerpMemberRedFactor;
                        break;
                    case 140:
                        f = Convert.ToInt16(TPI2007UseCompFactor);
                        break;
                    case 141:
                        f = TPI2007MomentEquations;
                        break;
                    case 142:
                        f = InsetHeelPlates;
                        break;
                    case 143:
                        f = InsetPlateRes;
                        break;
                    case 144:
                        f = InsetPlateCom;
                        break;
                    case 145:
                        f = InsetPlateAg;
                        break;
                    case 146:
                        f = InsetPlateEss;
                        break;
                    case 147:
                        // This uses a conditional instead of Convert.ToInt16 but yields the same 1
                        // or 0 as the other flag slots.
                        f = AvoidFacePlate ? 1 : 0;
                        break;
                    case 148:
                        f = Convert.ToInt16(UseSimplifiedMomentCheck);
                        break;
                    case 149:
                        // Chord and web grip factor types are read as their underlying integers
                        // (slots 149 and 150).
                        f = (int)GripFactorForChords;
                        break;
                    case 150:
                        f = (int)GripFactorForWebs;
                        break;
                    case 151:
                        f = SeatPlate ? 1 : 0;
                        break;
                    case 152:
                        f = MinCrossSectionForWebs;
                        break;
                    case 153:
                        // UseOfAPlates is read as its integer value and written back through a
                        // cast from the rounded float.
                        f = (int)UseOfAPlates;
                        break;
                    case 154:
                        f = UnblockedDiaphramJoints ? 1 : 0;
                        break;
                    case 155:
                        f = this.UseSinglePassRollerPress ? 1 : 0;
                        break;
                    case 156:
                        f = this.UseLowerNBCPlateValues ? 1 : 0;
                        break;
                    case 157:
                        f = PerpMemberRedFactorTPI2014;
                        break;
                    case 158:
                        f = Convert.ToInt16(TPI2014UseCompFactor);
                        break;
                    case 159:
                        // Slot 159 is the highest slot handled. Any larger index falls to the
                        // default and returns 0.
                        f = MinThresholdForHangerFlushPlate;
                        break;
                    default:
                        break;
                }

                // Only one case runs per call, so reading a slot has no side effect on any
                // setting.
                return f;
            }
            set
            {
                // Each case converts the float back to its property's type. Slots 100 and 137 and
                // any unknown slot fall to the default branch and are ignored without error.
                float f = value;

                switch (iIndex)
                {
                    case 1:
                        // Float settings are stored exactly as given. No range check is applied,
                        // so negative or out-of-range values are kept as written.
                        MinPlateRatioX = f;
                        break;
                    case 2:
                        MinPlateRatioY = f;
                        break;
                    case 3:
                        GripFactor = f;
                        break;
                    case 4:
                        TensionFactor = f;
                        break;
                    case 5:
                        ShearFactor = f;
                        break;
                    case 6:
                        DistanceOnSliders = f;
                        break;
                    case 7:
                        GripFactorForGreenLumber = f;
                        break;
                    case 8:
                        LeftHeelFactor = f;
                        break;
                    case 9:
                        RightHeelFactor = f;
                        break;
                    case 10:
                        NetSectionCoverage = f;
                        break;
                    case 11:
                        // Convert.ToBoolean on a float is true for any nonzero value. Writing 1,
                        // 0.5 or -1 sets AsymmetricPlating to true; only 0 gives false.
                        AsymmetricPlating = Convert.ToBoolean(f);
                        break;
                    case 12:
                        EndDistance = f;
                        break;
                    case 13:
                        EdgeDistance = f;
                        break;
                    case 14:
                        PlatingTolerance = f;
                        break;
                    case 15:
                        BlockedSpliceTension = Convert.ToBoolean(f);
                        break;
                    case 16:
                        // Convert.ToInt16 rounds to the nearest integer with ties to even, so 2.5
                        // stores 2 and 3.5 stores 4. It throws OverflowException for values
                        // outside -32768 to 32767, which escapes the setter.
                        BlockSplicingOptions = Convert.ToInt16(f);
                        break;
                    case 17:
                        MinBiteForConcentratedLoads = Convert.ToBoolean(f);
                        break;
                    case 18:
                        MinHandlingForce = f;
                        break;
                    case 19:
                        MinBiteForWebs = f;
                        break;
                    case 20:
                        MaxUncoveredPart = f;
                        break;
                    case 21:
                        SliderFactor = f;
                        break;
                    case 22:
                        MinBiteWebsParallelToChord = f;
                        break;
                    case 23:
                        MaxSizeOfDennyTriangle = f;
                        break;
                    case 24:
                        MinBiteIntoWeb = f;
                        break;
                    case 25:
                        MaxUncoveredLenAtPeak = f;
                        break;
                    case 26:
                        MaxUncoveredLenAtHeel = f;
                        break;
                    case 27:
                        OrientPlates = Convert.ToBoolean(f);
                        break;
                    case 28:
                        // OverhangPlating uses the same rounding as slot 16. The default 98
                        // round-trips exactly through getter and setter.
                        OverhangPlating = Convert.ToInt16(f);
                        break;
                    case 29:
                        MaxPlateLengthAtHeel = f;
                        break;
                    case 30:
                        AddOneWedgePlateLength = f;
                        break;
                    case 31:
                        AddTwoWedgePlateLength = f;
                        break;
                    case 32:
                        IncludeNonStockPlates = Convert.ToBoolean(f);
                        break;
                    case 33:
                        LenBetweenTopAndBottomChord = f;
                        break;
                    case 34:
                        DistanceBetweenBlockTiePlates = f;
                        break;
                    case 35:
                        PlateInventoryOnly = Convert.ToBoolean(f);
                        break;
                    case 36:
                        PlateUseOpenAreas = Convert.ToBoolean(f);
                        break;
                    case 37:
                        PlumbPlateForSymmetricPeak = Convert.ToBoolean(f);
                        break;
                    case 38:
                        SplitPlateBeforeGauge = Convert.ToBoolean(f);
                        break;
                    case 39:
                        // A fractional write such as 2.7 becomes 3 here, so reading slot 39
                        // afterwards returns 3.0f rather than the value written.
                        ConvertForcesB4Reduction = Convert.ToInt16(f);
                        break;
                    case 40:
                        AsymmetricB4Gauge = Convert.ToBoolean(f);
                        break;
                    case 41:
                        AreaSavedB4NonCentredPlate = f;
                        break;
                    case 42:
                        OptimisePlateTolLoss = Convert.ToBoolean(f);
                        break;
                    case 43:
                        MaxPartOfHeelAllowedToUnplated = f;
                        break;
                    case 44:
                        OverlappingPlates = Convert.ToBoolean(f);
                        break;
                    case 45:
                        LoadToGrainStep = f;
                        break;
                    case 46:
                        LoadToPlateStep = f;
                        break;
                    case 47:
                        // Writing this slot also changes what AddTiePlatesToTCReinforcingWeb
                        // reports: writing 1.2 rounds to 1, which makes that helper read true.
                        SpanRangesForMinPlates = Convert.ToInt16(f);
                        break;
                    case 48:
                        ChordSizeRangesForMinPlates = Convert.ToInt16(f);
                        break;
                    case 49:
                        MinBotChordLenOverBearing = f;
                        break;
                    case 50:
                        MinTopChordLenOverBearing = f;
                        break;
                    case 51:
                        PlateForHandling = Convert.ToBoolean(f);
                        break;
                    case 52:
                        ReduceShearLines = Convert.ToInt16(f);
                        break;
                    case 53:
                        MinBearingCoverage = f;
                        break;
                    case 54:
                        MinConnectionCoverage = f;
                        break;
                    case 55:
                        MinSpanForLargeTruss = f;
                        break;
                    case 56:
                        MinHanForceForLargeTrusses = f;
                        break;
                    case 57:
                        TensionCheckToGrain = Convert.ToBoolean(f);
                        break;
                    case 58:
                        CheckLimitOnShearArea = f;
                        break;
                    case 59:
                        MarkupPlateCost = Convert.ToBoolean(f);
                        break;
                    case 60:
                        TensionStepAngle = f;
                        break;
                    case 61:
                        ShearStepAngle = f;
                        break;
                    case 62:
                        // The rounded number is cast to PerimViolations without a range check, so
                        // a number that matches no named member is stored as that raw value.
                        PerimeterViolations = (PerimViolations)Convert.ToInt16(f);
                        break;
                    case 63:
                        MaxStackChordSpacing = f;
                        break;
                    case 64:
                        StackedChordIntertiaFactor = f;
                        break;
                    case 65:
                        // Same unchecked cast as slot 62, here to PlateTrussSymmetric.
                        PlateSymmetric = (PlateTrussSymmetric)Convert.ToInt16(f);
                        break;
                    case 66:
                        AMSGripFactor = f;
                        break;
                    case 67:
                        SqCutWebsTensionFactor = f;
                        break;
                    case 68:
                        SqCutWebsCompressionFactor = f;
                        break;
                    case 69:
                        MinPlateSizeTolerance = f;
                        break;
                    case 70:
                        MaxStackPlateFlat = f;
                        break;
                    case 71:
                        MaxStackPlateEdge = f;
                        break;
                    case 72:
                        MaxStackPlateCant = f;
                        break;
                    case 73:
                        DefaultPlateType = Convert.ToInt16(f);
                        break;
                    case 74:
                        PlateOverstressed = Convert.ToBoolean(f);
                        break;
                    case 75:
                        MinPosiStrutForce = f;
                        break;
                    case 76:
                        MaxWidthVertArea = f;
                        break;
                    case 77:
                        ApplyMinBite = Convert.ToBoolean(f);
                        break;
                    case 78:
                        // The rounded value is cast to NonStructMemberOptions. Writing 2.4 rounds
                        // to 2 before the cast.
                        NonStructuralMemberOptions = (NonStructMemberOptions)Convert.ToInt16(f);
                        break;
                    case 79:
                        TiePlateRibbonBlock = f;
                        break;
                    case 80:
                        NumDefaultPlateLabel = Convert.ToInt16(f);
                        break;
                    case 81:
                        SplitJoint = Convert.ToBoolean(f);
                        break;
                    case 82:
                        MinDistPlateTruss = f;
                        break;
                    case 83:
                        ShearPlateGirderHeels = Convert.ToBoolean(f);
                        break;
                    case 84:
                        SplitPlate = Convert.ToBoolean(f);
                        break;
                    case 85:
                        PerpMemberReduction = Convert.ToBoolean(f);
                        break;
                    case 86:
                        GrossAreaMethod = Convert.ToBoolean(f);
                        break;
                    case 87:
                        UseBiggerPlate = Convert.ToBoolean(f);
                        break;
                    case 88:
                        BearingPlateCheck = Convert.ToBoolean(f);
                        break;
                    case 89:
                        PlasticMetalCheck = Convert.ToBoolean(f);
                        break;
                    case 90:
                        MaxPlateExtension = f;
                        break;
                    case 91:
                        TimePerJoint = f;
                        break;
                    case 92:
                        EccentricJointMoment = f;
                        break;
                    case 93:
                        MomentAreaFactor = f;
                        break;
                    case 94:
                        MomentAreaMemberFactor = f;
                        break;
                    case 95:
                        MomentAreaPerpFactor = f;
                        break;
                    case 96:
                        MetalShearCheck = Convert.ToBoolean(f);
                        break;
                    case 97:
                        // Same rounding and unchecked enum cast as the other enum slots, here to
                        // UseTPlates.
                        UseOfTPlates = (UseTPlates)Convert.ToInt16(f);
                        break;
                    case 98:
                        MinTPlateCoverage = f;
                        break;
                    case 99:
                        AntiSplitPlates = Convert.ToBoolean(f);
                        break;
                    // The setter also has no case 100, so a value written there is ignored,
                    // matching the getter's 0 for that slot.
                    case 101:
                        StackPlateBearings = Convert.ToBoolean(f);
                        break;
                    case 102:
                        JointCentersPlateLocations = Convert.ToBoolean(f);
                        break;
                    case 103:
                        PlateToleranceHeelJoint = Convert.ToBoolean(f);
                        break;
                    case 104:
                        PlateToleranceHeelPlate = f;
                        break;
                    case 105:
                        ExcludeSpanFactor = Convert.ToBoolean(f);
                        break;
                    case 106:
                        TurbOWebFactor = f;
                        break;
                    case 107:
                        DoNotPlateCorner = Convert.ToBoolean(f);
                        break;
                    case 108:
                        GripReductionAddtlFactor = f;
                        break;
                    case 109:
                        TensionReductionAddtlFactor = f;
                        break;
                    case 110:
                        ShearReductionAddtlFactor = f;
                        break;
                    case 111:
                        MinSpanHandlingForce = f;
                        break;
                    case 112:
                        TPI2002ToleranceDegrees = f;
                        break;
                    case 113:
                        // Rounded to a short and then stored in an int property, so 5.5 stores 6
                        // (ties go to the even neighbour).
                        TPI2002MomentEquations = Convert.ToInt16(f);
                        break;
                    case 114:
                        FireRetardentGreenLumber = f;
                        break;
                    case 115:
                        FireRetardentDryLumber = f;
                        break;
                    case 116:
                        GripFactorPreservativeLumber = f;
                        break;
                    case 117:
                        PreservativeIncisedLumber = f;
                        break;
                    case 118:
                        QualityControlFactor = f;
                        break;
                    case 119:
                        // Writes here are not clamped. Values above 1.0 are stored as given and
                        // only a later deserialization of data older than version 2 would reduce
                        // them.
                        FlatPlateQualityControlFactor = f;
                        break;
                    case 120:
                        IncrementQualityControlFactor = f;
                        break;
                    case 121:
                        // AddHingeShearPlate receives the rounded short widened to int.
                        AddHingeShearPlate = Convert.ToInt16(f);
                        break;
                    case 122:
                        CenterHinglePlate = Convert.ToBoolean(f);
                        break;
                    case 123:
                        OffsetHingePlate = f;
                        break;
                    case 124:
                        UserJSI = f;
                        break;
                    case 125:
                        PrintRequiredTeethOnPPM = Convert.ToBoolean(f);
                        break;
                    case 126:
                        MinimumPlateSizeTrussType = Convert.ToInt16(f);
                        break;
                    case 127:
                        MinimumPlateSizeWidth = f;
                        break;
                    case 128:
                        MinimumPlateSizeLength = f;
                        break;
                    case 129:
                        QrFactor = f;
                        break;
                    case 130:
                        JackRabbiT = Convert.ToBoolean(f);
                        break;
                    case 131:
                        JackRabbitPlateWidth = f;
                        break;
                    case 132:
                        JackRabbitMinPlateLength = f;
                        break;
                    case 133:
                        JackRabbitMaxPlateLength = f;
                        break;
                    case 134:
                        JackRabbitMaxJackSpan = f;
                        break;
                    case 135:
                        RetainIgnoredPlate = Convert.ToBoolean(f);
                        break;
                    case 136:
                        UserJSIMetal = f;
                        break;
                    // Slot 137 is skipped in this switch, so writes to it reach the default branch
                    // and change nothing.
                    case 138:
                        UseHigherTensionValues = Convert.ToBoolean(f);
                        break;
                    case 139:
                        PerpMemberRedFactor = f;
                        break;
                    case 140:
                        TPI2007UseCompFactor = Convert.ToBoolean(f);
                        break;
                    case 141:
                        TPI2007MomentEquations = Convert.ToInt16(f);
                        break;
                    case 142:
                        // Rounded like the other whole-number slots; InsetHeelPlates accepts the
                        // widened short.
                        InsetHeelPlates = Convert.ToInt16(f);
                        break;
                    case 143:
                        InsetPlateRes = f;
                        break;
                    case 144:
                        InsetPlateCom = f;
                        break;
                    case 145:
                        InsetPlateAg = f;
                        break;
                    case 146:
                        InsetPlateEss = f;
                        break;
                    case 147:
                        // Unlike the Convert.ToBoolean cases, the test here is f > 0. Writing -1
                        // turns AvoidFacePlate off, while the same -1 would turn on the flag at
                        // slot 11. Slots 151, 154, 155 and 156 follow this same rule.
                        AvoidFacePlate = f > 0 ? true : false;
                        break;
                    case 148:
                        UseSimplifiedMomentCheck = Convert.ToBoolean(f);
                        break;
                    case 149:
                        // The value is rounded and then cast to GripFactorType without a range
                        // check; slot 150 does the same for webs.
                        GripFactorForChords = (GripFactorType)Convert.ToInt16(f);
                        break;
                    case 150:
                        GripFactorForWebs = (GripFactorType)Convert.ToInt16(f);
                        break;
                    case 151:
                        SeatPlate = f > 0 ? true : false;
                        break;
                    case 152:
                        MinCrossSectionForWebs = f;
                        break;
                    case 153:
                        // The rounded value is cast straight to UseAPlates, as with the other enum
                        // slots.
                        UseOfAPlates = (UseAPlates)Convert.ToInt16(f);
                        break;
                    case 154:
                        UnblockedDiaphramJoints = f > 0 ? true : false;
                        break;
                    case 155:
                        UseSinglePassRollerPress = f > 0 ? true : false;
                        break;
                    case 156:
                        UseLowerNBCPlateValues = f > 0 ? true : false;
                        break;
                    case 157:
                        PerpMemberRedFactorTPI2014 = f;
                        break;
                    case 158:
                        // This flag uses Convert.ToBoolean, so any nonzero value, including
                        // negative ones, turns it on.
                        TPI2014UseCompFactor = Convert.ToBoolean(f);
                        break;
                    case 159:
                        MinThresholdForHangerFlushPlate = f;
                        break;
                    default:
                        // Unknown slots are silently ignored rather than raising an error, so a
                        // mistyped index fails without notice.
                        break;
                }
            }
        }

        /// <summary>
        /// Property for the MinBiteForConcentratedLoads.
        /// </summary>
        public bool MinBiteForConcentratedLoads
        {
            get
            {
                // Slot 17 of the indexer. Initialize sets this flag true, and Copy takes it only
                // from a PlatingOptions source.
                return minBiteForConcentratedLoads;
            }
            set
            {
                minBiteForConcentratedLoads = value;
            }
        }

        /// <summary>
        /// Property for the bPerpMemberReduction.
        /// </summary>
        public bool PerpMemberReduction
        {
            get
            {
                // Slot 85; defaults to false. The related factor PerpMemberRedFactor is stored
                // separately and is not changed by this flag.
                return perpMemberReduction;
            }
            set
            {
                perpMemberReduction = value;
            }
        }

        /// <summary>
        /// Property for the bGrossAreaMethod.
        /// </summary>
        public bool GrossAreaMethod
        {
            get
            {
                // Slot 86; defaults to false in Initialize.
                return grossAreaMethod;
            }
            set
            {
                grossAreaMethod = value;
            }
        }

        /// <summary>
        /// Property for the BearingPlateCheck.
        /// </summary>
        public bool BearingPlateCheck
        {
            get
            {
                // Slot 88; defaults to false in Initialize.
                return bearingPlateCheck;
            }
            set
            {
                bearingPlateCheck = value;
            }
        }

        /// <summary>
        /// Property for the MinThresholdForHangerFlushPlate.
        /// </summary>
        public float MinThresholdForHangerFlushPlate
        {
            // Slot 159, default 1500.0. Copy reads the source's private field directly rather than
            // this property, which gives the same value because the property is a plain wrapper.
            get { return this.minThresholdForHangerFlushPlate; }
            set { this.minThresholdForHangerFlushPlate = value; }
        }

        /// <summary>
        /// Property for the PlasticMetalCheck.
        /// </summary>
        public bool PlasticMetalCheck
        {
            get
            {
                // Slot 89; defaults to false.
                return plasticMetalCheck;
            }
            set
            {
                plasticMetalCheck = value;
            }
        }

        /// <summary>
        /// Property for the MaxPlateExtension.
        /// </summary>
        public float MaxPlateExtension
        {
            get
            {
                // Slot 90; default 1.5.
                return maxPlateExtension;
            }
            set
            {
                maxPlateExtension = value;
            }
        }

        /// <summary>
        /// Property for the TimePerJoint.
        /// </summary>
        public float TimePerJoint
        {
            get
            {
                // Slot 91; default 0.0.
                return timePerJoint;
            }
            set
            {
                timePerJoint = value;
            }
        }

        /// <summary>
        /// Property for the EccentricJointMoment.
        /// </summary>
        public float EccentricJointMoment
        {
            get
            {
                // Slot 92; default 600.0.
                return eccentricJointMoment;
            }
            set
            {
                eccentricJointMoment = value;
            }
        }

        /// <summary>
        /// Property for the MomentAreaFactor.
        /// </summary>
        public float MomentAreaFactor
        {
            get
            {
                // Slot 93; this and the two following moment-area factors each default to 1.0.
                return momentAreaFactor;
            }
            set
            {
                momentAreaFactor = value;
            }
        }

        /// <summary>
        /// Property for the MomentAreaMemberFactor.
        /// </summary>
        public float MomentAreaMemberFactor
        {
            get
            {
                return momentAreaMemberFactor;
            }
            set
            {
                momentAreaMemberFactor = value;
            }
        }

        /// <summary>
        /// Property for the MomentAreaPerpFactor.
        /// </summary>
        public float MomentAreaPerpFactor
        {
            get
            {
                return momentAreaPerpFactor;
            }
            set
            {
                momentAreaPerpFactor = value;
            }
        }

        /// <summary>
        /// Property for the MetalShearCheck.
        /// </summary>
        public bool MetalShearCheck
        {
            get
            {
                // Slot 96; defaults to false.
                return metalShearCheck;
            }
            set
            {
                metalShearCheck = value;
            }
        }

        /// <summary>
        /// Property for the UseOfTPlates.
        /// </summary>
        public UseTPlates UseOfTPlates
        {
            get
            {
                // Slot 97, exchanged through the indexer as the enum's integer value.
                return useOfTPlates;
            }
            set
            {
                useOfTPlates = value;
            }
        }

        /// <summary>
        /// Property for the MinTPlateCoverage.
        /// </summary>
        public float MinTPlateCoverage
        {
            get
            {
                // Slot 98; default 1.5.
                return minTPlateCoverage;
            }
            set
            {
                minTPlateCoverage = value;
            }
        }

        /// <summary>
        /// Property for the AntiSplitPlates.
        /// </summary>
        public bool AntiSplitPlates
        {
            get
            {
                // Slot 99, the last slot before the gap at 100.
                return antiSplitPlates;
            }
            set
            {
                antiSplitPlates = value;
            }
        }

        /// <summary>
        /// Property for the StackPlateBearings.
        /// </summary>
        public bool StackPlateBearings
        {
            get
            {
                // Slot 101; defaults to false.
                return stackPlateBearings;
            }
            set
            {
                stackPlateBearings = value;
            }
        }

        /// <summary>
        /// Property for the JointCentersPlateLocations.
        /// </summary>
        public bool JointCentersPlateLocations
        {
            get
            {
                // Slot 102; Initialize sets this flag true.
                return jointCentersPlateLocations;
            }
            set
            {
                jointCentersPlateLocations = value;
            }
        }

        /// <summary>
        /// Property for the PlateToleranceHeelJoint.
        /// </summary>
        public bool PlateToleranceHeelJoint
        {
            get
            {
                return plateToleranceHeelJoint;
            }
            set
            {
                plateToleranceHeelJoint = value;
            }
        }

        /// <summary>
        /// Property for the PlateToleranceHeelPlate.
        /// </summary>
        public float PlateToleranceHeelPlate
        {
            get
            {
                return plateToleranceHeelPlate;
            }
            set
            {
                plateToleranceHeelPlate = value;
            }
        }

        /// <summary>
        /// Property for the ExcludeSpanFactor.
        /// </summary>
        public bool ExcludeSpanFactor
        {
            get
            {
                return excludeSpanFactor;
            }
            set
            {
                excludeSpanFactor = value;
            }
        }

        /// <summary>
        /// Property for the TurbOWebFactor.
        /// </summary>
        public float TurbOWebFactor
        {
            get
            {
                // The backing field is turbOWebFactor, used as spelled. Slot 106, default 0.0.
                return turbOWebFactor;
            }
            set
            {
                turbOWebFactor = value;
            }
        }

        /// <summary>
        /// Property for the DoNotPlateCorner.
        /// </summary>
        public bool DoNotPlateCorner
        {
            get
            {
                // Slot 107. The flag is stored as named, so true here means the corner is not
                // plated.
                return doNotPlateCorner;
            }
            set
            {
                doNotPlateCorner = value;
            }
        }

        /// <summary>
        /// Property for the GripReductionAddtlFactor.
        /// </summary>
        public float GripReductionAddtlFactor
        {
            get
            {
                return gripReductionAddtlFactor;
            }
            set
            {
                gripReductionAddtlFactor = value;
            }
        }

        /// <summary>
        /// Property for the TensionReductionAddtlFactor.
        /// </summary>
        public float TensionReductionAddtlFactor
        {
            get
            {
                return tensionReductionAddtlFactor;
            }
            set
            {
                tensionReductionAddtlFactor = value;
            }
        }

        /// <summary>
        /// Property for the ShearReductionAddtlFactor.
        /// </summary>
        public float ShearReductionAddtlFactor
        {
            get
            {
                return shearReductionAddtlFactor;
            }
            set
            {
                shearReductionAddtlFactor = value;
            }
        }

        /// <summary>
        /// Property for the MinSpanHandlingForce.
        /// </summary>
        public float MinSpanHandlingForce
        {
            get
            {
                // Slot 111; default 192.0.
                return minSpanHandlingForce;
            }
            set
            {
                minSpanHandlingForce = value;
            }
        }

        /// <summary>
        /// Property for the TPI2002Tolerance.
        /// </summary>
        public float TPI2002ToleranceDegrees
        {
            get
            {
                // The property name says degrees while the field is tpi2002Tolerance; both refer
                // to the same stored value, slot 112, default 10.0.
                return tpi2002Tolerance;
            }
            set
            {
                tpi2002Tolerance = value;
            }
        }

        /// <summary>
        /// Property for the TPI2002MomentEquations.
        /// </summary>
        public int TPI2002MomentEquations
        {
            get
            {
                // Slot 113; an int, so indexer writes are rounded before they arrive here.
                return tpi2002MomentEquations;
            }
            set
            {
                tpi2002MomentEquations = value;
            }
        }

        /// <summary>
        /// Property for the FireRetardentGreenLumber.
        /// </summary>
        public float FireRetardentGreenLumber
        {
            get
            {
                return fireRetardentGreenLumber;
            }
            set
            {
                fireRetardentGreenLumber = value;
            }
        }

        /// <summary>
        /// Property for the FireRetardentDryLumber.
        /// </summary>
        public float FireRetardentDryLumber
        {
            get
            {
                return fireRetardentDryLumber;
            }
            set
            {
                fireRetardentDryLumber = value;
            }
        }

        /// <summary>
        /// Property for the GripFactorPreservativeLumber.
        /// </summary>
        public float GripFactorPreservativeLumber
        {
            get
            {
                return gripFactorPreservativeLumber;
            }
            set
            {
                gripFactorPreservativeLumber = value;
            }
        }

        /// <summary>
        /// Property for the PreservativeIncisedLumber.
        /// </summary>
        public float PreservativeIncisedLumber
        {
            get
            {
                return preservativeIncisedLumber;
            }
            set
            {
                preservativeIncisedLumber = value;
            }
        }

        /// <summary>
        /// Property for the QualityControlFactor.
        /// </summary>
        public float QualityControlFactor
        {
            get
            {
                // Slot 118; default 1.25. No upgrade step touches this factor, unlike the
                // flat-plate factor below.
                return qualityControlFactor;
            }
            set
            {
                qualityControlFactor = value;
            }
        }

        /// <summary>
        /// Property for the FlatPlateQualityControlFactor.
        /// </summary>
        public float FlatPlateQualityControlFactor
        {
            get
            {
                // The only property in this class that the deserialization constructor adjusts:
                // values above 1 become 1.0 when data older than version 2 is loaded.
                return flatPlateQualityControlFactor;
            }
            set
            {
                flatPlateQualityControlFactor = value;
            }
        }

        /// <summary>
        /// Property for the IncrementQualityControlFactor.
        /// </summary>
        public float IncrementQualityControlFactor
        {
            get
            {
                // Slot 120; default 0.05.
                return incrementQualityControlFactor;
            }
            set
            {
                incrementQualityControlFactor = value;
            }
        }

        /// <summary>
        /// Property for the AddHingeShearPlate.
        /// </summary>
        public int AddHingeShearPlate
        {
            get
            {
                // The field comment names an enum type, but the value is stored and exchanged as a
                // plain int, slot 121.
                return addHingeShearPlate;
            }
            set
            {
                addHingeShearPlate = value;
            }
        }

        /// <summary>
        /// Property for the CenterHinglePlate.
        /// </summary>
        public bool CenterHinglePlate
        {
            get
            {
                // The name CenterHinglePlate is used as spelled, both here and in Copy; slot 122.
                return centerHinglePlate;
            }
            set
            {
                centerHinglePlate = value;
            }
        }

        /// <summary>
        /// Property for the OffsetHingePlate.
        /// </summary>
        public float OffsetHingePlate
        {
            get
            {
                return offsetHingePlate;
            }
            set
            {
                offsetHingePlate = value;
            }
        }

        /// <summary>
        /// Property for the UserJSI.
        /// </summary>
        public float UserJSI
        {
            get
            {
                // Slot 124; default 1.0.
                return userJSI;
            }
            set
            {
                userJSI = value;
            }
        }

        /// <summary>
        /// Property for the PrintRequiredTeethOnPPM.
        /// </summary>
        public bool PrintRequiredTeethOnPPM
        {
            get
            {
                return printRequiredTeethOnPPM;
            }
            set
            {
                printRequiredTeethOnPPM = value;
            }
        }

        /// <summary>
        /// Property for the MinimumPlateSizeTrussType.
        /// </summary>
        public int MinimumPlateSizeTrussType
        {
            get
            {
                // Slot 126; stored as int and rounded when written through the indexer.
                return minimumPlateSizeTrussType;
            }
            set
            {
                minimumPlateSizeTrussType = value;
            }
        }

        /// <summary>
        /// Property for the MinimumPlateSizeWidth.
        /// </summary>
        public float MinimumPlateSizeWidth
        {
            get
            {
                return minimumPlateSizeWidth;
            }
            set
            {
                minimumPlateSizeWidth = value;
            }
        }

        /// <summary>
        /// Property for the MinimumPlateSizeLength.
        /// </summary>
        public float MinimumPlateSizeLength
        {
            get
            {
                return minimumPlateSizeLength;
            }
            set
            {
                minimumPlateSizeLength = value;
            }
        }

        /// <summary>
        /// Property for the QrFactor.
        /// </summary>
        public float QrFactor
        {
            get
            {
                return qrFactor;
            }
            set
            {
                qrFactor = value;
            }
        }

        /// <summary>
        /// Property for the JackRabbiT.
        /// </summary>
        public bool JackRabbiT
        {
            get
            {
                // JackRabbiT is used as spelled; slot 130, default false.
                return jackRabbiT;
            }
            set
            {
                jackRabbiT = value;
            }
        }

        /// <summary>
        /// Property for the JackRabbit PlateWidth.
        /// </summary>
        public float JackRabbitPlateWidth
        {
            get
            {
                // Slots 131 to 134 hold the jack rabbit dimensions; each defaults to 0.0.
                return jackRabbitPlateWidth;
            }
            set
            {
                jackRabbitPlateWidth = value;
            }
        }

        /// <summary>
        /// Property for the JackRabbitMinPlateLength.
        /// </summary>
        public float JackRabbitMinPlateLength
        {
            get
            {
                return jackRabbitMinPlateLength;
            }
            set
            {
                jackRabbitMinPlateLength = value;
            }
        }

        /// <summary>
        /// Property for the JackRabbitMaxPlateLength.
        /// </summary>
        public float JackRabbitMaxPlateLength
        {
            get
            {
                return jackRabbitMaxPlateLength;
            }
            set
            {
                jackRabbitMaxPlateLength = value;
            }
        }

        /// <summary>
        /// Property for the JackRabbitMaxJackSpan.
        /// </summary>
        public float JackRabbitMaxJackSpan
        {
            get
            {
                return jackRabbitMaxJackSpan;
            }
            set
            {
                jackRabbitMaxJackSpan = value;
            }
        }

        /// <summary>
        /// Property for the RetainIgnoredPlate.
        /// </summary>
        public bool RetainIgnoredPlate
        {
            // Slot 135; defaults to false.
            get { return retainIgnoredPlate; }
            set { retainIgnoredPlate = value; }
        }

        /// <summary>
        /// Property for the UserJSIMetal.
        /// </summary>
        public float UserJSIMetal
        {
            // Slot 136, the last slot before the retired 137.
            get { return userJSIMetal; }
            set { userJSIMetal = value; }
        }

        /// <summary>
        /// Property for the UseHigherTensionValues.
        /// </summary>
        public bool UseHigherTensionValues
        {
            // Slot 138; defaults to false.
            get { return useHigherTensionValues; }
            set { useHigherTensionValues = value; }
        }

        /// <summary>
        /// Property for the PerpMemberRedFactor.
        /// </summary>
        public float PerpMemberRedFactor
        {
            // Slot 139; default 0.5. PerpMemberRedFactorTPI2014 is a separate value with default
            // 0.0.
            get { return perpMemberRedFactor; }
            set { perpMemberRedFactor = value; }
        }

        /// <summary>
        /// Property for the TPI2007UseCompFactor.
        /// </summary>
        public bool TPI2007UseCompFactor
        {
            // Slot 140; Initialize sets this true, as it does for TPI2014UseCompFactor.
            get { return tPI2007UseCompFactor; }
            set { tPI2007UseCompFactor = value; }
        }

        /// <summary>
        /// Property for the TPI2007MomentEquations.
        /// </summary>
        public int TPI2007MomentEquations
        {
            // Slot 141; default 5.
            get { return tPI2007MomentEquations; }
            set { tPI2007MomentEquations = value; }
        }

        /// <summary>
        /// Property for the InsetHeelPlates.
        /// </summary>
        public int InsetHeelPlates
        {
            // Slot 142; an int, default 0.
            get { return insetHeelPlates; }
            set { insetHeelPlates = value; }
        }

        /// <summary>
        /// Property for the InsetPlateRes.
        /// </summary>
        public float InsetPlateRes
        {
            // Slots 143 to 146 hold the four inset plate values; each defaults to 0.0.
            get { return insetPlateRes; }
            set { insetPlateRes = value; }
        }

        /// <summary>
        /// Property for the InsetPlateCom.
        /// </summary>
        public float InsetPlateCom
        {
            get { return insetPlateCom; }
            set { insetPlateCom = value; }
        }

        /// <summary>
        /// Property for the InsetPlateAg.
        /// </summary>
        public float InsetPlateAg
        {
            get { return insetPlateAg; }
            set { insetPlateAg = value; }
        }

        /// <summary>
        /// Property for the InsetPlateEss.
        /// </summary>
        public float InsetPlateEss
        {
            get { return insetPlateEss; }
            set { insetPlateEss = value; }
        }

        /// <summary>
        /// Property for the AvoidFacePlate.
        /// </summary>
        public bool AvoidFacePlate
        {
            // Slot 147. Read through the indexer as 1 or 0 and written with a test for f > 0, so
            // negative writes clear it.
            get { return avoidFacePlate; }
            set { avoidFacePlate = value; }
        }

        /// <summary>
        /// Property for the UseSimplifiedMomentCheck.
        /// </summary>
        public bool UseSimplifiedMomentCheck
        {
            // Slot 148; defaults to false.
            get { return useSimplifiedMomentCheck; }
            set { useSimplifiedMomentCheck = value; }
        }

        /// <summary>
        /// Property for the GripFactorForChords.
        /// </summary>
        public GripFactorType GripFactorForChords
        {
            // Slot 149, exchanged as the enum's integer value.
            get { return gripFactorForChords; }
            set { gripFactorForChords = value; }
        }

        /// <summary>
        /// Property for the GripFactorForWebs.
        /// </summary>
        public GripFactorType GripFactorForWebs
        {
            get { return gripFactorForWebs; }
            set { gripFactorForWebs = value; }
        }

        /// <summary>
        /// Property for the SeatPlate.
        /// </summary>
        public bool SeatPlate
        {
            // Slot 151, with the same f > 0 write rule as AvoidFacePlate.
            get { return seatPlate; }
            set { seatPlate = value; }
        }

        /// <summary>
        /// Property for the MinCrossSectionForWebs.
        /// </summary>
        public float MinCrossSectionForWebs
        {
            // Slot 152; default 0.0.
            get { return minCrossSectionForWebs; }
            set { minCrossSectionForWebs = value; }
        }

        /// <summary>
        /// Property for the UseOfAPlates.
        /// </summary>
        public UseAPlates UseOfAPlates
        {
            // Slot 153; Initialize sets AsInInventory.
            get { return useOfAPlates; }
            set { useOfAPlates = value; }
        }

        /// <summary>
        /// Property for the UnblockedDiaphramJoints.
        /// </summary>
        public bool UnblockedDiaphramJoints
        {
            // Slot 154, with the f > 0 write rule.
            get { return unblockedDiaphramJoints; }
            set { unblockedDiaphramJoints = value; }
        }

        /// <summary>
        /// Property for the PerpMemberRedFactorTPI2014.
        /// </summary>
        public float PerpMemberRedFactorTPI2014
        {
            // Slot 157; default 0.0.
            get { return perpMemberRedFactorTPI2014; }
            set { perpMemberRedFactorTPI2014 = value; }
        }

        /// <summary>
        /// Property for the TPI2014UseCompFactor.
        /// </summary>
        public bool TPI2014UseCompFactor
        {
            // Slot 158; defaults to true.
            get { return tPI2014UseCompFactor; }
            set { tPI2014UseCompFactor = value; }
        }

        /// <summary>
        /// Property for the ConsiderList.
        /// </summary>
        public override IConsiderList ConsiderList
        {
            get
            {
                // The lookup runs only while the cached base value is null. Once any step finds a
                // list, it is stored in base.ConsiderList and later reads return it without
                // querying again.
                if (base.ConsiderList == null)
                {
                    // Every query below uses this TrussPlating application category, so a list
                    // found under another category is never returned here.
                    IApplicationCategory applicationCategory =
                        MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryEnum.TrussPlating);

                    // A non-empty ConsiderListID is searched for in each organization first, then
                    // at the facility. An empty ID skips straight to the facility default below.
                    if (base.ConsiderListID != System.Guid.Empty)
                    {
                        // Organizations are fetched again each time a lookup reaches this branch,
                        // because nothing is cached until a list is found.
                        var organizationList = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().GetOrganizations();
                        foreach (IOrganization organization in organizationList)
                        {
                            // Each organization is queried with the last argument true. The first
                            // non-null result is cached and the loop stops, so the order of
                            // organizations decides which list wins when several match.
                            IConsiderList considerList = MaterialApi.MaterialLists.GetConsiderList(
                                base.ConsiderListID, applicationCategory,
                                organization, true);
                            if (considerList != null)
                            {
                                base.ConsiderList = considerList;
                                break;
                            }
                        }

                        // No organization produced a list, so the same ID is tried at the current
                        // facility with the last argument false.
                        if (base.ConsiderList == null)
                        {
                            base.ConsiderList = MaterialApi.MaterialLists.GetConsiderList(
                                base.ConsiderListID, applicationCategory,
                                EngMaterialApi.Instance.Facility, false);
                        }
                    }

                    // Last fallback, reached for an empty ID or when the ID matched nothing: the
                    // facility is queried under Guid.Empty.
                    if (base.ConsiderList == null)
                    {
                        base.ConsiderList = MaterialApi.MaterialLists.GetConsiderList(
                            System.Guid.Empty, applicationCategory,
                            EngMaterialApi.Instance.Facility, false);
                    }
                }

                // The result can still be null if every query returned null; the next read then
                // repeats the whole lookup.
                return base.ConsiderList;
            }
            set
            {
                // Assigning null clears the cache, so the next read looks the list up again.
                // Assigning a list bypasses the lookup entirely.
                base.ConsiderList = value;
            }
        }


        /// <summary>
        /// This is a helper method to map SpanRangesForMinPlates.  Since SpanRangesForMinPlates is used for purposes in
        /// truss and reinforcing webs.  
        /// </summary>
        public bool AddTiePlatesToTCReinforcingWeb
        {
            get
            {
                // Reads true only when SpanRangesForMinPlates is exactly 1. The Initialize default
                // of 6 reads false, as does any count other than 1.
                return SpanRangesForMinPlates == 1;
            }
            set
            {
                // Writing true stores 1 and false stores 0, overwriting whatever span-range count
                // was there. For example, after Initialize, setting false changes 6 to 0, so the
                // stored number cannot hold a count and this flag at once.
                SpanRangesForMinPlates = value == true ? 1 : 0;
            }
        }

        /// <summary>
        /// ISettingsPluginProperties
        /// User configured settings flags (for exporting the settings)
        /// Initialized to an Unset value to indicate that it has not been selected by the user.
        /// </summary>
        public PersistedPropertiesFlags SettingFlags
        {
            // Initialize resets this to the zero flags value. Copy takes it from a PlatingOptions
            // source together with SettingName and Unique.
            get { return _settingFlags; }
            set { _settingFlags = value; }
        }

        /// <summary>
        /// ISettingsPluginProperties
        /// User configured settings name (for exporting settings)
        /// </summary>
        public string SettingName
        {
            // Initialize resets this to an empty string rather than null, so an initialized object
            // never returns null here until a caller assigns null.
            get { return _settingName; }
            set { _settingName = value; }
        }

        /// <summary>
        /// Property for the UseSinglePassRollerPress.
        /// </summary>
        public bool UseSinglePassRollerPress
        {
            // Slot 155, with the f > 0 write rule.
            get { return this.useSinglePassRollerPress; }
            set { this.useSinglePassRollerPress = value; }
        }

        /// <summary>
        /// Property for the UseLowerNBCPlateValues.
        /// </summary>
        public bool UseLowerNBCPlateValues
        {
            // Slot 156, with the f > 0 write rule.
            get { return this.useLowerNBCPlateValues; }
            set { this.useLowerNBCPlateValues = value; }
        }

        /// <summary>
        /// The virtual method to do the copy constructur.
        /// </summary>
        /// <param name="from">The object to copy.</param>
        public override void Copy(AlmedexPlatingOptions from)
        {
            // Returns early for null or for copying onto itself. In those cases nothing is copied
            // and version is left as it was.
            if (from == null || this == from)
            {
                return;
            }
            // call the base method to copy that
            base.Copy(from);

            // Settings that belong to this class are copied only when the source is a
            // PlatingOptions. Any other AlmedexPlatingOptions passes on just the base settings and
            // leaves these fields as they were.
            if (from is PlatingOptions fromPlatingOptions)
            {
                //ISettingsPluginProperties
                SettingFlags = fromPlatingOptions.SettingFlags;
                SettingName = fromPlatingOptions.SettingName;
                // Unique is copied alongside SettingFlags and SettingName, so the three stay
                // consistent in the copy.
                this.Unique = fromPlatingOptions.Unique;
                MinBiteForConcentratedLoads = fromPlatingOptions.MinBiteForConcentratedLoads;
                PerpMemberReduction = fromPlatingOptions.PerpMemberReduction;
                GrossAreaMethod = fromPlatingOptions.GrossAreaMethod;
                BearingPlateCheck = fromPlatingOptions.BearingPlateCheck;
                PlasticMetalCheck = fromPlatingOptions.PlasticMetalCheck;
                MaxPlateExtension = fromPlatingOptions.MaxPlateExtension;
                TimePerJoint = fromPlatingOptions.TimePerJoint;
                EccentricJointMoment = fromPlatingOptions.EccentricJointMoment;
                MomentAreaFactor = fromPlatingOptions.MomentAreaFactor;
                MomentAreaMemberFactor = fromPlatingOptions.MomentAreaMemberFactor;
                MomentAreaPerpFactor = fromPlatingOptions.MomentAreaPerpFactor;
                MetalShearCheck = fromPlatingOptions.MetalShearCheck;
                UseOfTPlates = fromPlatingOptions.UseOfTPlates;
                MinTPlateCoverage = fromPlatingOptions.MinTPlateCoverage;
                AntiSplitPlates = fromPlatingOptions.AntiSplitPlates;
                StackPlateBearings = fromPlatingOptions.StackPlateBearings;
                JointCentersPlateLocations = fromPlatingOptions.JointCentersPlateLocations;
                PlateToleranceHeelJoint = fromPlatingOptions.PlateToleranceHeelJoint;
                PlateToleranceHeelPlate = fromPlatingOptions.PlateToleranceHeelPlate;
                ExcludeSpanFactor = fromPlatingOptions.ExcludeSpanFactor;
                TurbOWebFactor = fromPlatingOptions.TurbOWebFactor;
                DoNotPlateCorner = fromPlatingOptions.DoNotPlateCorner;
                GripReductionAddtlFactor = fromPlatingOptions.GripReductionAddtlFactor;
                TensionReductionAddtlFactor = fromPlatingOptions.TensionReductionAddtlFactor;
                ShearReductionAddtlFactor = fromPlatingOptions.ShearReductionAddtlFactor;
                MinSpanHandlingForce = fromPlatingOptions.MinSpanHandlingForce;
                TPI2002ToleranceDegrees = fromPlatingOptions.TPI2002ToleranceDegrees;
                TPI2002MomentEquations = fromPlatingOptions.TPI2002MomentEquations;
                FireRetardentGreenLumber = fromPlatingOptions.FireRetardentGreenLumber;
                FireRetardentDryLumber = fromPlatingOptions.FireRetardentDryLumber;
                GripFactorPreservativeLumber = fromPlatingOptions.GripFactorPreservativeLumber;
                PreservativeIncisedLumber = fromPlatingOptions.PreservativeIncisedLumber;
                QualityControlFactor = fromPlatingOptions.QualityControlFactor;
                // Copied as stored, without the clamp that the deserialization constructor applies
                // to data older than version 2.
                FlatPlateQualityControlFactor = fromPlatingOptions.FlatPlateQualityControlFactor;
                IncrementQualityControlFactor = fromPlatingOptions.IncrementQualityControlFactor;
                AddHingeShearPlate = fromPlatingOptions.AddHingeShearPlate;
                CenterHinglePlate = fromPlatingOptions.CenterHinglePlate;
                OffsetHingePlate = fromPlatingOptions.OffsetHingePlate;
                UserJSI = fromPlatingOptions.UserJSI;
                PrintRequiredTeethOnPPM = fromPlatingOptions.PrintRequiredTeethOnPPM;
                MinimumPlateSizeTrussType = fromPlatingOptions.MinimumPlateSizeTrussType;
                MinimumPlateSizeWidth = fromPlatingOptions.MinimumPlateSizeWidth;
                MinimumPlateSizeLength = fromPlatingOptions.MinimumPlateSizeLength;
                QrFactor = fromPlatingOptions.QrFactor;
                JackRabbiT = fromPlatingOptions.JackRabbiT;
                JackRabbitPlateWidth = fromPlatingOptions.JackRabbitPlateWidth;
                JackRabbitMinPlateLength = fromPlatingOptions.JackRabbitMinPlateLength;
                JackRabbitMaxPlateLength = fromPlatingOptions.JackRabbitMaxPlateLength;
                JackRabbitMaxJackSpan = fromPlatingOptions.JackRabbitMaxJackSpan;
                RetainIgnoredPlate = fromPlatingOptions.RetainIgnoredPlate;
                UserJSIMetal = fromPlatingOptions.UserJSIMetal;
                UseHigherTensionValues = fromPlatingOptions.UseHigherTensionValues;
                PerpMemberRedFactor = fromPlatingOptions.PerpMemberRedFactor;
                TPI2007UseCompFactor = fromPlatingOptions.TPI2007UseCompFactor;
                TPI2007MomentEquations = fromPlatingOptions.TPI2007MomentEquations;
                InsetHeelPlates = fromPlatingOptions.InsetHeelPlates;
                InsetPlateRes = fromPlatingOptions.InsetPlateRes;
                InsetPlateCom = fromPlatingOptions.InsetPlateCom;
                InsetPlateAg = fromPlatingOptions.InsetPlateAg;
                InsetPlateEss = fromPlatingOptions.InsetPlateEss;
                AvoidFacePlate = fromPlatingOptions.AvoidFacePlate;
                UseSimplifiedMomentCheck = fromPlatingOptions.UseSimplifiedMomentCheck;
                // The chord and web grip factor types are copied as separate values.
                GripFactorForChords = fromPlatingOptions.GripFactorForChords;
                GripFactorForWebs = fromPlatingOptions.GripFactorForWebs;
                SeatPlate = fromPlatingOptions.SeatPlate;
                MinCrossSectionForWebs = fromPlatingOptions.MinCrossSectionForWebs;
                UseOfAPlates = fromPlatingOptions.UseOfAPlates;
                UnblockedDiaphramJoints = fromPlatingOptions.UnblockedDiaphramJoints;
                UseSinglePassRollerPress = fromPlatingOptions.UseSinglePassRollerPress;
                UseLowerNBCPlateValues = fromPlatingOptions.UseLowerNBCPlateValues;
                PerpMemberRedFactorTPI2014 = fromPlatingOptions.PerpMemberRedFactorTPI2014;
                TPI2014UseCompFactor = fromPlatingOptions.TPI2014UseCompFactor;
                // Reads the source's private field directly, which is allowed because both objects
                // are PlatingOptions; the value matches its property.
                MinThresholdForHangerFlushPlate = fromPlatingOptions.minThresholdForHangerFlushPlate;
            }

            // Runs even when the source is only an AlmedexPlatingOptions. After any copy that gets
            // past the early return, the target is stamped with the current version.
            this.version = PlatingOptions.currentVersion;
        }

        #region ISerializable Members
        /// <summary>
        /// The explicit implementation forwards to the protected override, so a formatter calling
        /// through ISerializable and a subclass calling the protected method both reach the same
        /// code.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Virtual dispatch applies here, so a subclass that overrides GetObjectData again is
            // reached through this forwarder.
            this.GetObjectData(info, context);
        }
        /// <summary>
        /// Method to serialize the data .
        /// </summary>
        /// <param name="info">The SerializationInfo.</param>
        /// <param name="context">The StreamingContext.</param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand,
            Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        protected override void GetObjectData(SerializationInfo info,
            StreamingContext context)
        {
            // Field capture is delegated to SerializationHelper with this instance. The base
            // class's GetObjectData is not called in this method.
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion ISerializable Members 
    }
}
