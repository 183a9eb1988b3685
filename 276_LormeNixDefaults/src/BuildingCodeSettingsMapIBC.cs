/*
 * Copies US building code loading, ASCE loading standard and lumber creep values between the
 * engineering building code properties object and IBCBuildingCodeSettings, in both directions. The
 * first MapCountryLoadingOptions reads a properties object into the settings' LoadingOptions, and
 * the second writes settings back into a properties object. Each works through two casts of the
 * one properties object and its loading options, then handles ASCE values only when the attached
 * loading standard is an ASCEProperties. Partway through that branch, each calls the matching ASCE
 * method of this class and the shared AC and moving office helpers on BuildingCodeSettingsMapNA.
 * InitializeBuildingCodeProperties and MapBuildingCode move the top chord reaction limit and creep
 * factors on their own.
 */
using Asce = LormeNix.Engineering.BuildingCode.ASCE;
using NorthAmerica = LormeNix.BuildingCode.NorthAmerica;
using NorthAmericaLoading = LormeNix.BuildingCode.NorthAmerica.Loading;

namespace LormeNix.Defaults {
	// Inside the namespace: at file level the namespace LormeNix.Engineering would hide the alias.
	using Engineering = LormeNix.Engineering.BuildingCode;

	/// <summary>
	/// Stateless: every method writes only into the object it is given as target, so results depend
	/// only on the arguments and the order of statements inside each method.
	/// </summary>
	internal static class BuildingCodeSettingsMapIBC {
		/// <summary>
		/// Properties-to-settings direction. projectDeadLoad and designMethod are not read from
		/// source; they are written as given at the very end. Fields the source leaves out, such as
		/// the ASCE-only values when no ASCE standard is attached, keep whatever the target already
		/// held.
		/// </summary>
		internal static void MapCountryLoadingOptions(IBCBuildingCodeSettings target, Engineering.BuildingCodePropertiesIBC source, bool projectDeadLoad, LoadDistributionDesignMethodsEnum designMethod) {
			// Two views of the same source object: the NA view supplies LoadingOptions and
			// ApplySheathingLoad, the base view supplies the roof bottom chord loads and
			// LoadingStandardProperties. Each cast needs source to be of that type, or it throws
			// InvalidCastException.
			var codeProperties = (Engineering.BuildingCodePropertiesNA)source;
			var baseProperties = (Engineering.BuildingCodeProperties)source;
			// These three updates act on the source before any field is read, so whatever they
			// change is what gets copied below; reading first would copy the earlier values.
			NorthAmerica.BuildingCodeSettingsUtilsNA.UpdateI0Factors(codeProperties);
			NorthAmerica.BuildingCodeSettingsUtilsNA.UpdateZgD0(codeProperties);
			NorthAmerica.BuildingCodeSettingsUtilsNA.UpdateGCpiFactors(codeProperties);

			// options belongs to the target settings and loading to the source; engineering is the
			// same loading object seen as EngineeringLoadingOptions, which is the only route to
			// fields such as AltLCFact, MvLength and TrussApp.
			var options = target.LoadingOptions;
			var loading = codeProperties.LoadingOptions;
			var engineering = (EngineeringLoadingOptions)loading;

			options.Alfa = loading.Alfa;
			options.AlfaCC = loading.AlfaCC;
			options.AltLCFact = engineering.AltLCFact;
			options.AltUnbalSnowMethodID = loading.AltUnbalSnowMethodID;
			// The flag overrides the copied ID. Example: AltUnbalSnowMethodID holds any value and
			// UseUnbalanceSnowMethod is true, so the target ends with
			// BuildingCodeSettingsMapUtil.NBCC_1995_ID; with the flag false the source ID stays.
			if (loading.UseUnbalanceSnowMethod) {
				options.AltUnbalSnowMethodID = BuildingCodeSettingsMapUtil.NBCC_1995_ID;
			}
			options.ApplyTrussToTrussLoadsFromLayout = engineering.ApplyTrussToTrussLoadsFromLayout;
			options.AutomaticManLoadPlacement = engineering.AutomaticManLoadPlacement;
			options.BotMvPnt = engineering.BotMvPnt;
			options.BotSnow = loading.BotSnow;
			options.BottomChordLiveLoadType = loading.BottomChordLiveLoadType;
			options.BrInstallLoad = loading.BrInstallLoad;
			options.CalcSeismicLoad = loading.CalcSeismicLoad;
			options.Ci = loading.Ci;
			options.CloseDistToOcean = loading.CloseDistToOcean;
			// DOL groups go through MapDOLs with the target group first and the source group
			// second, the same order used in the other direction.
			BuildingCodeSettingsMapNA.MapDOLs(options.ConstrDOL, loading.ConstrDOL);
			options.Cr = loading.Cr;
			options.D0 = loading.D0;
			options.D0CC = loading.D0CC;
			BuildingCodeSettingsMapNA.MapDOLs(options.DeadOnlyDOL, loading.DeadOnlyDOL);
			options.Displacement = loading.Displacement;
			// Not taken from the source: every call writes NaN here, replacing any earlier value
			// on the options, and the reverse method never reads it.
			options.DistanceToOpenTerrain = double.NaN;
			// This reference is replaced at the clone further down, so the final value is the
			// object returned by Clone, not the source's own array.
			options.DragLoadConditionArray = engineering.DragLoadConditionArray;
			options.Earthquake = loading.Earthquake;
			options.ExposedToWind = engineering.ExposedToWind;
			options.FBCHiVelHurricaneZones = loading.FBCHiVelHurricaneZones;
			options.RunComponentsAndCladdingOnGirders = loading.RunComponentsAndCladdingOnGirders;
			BuildingCodeSettingsMapNA.MapDOLs(options.FloorDOL, loading.FloorDOL);
			options.FloridaExpCZone = loading.FloridaExpCZone;
			options.SnowLoadLocation = loading.SnowLoadLocation;
			options.I0 = loading.I0;
			options.I100 = loading.I100;
			options.IBCBCLLMagnitude = loading.IBCBCLLMagnitude;
			options.IBCFollowBldCode = loading.IBCFollowBldCode;
			options.ImportanceLiveDefl = loading.ImportanceLiveDefl;
			options.ImportanceLiveStr = loading.ImportanceLiveStr;
			options.ImportanceSeismicDefl = loading.ImportanceSeismicDefl;
			options.ImportanceSeismicStr = loading.ImportanceSeismicStr;
			options.ImportanceSnowDefl = loading.ImportanceSnowDefl;
			options.ImportanceSnowStr = loading.ImportanceSnowStr;
			options.ImportanceWindDefl = loading.ImportanceWindDefl;
			options.ImportanceWindStr = loading.ImportanceWindStr;
			options.IsAtticCompanionLiveLoadFullLoad = loading.IsAtticCompanionLiveLoadFullLoad;
			options.IsRoofCompanionLiveLoadFullLoad = loading.IsRoofCompanionLiveLoadFullLoad;
			options.IsUseLongSpanDesign = loading.IsUseLongSpanDesign;
			options.ApplySheathingLoad = codeProperties.ApplySheathingLoad;
			options.Ku = loading.Ku;
			options.WindsweptArea = loading.WindsweptArea;
			options.WinterWindParameterW2 = loading.WinterWindParameterW2;
			// Sheltered exposure forces WindsweptArea off even when the source has it on; this
			// check follows the copy above so the copy cannot undo it. The reverse direction
			// copies WindsweptArea without this check.
			if (loading.RoofExposureCategory == RoofExposureCategory.Sheltered) {
				options.WindsweptArea = false;
			}
			options.LAL = loading.LAL;
			options.LALFollowBldgCode = loading.LALFollowBldgCode;
			options.LmtdAccessLoad = loading.LmtdAccessLoad;
			// Sprinkler loading is handed to the shared NA helper, which gets the whole target
			// settings rather than its LoadingOptions.
			BuildingCodeSettingsMapNA.MapCountryLoadingOptions_SprinklerLoading(target, codeProperties);
			options.ManualProfileInfo = engineering.ManualProfileInfo;
			options.MDSMLoadCases = engineering.MDSMLoadCases;
			options.MinSnow = loading.MinSnow;
			options.MinSnowUnbal = loading.MinSnowUnbal;
			options.MvLength = engineering.MvLength;
			options.MvUniform = engineering.MvUniform;
			options.NBCCBotChordLoadCheck = loading.NBCCBotChordLoadCheck;
			options.NoMDSMLoadCasesToUse = engineering.NoMDSMLoadCasesToUse;
			options.PatternLoad = loading.PatternLoad;
			options.ProfLevelOverride = loading.ProfLevelOverride;
			options.Rain = engineering.Rain;
			options.ReduceByPitch = loading.ReduceByPitch;
			options.RemoveDragLoads = engineering.RemoveDragLoads;
			// Clone is called on the source array, so a null DragLoadConditionArray throws
			// NullReferenceException here.
			options.DragLoadConditionArray = (DragLoadCondArray)engineering.DragLoadConditionArray.Clone();
			BuildingCodeSettingsMapNA.MapDOLs(options.SeismicDOL, loading.SeismicDOL);
			BuildingCodeSettingsMapNA.MapDOLs(options.PersonDOL, loading.PersonDOL);
			// Only a first value: inside the ASCE branch below RemoveWindLC is recomputed from
			// WindConsiderationOption, so with an ASCE standard attached this copy has no lasting
			// effect.
			options.RemoveWindLC = loading.RemoveWindLC;
			options.RoofExposureCategory = loading.RoofExposureCategory;
			options.SeismicPga = loading.SeismicPga;
			options.SeismicS02 = loading.SeismicS02;
			options.SeismicS05 = loading.SeismicS05;
			options.SeismicS10 = loading.SeismicS10;
			options.SeismicS20 = loading.SeismicS20;
			options.SelfWeight = engineering.SelfWeight;
			options.SnowAltitude = loading.SnowAltitude;
			BuildingCodeSettingsMapNA.MapDOLs(options.SnowDOL, loading.SnowDOL);
			options.SnowLocID = loading.SnowLocID;
			options.SnowStartPos = loading.SnowStartPos;
			options.SnowTerrainExposureCategory = loading.SnowTerrainExposureCategory;
			options.SnowTransverseLu = loading.SnowTransverseLu;
			options.SnowTransverseRoofPitch = loading.SnowTransverseRoofPitch;
			options.TopCollar = engineering.TopCollar;
			options.TopMvPnt = engineering.TopMvPnt;
			options.TrennWand = loading.TrennWand;
			options.TrussApp = engineering.TrussApp;
			options.UBCBCLLDesignCode = loading.UBCBCLLDesignCode;
			options.UBCFollowBldgCode = loading.UBCFollowBldgCode;
			options.UnbalanceSnow = loading.UnbalanceSnow;
			options.UnbalRoofLiveLoads = loading.UnbalRoofLiveLoads;
			options.UseLCombDOL = engineering.UseLCombDOL;
			options.UseUnbalanceSnowMethod = loading.UseUnbalanceSnowMethod;
			options.VibCheck = loading.VibCheck;
			options.WindAutoDefaultSet = loading.WindAutoDefaultSet;
			options.WindCC2ndAutoRoofZoneList = loading.WindCC2ndAutoRoofZoneList;
			options.WindCC2ndRoofZoneEdited = loading.WindCC2ndRoofZoneEdited;
			options.WindCC2ndUsedRoofZoneList = loading.WindCC2ndUsedRoofZoneList;
			options.WindCCAutoRoofZoneList = loading.WindCCAutoRoofZoneList;
			options.WindCCRoofZoneEdited = loading.WindCCRoofZoneEdited;
			options.WindCCUsedRoofZoneList = loading.WindCCUsedRoofZoneList;
			options.WindDeadLoadFactor = loading.WindDeadLoadFactor;
			options.WindDistFromOcean = loading.WindDistFromOcean;
			BuildingCodeSettingsMapNA.MapDOLs(options.WindDOL, loading.WindDOL);
			options.WindExtFromBCOnTC = loading.WindExtFromBCOnTC;
			options.WindGCpiNegative = loading.WindGCpiNegative;
			options.WindGCpiPositive = loading.WindGCpiPositive;
			options.WindInterOnBotChord = loading.WindInterOnBotChord;
			options.WindMWFRS1stParaAutoRoofZoneList = loading.WindMWFRS1stParaAutoRoofZoneList;
			options.WindMWFRS1stParaRoofZoneEdited = loading.WindMWFRS1stParaRoofZoneEdited;
			options.WindMWFRS1stParaUsedRoofZoneList = loading.WindMWFRS1stParaUsedRoofZoneList;
			options.WindMWFRS1stPerpAutoRoofZoneList = loading.WindMWFRS1stPerpAutoRoofZoneList;
			options.WindMWFRS1stPerpRoofZoneEdited = loading.WindMWFRS1stPerpRoofZoneEdited;
			options.WindMWFRS1stPerpUsedRoofZoneList = loading.WindMWFRS1stPerpUsedRoofZoneList;
			options.WindMWFRS2ndParaAutoRoofZoneList = loading.WindMWFRS2ndParaAutoRoofZoneList;
			options.WindMWFRS2ndParaRoofZoneEdited = loading.WindMWFRS2ndParaRoofZoneEdited;
			options.WindMWFRS2ndParaUsedRoofZoneList = loading.WindMWFRS2ndParaUsedRoofZoneList;
			options.WindMWFRS2ndPerpAutoRoofZoneList = loading.WindMWFRS2ndPerpAutoRoofZoneList;
			options.WindMWFRS2ndPerpRoofZoneEdited = loading.WindMWFRS2ndPerpRoofZoneEdited;
			options.WindMWFRS2ndPerpUsedRoofZoneList = loading.WindMWFRS2ndPerpUsedRoofZoneList;
			options.WindMWFRS3rdParaAutoRoofZoneList = loading.WindMWFRS3rdParaAutoRoofZoneList;
			options.WindMWFRS3rdParaRoofZoneEdited = loading.WindMWFRS3rdParaRoofZoneEdited;
			options.WindMWFRS3rdParaUsedRoofZoneList = loading.WindMWFRS3rdParaUsedRoofZoneList;
			options.WindMWFRS4thParaAutoRoofZoneList = loading.WindMWFRS4thParaAutoRoofZoneList;
			options.WindMWFRS4thParaRoofZoneEdited = loading.WindMWFRS4thParaRoofZoneEdited;
			options.WindMWFRS4thParaUsedRoofZoneList = loading.WindMWFRS4thParaUsedRoofZoneList;
			options.WindNumCCLdCases = loading.WindNumCCLdCases;
			options.WindOpening = loading.WindOpening;
			options.WindPostDisastBld = loading.WindPostDisastBld;
			options.WindRoofZone = loading.WindRoofZone;
			options.WindVelocityDefl = loading.WindVelocityDefl;
			options.Zg = loading.Zg;
			options.ZgCC = loading.ZgCC;

			// The ASCE branch runs only when the attached loading standard is an ASCEProperties;
			// for any other standard, or null, every option set inside it keeps its earlier value.
			// standard is the same object seen through its NA base type, for fields declared
			// there.
			if (baseProperties.LoadingStandardProperties is Asce.ASCEProperties asce) {
				var standard = (NorthAmericaLoading.LoadingStandardPropertiesNA)asce;
				options.WindOnCantilever = standard.WindOnCantilever;
				options.WindOnPorch = standard.WindOnPorch;
				options.WindOnEndVert = standard.WindOnEndVert;
				options.WindOnOverhang = standard.WindOnOverhang;
				options.WindTrussCategory = standard.WindTrussCategory;
				options.WindTrussDistFromRoofEnd = standard.WindTrussDistFromRoofEnd;
				options.WindMWFRSRoofZone = standard.MWFRSRoofZone;
				options.WindCCRoofZone = standard.CCRoofZone;
				options.WindExtPressure = standard.WindExtPressure;
				options.WindIntPressure = standard.WindIntPressure;
				// The float wind speed is truncated toward zero, so 115.9 becomes 115. This int is
				// not the route back: the reverse direction sets the ASCE WindSpeed from
				// LoadingStandard.WindVelocity.
				options.WindSpeed = (int)asce.WindSpeed;
				options.WindWidth = standard.BuildingWidth;
				options.WindLength = standard.BuildingLength;
				// Both wind maximum dead values are computed by the ASCE object from the whole
				// source, not read as stored fields; the reverse direction stores plain values
				// from the options.
				options.WindMaxBotDead = asce.GetWindMaxBotDead(source);
				options.WindMaxTopDead = asce.GetWindMaxTopDead(source);
				BuildingCodeSettingsMapNA.MapCountryLoadingOptions_ACLoading(target, codeProperties);
				options.MDSMLayoutLoadedTrussDesignMethod = standard.MDSMLayoutLoadedTrussDesignMethod;
				options.InputCbIsFinalCb = standard.AllowGSLFactorLC1Edit;
				BuildingCodeSettingsMapNA.MapCountryLoadingOptions_MovingOfficeLoading(target, codeProperties);
				options.Ct = asce.ThermalFactorValue;
				options.Cb = asce.Cb;
				options.UseRoofRegularLoadAsMinimum = asce.UseRoofRegularLoadAsMinimum;
				options.MinimumRoofRegularLoad = asce.MinimumRoofRegularLoad;
				// Overwrites the RemoveWindLC copied earlier: true exactly when
				// WindConsiderationOption is No, false for any other option.
				options.RemoveWindLC = asce.WindConsiderationOption == Asce.WindConsiderationOptions.No;
				// Fills the target's ASCE loading standard settings from the same object; see
				// MapASCEToLoadingStandardSettings for the enum and tornado handling.
				MapASCEToLoadingStandardSettings(asce, target.LoadingStandard);
				options.TopDead = standard.FloorTopChordDeadLoad;
				options.TopLive = standard.FloorTopChordLiveLoad;
				// The floor bottom chord loads land on the settings object itself, not on its
				// LoadingOptions, and the reverse direction reads them from there.
				target.FloorBottomChordLiveLoad = standard.FloorBottomChordLiveLoad;
				target.FloorBottomChordDeadLoad = standard.FloorBottomChordDeadLoad;
				options.FloorBottomChordLiveLoadByCode = standard.FloorBottomChordLiveLoadByCode;
			}
			// From here on the code runs for every loading standard, ASCE or not.
			options.BotDead = baseProperties.RoofBottomChordDeadLoad;
			options.BotLive = baseProperties.RoofBottomChordLiveLoad;
			options.PatternFloorLive = codeProperties.ConsiderUnbalancedFloorLiveLoad;
			options.MinimumSpecLoad = baseProperties.RoofTopChordLiveLoad;
			options.Projected = projectDeadLoad;
			// Always true, whatever the source holds; only Projected depends on the caller,
			// through projectDeadLoad.
			options.ProjectedLive = true;
			options.LoadDistributionDesignMethod = designMethod;
		}

