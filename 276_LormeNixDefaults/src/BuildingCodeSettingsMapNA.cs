/*
 * Copies building-code settings between IBCBuildingCodeSettings and the North American properties
 * objects, BuildingCodePropertiesNA and BuildingCodePropertiesNBCC. On the settings side,
 * LoadingOptions holds flat loading fields. On the properties side, part of that data sits in
 * LoadingOptions and part in a loading-standard object (ASCEProperties or
 * LoadingStandardPropertiesNBCC). MapBuildingCode fills settings from properties and
 * InitializeBuildingCodeProperties goes the other way: each copies shared top-level fields, calls
 * MapCountryLoadingOptions, then hands off to the IBC or NBCC mapper by runtime type. The field
 * helpers are overloaded by direction and code family, so the argument's compile-time type picks
 * the one that runs, and they write through target.LoadingOptions, which must already exist.
 */
using LormeNix.BuildingCode.NorthAmerica.Code;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.NBCC;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Holds no fields: each method reads one object and writes into the other, and nothing is kept
    /// between calls.
    /// </summary>
    internal static class BuildingCodeSettingsMapNA
    {
        #region Map Loading Options

        /// <summary>
        /// Properties-to-settings for an object typed as BuildingCodePropertiesNA. It runs the
        /// water-tank, moving-load and sprinkler groups, then drag and seismic data, then the wind
        /// flags. The wind flags are read only when LoadingStandardProperties is ASCEProperties.
        /// For any other type, or null, the switch matches nothing and the settings keep whatever
        /// wind values they had.
        /// </summary>
        internal static void MapCountryLoadingOptions_NonUnique(IBCBuildingCodeSettings target, BuildingCodePropertiesNA source)
        {
            // These calls bind to the NA overloads even when the object is really a
            // BuildingCodePropertiesNBCC, because overloads are chosen from the static parameter
            // type. The NBCC helpers, including the sprinkler one with fixed defaults, are reached
            // only through the NBCC overload below.
            MapCountryLoadingOptions_ACLoading(target, source);
            MapCountryLoadingOptions_MovingOfficeLoading(target, source);
            MapCountryLoadingOptions_SprinklerLoading(target, source);

            // RemoveDragLoads and the drag array sit in LoadingOptions on both sides, so they are
            // copied whatever the loading-standard type.
            target.LoadingOptions.RemoveDragLoads = source.LoadingOptions.RemoveDragLoads;
            // The target receives the object returned by Clone instead of sharing the source's
            // reference. A null source array throws a NullReferenceException here.
            target.LoadingOptions.DragLoadConditionArray = (DragLoadCondArray)source.LoadingOptions.DragLoadConditionArray.Clone();
            // Copies the five seismic DOL fields into the settings' existing SeismicDOL, so that
            // instance must already exist and is never replaced.
            MapDOLs(target.LoadingOptions.SeismicDOL, source.LoadingOptions.SeismicDOL);

            // The cantilever, porch, end-vertical and overhang wind flags live on the
            // loading-standard object rather than in LoadingOptions, hence the type switch.
            switch (source.LoadingStandardProperties)
            {
                case ASCEProperties asce:
                    target.LoadingOptions.WindOnCantilever = asce.WindOnCantilever;
                    target.LoadingOptions.WindOnPorch = asce.WindOnPorch;
                    target.LoadingOptions.WindOnEndVert = asce.WindOnEndVert;
                    target.LoadingOptions.WindOnOverhang = asce.WindOnOverhang;
                    break;
            }
        }

        /// <summary>
        /// Same sequence for an NBCC properties object. Here the three helper calls bind to the
        /// NBCC overloads. Those read LoadingStandardPropertiesNBCC and, for sprinkler loading,
        /// write fixed defaults before copying the user selections.
        /// </summary>
        internal static void MapCountryLoadingOptions_NonUnique(IBCBuildingCodeSettings target, BuildingCodePropertiesNBCC source)
        {
            MapCountryLoadingOptions_ACLoading(target, source);
            MapCountryLoadingOptions_MovingOfficeLoading(target, source);
            MapCountryLoadingOptions_SprinklerLoading(target, source);

            target.LoadingOptions.RemoveDragLoads = source.LoadingOptions.RemoveDragLoads;
            // Shared by all four NonUnique overloads: the drag array is cloned in both directions.
            target.LoadingOptions.DragLoadConditionArray = (DragLoadCondArray)source.LoadingOptions.DragLoadConditionArray.Clone();
            MapDOLs(target.LoadingOptions.SeismicDOL, source.LoadingOptions.SeismicDOL);

            // NBCC properties normally hold LoadingStandardPropertiesNBCC, whose wind flags are
            // copied into the settings. ASCE loading-standard data is handled as well.
            switch (source.LoadingStandardProperties)
            {
                case LoadingStandardPropertiesNBCC nbcc:
                    target.LoadingOptions.WindOnCantilever = nbcc.WindOnCantilever;
                    target.LoadingOptions.WindOnPorch = nbcc.WindOnPorch;
                    target.LoadingOptions.WindOnEndVert = nbcc.WindOnEndVert;
                    target.LoadingOptions.WindOnOverhang = nbcc.WindOnOverhang;
                    break;
                // When an NBCC properties object carries ASCE data, the wind flags are still
                // copied. The NBCC water-tank and moving-load helpers called above match only
                // LoadingStandardPropertiesNBCC, so they leave those settings fields untouched in
                // that case.
                case ASCEProperties asce:
                    target.LoadingOptions.WindOnCantilever = asce.WindOnCantilever;
                    target.LoadingOptions.WindOnPorch = asce.WindOnPorch;
                    target.LoadingOptions.WindOnEndVert = asce.WindOnEndVert;
                    target.LoadingOptions.WindOnOverhang = asce.WindOnOverhang;
                    break;
            }
        }

        /// <summary>
        /// Settings-to-properties for BuildingCodePropertiesNA. The helper calls and the drag and
        /// seismic copies all write into target.LoadingOptions, so it must be non-null on entry.
        /// </summary>
        internal static void MapCountryLoadingOptions_NonUnique(BuildingCodePropertiesNA target, IBCBuildingCodeSettings source)
        {
            MapCountryLoadingOptions_ACLoading(target, source);
            MapCountryLoadingOptions_MovingOfficeLoading(target, source);
            MapCountryLoadingOptions_SprinklerLoading(target, source);

            target.LoadingOptions.RemoveDragLoads = source.LoadingOptions.RemoveDragLoads;
            target.LoadingOptions.DragLoadConditionArray = (DragLoadCondArray)source.LoadingOptions.DragLoadConditionArray.Clone();
            // With the properties object now as destination, the MapDOLs overload that writes into
            // the NA Loading DOL is chosen.
            MapDOLs(target.LoadingOptions.SeismicDOL, source.LoadingOptions.SeismicDOL);

            // The switch now tests the target. Settings wind flags are stored only if the target's
            // loading standard is ASCEProperties; otherwise this method drops them.
            switch (target.LoadingStandardProperties)
            {
                case ASCEProperties asce:
                    asce.WindOnCantilever = source.LoadingOptions.WindOnCantilever;
                    asce.WindOnPorch = source.LoadingOptions.WindOnPorch;
                    asce.WindOnEndVert = source.LoadingOptions.WindOnEndVert;
                    asce.WindOnOverhang = source.LoadingOptions.WindOnOverhang;
                    break;
            }
        }

        /// <summary>
        /// Reverse of the NBCC properties-to-settings overload, but this switch recognises only
        /// LoadingStandardPropertiesNBCC. An NBCC properties object holding ASCEProperties keeps
        /// its wind flags here, while the forward direction does read them.
        /// </summary>
        internal static void MapCountryLoadingOptions_NonUnique(BuildingCodePropertiesNBCC target, IBCBuildingCodeSettings source)
        {
            MapCountryLoadingOptions_ACLoading(target, source);
            MapCountryLoadingOptions_MovingOfficeLoading(target, source);
            MapCountryLoadingOptions_SprinklerLoading(target, source);

            target.LoadingOptions.RemoveDragLoads = source.LoadingOptions.RemoveDragLoads;
            target.LoadingOptions.DragLoadConditionArray = (DragLoadCondArray)source.LoadingOptions.DragLoadConditionArray.Clone();
            MapDOLs(target.LoadingOptions.SeismicDOL, source.LoadingOptions.SeismicDOL);

            switch (target.LoadingStandardProperties)
            {
                case LoadingStandardPropertiesNBCC asce:
                    asce.WindOnCantilever = source.LoadingOptions.WindOnCantilever;
                    asce.WindOnPorch = source.LoadingOptions.WindOnPorch;
                    asce.WindOnEndVert = source.LoadingOptions.WindOnEndVert;
                    asce.WindOnOverhang = source.LoadingOptions.WindOnOverhang;
                    break;
            }
        }

        /// <summary>
        /// Six water-tank values move from ASCEProperties into the settings. With any other
        /// loading-standard type, the settings keep their previous water-tank values.
        /// </summary>
        internal static void MapCountryLoadingOptions_ACLoading(IBCBuildingCodeSettings target, BuildingCodePropertiesNA source)
        {
            switch (source.LoadingStandardProperties)
            {
                case ASCEProperties asce:
                    target.LoadingOptions.ApplyWaterTank = asce.ApplyWaterTank;
                    target.LoadingOptions.WaterTankUnit = asce.WaterTankUnit;
                    target.LoadingOptions.WaterTankDim = asce.WaterTankDim;
                    target.LoadingOptions.WaterTankChord = asce.WaterTankChord;
                    target.LoadingOptions.WaterTankDist = asce.WaterTankDist;
                    target.LoadingOptions.WaterTankWeightPerTruss = asce.WaterTankWeightPerTruss;
                    break;
            }
        }

        /// <summary>
        /// The six settings values are stored into ASCEProperties when that is the target's loading
        /// standard. Otherwise this method stores them nowhere.
        /// </summary>
        internal static void MapCountryLoadingOptions_ACLoading(BuildingCodePropertiesNA target, IBCBuildingCodeSettings source)
        {
            switch (target.LoadingStandardProperties)
            {
                case ASCEProperties asce:
                    asce.ApplyWaterTank = source.LoadingOptions.ApplyWaterTank;
                    asce.WaterTankUnit = source.LoadingOptions.WaterTankUnit;
                    asce.WaterTankDim = source.LoadingOptions.WaterTankDim;
                    asce.WaterTankChord = source.LoadingOptions.WaterTankChord;
                    asce.WaterTankDist = source.LoadingOptions.WaterTankDist;
                    asce.WaterTankWeightPerTruss = source.LoadingOptions.WaterTankWeightPerTruss;
                    break;
            }
        }

        /// <summary>
        /// NBCC counterpart keyed on LoadingStandardPropertiesNBCC, which carries water-tank fields
        /// with the same names as the ASCE class.
        /// </summary>
        internal static void MapCountryLoadingOptions_ACLoading(IBCBuildingCodeSettings target, BuildingCodePropertiesNBCC source)
        {
            switch (source.LoadingStandardProperties)
            {
                case LoadingStandardPropertiesNBCC nbcc:
                    target.LoadingOptions.ApplyWaterTank = nbcc.ApplyWaterTank;
                    target.LoadingOptions.WaterTankUnit = nbcc.WaterTankUnit;
                    target.LoadingOptions.WaterTankDim = nbcc.WaterTankDim;
                    target.LoadingOptions.WaterTankChord = nbcc.WaterTankChord;
                    target.LoadingOptions.WaterTankDist = nbcc.WaterTankDist;
                    target.LoadingOptions.WaterTankWeightPerTruss = nbcc.WaterTankWeightPerTruss;
                    break;
            }
        }

        /// <summary>
        /// Writes the settings' water-tank values into LoadingStandardPropertiesNBCC. Any other
        /// standard type leaves the properties unchanged.
        /// </summary>
        internal static void MapCountryLoadingOptions_ACLoading(BuildingCodePropertiesNBCC target, IBCBuildingCodeSettings source)
        {
            switch (target.LoadingStandardProperties)
            {
                case LoadingStandardPropertiesNBCC nbcc:
                    nbcc.ApplyWaterTank = source.LoadingOptions.ApplyWaterTank;
                    nbcc.WaterTankUnit = source.LoadingOptions.WaterTankUnit;
                    nbcc.WaterTankDim = source.LoadingOptions.WaterTankDim;
                    nbcc.WaterTankChord = source.LoadingOptions.WaterTankChord;
                    nbcc.WaterTankDist = source.LoadingOptions.WaterTankDist;
                    nbcc.WaterTankWeightPerTruss = source.LoadingOptions.WaterTankWeightPerTruss;
                    break;
            }
        }

        /// <summary>
        /// Settings-to-settings copy of the same six water-tank fields. No loading-standard object
        /// is involved, so it runs for any code family.
        /// </summary>
        internal static void CopyCountryLoadingOptions_ACLoading(IBCBuildingCodeSettings target, IBCBuildingCodeSettings source)
        {
            target.LoadingOptions.ApplyWaterTank = source.LoadingOptions.ApplyWaterTank;
            target.LoadingOptions.WaterTankUnit = source.LoadingOptions.WaterTankUnit;
            target.LoadingOptions.WaterTankDim = source.LoadingOptions.WaterTankDim;
            target.LoadingOptions.WaterTankChord = source.LoadingOptions.WaterTankChord;
            target.LoadingOptions.WaterTankDist = source.LoadingOptions.WaterTankDist;
            target.LoadingOptions.WaterTankWeightPerTruss = source.LoadingOptions.WaterTankWeightPerTruss;
        }

        /// <summary>
        /// Maps the moving-load group. The properties' OfficeMovingLoad* and Consider* names pair
        /// with the settings' Safe* fields, for example OfficeMovingLoadLength to SafeLength,
        /// ConsiderOfficeMovingLoad to SafeLoads, and IsOfficeMovingLoadAtPanelPoints to SafeNode.
        /// </summary>
        internal static void MapCountryLoadingOptions_MovingOfficeLoading(IBCBuildingCodeSettings target, BuildingCodePropertiesNA source)
        {
            switch (source.LoadingStandardProperties)
            {
                case ASCEProperties asce:
                    target.LoadingOptions.SafeLCTemplateAttic = asce.OfficeMovingLoadLCTemplateAttic;
                    target.LoadingOptions.SafeLCTemplateFloor = asce.OfficeMovingLoadLCTemplateFloor;
                    target.LoadingOptions.SafeLength = asce.OfficeMovingLoadLength;
                    target.LoadingOptions.SafeLoad = asce.OfficeMovingLoad;
                    target.LoadingOptions.SafeLoads = asce.ConsiderOfficeMovingLoad;
                    target.LoadingOptions.SafeLoadsFollowBldgCode = asce.OfficeMovingLoadFollowsBuildingCode;
                    // This roof-truss flag is read from ASCE data here, but the reverse ASCE
                    // overload below does not write RoofTrussMovingLoadUsed back.
                    target.LoadingOptions.RoofTrussMovingLoadUsed = asce.ConsiderRoofTrussMovingLoad;
                    target.LoadingOptions.SafeMidPnl = asce.IsOfficeMovingLoadMidPnl;
                    target.LoadingOptions.SafeNode = asce.IsOfficeMovingLoadAtPanelPoints;
                    target.LoadingOptions.SafeShearCheck = asce.ShouldPerformOfficeMovingLoadShearCheck;
                    target.LoadingOptions.SafeShearCheckDist = asce.OfficeMovingLoadShearCheckDist;
                    target.LoadingOptions.SafeUniform = asce.IsOfficeMovingLoadUniform;
                    target.LoadingOptions.SafeWidth = asce.OfficeMovingLoadWidth;
                    break;
            }
        }

        /// <summary>
        /// Writes twelve settings values into ASCEProperties. RoofTrussMovingLoadUsed is not among
        /// them, so a round trip through the settings leaves ConsiderRoofTrussMovingLoad as it was.
        /// </summary>
        internal static void MapCountryLoadingOptions_MovingOfficeLoading(BuildingCodePropertiesNA target, IBCBuildingCodeSettings source)
        {
            switch (target.LoadingStandardProperties)
            {
                case ASCEProperties asce:
                    asce.OfficeMovingLoadLCTemplateAttic = source.LoadingOptions.SafeLCTemplateAttic;
                    asce.OfficeMovingLoadLCTemplateFloor = source.LoadingOptions.SafeLCTemplateFloor;
                    asce.OfficeMovingLoadLength = source.LoadingOptions.SafeLength;
                    asce.OfficeMovingLoad = source.LoadingOptions.SafeLoad;
                    asce.ConsiderOfficeMovingLoad = source.LoadingOptions.SafeLoads;
                    asce.OfficeMovingLoadFollowsBuildingCode = source.LoadingOptions.SafeLoadsFollowBldgCode;
                    asce.IsOfficeMovingLoadMidPnl = source.LoadingOptions.SafeMidPnl;
                    asce.IsOfficeMovingLoadAtPanelPoints = source.LoadingOptions.SafeNode;
                    asce.ShouldPerformOfficeMovingLoadShearCheck = source.LoadingOptions.SafeShearCheck;
                    asce.OfficeMovingLoadShearCheckDist = source.LoadingOptions.SafeShearCheckDist;
                    asce.IsOfficeMovingLoadUniform = source.LoadingOptions.SafeUniform;
                    asce.OfficeMovingLoadWidth = source.LoadingOptions.SafeWidth;
                    break;
            }
        }

        /// <summary>
        /// The NBCC forward direction adds the roof-truss moving length, load and width and a
        /// roof-beam flag to the office fields, making seventeen assignments in all.
        /// </summary>
        internal static void MapCountryLoadingOptions_MovingOfficeLoading(IBCBuildingCodeSettings target, BuildingCodePropertiesNBCC source)
        {
            switch (source.LoadingStandardProperties)
            {
                case LoadingStandardPropertiesNBCC nbcc:
                    target.LoadingOptions.SafeLCTemplateAttic = nbcc.OfficeMovingLoadLCTemplateAttic;
                    target.LoadingOptions.SafeLCTemplateFloor = nbcc.OfficeMovingLoadLCTemplateFloor;
                    target.LoadingOptions.SafeLength = nbcc.OfficeMovingLoadLength;
                    // The roof-truss length, load and width and the roof-beam flag are read only
                    // in this direction; the reverse NBCC overload writes none of them back.
                    target.LoadingOptions.RoofTrussMovingLength = nbcc.MovingLoadLengthRoof;
                    target.LoadingOptions.SafeLoad = nbcc.OfficeMovingLoad;
                    target.LoadingOptions.RoofTrussMovingLoad = nbcc.MovingLoadRoof;
                    target.LoadingOptions.SafeLoads = nbcc.ConsiderOfficeMovingLoad;
                    target.LoadingOptions.RoofTrussMovingLoadUsed = nbcc.ConsiderRoofTrussMovingLoad;
                    target.LoadingOptions.RoofBeamMovingLoadUsed = nbcc.ConsiderRoofBeamMovingLoad;
                    target.LoadingOptions.SafeLoadsFollowBldgCode = nbcc.OfficeMovingLoadFollowsBuildingCode;
                    target.LoadingOptions.SafeMidPnl = nbcc.IsOfficeMovingLoadMidPnl;
                    target.LoadingOptions.SafeNode = nbcc.IsOfficeMovingLoadAtPanelPoints;
                    target.LoadingOptions.SafeShearCheck = nbcc.ShouldPerformOfficeMovingLoadShearCheck;
                    target.LoadingOptions.SafeShearCheckDist = nbcc.OfficeMovingLoadShearCheckDist;
                    target.LoadingOptions.SafeUniform = nbcc.IsOfficeMovingLoadUniform;
                    target.LoadingOptions.SafeWidth = nbcc.OfficeMovingLoadWidth;
                    target.LoadingOptions.RoofTrussMovingWidth = nbcc.MovingLoadWidthRoof;
                    break;
            }
        }

        /// <summary>
        /// Reverse NBCC mapping writes thirteen values, including ConsiderRoofTrussMovingLoad from
        /// RoofTrussMovingLoadUsed. The settings' RoofTrussMovingLength, RoofTrussMovingLoad,
        /// RoofTrussMovingWidth and RoofBeamMovingLoadUsed are not stored.
        /// </summary>
        internal static void MapCountryLoadingOptions_MovingOfficeLoading(BuildingCodePropertiesNBCC target, IBCBuildingCodeSettings source)
        {
            switch (target.LoadingStandardProperties)
            {
                case LoadingStandardPropertiesNBCC nbcc:
                    nbcc.OfficeMovingLoadLCTemplateAttic = source.LoadingOptions.SafeLCTemplateAttic;
                    nbcc.OfficeMovingLoadLCTemplateFloor = source.LoadingOptions.SafeLCTemplateFloor;
                    nbcc.OfficeMovingLoadLength = source.LoadingOptions.SafeLength;
                    nbcc.OfficeMovingLoad = source.LoadingOptions.SafeLoad;
                    nbcc.ConsiderOfficeMovingLoad = source.LoadingOptions.SafeLoads;
                    nbcc.ConsiderRoofTrussMovingLoad = source.LoadingOptions.RoofTrussMovingLoadUsed;
                    nbcc.OfficeMovingLoadFollowsBuildingCode = source.LoadingOptions.SafeLoadsFollowBldgCode;
                    nbcc.IsOfficeMovingLoadMidPnl = source.LoadingOptions.SafeMidPnl;
                    nbcc.IsOfficeMovingLoadAtPanelPoints = source.LoadingOptions.SafeNode;
                    nbcc.ShouldPerformOfficeMovingLoadShearCheck = source.LoadingOptions.SafeShearCheck;
                    nbcc.OfficeMovingLoadShearCheckDist = source.LoadingOptions.SafeShearCheckDist;
                    nbcc.IsOfficeMovingLoadUniform = source.LoadingOptions.SafeUniform;
                    nbcc.OfficeMovingLoadWidth = source.LoadingOptions.SafeWidth;
                    break;
            }
        }

        /// <summary>
        /// Settings-to-settings copy of twelve office moving-load fields. The target keeps its own
        /// roof-truss and roof-beam moving-load values, including RoofTrussMovingLoadUsed.
        /// </summary>
        internal static void CopyCountryLoadingOptions_MovingOfficeLoading(IBCBuildingCodeSettings target, IBCBuildingCodeSettings source)
        {
            target.LoadingOptions.SafeLCTemplateAttic = source.LoadingOptions.SafeLCTemplateAttic;
            target.LoadingOptions.SafeLCTemplateFloor = source.LoadingOptions.SafeLCTemplateFloor;
            target.LoadingOptions.SafeLength = source.LoadingOptions.SafeLength;

            target.LoadingOptions.SafeLoad = source.LoadingOptions.SafeLoad;
            target.LoadingOptions.SafeLoads = source.LoadingOptions.SafeLoads;
            target.LoadingOptions.SafeLoadsFollowBldgCode = source.LoadingOptions.SafeLoadsFollowBldgCode;
            target.LoadingOptions.SafeMidPnl = source.LoadingOptions.SafeMidPnl;
            target.LoadingOptions.SafeNode = source.LoadingOptions.SafeNode;
            target.LoadingOptions.SafeShearCheck = source.LoadingOptions.SafeShearCheck;
            target.LoadingOptions.SafeShearCheckDist = source.LoadingOptions.SafeShearCheckDist;
            target.LoadingOptions.SafeUniform = source.LoadingOptions.SafeUniform;
            target.LoadingOptions.SafeWidth = source.LoadingOptions.SafeWidth;
        }

        /// <summary>
        /// The sprinkler (Man*) fields sit directly in LoadingOptions on both sides, so no
        /// loading-standard switch is needed. The source's LoadingOptions must be non-null.
        /// </summary>
        internal static void MapCountryLoadingOptions_SprinklerLoading(IBCBuildingCodeSettings target, BuildingCodePropertiesNA source)
        {
            target.LoadingOptions.AutomaticManLoadPlacement = source.LoadingOptions.AutomaticManLoadPlacement;
            target.LoadingOptions.ManApplyToBotChdByCode = source.LoadingOptions.ManApplyToBotChdByCode;
            target.LoadingOptions.ManApplyToBotChdSelected = source.LoadingOptions.ManApplyToBotChdSelected;
            target.LoadingOptions.ManApplyToTopChdByCode = source.LoadingOptions.ManApplyToTopChdByCode;
            target.LoadingOptions.ManApplyToTopChdSelected = source.LoadingOptions.ManApplyToTopChdSelected;
            target.LoadingOptions.ManCTemplateFloor = source.LoadingOptions.ManCTemplateFloor;
            target.LoadingOptions.ManCTemplateRoof = source.LoadingOptions.ManCTemplateRoof;
            // ManDOL is filled field by field into the settings' existing instance, which must
            // already exist.
            MapDOLs(target.LoadingOptions.ManDOL, source.LoadingOptions.ManDOL);
            target.LoadingOptions.ManIncludeBotExt = source.LoadingOptions.ManIncludeBotExt;
            target.LoadingOptions.ManIncludeTopExt = source.LoadingOptions.ManIncludeTopExt;
            target.LoadingOptions.ManLengthByCode = source.LoadingOptions.ManLengthByCode;
            target.LoadingOptions.ManLengthSelected = source.LoadingOptions.ManLengthSelected;
            target.LoadingOptions.ManLoadByCode = source.LoadingOptions.ManLoadByCode;
            target.LoadingOptions.ManLoadByCodeDead = source.LoadingOptions.ManLoadByCodeDead;
            target.LoadingOptions.ManLoadsByCode = source.LoadingOptions.ManLoadsByCode;
            target.LoadingOptions.ManLoadSelected = source.LoadingOptions.ManLoadSelected;
            target.LoadingOptions.ManLoadSelectedDead = source.LoadingOptions.ManLoadSelectedDead;
            target.LoadingOptions.ManLoadsList = source.LoadingOptions.ManLoadsList;
            target.LoadingOptions.ManLoadsSelected = source.LoadingOptions.ManLoadsSelected;
            // The four mid-panel and node flags, by-code and selected, are not read from the
            // source. The chained assignment sets all four to true on every call, so a false on
            // the properties side never reaches the settings.
            target.LoadingOptions.ManMidPnlByCode = target.LoadingOptions.ManNodeByCode = target.LoadingOptions.ManMidPnlSelected = target.LoadingOptions.ManNodeSelected = true;
            target.LoadingOptions.ManOnlyDeadConcurrentLoads = source.LoadingOptions.ManOnlyDeadConcurrentLoads;
            target.LoadingOptions.ManShearCheckByCode = source.LoadingOptions.ManShearCheckByCode;
            target.LoadingOptions.ManShearCheckDistByCode = source.LoadingOptions.ManShearCheckDistByCode;
            target.LoadingOptions.ManShearCheckDistSelected = source.LoadingOptions.ManShearCheckDistSelected;
            target.LoadingOptions.ManShearCheckSelected = source.LoadingOptions.ManShearCheckSelected;
            target.LoadingOptions.ManUniformByCode = source.LoadingOptions.ManUniformByCode;
            target.LoadingOptions.ManUniformSelected = source.LoadingOptions.ManUniformSelected;
            target.LoadingOptions.ManUseOnlyBasicDeadLdsByCode = source.LoadingOptions.ManUseOnlyBasicDeadLdsByCode;
            target.LoadingOptions.ManUseOnlyBasicDeadLdsSelected = source.LoadingOptions.ManUseOnlyBasicDeadLdsSelected;
            target.LoadingOptions.ManWidthByCode = source.LoadingOptions.ManWidthByCode;
            target.LoadingOptions.ManWidthSelected = source.LoadingOptions.ManWidthSelected;
        }

        /// <summary>
        /// Mirror of the above into the properties' LoadingOptions. It also sets the same four
        /// mid-panel and node flags to true instead of copying them.
        /// </summary>
        internal static void MapCountryLoadingOptions_SprinklerLoading(BuildingCodePropertiesNA target, IBCBuildingCodeSettings source)
        {
            target.LoadingOptions.AutomaticManLoadPlacement = source.LoadingOptions.AutomaticManLoadPlacement;
            target.LoadingOptions.ManApplyToBotChdByCode = source.LoadingOptions.ManApplyToBotChdByCode;
            target.LoadingOptions.ManApplyToBotChdSelected = source.LoadingOptions.ManApplyToBotChdSelected;
            target.LoadingOptions.ManApplyToTopChdByCode = source.LoadingOptions.ManApplyToTopChdByCode;
            target.LoadingOptions.ManApplyToTopChdSelected = source.LoadingOptions.ManApplyToTopChdSelected;
            target.LoadingOptions.ManCTemplateFloor = source.LoadingOptions.ManCTemplateFloor;
            target.LoadingOptions.ManCTemplateRoof = source.LoadingOptions.ManCTemplateRoof;
            // Here the destination is the properties' ManDOL, so the overload writing into the NA
            // Loading DOL is used.
            MapDOLs(target.LoadingOptions.ManDOL, source.LoadingOptions.ManDOL);
            target.LoadingOptions.ManIncludeBotExt = source.LoadingOptions.ManIncludeBotExt;
            target.LoadingOptions.ManIncludeTopExt = source.LoadingOptions.ManIncludeTopExt;
            target.LoadingOptions.ManLengthByCode = source.LoadingOptions.ManLengthByCode;
            target.LoadingOptions.ManLengthSelected = source.LoadingOptions.ManLengthSelected;
            target.LoadingOptions.ManLoadByCode = source.LoadingOptions.ManLoadByCode;
            target.LoadingOptions.ManLoadByCodeDead = source.LoadingOptions.ManLoadByCodeDead;
            target.LoadingOptions.ManLoadsByCode = source.LoadingOptions.ManLoadsByCode;
            target.LoadingOptions.ManLoadSelected = source.LoadingOptions.ManLoadSelected;
            target.LoadingOptions.ManLoadSelectedDead = source.LoadingOptions.ManLoadSelectedDead;
            target.LoadingOptions.ManLoadsList = source.LoadingOptions.ManLoadsList;
            target.LoadingOptions.ManLoadsSelected = source.LoadingOptions.ManLoadsSelected;
            target.LoadingOptions.ManMidPnlByCode = target.LoadingOptions.ManNodeByCode = target.LoadingOptions.ManMidPnlSelected = target.LoadingOptions.ManNodeSelected = true;
            target.LoadingOptions.ManOnlyDeadConcurrentLoads = source.LoadingOptions.ManOnlyDeadConcurrentLoads;
            target.LoadingOptions.ManShearCheckByCode = source.LoadingOptions.ManShearCheckByCode;
            target.LoadingOptions.ManShearCheckDistByCode = source.LoadingOptions.ManShearCheckDistByCode;
            target.LoadingOptions.ManShearCheckDistSelected = source.LoadingOptions.ManShearCheckDistSelected;
            target.LoadingOptions.ManShearCheckSelected = source.LoadingOptions.ManShearCheckSelected;
            target.LoadingOptions.ManUniformByCode = source.LoadingOptions.ManUniformByCode;
            target.LoadingOptions.ManUniformSelected = source.LoadingOptions.ManUniformSelected;
            target.LoadingOptions.ManUseOnlyBasicDeadLdsByCode = source.LoadingOptions.ManUseOnlyBasicDeadLdsByCode;
            target.LoadingOptions.ManUseOnlyBasicDeadLdsSelected = source.LoadingOptions.ManUseOnlyBasicDeadLdsSelected;
            target.LoadingOptions.ManWidthByCode = source.LoadingOptions.ManWidthByCode;
            target.LoadingOptions.ManWidthSelected = source.LoadingOptions.ManWidthSelected;
        }

        /// <summary>
        /// The NBCC overload does not copy the by-code and general sprinkler fields from the
        /// source. It writes fixed values and takes only the user selections from
        /// LoadingStandardPropertiesNBCC. Assignments run in order and later ones win, so several
        /// values set at the top are replaced further down. For example, ManLengthByCode is set to
        /// 2.5 and then 0, ManLoadByCode to 250 and then 0, and ManShearCheckByCode to true and
        /// then false.
        /// </summary>
        internal static void MapCountryLoadingOptions_SprinklerLoading(IBCBuildingCodeSettings target, BuildingCodePropertiesNBCC source)
        {
            // MvLength and MvUniform are set only here, to 2.5 and true, and keep those values
            // when the method ends.
            target.LoadingOptions.MvLength = 2.5;
            target.LoadingOptions.MvUniform = true;
            target.LoadingOptions.ManLengthByCode = 2.5;
            target.LoadingOptions.ManWidthByCode = 2.5;
            target.LoadingOptions.ManApplyToBotChdByCode = true;
            target.LoadingOptions.ManApplyToTopChdByCode = true;
            target.LoadingOptions.ManLoadByCode = 250;
            target.LoadingOptions.ManMidPnlByCode = true;
            target.LoadingOptions.ManNodeByCode = true;
            target.LoadingOptions.ManShearCheckByCode = true;
            target.LoadingOptions.ManShearCheckDistByCode = 0.5;
            // The template names, the DOL factors of 1 with UseLComb true, and the exclusion of
            // top and bottom extensions are not assigned again below, so the settings end with
            // these values.
            target.LoadingOptions.ManCTemplateRoof = "Snow";
            target.LoadingOptions.ManCTemplateFloor = "Floor";
            // ManDOL's members are assigned directly, so the target must already hold a ManDOL
            // instance.
            target.LoadingOptions.ManDOL.WoodWet = 1;
            target.LoadingOptions.ManDOL.WoodDry = 1;
            target.LoadingOptions.ManDOL.Nail = 1;
            target.LoadingOptions.ManDOL.Plate = 1;
            target.LoadingOptions.ManDOL.UseLComb = true;
            target.LoadingOptions.ManIncludeBotExt = false;
            target.LoadingOptions.ManIncludeTopExt = false;
            target.LoadingOptions.ManLengthSelected = 0;
            target.LoadingOptions.ManUniformSelected = false;
            target.LoadingOptions.ManLengthSelected = 0;
            target.LoadingOptions.ManWidthSelected = 0;
            // Of the selected flags, mid-panel, node and shear check end true with a shear-check
            // distance of 0.5. The length, width, uniform and basic-dead-only selections end at 0
            // or false.
            target.LoadingOptions.ManMidPnlSelected = true;
            target.LoadingOptions.ManNodeSelected = true;
            target.LoadingOptions.ManShearCheckSelected = true;
            target.LoadingOptions.ManShearCheckDistSelected = 0.5;
            target.LoadingOptions.ManUseOnlyBasicDeadLdsSelected = false;
            // From here the by-code fields are all cleared to false or 0, replacing the values
            // assigned at the top of the method.
            target.LoadingOptions.ManLoadsByCode = false;
            target.LoadingOptions.ManUniformByCode = false;
            target.LoadingOptions.ManLengthByCode = 0;
            target.LoadingOptions.ManWidthByCode = 0;
            target.LoadingOptions.ManMidPnlByCode = false;
            target.LoadingOptions.ManNodeByCode = false;
            target.LoadingOptions.ManShearCheckByCode = false;
            target.LoadingOptions.ManShearCheckDistByCode = 0;
            target.LoadingOptions.ManLoadByCode = 0;
            target.LoadingOptions.ManLoadByCodeDead = 0;
            target.LoadingOptions.ManApplyToTopChdByCode = false;
            target.LoadingOptions.ManApplyToBotChdByCode = false;
            target.LoadingOptions.ManUseOnlyBasicDeadLdsByCode = false;
            // Only the placement mode, load selections, load list, chord selections and
            // concurrent-load choice come from the source, and only when its loading standard is
            // LoadingStandardPropertiesNBCC. Otherwise these eight settings fields keep their
            // previous values, while the defaults above still apply.
            switch (source.LoadingStandardProperties)
            {
                case LoadingStandardPropertiesNBCC nbcc:
                    target.LoadingOptions.AutomaticManLoadPlacement = nbcc.AutomaticManLoadPlacement;
                    target.LoadingOptions.ManLoadsSelected = nbcc.ManLoadsSelected;
                    target.LoadingOptions.ManLoadSelected = nbcc.ManLoadSelected;
                    target.LoadingOptions.ManLoadSelectedDead = nbcc.ManLoadSelectedDead;
                    target.LoadingOptions.ManLoadsList = nbcc.ManLoadsList;
                    target.LoadingOptions.ManApplyToBotChdSelected = nbcc.ManApplyToBotChdSelected;
                    target.LoadingOptions.ManApplyToTopChdSelected = nbcc.ManApplyToTopChdSelected;
                    // The settings store a bool for dead-only concurrent loads while NBCC stores
                    // an enum, and ConcurrentLoadTypeEnumMapper converts one to the other.
                    target.LoadingOptions.ManOnlyDeadConcurrentLoads = ConcurrentLoadTypeEnumMapper.MapToIsConcurrentLoadTypeDeadOnly(nbcc.ManConcurrentLoads);
                    break;
            }
        }

        /// <summary>
        /// Writes the same fixed values as the overload above, this time into the NBCC properties'
        /// LoadingOptions. By-code values already stored there are replaced no matter what the
        /// settings contain.
        /// </summary>
        internal static void MapCountryLoadingOptions_SprinklerLoading(BuildingCodePropertiesNBCC target, IBCBuildingCodeSettings source)
        {
            target.LoadingOptions.MvLength = 2.5;
            target.LoadingOptions.MvUniform = true;
            target.LoadingOptions.ManLengthByCode = 2.5;
            target.LoadingOptions.ManWidthByCode = 2.5;
            target.LoadingOptions.ManApplyToBotChdByCode = true;
            target.LoadingOptions.ManApplyToTopChdByCode = true;
            target.LoadingOptions.ManLoadByCode = 250;
            target.LoadingOptions.ManMidPnlByCode = true;
            target.LoadingOptions.ManNodeByCode = true;
            target.LoadingOptions.ManShearCheckByCode = true;
            target.LoadingOptions.ManShearCheckDistByCode = 0.5;
            target.LoadingOptions.ManCTemplateRoof = "Snow";
            target.LoadingOptions.ManCTemplateFloor = "Floor";
            target.LoadingOptions.ManDOL.WoodWet = 1;
            target.LoadingOptions.ManDOL.WoodDry = 1;
            target.LoadingOptions.ManDOL.Nail = 1;
            target.LoadingOptions.ManDOL.Plate = 1;
            target.LoadingOptions.ManDOL.UseLComb = true;
            target.LoadingOptions.ManIncludeBotExt = false;
            target.LoadingOptions.ManIncludeTopExt = false;
            target.LoadingOptions.ManLengthSelected = 0;
            target.LoadingOptions.ManUniformSelected = false;
            target.LoadingOptions.ManLengthSelected = 0;
            target.LoadingOptions.ManWidthSelected = 0;
            target.LoadingOptions.ManMidPnlSelected = true;
            target.LoadingOptions.ManNodeSelected = true;
            target.LoadingOptions.ManShearCheckSelected = true;
            target.LoadingOptions.ManShearCheckDistSelected = 0.5;
            target.LoadingOptions.ManUseOnlyBasicDeadLdsSelected = false;
            target.LoadingOptions.ManLoadsByCode = false;
            target.LoadingOptions.ManUniformByCode = false;
            target.LoadingOptions.ManLengthByCode = 0;
            target.LoadingOptions.ManWidthByCode = 0;
            target.LoadingOptions.ManMidPnlByCode = false;
            target.LoadingOptions.ManNodeByCode = false;
            target.LoadingOptions.ManShearCheckByCode = false;
            target.LoadingOptions.ManShearCheckDistByCode = 0;
            target.LoadingOptions.ManLoadByCode = 0;
            target.LoadingOptions.ManLoadByCodeDead = 0;
            target.LoadingOptions.ManApplyToTopChdByCode = false;
            target.LoadingOptions.ManApplyToBotChdByCode = false;
            target.LoadingOptions.ManUseOnlyBasicDeadLdsByCode = false;
            // The user selections go into LoadingStandardPropertiesNBCC, not LoadingOptions. If
            // the target's loading standard has another type, the settings' selections are
            // dropped, but the defaults above have still been written.
            switch (target.LoadingStandardProperties)
            {
                case LoadingStandardPropertiesNBCC nbcc:
                    nbcc.AutomaticManLoadPlacement = source.LoadingOptions.AutomaticManLoadPlacement;
                    nbcc.ManLoadsSelected = source.LoadingOptions.ManLoadsSelected;
                    nbcc.ManLoadSelected = source.LoadingOptions.ManLoadSelected;
                    nbcc.ManLoadsList = source.LoadingOptions.ManLoadsList;
                    nbcc.ManLoadSelectedDead = source.LoadingOptions.ManLoadSelectedDead;
                    nbcc.ManApplyToBotChdSelected = source.LoadingOptions.ManApplyToBotChdSelected;
                    nbcc.ManApplyToTopChdSelected = source.LoadingOptions.ManApplyToTopChdSelected;
                    // Bool-to-enum direction of the conversion used in the forward overload.
                    nbcc.ManConcurrentLoads = ConcurrentLoadTypeEnumMapper.MapFromIsConcurrentLoadTypeDeadOnlyToEnum(source.LoadingOptions.ManOnlyDeadConcurrentLoads);
                    break;
            }
        }

        /// <summary>
        /// Copies the whole sprinkler group between two settings objects. Unlike the NA map
        /// methods, the mid-panel and node flags keep their source values instead of being set to
        /// true.
        /// </summary>
        internal static void CopyCountryLoadingOptions_SprinklerLoading(IBCBuildingCodeSettings target, IBCBuildingCodeSettings source)
        {
            target.LoadingOptions.ManApplyToBotChdByCode = source.LoadingOptions.ManApplyToBotChdByCode;
            target.LoadingOptions.ManApplyToBotChdSelected = source.LoadingOptions.ManApplyToBotChdSelected;
            target.LoadingOptions.ManApplyToTopChdByCode = source.LoadingOptions.ManApplyToTopChdByCode;
            target.LoadingOptions.ManApplyToTopChdSelected = source.LoadingOptions.ManApplyToTopChdSelected;
            target.LoadingOptions.ManCTemplateFloor = source.LoadingOptions.ManCTemplateFloor;
            target.LoadingOptions.ManCTemplateRoof = source.LoadingOptions.ManCTemplateRoof;
            // As in the map methods, the DOL fields are copied one by one, so each settings
            // object keeps its own ManDOL instance.
            target.LoadingOptions.ManDOL.Nail = source.LoadingOptions.ManDOL.Nail;
            target.LoadingOptions.ManDOL.Plate = source.LoadingOptions.ManDOL.Plate;
            target.LoadingOptions.ManDOL.UseLComb = source.LoadingOptions.ManDOL.UseLComb;
            target.LoadingOptions.ManDOL.WoodDry = source.LoadingOptions.ManDOL.WoodDry;
            target.LoadingOptions.ManDOL.WoodWet = source.LoadingOptions.ManDOL.WoodWet;
            target.LoadingOptions.ManIncludeBotExt = source.LoadingOptions.ManIncludeBotExt;
            target.LoadingOptions.ManIncludeTopExt = source.LoadingOptions.ManIncludeTopExt;
            target.LoadingOptions.ManLengthByCode = source.LoadingOptions.ManLengthByCode;
            target.LoadingOptions.ManLengthSelected = source.LoadingOptions.ManLengthSelected;
            target.LoadingOptions.ManLoadByCode = source.LoadingOptions.ManLoadByCode;
            target.LoadingOptions.ManLoadByCodeDead = source.LoadingOptions.ManLoadByCodeDead;
            target.LoadingOptions.ManLoadsByCode = source.LoadingOptions.ManLoadsByCode;
            target.LoadingOptions.ManLoadSelected = source.LoadingOptions.ManLoadSelected;
            target.LoadingOptions.ManLoadSelectedDead = source.LoadingOptions.ManLoadSelectedDead;
            target.LoadingOptions.ManLoadsList = source.LoadingOptions.ManLoadsList;
            target.LoadingOptions.ManLoadsSelected = source.LoadingOptions.ManLoadsSelected;
            target.LoadingOptions.ManMidPnlByCode = source.LoadingOptions.ManMidPnlByCode;
            target.LoadingOptions.ManMidPnlSelected = source.LoadingOptions.ManMidPnlSelected;
            target.LoadingOptions.ManNodeByCode = source.LoadingOptions.ManNodeByCode;
            target.LoadingOptions.ManNodeSelected = source.LoadingOptions.ManNodeSelected;
            target.LoadingOptions.ManOnlyDeadConcurrentLoads = source.LoadingOptions.ManOnlyDeadConcurrentLoads;
            target.LoadingOptions.ManShearCheckByCode = source.LoadingOptions.ManShearCheckByCode;
            target.LoadingOptions.ManShearCheckDistByCode = source.LoadingOptions.ManShearCheckDistByCode;
            target.LoadingOptions.ManShearCheckDistSelected = source.LoadingOptions.ManShearCheckDistSelected;
            target.LoadingOptions.ManShearCheckSelected = source.LoadingOptions.ManShearCheckSelected;
            target.LoadingOptions.ManUniformByCode = source.LoadingOptions.ManUniformByCode;
            target.LoadingOptions.ManUniformSelected = source.LoadingOptions.ManUniformSelected;
            target.LoadingOptions.ManUseOnlyBasicDeadLdsByCode = source.LoadingOptions.ManUseOnlyBasicDeadLdsByCode;
            target.LoadingOptions.ManUseOnlyBasicDeadLdsSelected = source.LoadingOptions.ManUseOnlyBasicDeadLdsSelected;
            target.LoadingOptions.ManWidthByCode = source.LoadingOptions.ManWidthByCode;
            target.LoadingOptions.ManWidthSelected = source.LoadingOptions.ManWidthSelected;

            // AutomaticManLoadPlacement is copied only in this block. The other seven fields here
            // receive the same source values they were given in the block above.
            target.LoadingOptions.AutomaticManLoadPlacement = source.LoadingOptions.AutomaticManLoadPlacement;
            target.LoadingOptions.ManLoadsSelected = source.LoadingOptions.ManLoadsSelected;
            target.LoadingOptions.ManLoadSelected = source.LoadingOptions.ManLoadSelected;
            target.LoadingOptions.ManLoadSelectedDead = source.LoadingOptions.ManLoadSelectedDead;
            target.LoadingOptions.ManLoadsList = source.LoadingOptions.ManLoadsList;
            target.LoadingOptions.ManApplyToBotChdSelected = source.LoadingOptions.ManApplyToBotChdSelected;
            target.LoadingOptions.ManApplyToTopChdSelected = source.LoadingOptions.ManApplyToTopChdSelected;
            target.LoadingOptions.ManOnlyDeadConcurrentLoads = source.LoadingOptions.ManOnlyDeadConcurrentLoads;
        }

        #endregion Map Loading Options

        #region Map Country Items

        /// <summary>
        /// Properties-to-settings entry point for loading options. The target gets a new
        /// CountryLoadingOptions when it has none. This happens before the source check, so the
        /// target always has a LoadingOptions object afterwards, even when the method returns
        /// early.
        /// </summary>
        internal static void MapCountryLoadingOptions(IBCBuildingCodeSettings target, BuildingCodePropertiesNA source, bool projectDeadLoad, LoadDistributionDesignMethodsEnum designMethod)
        {
            if (target.LoadingOptions == null)
            {
                target.LoadingOptions = new CountryLoadingOptions();
            }

            // Without source loading options nothing further is mapped, and the target keeps
            // either its existing options or the newly created empty one.
            if (source.LoadingOptions == null)
            {
                return;
            }

            // Dispatches on runtime type: IBC and NBCC properties go to their own mappers together
            // with the dead-load flag and design method. Any other BuildingCodePropertiesNA
            // subtype gets nothing beyond the options object ensured above.
            switch (source)
            {
                case BuildingCodePropertiesIBC ibc:
                    BuildingCodeSettingsMapIBC.MapCountryLoadingOptions(target, ibc, projectDeadLoad, designMethod);
                    break;

                case BuildingCodePropertiesNBCC nbcc:
                    BuildingCodeSettingsMapNBCC.MapCountryLoadingOptions(target, nbcc, projectDeadLoad, designMethod);
                    break;
            }
        }

        /// <summary>
        /// Settings-to-properties counterpart. The properties side receives an
        /// EngineeringCountryLoadingOptions when it has none, and then the IBC or NBCC mapper fills
        /// it. This overload takes no dead-load flag or design method.
        /// </summary>
        internal static void MapCountryLoadingOptions(BuildingCodePropertiesNA target, IBCBuildingCodeSettings source)
        {
            if (target.LoadingOptions == null)
            {
                target.LoadingOptions = new EngineeringCountryLoadingOptions();
            }

            // The target's options are created before this check, so a settings object without
            // LoadingOptions still leaves the properties with a non-null, unfilled options object.
            if (source.LoadingOptions == null)
            {
                return;
            }

            switch (target)
            {
                case BuildingCodePropertiesIBC ibc:
                    BuildingCodeSettingsMapIBC.MapCountryLoadingOptions(ibc, source);
                    break;

                case BuildingCodePropertiesNBCC nbcc:
                    BuildingCodeSettingsMapNBCC.MapCountryLoadingOptions(nbcc, source);
                    break;
            }
        }

        #endregion Map Country Items

        /// <summary>
        /// Fills a properties object from settings. settings.LoadingOptions must be non-null,
        /// because ApplySheathingLoad is read from it before MapCountryLoadingOptions tests for
        /// null.
        /// </summary>
        internal static void InitializeBuildingCodeProperties(BuildingCodePropertiesNA properties, IBCBuildingCodeSettings settings)
        {
            // Ceiling types are stored as int on the properties; MapBuildingCode casts them back
            // to CEILING_STATE.
            properties.CeilingTypeFloor = (int)settings.CeilingTypeFloor;
            properties.CeilingTypeRoof = (int)settings.CeilingTypeRoof;
            properties.OccupancyCategory = settings.OccupancyCategory;
            properties.SettingFlags = settings.SettingFlags;
            properties.SettingName = settings.SettingName;
            properties.ApplySheathingLoad = settings.LoadingOptions.ApplySheathingLoad;

            // Loading options are written before the code-specific initializer is called.
            MapCountryLoadingOptions(properties, settings);

            // Unlike MapBuildingCode, this direction does not copy BuildingCode or DesignCode.
            switch (properties)
            {
                case BuildingCodePropertiesNBCC nbcc:
                    BuildingCodeSettingsMapNBCC.InitializeBuildingCodeProperties(nbcc, settings);
                    break;

                case BuildingCodePropertiesIBC ibc:
                    BuildingCodeSettingsMapIBC.InitializeBuildingCodeProperties(ibc, settings);
                    break;
            }
        }

        /// <summary>
        /// Properties-to-settings entry point. It copies top-level fields first, then the loading
        /// options, then calls the IBC or NBCC specific mapper with the same settings object.
        /// </summary>
        internal static void MapBuildingCode(BuildingCodePropertiesNA buildingCodeProperties, IBCBuildingCodeSettings buildingCodeSettings, bool projectDeadLoad, LoadDistributionDesignMethodsEnum designMethod)
        {
            buildingCodeSettings.BuildingCode = buildingCodeProperties.BuildingCodeEng;

            // For a loading standard whose enum value is below NBCC1990, a SpileRoof snow location
            // is changed to Tile. This writes to the properties object passed in, not to the
            // settings, and happens before the loading options are mapped. LoadingOptions is read
            // only when the first condition holds, since && short-circuits, and in that case it
            // must be non-null.
            if ((int)buildingCodeProperties.LoadingStandardType < (int)LoadingStandardsNAEnum.NBCC1990 && buildingCodeProperties.LoadingOptions.SnowLoadLocation == SnowLoadLocation.SpileRoof)
            { buildingCodeProperties.LoadingOptions.SnowLoadLocation = SnowLoadLocation.Tile; }

            // The stored ints are cast to CEILING_STATE without a range check, so an int outside
            // the enum's defined members passes through as is.
            buildingCodeSettings.CeilingTypeFloor = (CEILING_STATE)buildingCodeProperties.CeilingTypeFloor;
            buildingCodeSettings.CeilingTypeRoof = (CEILING_STATE)buildingCodeProperties.CeilingTypeRoof;
            buildingCodeSettings.OccupancyCategory = buildingCodeProperties.OccupancyCategory;
            buildingCodeSettings.DesignCode = buildingCodeProperties.DesignCode;
            buildingCodeSettings.SettingFlags = buildingCodeProperties.SettingFlags;
            buildingCodeSettings.SettingName = buildingCodeProperties.SettingName;

            // The dead-load flag and design method are used only on this path, passed through to
            // the IBC or NBCC loading-options mapper.
            MapCountryLoadingOptions(buildingCodeSettings, buildingCodeProperties, projectDeadLoad, designMethod);

            // A BuildingCodePropertiesNA that is neither IBC nor NBCC ends here with only the
            // shared fields and loading options mapped.
            switch (buildingCodeProperties)
            {
                case BuildingCodePropertiesIBC ibc:
                    BuildingCodeSettingsMapIBC.MapBuildingCode(ibc, buildingCodeSettings);
                    break;

                case BuildingCodePropertiesNBCC nbcc:
                    BuildingCodeSettingsMapNBCC.MapBuildingCode(nbcc, buildingCodeSettings);
                    break;
            }
        }

        /// <summary>
        /// Copies the five DOL fields from the NA Loading DOL into the other DOL type. The
        /// destination keeps its identity, so callers pass the target's existing member, and both
        /// arguments must be non-null.
        /// </summary>
        internal static void MapDOLs(DOL destination, LormeNix.BuildingCode.NorthAmerica.Loading.DOL source)
        {
            destination.Nail = source.Nail;
            destination.Plate = source.Plate;
            destination.UseLComb = source.UseLComb;
            destination.WoodDry = source.WoodDry;
            destination.WoodWet = source.WoodWet;
        }

        /// <summary>
        /// Reverse overload. The compiler picks between the two from the argument types alone, so
        /// swapping arguments at a call site changes the direction.
        /// </summary>
        internal static void MapDOLs(LormeNix.BuildingCode.NorthAmerica.Loading.DOL destination, DOL source)
        {
            destination.Nail = source.Nail;
            destination.Plate = source.Plate;
            destination.UseLComb = source.UseLComb;
            destination.WoodDry = source.WoodDry;
            destination.WoodWet = source.WoodWet;
        }
    }
}
