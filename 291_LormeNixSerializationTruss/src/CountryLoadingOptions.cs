/*
 * Holds one flat set of loading settings as public auto-properties and has no logic of its own, so
 * every value is stored as given and read back unchanged. Nearly every scalar is nullable, which
 * lets null stand for a setting that was never supplied, kept apart from zero or false. There are
 * two constructors. The parameterless one leaves every property at its default, for code that then
 * sets properties one at a time. The long one takes a value for each of the 252 properties and
 * assigns them in declaration order. Lists and other objects passed in are stored by reference, so
 * the instance shares them with whoever supplied them.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// The class is sealed and has no methods besides its constructors, so its whole contract is
    /// the property list. Every setter is public, so any code holding a reference can change any
    /// value after construction. Nothing checks ranges, signs or consistency between related
    /// properties.
    /// </summary>
    public sealed class CountryLoadingOptions
    {
        /// <summary>
        /// Despite the Array suffix this is a List. It stays null until assigned, so readers must
        /// handle null as well as an empty list. The constructor stores the caller's list itself
        /// rather than a new one, so later Add or Remove calls made through either reference are
        /// seen by both.
        /// </summary>
        public List<DragLoadCondition> DragLoadConditionArray { get; set; }
        /// <summary>
        /// Nullable flags like this one have three states: true, false and null, where null means
        /// no value was given. A reader that uses GetValueOrDefault() or ?? false treats null as
        /// false, and from then on a missing flag and an explicit false look the same.
        /// </summary>
        public bool? UseLCombDOL { get; set; }
        public bool? RemoveDragLoads { get; set; }
        /// <summary>
        /// Nullable doubles keep null apart from 0.0. For example, passing 0 to the constructor
        /// stores 0, while a null argument leaves the property null. Nothing bounds these values,
        /// so negative numbers, NaN or infinity are stored as given.
        /// </summary>
        public double? TopCollar { get; set; }
        public double? MvLength { get; set; }
        public bool? MvUniform { get; set; }
        public double? TopMvPnt { get; set; }
        public double? BotMvPnt { get; set; }
        /// <summary>
        /// This is only a stored flag. Nothing in this class switches the Man* values below on or
        /// off based on it.
        /// </summary>
        public bool? AutomaticManLoadPlacement { get; set; }
        public bool? ManOnlyDeadConcurrentLoads { get; set; }
        /// <summary>
        /// The Man*Selected members from here through ManUseOnlyBasicDeadLdsSelected have the same
        /// thirteen suffixes as the Man*ByCode members that follow, for example ManLengthSelected
        /// and ManLengthByCode. The two sets are stored independently. Setting ManLoadsSelected to
        /// false does not clear ManLengthSelected or any other member of its set.
        /// </summary>
        public bool? ManLoadsSelected { get; set; }
        public bool? ManUniformSelected { get; set; }
        public double? ManLengthSelected { get; set; }
        public double? ManWidthSelected { get; set; }
        public bool? ManApplyToTopChdSelected { get; set; }
        public bool? ManApplyToBotChdSelected { get; set; }
        public bool? ManMidPnlSelected { get; set; }
        public bool? ManNodeSelected { get; set; }
        public bool? ManShearCheckSelected { get; set; }
        public double? ManShearCheckDistSelected { get; set; }
        public double? ManLoadSelected { get; set; }
        public double? ManLoadSelectedDead { get; set; }
        public bool? ManUseOnlyBasicDeadLdsSelected { get; set; }
        /// <summary>
        /// The ByCode set lists its members in a different order from the Selected set: here
        /// ManApplyToTopChdByCode and ManApplyToBotChdByCode come after ManLoadByCodeDead. This
        /// only matters to the long constructor, whose parameters follow declaration order.
        /// </summary>
        public bool? ManLoadsByCode { get; set; }
        public bool? ManUniformByCode { get; set; }
        public double? ManLengthByCode { get; set; }
        public double? ManWidthByCode { get; set; }
        public bool? ManMidPnlByCode { get; set; }
        public bool? ManNodeByCode { get; set; }
        public bool? ManShearCheckByCode { get; set; }
        public double? ManShearCheckDistByCode { get; set; }
        public double? ManLoadByCode { get; set; }
        public double? ManLoadByCodeDead { get; set; }
        public bool? ManApplyToTopChdByCode { get; set; }
        public bool? ManApplyToBotChdByCode { get; set; }
        public bool? ManUseOnlyBasicDeadLdsByCode { get; set; }
        /// <summary>
        /// These two flags stand apart from both the Selected and ByCode sets. No code here links
        /// them to either set.
        /// </summary>
        public bool? ManIncludeTopExt { get; set; }
        public bool? ManIncludeBotExt { get; set; }
        /// <summary>
        /// ManDOL is the first of eight properties typed DOL; the others are ConstrDOL, FloorDOL,
        /// SeismicDOL, PersonDOL, WindDOL, SnowDOL and DeadOnlyDOL. They are declared without ?, so
        /// the parameterless constructor leaves each at default(DOL), whatever that type is.
        /// </summary>
        public DOL ManDOL { get; set; }
        /// <summary>
        /// Strings may be null or empty, and the class keeps those two apart. No trimming, case
        /// change or validation is applied on the way in.
        /// </summary>
        public string ManCTemplateFloor { get; set; }
        public string ManCTemplateRoof { get; set; }
        /// <summary>
        /// Like every other object-typed property, this is held by reference. Changes made through
        /// the caller's reference after construction also show up here.
        /// </summary>
        public ManualManLoadList ManLoadsList { get; set; }
        /// <summary>
        /// These are integer values, unlike the doubles around them. A fractional number needs an
        /// explicit cast, and that cast truncates toward zero, so (int)2.9 stores 2.
        /// </summary>
        public int? SelfWeight { get; set; }
        public int? NoMDSMLoadCasesToUse { get; set; }
        /// <summary>
        /// Nothing ties NoMDSMLoadCasesToUse to this list's Count. A stored count of 3 can sit
        /// beside a list of 5 entries, an empty list, or null.
        /// </summary>
        public List<int> MdsmLoadCases { get; set; }
        public bool? ApplySheathingLoad { get; set; }
        public bool? Projected { get; set; }
        public bool? ProjectedLive { get; set; }
        public bool? PatternFloorLive { get; set; }
        /// <summary>
        /// TrussApp is a free-form string. The class does not restrict it to any set of values.
        /// </summary>
        public string TrussApp { get; set; }
        public int? AltLCFact { get; set; }
        /// <summary>
        /// Unlike most custom-typed properties here, this one and MdsmLayoutLoadedTrussDesignMethod
        /// carry an explicit ?. That gives them a null state for "not chosen", separate from any
        /// value of the type.
        /// </summary>
        public LoadDistributionDesignMethodsEnum? LoadDistributionDesignMethod { get; set; }
        public double? Rain { get; set; }
        public double? TopDead { get; set; }
        public double? TopLive { get; set; }
        public double? BotDead { get; set; }
        public double? BotLive { get; set; }
        /// <summary>
        /// This is stored by reference with no copy. Editing the GeometryOptions object afterwards
        /// changes what this instance holds.
        /// </summary>
        public GeometryOptions ManualProfileInfo { get; set; }
        public MDSMLayoutLoadedTrussDesignMethodsEnum? MdsmLayoutLoadedTrussDesignMethod { get; set; }
        public bool? ApplyTrussToTrussLoadsFromLayout { get; set; }
        public bool? ApplySolarPanelLoadCases { get; set; }
        /// <summary>
        /// The property has the same name as its type, which C# permits. SolarLoadingCondition,
        /// declared near the end with type SolarLoadCondition, is a separate property, and the two
        /// are not linked.
        /// </summary>
        public SolarPanelLoadCondition SolarPanelLoadCondition { get; set; }
        /// <summary>
        /// These are the only float? properties, so a double argument must be cast. The float keeps
        /// about seven significant digits. For example, 0.1 stored here reads back as
        /// 0.10000000149011612 once widened to double.
        /// </summary>
        public float? RoofBottomChordLiveLoadByCode { get; set; }
        public float? FloorBottomChordLiveLoadByCode { get; set; }
        /// <summary>
        /// These are two independent flags. Both can be true, both false, or either left null.
        /// </summary>
        public bool? GeneratePatternSnowLoadcases { get; set; }
        public bool? GeneratePartialSnowLoadcases { get; set; }
        public double? Earthquake { get; set; }
        public double? PatternLoad { get; set; }
        public double? MinimumSpecLoad { get; set; }
        /// <summary>
        /// WaterTankWeightPerTruss, WaterTankDist, WaterTankDim, WaterTankUnit, WaterTankChord and
        /// ApplyWaterTank are all separate properties. Setting ApplyWaterTank to false leaves the
        /// stored tank values in place.
        /// </summary>
        public double? WaterTankWeightPerTruss { get; set; }
        public double? WaterTankDist { get; set; }
        public double? WaterTankDim { get; set; }
        public ACUnitSize WaterTankUnit { get; set; }
        public double? TrennWand { get; set; }
        public double? Displacement { get; set; }
        /// <summary>
        /// LmtdAccessLoad is an int?, while the Lal settings object and the LalFollowBldgCode flag
        /// are declared further down. The three are stored separately, and none is derived from
        /// another.
        /// </summary>
        public int? LmtdAccessLoad { get; set; }
        public DOL ConstrDOL { get; set; }
        public bool? UnbalRoofLiveLoads { get; set; }
        public bool? ApplyWaterTank { get; set; }
        public bool? SafeLoadsFollowBldgCode { get; set; }
        public bool? UbcFollowBldgCode { get; set; }
        /// <summary>
        /// The Safe* values through SafeLoad use many of the same suffixes as the Man*Selected set
        /// (Uniform, Length, Width, MidPnl, Node, ShearCheck, ShearCheckDist, Load), but they are
        /// stored apart. SafeLoadsFollowBldgCode does not overwrite them.
        /// </summary>
        public bool? SafeLoads { get; set; }
        public bool? SafeUniform { get; set; }
        public double? SafeLength { get; set; }
        public double? SafeWidth { get; set; }
        public bool? SafeMidPnl { get; set; }
        public bool? SafeNode { get; set; }
        public bool? SafeShearCheck { get; set; }
        public double? SafeShearCheckDist { get; set; }
        public double? SafeLoad { get; set; }
        /// <summary>
        /// RoofTrussMoving* and RoofBeamMoving* are two five-member sets with the same suffixes:
        /// Length, Width, Load, LoadUsed and Uniform. The numbers stay stored whatever the matching
        /// LoadUsed flag holds.
        /// </summary>
        public double? RoofTrussMovingLength { get; set; }
        public double? RoofTrussMovingWidth { get; set; }
        public double? RoofTrussMovingLoad { get; set; }
        public bool? RoofTrussMovingLoadUsed { get; set; }
        public bool? RoofTrussMovingUniform { get; set; }
        public double? RoofBeamMovingLength { get; set; }
        public double? RoofBeamMovingWidth { get; set; }
        public double? RoofBeamMovingLoad { get; set; }
        public bool? RoofBeamMovingLoadUsed { get; set; }
        public bool? RoofBeamMovingUniform { get; set; }
        /// <summary>
        /// These are two template strings, kept apart from ManCTemplateFloor and ManCTemplateRoof.
        /// The same text may be stored in several of them without conflict.
        /// </summary>
        public string SafeLCTemplateFloor { get; set; }
        public string SafeLCTemplateAttic { get; set; }
        public bool? ProfLevelOverride { get; set; }
        public double? BrInstallLoad { get; set; }
        /// <summary>
        /// VibCheck and WaterTankChord are declared without ?, so on a fresh instance they hold the
        /// default of their types.
        /// </summary>
        public VibrationCheck VibCheck { get; set; }
        public ChordType WaterTankChord { get; set; }
        /// <summary>
        /// Alfa, Zg, D0, I0 and I100 are plain nullable doubles with no range checks. AlfaCC, ZgCC
        /// and D0CC further down share their stems but are separate properties, and setting one set
        /// does not copy values into the other.
        /// </summary>
        public double? Alfa { get; set; }
        public double? Zg { get; set; }
        public double? D0 { get; set; }
        public double? I0 { get; set; }
        public double? I100 { get; set; }
        public double? WindDistFromOcean { get; set; }
        /// <summary>
        /// WindCCRoofZone is one of three RoofZone-typed properties; the others are
        /// WindMWFRSRoofZone and WindRoofZone. Each is stored without reference to the others.
        /// </summary>
        public RoofZone WindCCRoofZone { get; set; }
        public double? WindGCpiPositive { get; set; }
        public double? WindGCpiNegative { get; set; }
        public double? WindMaxTopDead { get; set; }
        public double? WindMaxBotDead { get; set; }
        public double? WindVelocityDefl { get; set; }
        public bool? WindPostDisastBld { get; set; }
        public double? WindWidth { get; set; }
        public double? WindLength { get; set; }
        /// <summary>
        /// WindOnCantilever, WindOnPorch, WindOnEndVert and, further down, WindOnOverhang all share
        /// the Location type. Each is assigned separately.
        /// </summary>
        public Location WindOnCantilever { get; set; }
        public Location WindOnPorch { get; set; }
        public Location WindOnEndVert { get; set; }
        /// <summary>
        /// WindSpeed is the only wind value typed int? instead of double?. A fractional speed
        /// passed through a cast loses its fraction, so 115.7 becomes 115.
        /// </summary>
        public int? WindSpeed { get; set; }
        public double? WindExtPressure { get; set; }
        public double? WindIntPressure { get; set; }
        public bool? RemoveWindLC { get; set; }
        public bool? WindInterOnBotChord { get; set; }
        public double? WindOpening { get; set; }
        public bool? WindExtFromBCOnTC { get; set; }
        public RoofZone WindMWFRSRoofZone { get; set; }
        public bool? WindAutoDefaultSet { get; set; }
        public double? WindTrussDistFromRoofEnd { get; set; }
        /// <summary>
        /// WindCCRoofZoneEdited and WindCC2ndRoofZoneEdited, declared further down, sit beside the
        /// two CC list pairs. The class never sets either flag when a list changes.
        /// </summary>
        public bool? WindCCRoofZoneEdited { get; set; }
        public WindTrussCategory WindTrussCategory { get; set; }
        /// <summary>
        /// There are six MWFRS Edited flags (1st and 2nd Perp, 1st to 4th Para), matching the six
        /// MWFRS Auto/Used list pairs below. A flag stays as assigned, whatever is done to its
        /// lists.
        /// </summary>
        public bool? WindMWFRS1stPerpRoofZoneEdited { get; set; }
        public bool? WindMWFRS2ndPerpRoofZoneEdited { get; set; }
        public bool? WindMWFRS1stParaRoofZoneEdited { get; set; }
        public bool? WindMWFRS2ndParaRoofZoneEdited { get; set; }
        public bool? WindMWFRS3rdParaRoofZoneEdited { get; set; }
        public bool? WindMWFRS4thParaRoofZoneEdited { get; set; }
        public double? WindDeadLoadFactor { get; set; }
        public WindCCLoadCaseOption WindNumCCLdCases { get; set; }
        public bool? BFloridaExpCZone { get; set; }
        public Location WindOnOverhang { get; set; }
        /// <summary>
        /// There are sixteen List&lt;WindRoofZone&gt; properties, forming Auto/Used pairs for eight
        /// sets. Each list may be null and is stored by reference. If WindCCUsedRoofZoneList is
        /// given the same list instance as WindCCAutoRoofZoneList, an edit made through either
        /// property is seen by both.
        /// </summary>
        public List<WindRoofZone> WindCCAutoRoofZoneList { get; set; }
        public List<WindRoofZone> WindCCUsedRoofZoneList { get; set; }
        public List<WindRoofZone> WindCC2ndAutoRoofZoneList { get; set; }
        public List<WindRoofZone> WindCC2ndUsedRoofZoneList { get; set; }
        public List<WindRoofZone> WindMWFRS1stPerpAutoRoofZoneList { get; set; }
        public List<WindRoofZone> WindMWFRS1stPerpUsedRoofZoneList { get; set; }
        public List<WindRoofZone> WindMWFRS2ndPerpAutoRoofZoneList { get; set; }
        public List<WindRoofZone> WindMWFRS2ndPerpUsedRoofZoneList { get; set; }
        public List<WindRoofZone> WindMWFRS1stParaAutoRoofZoneList { get; set; }
        public List<WindRoofZone> WindMWFRS1stParaUsedRoofZoneList { get; set; }
        public List<WindRoofZone> WindMWFRS2ndParaAutoRoofZoneList { get; set; }
        public List<WindRoofZone> WindMWFRS2ndParaUsedRoofZoneList { get; set; }
        public List<WindRoofZone> WindMWFRS3rdParaAutoRoofZoneList { get; set; }
        public List<WindRoofZone> WindMWFRS3rdParaUsedRoofZoneList { get; set; }
        public List<WindRoofZone> WindMWFRS4thParaAutoRoofZoneList { get; set; }
        public List<WindRoofZone> WindMWFRS4thParaUsedRoofZoneList { get; set; }
        /// <summary>
        /// SnowAltitude, BotSnow, Cb, Cr, Ct, Ci, Cs and Ku are nullable doubles stored as given.
        /// InputCbIsFinalCb, declared further down, is a separate flag, and no rule here applies it
        /// to Cb.
        /// </summary>
        public double? SnowAltitude { get; set; }
        public double? BotSnow { get; set; }
        public double? Cb { get; set; }
        public double? Cr { get; set; }
        public double? Ct { get; set; }
        public double? Ci { get; set; }
        public double? Cs { get; set; }
        public double? Ku { get; set; }
        public bool? WindsweptArea { get; set; }
        public double? WinterWindParameterW2 { get; set; }
        public bool? ReduceByPitch { get; set; }
        /// <summary>
        /// UnbalanceSnow, the bool? UnbalanceSnowMethod and the string AltUnbalSnowMethodID are
        /// three separate properties of different types. Any of them can be set without touching
        /// the others.
        /// </summary>
        public UnbalancedSnowLoadMethod UnbalanceSnow { get; set; }
        public int? SnowStartPos { get; set; }
        public SnowTerrainExposureCategory SnowTerrainExposureCategory { get; set; }
        /// <summary>
        /// SnowLocID is free text. ProvinceEnum is declared without ?, so it always holds some
        /// value of its type, the type's default if never set.
        /// </summary>
        public string SnowLocID { get; set; }
        public ProvinceType ProvinceEnum { get; set; }
        public bool? InputCbIsFinalCb { get; set; }
        public double? MinSnowUnbal { get; set; }
        public bool? GroundSnow { get; set; }
        public bool? UseEndSlope { get; set; }
        /// <summary>
        /// PiggyBackTruss, PiggyBackLeftSlope and PiggyBackRightSlope are stored apart from
        /// PiggyBackTCDead and the two heel-height values further down. Turning the flag off leaves
        /// the numbers stored.
        /// </summary>
        public bool? PiggyBackTruss { get; set; }
        public double? HipEndSlope { get; set; }
        public double? PiggyBackLeftSlope { get; set; }
        public double? PiggyBackRightSlope { get; set; }
        /// <summary>
        /// BottomChordLiveLoadType, IbcBCLLMagnitude, UbcbcllDesignCode and the two float? ByCode
        /// values are all independent. The class computes none of them from another.
        /// </summary>
        public BottomChordLiveLoadType BottomChordLiveLoadType { get; set; }
        public double? IbcBCLLMagnitude { get; set; }
        public RoofExposureCategory RoofExposureCategory { get; set; }
        public bool? IbcFollowBldCode { get; set; }
        public double? SnowTransverseRoofPitch { get; set; }
        public bool? FbcHiVelHurricaneZones { get; set; }
        public bool? RunComponentsAndCladdingOnGirders { get; set; }
        public double? AlfaCC { get; set; }
        public double? ZgCC { get; set; }
        public double? D0CC { get; set; }
        public bool? UnbalanceSnowMethod { get; set; }
        public string AltUnbalSnowMethodID { get; set; }
        public double? SnowTransverseLu { get; set; }
        /// <summary>
        /// FloorDOL, SeismicDOL, PersonDOL, WindDOL, SnowDOL and DeadOnlyDOL complete the eight
        /// DOL-typed properties. They are each assigned once, with no shared instance created here.
        /// </summary>
        public DOL FloorDOL { get; set; }
        public DOL SeismicDOL { get; set; }
        public DOL PersonDOL { get; set; }
        public bool? WindCC2ndRoofZoneEdited { get; set; }
        public DOL WindDOL { get; set; }
        public DOL SnowDOL { get; set; }
        public DOL DeadOnlyDOL { get; set; }
        public double? MinSnow { get; set; }
        public RoofZone WindRoofZone { get; set; }
        public double? CloseDistToOcean { get; set; }
        public double? UbcbcllDesignCode { get; set; }
        /// <summary>
        /// SeismicS02 through SeismicS20 and SeismicPga are stored whatever CalcSeismicLoad holds.
        /// A false flag does not null them.
        /// </summary>
        public double? SeismicS02 { get; set; }
        public double? SeismicS05 { get; set; }
        public double? SeismicS10 { get; set; }
        public double? SeismicS20 { get; set; }
        public double? SeismicPga { get; set; }
        public bool? CalcSeismicLoad { get; set; }
        public bool? IsRoofCompanionLiveLoadFullLoad { get; set; }
        public bool? IsUseLongSpanDesign { get; set; }
        public bool? IsAtticCompanionLiveLoadFullLoad { get; set; }
        public double? PiggyBackTCDead { get; set; }
        public double? PiggyBackLeftHeelHgt { get; set; }
        public double? PiggyBackRightHeelHgt { get; set; }
        /// <summary>
        /// There are eight nullable doubles in Str/Defl pairs for Snow, Wind, Live and Seismic.
        /// Each half is independent, so setting ImportanceSnowStr to 1.15 leaves ImportanceSnowDefl
        /// null until it is set as well.
        /// </summary>
        public double? ImportanceSnowStr { get; set; }
        public double? ImportanceSnowDefl { get; set; }
        public double? ImportanceWindStr { get; set; }
        public double? ImportanceWindDefl { get; set; }
        public double? ImportanceLiveStr { get; set; }
        public double? ImportanceLiveDefl { get; set; }
        public double? ImportanceSeismicStr { get; set; }
        public double? ImportanceSeismicDefl { get; set; }
        public NBCCBotChdLoadCheck NbccBotChordLoadCheck { get; set; }
        public double? DistanceToOpenTerrain { get; set; }
        public bool? LalFollowBldgCode { get; set; }
        public LimitedAccessLoadSettings Lal { get; set; }
        public bool? UseRoofRegularLoadAsMinimum { get; set; }
        public double? MinimumRoofRegularLoad { get; set; }
        public bool? IsFloorLiveLongTermLive { get; set; }
        public bool? IsAtticFloorLiveLongTermLive { get; set; }
        /// <summary>
        /// TopographicFactorWind is stored as given whether IsTopolgraphicFactorWindUserDefined or
        /// ConsiderHillsOrEscarpments is true or false. This class computes nothing from
        /// HeightOfHillorEscarpment, HillWidth or DistanceFromHillPeak.
        /// </summary>
        public double? DepthOfSoil { get; set; }
        public double? TopographicFactorWind { get; set; }
        public double? HeightOfHillorEscarpment { get; set; }
        public TopologyShapeType TopologyShapeType { get; set; }
        public double? HillWidth { get; set; }
        public double? DistanceFromHillPeak { get; set; }
        public bool? IsOnHillSlopeSide { get; set; }
        public bool? IsTopolgraphicFactorWindUserDefined { get; set; }
        public bool? ConsiderHillsOrEscarpments { get; set; }
        /// <summary>
        /// RainLoads, RainLoad, RainIntensity and the earlier Rain are four separate properties. A
        /// false RainLoads does not clear the numbers.
        /// </summary>
        public bool? RainLoads { get; set; }
        public double? RainLoad { get; set; }
        public double? RainIntensity { get; set; }
        public SolarLoadCondition SolarLoadingCondition { get; set; }
        public bool? CsForFarmApplications { get; set; }

        /// <summary>
        /// Leaves every nullable and reference-typed property null, and any value type without ? at
        /// its zero default. No lists are created, so DragLoadConditionArray.Add on a fresh
        /// instance throws NullReferenceException.
        /// </summary>
        public CountryLoadingOptions() { }

        /// <summary>
        /// Takes one argument per property, in declaration order, and every argument is required,
        /// even when it is null. Long runs of neighbouring parameters share a type, for example
        /// manApplyToTopChdSelected and manApplyToBotChdSelected are both bool?. So swapping two
        /// arguments still compiles and stores each value under the other property. Named arguments
        /// tie each value to its parameter.
        /// </summary>
        public CountryLoadingOptions(List<DragLoadCondition> dragLoadConditionArray, bool? useLCombDOL, bool? removeDragLoads, double? topCollar,
            double? mvLength, bool? mvUniform, double? topMvPnt, double? botMvPnt, bool? automaticManLoadPlacement, bool? manOnlyDeadConcurrentLoads,
            bool? manLoadsSelected, bool? manUniformSelected, double? manLengthSelected, double? manWidthSelected, bool? manApplyToTopChdSelected,
            bool? manApplyToBotChdSelected, bool? manMidPnlSelected, bool? manNodeSelected, bool? manShearCheckSelected, double? manShearCheckDistSelected,
            double? manLoadSelected, double? manLoadSelectedDead, bool? manUseOnlyBasicDeadLdsSelected, bool? manLoadsByCode, bool? manUniformByCode,
            double? manLengthByCode, double? manWidthByCode, bool? manMidPnlByCode, bool? manNodeByCode, bool? manShearCheckByCode,
            double? manShearCheckDistByCode, double? manLoadByCode, double? manLoadByCodeDead, bool? manApplyToTopChdByCode, bool? manApplyToBotChdByCode,
            bool? manUseOnlyBasicDeadLdsByCode, bool? manIncludeTopExt, bool? manIncludeBotExt, DOL manDOL, string manCTemplateFloor, string manCTemplateRoof,
            ManualManLoadList manLoadsList, int? selfWeight, int? noMDSMLoadCasesToUse, List<int> mdsmLoadCases, bool? applySheathingLoad, bool? projected,
            bool? projectedLive, bool? patternFloorLive, string trussApp, int? altLCFact, LoadDistributionDesignMethodsEnum? loadDistributionDesignMethod,
            double? rain, double? topDead, double? topLive, double? botDead, double? botLive, GeometryOptions manualProfileInfo,
            MDSMLayoutLoadedTrussDesignMethodsEnum? mdsmLayoutLoadedTrussDesignMethod, bool? applyTrussToTrussLoadsFromLayout, bool? applySolarPanelLoadCases,
            SolarPanelLoadCondition solarPanelLoadCondition, float? roofBottomChordLiveLoadByCode, float? floorBottomChordLiveLoadByCode,
            bool? generatePatternSnowLoadcases, bool? generatePartialSnowLoadcases, double? earthquake, double? patternLoad, double? minimumSpecLoad,
            double? waterTankWeightPerTruss, double? waterTankDist, double? waterTankDim, ACUnitSize waterTankUnit, double? trennWand, double? displacement,
            int? lmtdAccessLoad, DOL constrDOL, bool? unbalRoofLiveLoads, bool? applyWaterTank, bool? safeLoadsFollowBldgCode, bool? ubcFollowBldgCode,
            bool? safeLoads, bool? safeUniform, double? safeLength, double? safeWidth, bool? safeMidPnl, bool? safeNode, bool? safeShearCheck,
            double? safeShearCheckDist, double? safeLoad, double? roofTrussMovingLength, double? roofTrussMovingWidth, double? roofTrussMovingLoad, 
            bool? roofTrussMovingLoadUsed, bool? roofTrussMovingUniform, double? roofBeamMovingLength, double? roofBeamMovingWidth, double? roofBeamMovingLoad, 
            bool? roofBeamMovingLoadUsed, bool? roofBeamMovingUniform, string safeLCTemplateFloor, string safeLCTemplateAttic, bool? profLevelOverride, 
            double? brInstallLoad, VibrationCheck vibCheck, ChordType waterTankChord, double? alfa, double? zg, double? d0, double? i0, double? i100, 
            double? windDistFromOcean, RoofZone windCCRoofZone, double? windGCpiPositive, double? windGCpiNegative, double? windMaxTopDead, 
            double? windMaxBotDead, double? windVelocityDefl, bool? windPostDisastBld, double? windWidth, double? windLength, Location windOnCantilever, 
            Location windOnPorch, Location windOnEndVert, int? windSpeed, double? windExtPressure, double? windIntPressure, bool? removeWindLC, 
            bool? windInterOnBotChord, double? windOpening, bool? windExtFromBCOnTC, RoofZone windMWFRSRoofZone, bool? windAutoDefaultSet, 
            double? windTrussDistFromRoofEnd, bool? windCCRoofZoneEdited, WindTrussCategory windTrussCategory, bool? windMWFRS1stPerpRoofZoneEdited, 
            bool? windMWFRS2ndPerpRoofZoneEdited, bool? windMWFRS1stParaRoofZoneEdited, bool? windMWFRS2ndParaRoofZoneEdited, bool? windMWFRS3rdParaRoofZoneEdited, 
            bool? windMWFRS4thParaRoofZoneEdited, double? windDeadLoadFactor, WindCCLoadCaseOption windNumCCLdCases, bool? bFloridaExpCZone, 
            Location windOnOverhang, List<WindRoofZone> windCCAutoRoofZoneList, List<WindRoofZone> windCCUsedRoofZoneList, 
            List<WindRoofZone> windCC2ndAutoRoofZoneList, List<WindRoofZone> windCC2ndUsedRoofZoneList, List<WindRoofZone> windMWFRS1stPerpAutoRoofZoneList, 
            List<WindRoofZone> windMWFRS1stPerpUsedRoofZoneList, List<WindRoofZone> windMWFRS2ndPerpAutoRoofZoneList, List<WindRoofZone> windMWFRS2ndPerpUsedRoofZoneList, 
            List<WindRoofZone> windMWFRS1stParaAutoRoofZoneList, List<WindRoofZone> windMWFRS1stParaUsedRoofZoneList, 
            List<WindRoofZone> windMWFRS2ndParaAutoRoofZoneList, List<WindRoofZone> windMWFRS2ndParaUsedRoofZoneList, List<WindRoofZone> windMWFRS3rdParaAutoRoofZoneList, 
            List<WindRoofZone> windMWFRS3rdParaUsedRoofZoneList, List<WindRoofZone> windMWFRS4thParaAutoRoofZoneList, 
            List<WindRoofZone> windMWFRS4thParaUsedRoofZoneList, double? snowAltitude, double? botSnow, double? cb, double? cr, double? ct, 
            double? ci, double? cs, double? ku, bool? windsweptArea, double? winterWindParameterW2, bool? reduceByPitch, 
            UnbalancedSnowLoadMethod unbalanceSnow, int? snowStartPos, SnowTerrainExposureCategory snowTerrainExposureCategory, 
            string snowLocID, ProvinceType provinceEnum, bool? inputCbIsFinalCb, double? minSnowUnbal, bool? groundSnow, bool? useEndSlope,
            bool? piggyBackTruss, double? hipEndSlope, double? piggyBackLeftSlope, double? piggyBackRightSlope, 
            BottomChordLiveLoadType bottomChordLiveLoadType, double? ibcBCLLMagnitude, RoofExposureCategory roofExposureCategory, 
            bool? ibcFollowBldCode, double? snowTransverseRoofPitch, bool? fbcHiVelHurricaneZones, bool? runComponentsAndCladdingOnGirders, 
            double? alfaCC, double? zgCC, double? d0CC, bool? unbalanceSnowMethod, string altUnbalSnowMethodID, double? snowTransverseLu, DOL floorDOL, 
            DOL seismicDOL, DOL personDOL, bool? windCC2ndRoofZoneEdited, DOL windDOL, DOL snowDOL, DOL deadOnlyDOL, double? minSnow, RoofZone windRoofZone, 
            double? closeDistToOcean, double? ubcbcllDesignCode, double? seismicS02, double? seismicS05, double? seismicS10, double? seismicS20, 
            double? seismicPga, bool? calcSeismicLoad, bool? isRoofCompanionLiveLoadFullLoad, bool? isUseLongSpanDesign, bool? isAtticCompanionLiveLoadFullLoad, 
            double? piggyBackTCDead, double? piggyBackLeftHeelHgt, double? piggyBackRightHeelHgt, double? importanceSnowStr, double? importanceSnowDefl, 
            double? importanceWindStr, double? importanceWindDefl, double? importanceLiveStr, double? importanceLiveDefl, double? importanceSeismicStr, 
            double? importanceSeismicDefl, NBCCBotChdLoadCheck nbccBotChordLoadCheck, double? distanceToOpenTerrain, bool? lalFollowBldgCode, 
            LimitedAccessLoadSettings lal, bool? useRoofRegularLoadAsMinimum, double? minimumRoofRegularLoad, bool? isFloorLiveLongTermLive, 
            bool? isAtticFloorLiveLongTermLive, double? depthOfSoil, double? topographicFactorWind, double? heightOfHillorEscarpment, 
            TopologyShapeType topologyShapeType, double? hillWidth, double? distanceFromHillPeak, bool? isOnHillSlopeSide, bool? isTopolgraphicFactorWindUserDefined, 
            bool? considerHillsOrEscarpments, bool? rainLoads, double? rainLoad, double? rainIntensity, SolarLoadCondition solarLoadingCondition, 
            bool? csForFarmApplications)
        {
            // These are plain assignments, one per property, with no null checks, defaults or
            // copies. A property added to the class also needs a parameter and a line here, or
            // this constructor leaves it at its default.
            DragLoadConditionArray = dragLoadConditionArray;
            UseLCombDOL = useLCombDOL;
            RemoveDragLoads = removeDragLoads;
            TopCollar = topCollar;
            MvLength = mvLength;
            MvUniform = mvUniform;
            TopMvPnt = topMvPnt;
            BotMvPnt = botMvPnt;
            AutomaticManLoadPlacement = automaticManLoadPlacement;
            ManOnlyDeadConcurrentLoads = manOnlyDeadConcurrentLoads;
            ManLoadsSelected = manLoadsSelected;
            ManUniformSelected = manUniformSelected;
            ManLengthSelected = manLengthSelected;
            ManWidthSelected = manWidthSelected;
            ManApplyToTopChdSelected = manApplyToTopChdSelected;
            ManApplyToBotChdSelected = manApplyToBotChdSelected;
            ManMidPnlSelected = manMidPnlSelected;
            ManNodeSelected = manNodeSelected;
            ManShearCheckSelected = manShearCheckSelected;
            ManShearCheckDistSelected = manShearCheckDistSelected;
            ManLoadSelected = manLoadSelected;
            ManLoadSelectedDead = manLoadSelectedDead;
            ManUseOnlyBasicDeadLdsSelected = manUseOnlyBasicDeadLdsSelected;
            ManLoadsByCode = manLoadsByCode;
            ManUniformByCode = manUniformByCode;
            ManLengthByCode = manLengthByCode;
            ManWidthByCode = manWidthByCode;
            ManMidPnlByCode = manMidPnlByCode;
            ManNodeByCode = manNodeByCode;
            ManShearCheckByCode = manShearCheckByCode;
            ManShearCheckDistByCode = manShearCheckDistByCode;
            ManLoadByCode = manLoadByCode;
            ManLoadByCodeDead = manLoadByCodeDead;
            ManApplyToTopChdByCode = manApplyToTopChdByCode;
            ManApplyToBotChdByCode = manApplyToBotChdByCode;
            ManUseOnlyBasicDeadLdsByCode = manUseOnlyBasicDeadLdsByCode;
            ManIncludeTopExt = manIncludeTopExt;
            ManIncludeBotExt = manIncludeBotExt;
            // This copies the DOL value or reference exactly as passed, so a null argument stays
            // null whenever DOL is a reference type.
            ManDOL = manDOL;
            ManCTemplateFloor = manCTemplateFloor;
            ManCTemplateRoof = manCTemplateRoof;
            ManLoadsList = manLoadsList;
            SelfWeight = selfWeight;
            NoMDSMLoadCasesToUse = noMDSMLoadCasesToUse;
            // The caller's list instance becomes MdsmLoadCases. Clearing it later empties this
            // property too, and NoMDSMLoadCasesToUse is not updated.
            MdsmLoadCases = mdsmLoadCases;
            ApplySheathingLoad = applySheathingLoad;
            Projected = projected;
            ProjectedLive = projectedLive;
            PatternFloorLive = patternFloorLive;
            TrussApp = trussApp;
            AltLCFact = altLCFact;
            LoadDistributionDesignMethod = loadDistributionDesignMethod;
            Rain = rain;
            TopDead = topDead;
            TopLive = topLive;
            BotDead = botDead;
            BotLive = botLive;
            ManualProfileInfo = manualProfileInfo;
            MdsmLayoutLoadedTrussDesignMethod = mdsmLayoutLoadedTrussDesignMethod;
            ApplyTrussToTrussLoadsFromLayout = applyTrussToTrussLoadsFromLayout;
            ApplySolarPanelLoadCases = applySolarPanelLoadCases;
            SolarPanelLoadCondition = solarPanelLoadCondition;
            // The argument must already be a float?. Any rounding from double to float happened at
            // the call site, not here.
            RoofBottomChordLiveLoadByCode = roofBottomChordLiveLoadByCode;
            FloorBottomChordLiveLoadByCode = floorBottomChordLiveLoadByCode;
            GeneratePatternSnowLoadcases = generatePatternSnowLoadcases;
            GeneratePartialSnowLoadcases = generatePartialSnowLoadcases;
            Earthquake = earthquake;
            PatternLoad = patternLoad;
            MinimumSpecLoad = minimumSpecLoad;
            WaterTankWeightPerTruss = waterTankWeightPerTruss;
            WaterTankDist = waterTankDist;
            WaterTankDim = waterTankDim;
            WaterTankUnit = waterTankUnit;
            TrennWand = trennWand;
            Displacement = displacement;
            LmtdAccessLoad = lmtdAccessLoad;
            ConstrDOL = constrDOL;
            UnbalRoofLiveLoads = unbalRoofLiveLoads;
            ApplyWaterTank = applyWaterTank;
            SafeLoadsFollowBldgCode = safeLoadsFollowBldgCode;
            UbcFollowBldgCode = ubcFollowBldgCode;
            SafeLoads = safeLoads;
            SafeUniform = safeUniform;
            SafeLength = safeLength;
            SafeWidth = safeWidth;
            SafeMidPnl = safeMidPnl;
            SafeNode = safeNode;
            SafeShearCheck = safeShearCheck;
            SafeShearCheckDist = safeShearCheckDist;
            SafeLoad = safeLoad;
            RoofTrussMovingLength = roofTrussMovingLength;
            RoofTrussMovingWidth = roofTrussMovingWidth;
            RoofTrussMovingLoad = roofTrussMovingLoad;
            RoofTrussMovingLoadUsed = roofTrussMovingLoadUsed;
            RoofTrussMovingUniform = roofTrussMovingUniform;
            RoofBeamMovingLength = roofBeamMovingLength;
            RoofBeamMovingWidth = roofBeamMovingWidth;
            RoofBeamMovingLoad = roofBeamMovingLoad;
            RoofBeamMovingLoadUsed = roofBeamMovingLoadUsed;
            RoofBeamMovingUniform = roofBeamMovingUniform;
            SafeLCTemplateFloor = safeLCTemplateFloor;
            SafeLCTemplateAttic = safeLCTemplateAttic;
            ProfLevelOverride = profLevelOverride;
            BrInstallLoad = brInstallLoad;
            VibCheck = vibCheck;
            WaterTankChord = waterTankChord;
            Alfa = alfa;
            Zg = zg;
            D0 = d0;
            I0 = i0;
            I100 = i100;
            WindDistFromOcean = windDistFromOcean;
            WindCCRoofZone = windCCRoofZone;
            WindGCpiPositive = windGCpiPositive;
            WindGCpiNegative = windGCpiNegative;
            WindMaxTopDead = windMaxTopDead;
            WindMaxBotDead = windMaxBotDead;
            WindVelocityDefl = windVelocityDefl;
            WindPostDisastBld = windPostDisastBld;
            WindWidth = windWidth;
            WindLength = windLength;
            WindOnCantilever = windOnCantilever;
            WindOnPorch = windOnPorch;
            WindOnEndVert = windOnEndVert;
            WindSpeed = windSpeed;
            WindExtPressure = windExtPressure;
            WindIntPressure = windIntPressure;
            RemoveWindLC = removeWindLC;
            WindInterOnBotChord = windInterOnBotChord;
            WindOpening = windOpening;
            WindExtFromBCOnTC = windExtFromBCOnTC;
            WindMWFRSRoofZone = windMWFRSRoofZone;
            WindAutoDefaultSet = windAutoDefaultSet;
            WindTrussDistFromRoofEnd = windTrussDistFromRoofEnd;
            WindCCRoofZoneEdited = windCCRoofZoneEdited;
            WindTrussCategory = windTrussCategory;
            WindMWFRS1stPerpRoofZoneEdited = windMWFRS1stPerpRoofZoneEdited;
            WindMWFRS2ndPerpRoofZoneEdited = windMWFRS2ndPerpRoofZoneEdited;
            WindMWFRS1stParaRoofZoneEdited = windMWFRS1stParaRoofZoneEdited;
            WindMWFRS2ndParaRoofZoneEdited = windMWFRS2ndParaRoofZoneEdited;
            WindMWFRS3rdParaRoofZoneEdited = windMWFRS3rdParaRoofZoneEdited;
            WindMWFRS4thParaRoofZoneEdited = windMWFRS4thParaRoofZoneEdited;
            WindDeadLoadFactor = windDeadLoadFactor;
            WindNumCCLdCases = windNumCCLdCases;
            BFloridaExpCZone = bFloridaExpCZone;
            WindOnOverhang = windOnOverhang;
            // From here on, each of the sixteen roof-zone lists is stored by reference. Passing
            // one list instance for two parameters makes the two properties share it.
            WindCCAutoRoofZoneList = windCCAutoRoofZoneList;
            WindCCUsedRoofZoneList = windCCUsedRoofZoneList;
            WindCC2ndAutoRoofZoneList = windCC2ndAutoRoofZoneList;
            WindCC2ndUsedRoofZoneList = windCC2ndUsedRoofZoneList;
            WindMWFRS1stPerpAutoRoofZoneList = windMWFRS1stPerpAutoRoofZoneList;
            WindMWFRS1stPerpUsedRoofZoneList = windMWFRS1stPerpUsedRoofZoneList;
            WindMWFRS2ndPerpAutoRoofZoneList = windMWFRS2ndPerpAutoRoofZoneList;
            WindMWFRS2ndPerpUsedRoofZoneList = windMWFRS2ndPerpUsedRoofZoneList;
            WindMWFRS1stParaAutoRoofZoneList = windMWFRS1stParaAutoRoofZoneList;
            WindMWFRS1stParaUsedRoofZoneList = windMWFRS1stParaUsedRoofZoneList;
            WindMWFRS2ndParaAutoRoofZoneList = windMWFRS2ndParaAutoRoofZoneList;
            WindMWFRS2ndParaUsedRoofZoneList = windMWFRS2ndParaUsedRoofZoneList;
            WindMWFRS3rdParaAutoRoofZoneList = windMWFRS3rdParaAutoRoofZoneList;
            WindMWFRS3rdParaUsedRoofZoneList = windMWFRS3rdParaUsedRoofZoneList;
            WindMWFRS4thParaAutoRoofZoneList = windMWFRS4thParaAutoRoofZoneList;
            WindMWFRS4thParaUsedRoofZoneList = windMWFRS4thParaUsedRoofZoneList;
            SnowAltitude = snowAltitude;
            BotSnow = botSnow;
            Cb = cb;
            Cr = cr;
            Ct = ct;
            Ci = ci;
            Cs = cs;
            Ku = ku;
            WindsweptArea = windsweptArea;
            WinterWindParameterW2 = winterWindParameterW2;
            ReduceByPitch = reduceByPitch;
            UnbalanceSnow = unbalanceSnow;
            SnowStartPos = snowStartPos;
            SnowTerrainExposureCategory = snowTerrainExposureCategory;
            SnowLocID = snowLocID;
            ProvinceEnum = provinceEnum;
            InputCbIsFinalCb = inputCbIsFinalCb;
            MinSnowUnbal = minSnowUnbal;
            GroundSnow = groundSnow;
            UseEndSlope = useEndSlope;
            PiggyBackTruss = piggyBackTruss;
            HipEndSlope = hipEndSlope;
            PiggyBackLeftSlope = piggyBackLeftSlope;
            PiggyBackRightSlope = piggyBackRightSlope;
            BottomChordLiveLoadType = bottomChordLiveLoadType;
            IbcBCLLMagnitude = ibcBCLLMagnitude;
            RoofExposureCategory = roofExposureCategory;
            IbcFollowBldCode = ibcFollowBldCode;
            SnowTransverseRoofPitch = snowTransverseRoofPitch;
            FbcHiVelHurricaneZones = fbcHiVelHurricaneZones;
            RunComponentsAndCladdingOnGirders = runComponentsAndCladdingOnGirders;
            AlfaCC = alfaCC;
            ZgCC = zgCC;
            D0CC = d0CC;
            UnbalanceSnowMethod = unbalanceSnowMethod;
            AltUnbalSnowMethodID = altUnbalSnowMethodID;
            SnowTransverseLu = snowTransverseLu;
            FloorDOL = floorDOL;
            SeismicDOL = seismicDOL;
            PersonDOL = personDOL;
            WindCC2ndRoofZoneEdited = windCC2ndRoofZoneEdited;
            WindDOL = windDOL;
            SnowDOL = snowDOL;
            DeadOnlyDOL = deadOnlyDOL;
            MinSnow = minSnow;
            WindRoofZone = windRoofZone;
            CloseDistToOcean = closeDistToOcean;
            UbcbcllDesignCode = ubcbcllDesignCode;
            SeismicS02 = seismicS02;
            SeismicS05 = seismicS05;
            SeismicS10 = seismicS10;
            SeismicS20 = seismicS20;
            SeismicPga = seismicPga;
            CalcSeismicLoad = calcSeismicLoad;
            IsRoofCompanionLiveLoadFullLoad = isRoofCompanionLiveLoadFullLoad;
            IsUseLongSpanDesign = isUseLongSpanDesign;
            IsAtticCompanionLiveLoadFullLoad = isAtticCompanionLiveLoadFullLoad;
            PiggyBackTCDead = piggyBackTCDead;
            PiggyBackLeftHeelHgt = piggyBackLeftHeelHgt;
            PiggyBackRightHeelHgt = piggyBackRightHeelHgt;
            ImportanceSnowStr = importanceSnowStr;
            ImportanceSnowDefl = importanceSnowDefl;
            ImportanceWindStr = importanceWindStr;
            ImportanceWindDefl = importanceWindDefl;
            ImportanceLiveStr = importanceLiveStr;
            ImportanceLiveDefl = importanceLiveDefl;
            ImportanceSeismicStr = importanceSeismicStr;
            ImportanceSeismicDefl = importanceSeismicDefl;
            NbccBotChordLoadCheck = nbccBotChordLoadCheck;
            DistanceToOpenTerrain = distanceToOpenTerrain;
            LalFollowBldgCode = lalFollowBldgCode;
            Lal = lal;
            UseRoofRegularLoadAsMinimum = useRoofRegularLoadAsMinimum;
            MinimumRoofRegularLoad = minimumRoofRegularLoad;
            IsFloorLiveLongTermLive = isFloorLiveLongTermLive;
            IsAtticFloorLiveLongTermLive = isAtticFloorLiveLongTermLive;
            DepthOfSoil = depthOfSoil;
            TopographicFactorWind = topographicFactorWind;
            HeightOfHillorEscarpment = heightOfHillorEscarpment;
            TopologyShapeType = topologyShapeType;
            HillWidth = hillWidth;
            DistanceFromHillPeak = distanceFromHillPeak;
            IsOnHillSlopeSide = isOnHillSlopeSide;
            IsTopolgraphicFactorWindUserDefined = isTopolgraphicFactorWindUserDefined;
            ConsiderHillsOrEscarpments = considerHillsOrEscarpments;
            RainLoads = rainLoads;
            RainLoad = rainLoad;
            RainIntensity = rainIntensity;
            SolarLoadingCondition = solarLoadingCondition;
            // This is the last of the 252 assignments. No assignment reads another property, so
            // their order has no effect on the result.
            CsForFarmApplications = csForFarmApplications;
        }
    }
}