		/// <summary>
		/// Settings-to-properties direction; it writes into target in place and returns nothing.
		/// The same casts as the other direction apply, now to target, so an object of the wrong
		/// type throws InvalidCastException before anything is written.
		/// </summary>
		internal static void MapCountryLoadingOptions(Engineering.BuildingCodePropertiesIBC target, IBCBuildingCodeSettings source) {
			var codeProperties = (Engineering.BuildingCodePropertiesNA)target;
			var baseProperties = (Engineering.BuildingCodeProperties)target;
			var loading = codeProperties.LoadingOptions;
			var engineering = (EngineeringLoadingOptions)loading;
			var options = source.LoadingOptions;

			loading.Alfa = options.Alfa;
			loading.AlfaCC = options.AlfaCC;
			engineering.AltLCFact = options.AltLCFact;
			loading.AltUnbalSnowMethodID = options.AltUnbalSnowMethodID;
			// Same override as in the other direction, now driven by the settings' flag: with
			// UseUnbalanceSnowMethod true, the properties get NBCC_1995_ID whatever ID the
			// settings held.
			if (options.UseUnbalanceSnowMethod) {
				loading.AltUnbalSnowMethodID = BuildingCodeSettingsMapUtil.NBCC_1995_ID;
			}
			engineering.ApplyTrussToTrussLoadsFromLayout = options.ApplyTrussToTrussLoadsFromLayout;
			engineering.AutomaticManLoadPlacement = options.AutomaticManLoadPlacement;
			engineering.BotMvPnt = options.BotMvPnt;
			loading.BotSnow = options.BotSnow;
			loading.BottomChordLiveLoadType = options.BottomChordLiveLoadType;
			loading.BrInstallLoad = options.BrInstallLoad;
			loading.CalcSeismicLoad = options.CalcSeismicLoad;
			loading.Ci = options.Ci;
			loading.CloseDistToOcean = options.CloseDistToOcean;
			BuildingCodeSettingsMapNA.MapDOLs(loading.ConstrDOL, options.ConstrDOL);
			loading.Cr = options.Cr;
			loading.D0 = options.D0;
			loading.D0CC = options.D0CC;
			BuildingCodeSettingsMapNA.MapDOLs(loading.DeadOnlyDOL, options.DeadOnlyDOL);
			loading.Displacement = options.Displacement;
			engineering.DragLoadConditionArray = options.DragLoadConditionArray;
			loading.Earthquake = options.Earthquake;
			engineering.ExposedToWind = options.ExposedToWind;
			loading.FBCHiVelHurricaneZones = options.FBCHiVelHurricaneZones;
			loading.RunComponentsAndCladdingOnGirders = options.RunComponentsAndCladdingOnGirders;
			BuildingCodeSettingsMapNA.MapDOLs(loading.FloorDOL, options.FloorDOL);
			loading.FloridaExpCZone = options.FloridaExpCZone;
			loading.SnowLoadLocation = options.SnowLoadLocation;
			loading.I0 = options.I0;
			loading.I100 = options.I100;
			loading.IBCBCLLMagnitude = options.IBCBCLLMagnitude;
			loading.IBCFollowBldCode = options.IBCFollowBldCode;
			loading.ImportanceLiveDefl = options.ImportanceLiveDefl;
			loading.ImportanceLiveStr = options.ImportanceLiveStr;
			loading.ImportanceSeismicDefl = options.ImportanceSeismicDefl;
			loading.ImportanceSeismicStr = options.ImportanceSeismicStr;
			loading.ImportanceSnowDefl = options.ImportanceSnowDefl;
			loading.ImportanceSnowStr = options.ImportanceSnowStr;
			loading.ImportanceWindDefl = options.ImportanceWindDefl;
			loading.ImportanceWindStr = options.ImportanceWindStr;
			// Written as true on every call; the settings value is not read for this field.
			loading.IsAtticCompanionLiveLoadFullLoad = true;
			loading.IsRoofCompanionLiveLoadFullLoad = options.IsRoofCompanionLiveLoadFullLoad;
			loading.IsUseLongSpanDesign = options.IsUseLongSpanDesign;
			codeProperties.ApplySheathingLoad = options.ApplySheathingLoad;
			loading.Ku = options.Ku;
			// Copied as is; the Sheltered override is applied only when mapping toward the
			// settings.
			loading.WindsweptArea = options.WindsweptArea;
			loading.WinterWindParameterW2 = options.WinterWindParameterW2;
			loading.LAL = options.LAL;
			loading.LALFollowBldgCode = options.LALFollowBldgCode;
			loading.LmtdAccessLoad = options.LmtdAccessLoad;
			// The design method chosen by the caller of the other direction comes back through the
			// options here.
			engineering.LoadDistributionDesignMethod = options.LoadDistributionDesignMethod;
			// Same sprinkler helper as the other direction, called with the properties object
			// first.
			BuildingCodeSettingsMapNA.MapCountryLoadingOptions_SprinklerLoading(codeProperties, source);
			engineering.ManualProfileInfo = options.ManualProfileInfo;
			engineering.MDSMLoadCases = options.MDSMLoadCases;
			loading.MinSnow = options.MinSnow;
			loading.MinSnowUnbal = options.MinSnowUnbal;
			engineering.MvLength = options.MvLength;
			engineering.MvUniform = options.MvUniform;
			loading.NBCCBotChordLoadCheck = options.NBCCBotChordLoadCheck;
			engineering.NoMDSMLoadCasesToUse = options.NoMDSMLoadCasesToUse;
			loading.PatternLoad = options.PatternLoad;
			loading.ProfLevelOverride = options.ProfLevelOverride;
			engineering.Rain = options.Rain;
			loading.ReduceByPitch = options.ReduceByPitch;
			engineering.RemoveDragLoads = options.RemoveDragLoads;
			// As in the other direction, this Clone result replaces the reference assigned
			// earlier, and a null array in the settings throws here.
			engineering.DragLoadConditionArray = (DragLoadCondArray)options.DragLoadConditionArray.Clone();
			BuildingCodeSettingsMapNA.MapDOLs(loading.SeismicDOL, options.SeismicDOL);
			BuildingCodeSettingsMapNA.MapDOLs(loading.PersonDOL, options.PersonDOL);
			// Only a first value when an ASCE standard is attached: the branch below writes
			// WindConsiderationOption from the same RemoveWindLC, so both agree.
			loading.RemoveWindLC = options.RemoveWindLC;
			loading.RoofExposureCategory = options.RoofExposureCategory;
			loading.SeismicPga = options.SeismicPga;
			loading.SeismicS02 = options.SeismicS02;
			loading.SeismicS05 = options.SeismicS05;
			loading.SeismicS10 = options.SeismicS10;
			loading.SeismicS20 = options.SeismicS20;
			engineering.SelfWeight = options.SelfWeight;
			loading.SnowAltitude = options.SnowAltitude;
			BuildingCodeSettingsMapNA.MapDOLs(loading.SnowDOL, options.SnowDOL);
			loading.SnowLocID = options.SnowLocID;
			loading.SnowStartPos = options.SnowStartPos;
			loading.SnowTerrainExposureCategory = options.SnowTerrainExposureCategory;
			loading.SnowTransverseLu = options.SnowTransverseLu;
			loading.SnowTransverseRoofPitch = options.SnowTransverseRoofPitch;
			engineering.TopCollar = options.TopCollar;
			engineering.TopMvPnt = options.TopMvPnt;
			loading.TrennWand = options.TrennWand;
			engineering.TrussApp = options.TrussApp;
			loading.UBCBCLLDesignCode = options.UBCBCLLDesignCode;
			loading.UBCFollowBldgCode = options.UBCFollowBldgCode;
			loading.UnbalanceSnow = options.UnbalanceSnow;
			loading.UnbalRoofLiveLoads = options.UnbalRoofLiveLoads;
			engineering.UseLCombDOL = options.UseLCombDOL;
			loading.UseUnbalanceSnowMethod = options.UseUnbalanceSnowMethod;
			loading.VibCheck = options.VibCheck;
			loading.WindAutoDefaultSet = options.WindAutoDefaultSet;
			loading.WindCC2ndAutoRoofZoneList = options.WindCC2ndAutoRoofZoneList;
			loading.WindCC2ndRoofZoneEdited = options.WindCC2ndRoofZoneEdited;
			loading.WindCC2ndUsedRoofZoneList = options.WindCC2ndUsedRoofZoneList;
			loading.WindCCAutoRoofZoneList = options.WindCCAutoRoofZoneList;
			loading.WindCCRoofZoneEdited = options.WindCCRoofZoneEdited;
			loading.WindCCUsedRoofZoneList = options.WindCCUsedRoofZoneList;
			loading.WindDeadLoadFactor = options.WindDeadLoadFactor;
			loading.WindDistFromOcean = options.WindDistFromOcean;
			BuildingCodeSettingsMapNA.MapDOLs(loading.WindDOL, options.WindDOL);
			loading.WindExtFromBCOnTC = options.WindExtFromBCOnTC;
			loading.WindGCpiNegative = options.WindGCpiNegative;
			loading.WindGCpiPositive = options.WindGCpiPositive;
			loading.WindInterOnBotChord = options.WindInterOnBotChord;
			loading.WindMWFRS1stParaAutoRoofZoneList = options.WindMWFRS1stParaAutoRoofZoneList;
			loading.WindMWFRS1stParaRoofZoneEdited = options.WindMWFRS1stParaRoofZoneEdited;
			loading.WindMWFRS1stParaUsedRoofZoneList = options.WindMWFRS1stParaUsedRoofZoneList;
			loading.WindMWFRS1stPerpAutoRoofZoneList = options.WindMWFRS1stPerpAutoRoofZoneList;
			loading.WindMWFRS1stPerpRoofZoneEdited = options.WindMWFRS1stPerpRoofZoneEdited;
			loading.WindMWFRS1stPerpUsedRoofZoneList = options.WindMWFRS1stPerpUsedRoofZoneList;
			loading.WindMWFRS2ndParaAutoRoofZoneList = options.WindMWFRS2ndParaAutoRoofZoneList;
			loading.WindMWFRS2ndParaRoofZoneEdited = options.WindMWFRS2ndParaRoofZoneEdited;
			loading.WindMWFRS2ndParaUsedRoofZoneList = options.WindMWFRS2ndParaUsedRoofZoneList;
			loading.WindMWFRS2ndPerpAutoRoofZoneList = options.WindMWFRS2ndPerpAutoRoofZoneList;
			loading.WindMWFRS2ndPerpRoofZoneEdited = options.WindMWFRS2ndPerpRoofZoneEdited;
			loading.WindMWFRS2ndPerpUsedRoofZoneList = options.WindMWFRS2ndPerpUsedRoofZoneList;
			loading.WindMWFRS3rdParaAutoRoofZoneList = options.WindMWFRS3rdParaAutoRoofZoneList;
			loading.WindMWFRS3rdParaRoofZoneEdited = options.WindMWFRS3rdParaRoofZoneEdited;
			loading.WindMWFRS3rdParaUsedRoofZoneList = options.WindMWFRS3rdParaUsedRoofZoneList;
			loading.WindMWFRS4thParaAutoRoofZoneList = options.WindMWFRS4thParaAutoRoofZoneList;
			loading.WindMWFRS4thParaRoofZoneEdited = options.WindMWFRS4thParaRoofZoneEdited;
			loading.WindMWFRS4thParaUsedRoofZoneList = options.WindMWFRS4thParaUsedRoofZoneList;
			loading.WindNumCCLdCases = options.WindNumCCLdCases;
			loading.WindOpening = options.WindOpening;
			loading.WindPostDisastBld = options.WindPostDisastBld;
			loading.WindRoofZone = options.WindRoofZone;
			loading.WindVelocityDefl = options.WindVelocityDefl;
			loading.Zg = options.Zg;
			loading.ZgCC = options.ZgCC;

			// Runs only when the target already carries an ASCEProperties; otherwise no ASCE value
			// from the settings is stored anywhere, and the floor chord loads below are dropped.
			if (baseProperties.LoadingStandardProperties is Asce.ASCEProperties asce) {
				var standard = (NorthAmericaLoading.LoadingStandardPropertiesNA)asce;
				standard.WindOnCantilever = options.WindOnCantilever;
				standard.WindOnPorch = options.WindOnPorch;
				standard.WindOnEndVert = options.WindOnEndVert;
				standard.WindOnOverhang = options.WindOnOverhang;
				standard.WindTrussCategory = options.WindTrussCategory;
				standard.WindTrussDistFromRoofEnd = options.WindTrussDistFromRoofEnd;
				// Stored directly, whereas the other direction computes these values with
				// GetWindMaxBotDead and GetWindMaxTopDead.
				asce.WindMaxBotDead = options.WindMaxBotDead;
				asce.WindMaxTopDead = options.WindMaxTopDead;
				BuildingCodeSettingsMapNA.MapCountryLoadingOptions_ACLoading(codeProperties, source);
				standard.MWFRSRoofZone = options.WindMWFRSRoofZone;
				standard.CCRoofZone = options.WindCCRoofZone;
				standard.WindExtPressure = options.WindExtPressure;
				standard.WindIntPressure = options.WindIntPressure;
				standard.BuildingWidth = options.WindWidth;
				standard.BuildingLength = options.WindLength;
				standard.MDSMLayoutLoadedTrussDesignMethod = options.MDSMLayoutLoadedTrussDesignMethod;
				standard.AllowGSLFactorLC1Edit = options.InputCbIsFinalCb;
				BuildingCodeSettingsMapNA.MapCountryLoadingOptions_MovingOfficeLoading(codeProperties, source);
				// Maps the boolean back: true gives No and false gives Yes, so no other
				// WindConsiderationOptions value can come out of this line.
				asce.WindConsiderationOption = options.RemoveWindLC ? Asce.WindConsiderationOptions.No : Asce.WindConsiderationOptions.Yes;
				asce.UseRoofRegularLoadAsMinimum = options.UseRoofRegularLoadAsMinimum;
				asce.MinimumRoofRegularLoad = options.MinimumRoofRegularLoad;
				// Copies the remaining ASCE values from the settings' LoadingStandard, including
				// WindSpeed from WindVelocity.
				MapToASCEFromLoadingStandardSettings(asce, source.LoadingStandard);
				// The settings hold these loads at wider precision; the casts round to float, so
				// digits beyond float precision are lost on the way in.
				standard.FloorTopChordDeadLoad = (float)options.TopDead;
				standard.FloorTopChordLiveLoad = (float)options.TopLive;
				standard.FloorBottomChordLiveLoad = (float)source.FloorBottomChordLiveLoad;
				standard.FloorBottomChordDeadLoad = (float)source.FloorBottomChordDeadLoad;
			}
			// Runs for every loading standard, with the same rounding to float as above.
			baseProperties.RoofBottomChordDeadLoad = (float)options.BotDead;
			baseProperties.RoofBottomChordLiveLoad = (float)options.BotLive;
			codeProperties.ConsiderUnbalancedFloorLiveLoad = options.PatternFloorLive;
		}

		/// <summary>
		/// Settings-to-ASCE direction for the loading standard values, called from the second
		/// MapCountryLoadingOptions after the other ASCE fields are set.
		/// </summary>
		internal static void MapToASCEFromLoadingStandardSettings(Asce.ASCEProperties asceProperties, ASCELoadingStandardSettings loadingStandard) {
			asceProperties.EaveOverhangFactor = (float)loadingStandard.EaveOverhangFactor;
			// Maps by case rather than by cast; a value matching none of the four cases leaves the
			// ASCE enclosure classification as it was.
			switch (loadingStandard.EnclosureClassification) {
			case EnclosureClassification.Enclosed:
				asceProperties.EnclosureClassification = Asce.EnclosureClassification.Enclosed;
				break;
			case EnclosureClassification.PartiallyEnclosed:
				asceProperties.EnclosureClassification = Asce.EnclosureClassification.PartiallyEnclosed;
				break;
			case EnclosureClassification.Open:
				asceProperties.EnclosureClassification = Asce.EnclosureClassification.Open;
				break;
			case EnclosureClassification.PartiallyOpen:
				asceProperties.EnclosureClassification = Asce.EnclosureClassification.PartiallyOpen;
				break;
			}
			asceProperties.ExposureCategoryEng = loadingStandard.ExposureCategory;
			asceProperties.GroundHeight = (float)loadingStandard.GroundHeight;
			asceProperties.GroundSnowLoad = (float)loadingStandard.GroundSnowLoad;
			// Enum-to-enum casts keep the underlying number, so each pair of enums must share
			// numbering for the meaning to carry over.
			asceProperties.ImportanceFactor = (Asce.ImportanceFactor)loadingStandard.ImportanceFactor;
			asceProperties.IsConstructionLoadingEnabled = loadingStandard.IsConstructionLoadingEnabled;
			// IsSlipperyRoof and LoadRemovalType are written here, but
			// MapASCEToLoadingStandardSettings reads neither back, so the settings keep their own
			// values for these two.
			asceProperties.IsSlipperyRoof = loadingStandard.IsSlipperyRoof;
			asceProperties.IsSnowLoadingEnabled = loadingStandard.IsSnowLoadingEnabled;
			asceProperties.LoadRemovalType = (int)loadingStandard.LoadRemovalType;
			asceProperties.RoofSurface = (Asce.RoofSurface)loadingStandard.RoofSurfaceCondition;
			// The thermal factor goes through the conversion utility instead of a cast;
			// ThermalCtFactorValue is copied separately as a number.
			asceProperties.ThermalFactor = ThermalFactorConversionUtility.ConvertToBuildingCodeThermalFactor(loadingStandard.ThermalFactor);
			asceProperties.ThermalCtFactorValue = (float)loadingStandard.ThermalCtFactorValue;
			asceProperties.WindDirectionalityFactor = (float)loadingStandard.WindDirectionalityFactor;
			((NorthAmericaLoading.LoadingStandardPropertiesNA)asceProperties).WindHtAboveGrd = (float)loadingStandard.WindHtAboveGrd;
			asceProperties.WindLoadingStandardType = loadingStandard.WindLoadingStandardType;
			// This is where the ASCE wind speed comes from in this direction; the int WindSpeed on
			// the loading options is not read.
			asceProperties.WindSpeed = (float)loadingStandard.WindVelocity;
			asceProperties.SnowDesignCodeType = loadingStandard.LoadingStandardType;
			asceProperties.TopographicFactor = (float)loadingStandard.TopographicFactor;
			asceProperties.BuildingRigidity = loadingStandard.BuildingRigidity;
			asceProperties.Directions = loadingStandard.Directions;
			asceProperties.IsRainLoadingEnabled = loadingStandard.IsRainLoadingEnabled;
			asceProperties.RainLoadRoof = (float)loadingStandard.RainLoadRoof;
			asceProperties.RainIntensityRoof = (float)loadingStandard.RainIntensityRoof;
			asceProperties.CsForFarmApplications = loadingStandard.CsForFarmApplications;
			// Tornado values exist only on ASCE722Properties; for any other ASCE type they are
			// ignored in this direction.
			if (asceProperties is Asce.ASCE722Properties asce722) {
				asce722.IsTornadoLoadingEnabled = loadingStandard.IsTornadoLoadEnabled;
				asce722.TornadoSpeed = (float)loadingStandard.TornadoVelocity;
			}
		}

		/// <summary>
		/// ASCE-to-settings direction, called from the first MapCountryLoadingOptions with the
		/// target settings' LoadingStandard.
		/// </summary>
		internal static void MapASCEToLoadingStandardSettings(Asce.ASCEProperties asceProperties, ASCELoadingStandardSettings loadingStandard) {
			loadingStandard.EaveOverhangFactor = asceProperties.EaveOverhangFactor;
			// An ASCE value outside the four cases leaves the settings' EnclosureClassification
			// unchanged.
			switch (asceProperties.EnclosureClassification) {
			case Asce.EnclosureClassification.Enclosed:
				loadingStandard.EnclosureClassification = EnclosureClassification.Enclosed;
				break;
			case Asce.EnclosureClassification.PartiallyEnclosed:
				loadingStandard.EnclosureClassification = EnclosureClassification.PartiallyEnclosed;
				break;
			case Asce.EnclosureClassification.Open:
				loadingStandard.EnclosureClassification = EnclosureClassification.Open;
				break;
			case Asce.EnclosureClassification.PartiallyOpen:
				loadingStandard.EnclosureClassification = EnclosureClassification.PartiallyOpen;
				break;
			}
			loadingStandard.ExposureCategory = asceProperties.ExposureCategoryEng;
			loadingStandard.GroundHeight = asceProperties.GroundHeight;
			loadingStandard.GroundSnowLoad = asceProperties.GroundSnowLoad;
			// Numeric enum casts as in the other direction: the two ImportanceFactor and
			// RoofSurface enums must keep matching values.
			loadingStandard.ImportanceFactor = (ImportanceFactor)asceProperties.ImportanceFactor;
			loadingStandard.IsConstructionLoadingEnabled = asceProperties.IsConstructionLoadingEnabled;
			loadingStandard.IsSnowLoadingEnabled = asceProperties.IsSnowLoadingEnabled;
			loadingStandard.RoofSurfaceCondition = (RoofSurface)asceProperties.RoofSurface;
			loadingStandard.ThermalFactor = ThermalFactorConversionUtility.ConvertToDefaultsThermalFactor(asceProperties.ThermalFactor);
			loadingStandard.ThermalCtFactorValue = asceProperties.ThermalCtFactorValue;
			loadingStandard.WindDirectionalityFactor = asceProperties.WindDirectionalityFactor;
			// WindHtAboveGrd is declared on the NA base type, so it is reached through that cast;
			// the cast needs the ASCE object to derive from LoadingStandardPropertiesNA.
			loadingStandard.WindHtAboveGrd = ((NorthAmericaLoading.LoadingStandardPropertiesNA)asceProperties).WindHtAboveGrd;
			loadingStandard.WindLoadingStandardType = asceProperties.WindLoadingStandardType;
			loadingStandard.WindVelocity = asceProperties.WindSpeed;
			loadingStandard.LoadingStandardType = asceProperties.SnowDesignCodeType;
			loadingStandard.TopographicFactor = asceProperties.TopographicFactor;
			loadingStandard.BuildingRigidity = asceProperties.BuildingRigidity;
			loadingStandard.Directions = asceProperties.Directions;
			loadingStandard.IsRainLoadingEnabled = asceProperties.IsRainLoadingEnabled;
			loadingStandard.RainLoadRoof = asceProperties.RainLoadRoof;
			loadingStandard.RainIntensityRoof = asceProperties.RainIntensityRoof;
			loadingStandard.CsForFarmApplications = asceProperties.CsForFarmApplications;
			// Unlike the other direction, non-722 ASCE types clear the tornado settings, so stale
			// values from an earlier mapping do not remain.
			if (asceProperties is Asce.ASCE722Properties asce722) {
				loadingStandard.IsTornadoLoadEnabled = asce722.IsTornadoLoadingEnabled;
				loadingStandard.TornadoVelocity = asce722.TornadoSpeed;
			}
			else {
				loadingStandard.IsTornadoLoadEnabled = false;
				loadingStandard.TornadoVelocity = 0.0;
			}
		}

		/// <summary>
		/// The US codes' own settings, after the common fields and loading options: the top chord
		/// bearing reaction limits and the creep factors.
		/// </summary>
		internal static void InitializeBuildingCodeProperties(Engineering.BuildingCodePropertiesIBC target, IBCBuildingCodeSettings source) {
			// Plain copies in the settings-to-properties direction, with no conversion or range
			// check on the creep factor limits.
			target.TopChordReacLimit = source.TopChordReacLimit;
			target.SeasonedLbrInDryServiceCreepFactor = source.SeasonedLbrInDryServiceCreepFactor;
			// The two types spell this member differently: UnSeasoned on the properties,
			// Unseasoned on the settings.
			target.UnSeasonedLbrOrWetServiceCreepFactor = source.UnseasonedLbrOrWetServiceCreepFactor;
			target.MinSeasonedLumberCreepFactor = source.MinSeasonedLumberCreepFactor;
			target.MaxSeasonedLumberCreepFactor = source.MaxSeasonedLumberCreepFactor;
			target.MinUnseasonedLumberCreepFactor = source.MinUnseasonedLumberCreepFactor;
			target.MaxUnseasonedLumberCreepFactor = source.MaxUnseasonedLumberCreepFactor;
		}

		/// <summary>
		/// The reverse of the method above.
		/// </summary>
		internal static void MapBuildingCode(Engineering.BuildingCodePropertiesIBC source, IBCBuildingCodeSettings target) {
			// Mirrors the copies in InitializeBuildingCodeProperties field for field, so a change
			// to one list needs the same change in the other.
			target.TopChordReacLimit = source.TopChordReacLimit;
			target.SeasonedLbrInDryServiceCreepFactor = source.SeasonedLbrInDryServiceCreepFactor;
			// Same spelling difference as in InitializeBuildingCodeProperties: UnSeasoned on the
			// properties side, Unseasoned on the settings side.
			target.UnseasonedLbrOrWetServiceCreepFactor = source.UnSeasonedLbrOrWetServiceCreepFactor;
			target.MinSeasonedLumberCreepFactor = source.MinSeasonedLumberCreepFactor;
			target.MaxSeasonedLumberCreepFactor = source.MaxSeasonedLumberCreepFactor;
			target.MinUnseasonedLumberCreepFactor = source.MinUnseasonedLumberCreepFactor;
			target.MaxUnseasonedLumberCreepFactor = source.MaxUnseasonedLumberCreepFactor;
		}
	}
}
