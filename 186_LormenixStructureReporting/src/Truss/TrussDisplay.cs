/*
 * Renders a truss elevation for a report item into a WPF DrawingVisual and reports the drawing
 * scale back to the bound data. At design time it draws only a labelled placeholder. At run time
 * it resolves the bound model ID to a production truss, switches multi-condition trusses to the
 * report's condition, and builds a drawing buffer from the portal under this report's drawing
 * type. It then renders that buffer with only the overall mask visible, and restores the settings
 * and condition it changed. When the dimension label settings enable dynamic span, it sizes fonts
 * to the visible bounds and runs collision mitigation in two passes, first to find deadzones and
 * then with a font size that fits them.
 */
using LormeNix.BuildingCode.Engineering.API.QuantitativeResult.Condition;
using LormeNix.Entity.ModeledWall.Interface;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Foundation.Units;
using LormeNix.Materials.Common.Settings;
using LormeNix.Persistence.Utilities;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Language;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Settings;
using LormeNix.Structure.Reporting.Drawing;
using LormeNix.Structure.Reporting.DrawingBuffers;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.Shared;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using LormeNix.TrussBase.Interfaces;
using LormeNix.TrussBase.LibraryAccessor;
using LormeNix.TrussBase.ModeledTrussUtility;
using Daldaren.Dimension;
using Daldaren.Drawing;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.LevelCrossing;
using Daldaren.ModeledWall;
using Daldaren.ModeledWall.WallUtility;
using Daldaren.RegionalSupport;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.EntitiesCache;
using Daldaren.ServiceInterfaces.EntityPropertiesService;
using Daldaren.Settings;
using Daldaren.Shared;
using Daldaren.Shared.Native;
using Daldaren.Translations;
using Daldaren.TrussBase.LibraryAccessor;
using Daldaren.TrussManager;
using Daldaren.Utilities;
using Daldaren.ValueList;
using ServiceManager.ContainerResolution;

using WinSize = System.Drawing.Size;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;
using PointWPF = System.Windows.Point;
using RectWPF = System.Windows.Rect;
using TrussElevationDimensionLabelSettings = Daldaren.Shared.DisplayProperties.TrussElevationDimensionLabelSettings;
using DisplayTrussElevationDimensionLabelSettings = Daldaren.Shared.DisplayProperties.DisplayTrussElevationDimensionLabelSettings;
using DrawingInfo = Daldaren.Shared.DrawingPrimitives.DrawingInfo;
using TrussReportDrawingBufferArgs = Daldaren.Shared.DrawingPrimitives.TrussReportDrawingBufferArgs;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using LormeNix.Structure.Reporting.Truss.Dimensioning;
using LormeNix.Structure.Reporting.Truss.LabelingRules;
using LormeNix.Structure.Reporting.DataSets;
using LormeNix.Structure.Reporting.Drawing.Objects;
using LormeNix.Structure.Reporting.Panel.Truss.Dimensioning;
using ElementRoot = System.Collections.Generic.Dictionary<string, string>;

namespace LormeNix.Structure.Reporting.Truss
{
    using AutoDimension = Daldaren.ServiceInterfaces.AutoDimension;
    using LormeNix.Structure.Reporting.Truss.DeadzoneSettings;
    using Daldaren.Dimension.Interface;
    using Daldaren.Drawing;
    using Daldaren.Entity;
    using Daldaren.PluginsAPI;
    using Daldaren.ProductionManager;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared.PropertySettings;
    using Daldaren.Shared.WallToBeamCommands;
    using Daldaren.TrussManager;
    using System.Linq;
    using UnitConversionProvider;
    using Mask = Daldaren.Shared.Mask;

    public partial class TrussDisplay : BaseCRI, ICriSettingsManager, IUsesUnitsConversion
    {
        /// <summary>
        /// Units service handed to the WPF primitive renderer and to the specialized mitigation
        /// pass, so text and dimensions are converted the same way in both.
        /// </summary>
        private LormeNix.Reporting.ReportEngine.Units.ICriUnitsService _reportUnits;

        /// <summary>
        /// Key under which the drawing data is stored in Properties; the constructor registers it
        /// with the field expression below as its value.
        /// </summary>
        const string _drawingDataProperty = "ImageData";
        /// <summary>
        /// Report field expression that resolves to the drawing data; DrawingData also evaluates it
        /// directly when the registered property yields nothing usable.
        /// </summary>
        const string _drawingDataField = "=Fields!ImageData.Value";

        /// <summary>
        /// Backing store for DimensionMasks; it stays null until the first read and is shared by
        /// every instance.
        /// </summary>
        static List<Mask> _dimensionMasks;

        /// <summary>
        /// Masks for truss dimension labels and lines: a fixed list of wood-member mask details,
        /// followed by every frame dimension switch mask for wood members.
        /// </summary>
        static List<Mask> DimensionMasks
        {
            get
            {
                // The list is built on the first read only; later reads return the cached list
                // unchanged.
                if (_dimensionMasks == null)
                {
                    // Each entry pairs the wood member family with one auto-dimension line or
                    // style ID, so the masks cover both the dimension lines and their label styles
                    // on the left, right, top, cantilever and grab bar positions.
                    var masks = new List<Mask>
                    {
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.TEDTotalRightAutoLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.RightBottomLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.RightOverallLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.RightTopLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.RightDupTopLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.RightDupBottomLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.RightTopBelowDupContentLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.RightDupOverallLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.RightPanelLengthLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.BRRightOverallLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.RightOverallLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.RightDupOverallLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.RightBottomLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.RightDupBottomLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.LeftOverallBottomLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.LeftBotAutoLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.LeftOverAllLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.LeftTopAutoLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.UPLeftOverAllLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.UPLeftDupOverAllLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.UPLeftTopAutoLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.LeftBotBelowDupAutoLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.LeftDupOverAllLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.LeftBotAutoLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.LeftOverAllLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.LeftTopAutoLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.UPLeftOverAllLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.UPLeftDupOverAllLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.UPLeftTopAutoLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.LeftBotBelowDupAutoLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.LeftDupOverAllLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.LeftTopBelowDupAutoLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.LeftDupBotAutoLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.LeftDupTopAutoLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.LeftPanelLengthLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.LeftOverallBottomLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.RightOverallBottomLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID2.UPLBotLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID2.UPLDupBotLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.BRRightOverallLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.TopLeftBot),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineID.TopLeftMid),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.TopLeftBot),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.TopLeftMid),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID2.TopLeftTop),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID2.TopRightTop),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID2.TopRightMid),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID2.CantilevRightSlopeLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID2.CantilevLeftSlopeLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.CantilevRightRoofSlope),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.CantilevLeftRoofSlope),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.CantilevRightFloorPitch),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.CantilevLeftFloorPitch),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.CantilevRightSlopeLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID.CantilevLeftSlopeLabel),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID2.TopLeftGrabBarExtLine),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID2.TopLeftGrabBarLengthLine),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.TrussDimensionLineStyleID2.BRRightWebTopFirstTopAngle),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.DimensionLineID.TopLeftGrabBarExtLine),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.DimensionLineID.TopLeftGrabBarLengthLine),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.DimensionLineID.BRRightWebTopFirstTopAngleArea),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.DimensionLineID.BRRightWebTopFirstTopAngle),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.DimensionLineID.LeftOverhang),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.DimensionLineID.RightOverhang),
                        Types.MaskDetail(FamilyType.WoodMember, AutoDimension.DimensionLineID.BottomChordPitch),
                    };

                    // Switch masks are appended after the fixed entries, so the fixed masks always
                    // come first in the list.
                    foreach (Mask mask in EntityTypeMasksCache.FrameDimensionSwitchMasks.AllMasks(FamilyType.WoodMember))
                    {
                        masks.Add(mask);
                    }

                    // A volatile write publishes the fully built list, so another thread never
                    // sees a partly filled one. Two threads reading at the same moment may each
                    // build a list; the last write is the one kept.
                    System.Threading.Volatile.Write(ref _dimensionMasks, masks);
                }

                return _dimensionMasks;
            }
        }

        /// <summary>
        /// Returns null when neither the registered property nor the field expression yields an
        /// ITrussCRIDrawingData. Every caller in this file checks for null before use.
        /// </summary>
        private LormeNix.Structure.Reporting.OfsDataProvider.ITrussCRIDrawingData DrawingData
        {
            get
            {
                // If the drawing data hasn't been set via Fields!ImageData.Value, use the field expression to try
                // fetching from there (useful for designer and samples)
                LormeNix.Structure.Reporting.OfsDataProvider.ITrussCRIDrawingData value = Properties[_drawingDataProperty].ActualValue as LormeNix.Structure.Reporting.OfsDataProvider.ITrussCRIDrawingData;
                // A value of some other type is treated like a missing one and falls through to
                // the direct evaluation.
                if (value == null)
                {
                    value = new BaseCRI.Property(_drawingDataField).ActualValue as LormeNix.Structure.Reporting.OfsDataProvider.ITrussCRIDrawingData;
                }

                return value;
            }
        }

        private Dictionary<string, object> _settingValues = new Dictionary<string, object>();
        private List<CriSettingDefinition> _settingDefinitions = new List<CriSettingDefinition>();
        /// <summary>
        /// Fixed margin for deadzone rectangles, used when the inflation mode is fixed rather than
        /// percentage.
        /// </summary>
        private float inflateAmountFixed = .125f; // Corresponds to a 3mm border
        /// <summary>
        /// Proportional margin for deadzone rectangles; the mode field below defaults to the
        /// percentage mode.
        /// </summary>
        private float inflateAmountPercent = .05f; // Corresponds to a 5% border

        private DeadzoneRectInflationMode deadzoneInflationMode = DeadzoneRectInflationMode.Percentage;

        /// <summary>
        /// The drawing data property is registered before the setting definitions are created, so
        /// it exists as soon as the item is constructed.
        /// </summary>
        public TrussDisplay()
        {
            Properties.Add(_drawingDataProperty, new BaseCRI.Property(_drawingDataField));

            CreateSettingDefinitions();
        }

        /// <summary>
        /// Wraps the item's property dictionary in a DesignerProperties object for the report
        /// designer.
        /// </summary>
        protected override object CreateDesignerProperties(IDictionary<string, Property> properties)
        {
            return new DesignerProperties(properties);
        }

        private readonly Dictionary<string, bool> _defaultSettingValues = new Dictionary<string, bool>();

        /// <summary>
        /// Returns a visual in every case: a placeholder at design time, an empty visual when no
        /// truss can be resolved, and the rendered truss otherwise.
        /// </summary>
        protected override DrawingVisual CreateDrawingVisual(int width, int height, double horizontalResolution, double verticalResolution, bool isDesignTime)
        {
            // Clearing of the job's entity cache is switched off for the whole render, because the
            // entities looked up here are used again and again across buffer building and
            // mitigation. The finally block turns it back on even if rendering throws.
            DrawingData?.Portal?.Job?.EntitiesCache.DisableClear();
            // The try block covers every step through closing the drawing context, so the cache is
            // re-enabled on both normal and exceptional exits.
            try
            {
                // Create a DrawingVisual/DrawingContext
                DrawingVisual drawingVisual = new DrawingVisual();

                // Everything drawn through this context is recorded into drawingVisual; the
                // context must be closed before the visual is returned.
                DrawingContext drawingContext = drawingVisual.RenderOpen();
                // Design Time - Show the drawing context as a solid color with text in the middle

                if (isDesignTime)
                {
                    // Create a background for the preview visual, so if it's transparent (such as House CRI's) we still see something
                    drawingContext.DrawRectangle(Brushes.CornflowerBlue, null, new RectWPF(0, 0, width, height));
                    // Preview Text
                    FormattedText text = new FormattedText(
                        "[" + this.GetCriDescription() + " - Design]",
                        System.Globalization.CultureInfo.CurrentCulture,
                        System.Windows.FlowDirection.LeftToRight,
                        new Typeface("Arial"),
                        14,
                        Brushes.Black,
                        VisualTreeHelper.GetDpi(drawingVisual).PixelsPerDip);
                    // The text is placed at a fixed 10,10 offset from the top-left corner, on top
                    // of the solid background.
                    drawingContext.DrawText(text, new PointWPF(10, 10));
                }
                else
                {
                    // Read once into a local because the property re-checks Properties and may
                    // evaluate the field expression on every access.
                    ITrussCRIDrawingData drawingData = DrawingData;

                    // Without a portal or a non-empty model ID nothing is drawn, and the method
                    // returns an empty but closed visual.
                    if (drawingData?.Portal != null && drawingData.ModelID != Guid.Empty)
                    {
                        // The drawing data model ID can either be a modeled truss, or a engineering truss ID.
                        // and if it's a modeled truss, we will need to try to find it's child engineering truss from it's Modeled Truss
                        IEntity trussEntity = GetProductionTrussFromDrawingData(drawingData);
                        // For a truss that exposes a member problem truss, the drawing switches to
                        // the TrussDesignITruss in the job whose TrussDesign matches the one on
                        // the profile's modeled truss frame.
                        var memberProblemTruss = trussEntity as Daldaren.ServiceInterfaces.IExposesMemberProblemTruss;
                        if (memberProblemTruss != null)
                        {
                            // The filter searches the job's entities recursively and takes the
                            // first match. The cast to ITrussProfile inside the lambda assumes the
                            // member problem truss is also a truss profile.
                            TrussDesignITruss p3 = drawingData.Portal.Job.Entities.Filter<TrussDesignITruss>(recursive: true)
                                .FirstOrDefault((TrussDesignITruss t) => t.TrussDesign == (memberProblemTruss as ITrussProfile).ModeledTrussFrame().TrussDesign);
                            // When no design truss matches, the entity resolved from the drawing
                            // data is kept.
                            if (p3 != null)
                            {
                                trussEntity = p3;
                            }
                        }

                        // Entities that are not truss profiles skip all drawing, so the visual
                        // stays empty.
                        var productionTruss = trussEntity as ITrussProfile;
                        if (productionTruss != null)
                        {
                            // Extents start as null and are then always set, before the collision
                            // mitigation passes that take them as a bound.
                            FRect profileExtents = null;

                            // Make sure we're displaying the original condition for multi-condition trusses
                            if(productionTruss.IsMultiConditionTruss())
                                TrussDesignEngineUtility.ApplyConditionForReports(drawingData.Portal, productionTruss, drawingData.MDSMConditionNumber);

                            // Computed once here and reused by both mitigation passes.
                            profileExtents = CalculateTrussProfileExtents(productionTruss);

                            // A missing settings object, or one whose contained properties are of
                            // another type, makes dimensionSettings null. That turns collision
                            // mitigation off through the false default below.
                            var dimensionSettings = (drawingData.Portal.Job.CreatePropertiesFromType(typeof(DisplayTrussElevationDimensionLabelSettings)) as DisplayTrussElevationDimensionLabelSettings)?.ContainedProps as TrussElevationDimensionLabelSettings;
                            bool shouldMitigateCollisions = dimensionSettings?.DynamicToSpan ?? false;


                            // If this CRI is being rendered for TED Engineering Plans, only use the original truss in the manufacturing process
                            bool shouldUseManufacturingProcessTruss = shouldMitigateCollisions && trussEntity is ITrussProfile tpTED && tpTED.HasEngineeringTruss() && ProgramConfiguration.IsCurrentConfiguration(ProgramConfiguration.TrussBuildingDesigner);
                            // The active report type is swapped only for the buffer call, so the
                            // profile's dimension settings describe this report while the buffer
                            // is built; the old type is written back right after.
                            var reportDrawingSettings = productionTruss.GetTrussDimensionSettingsGroup();
                            var oldReportType = reportDrawingSettings.ActiveReportType;
                            reportDrawingSettings.ActiveReportType = GetReportDrawingType();
                            // Besides building the buffer arguments, this returns the original OSC
                            // setting value and the original stretchout setting. The first sets
                            // the renderer's mitigation offset and the second goes to
                            // PostDrawingAlterations.
                            PreDrawingAlterations(trussEntity, shouldUseManufacturingProcessTruss, width, height, horizontalResolution, verticalResolution, out float originalOscSettingValue, out TrussReportDrawingBufferArgs reportArgs, out bool origStretchoutSetting);
                            // The overall mask is attached to the buffer arguments' visibility
                            // checker. Buffer generation and both mitigation passes therefore
                            // filter primitives with the same mask that is made visible below.
                            Mask overallMask = GetOverallMaskForReport(drawingData);
                            reportArgs.TrussInfo.VisibilityChecker = new VisibilityChecker() { OverallMask = overallMask };
                            var buffer = drawingData.Portal.GetEntityDrawingBuffer(trussEntity, DrawingJobView.Truss, reportArgs);
                            reportDrawingSettings.ActiveReportType = oldReportType;

                            // Runs after the report type is restored. It also yields the moveable
                            // dimension infos that the mitigation passes may reposition.
                            PostDrawingAlterations(buffer, trussEntity, origStretchoutSetting, out var addedMoveableDimensionInfos);

                            // With default font sizes requested, the CRI settings are truncated to
                            // int; otherwise the sizes stored on the drawing data are used as they
                            // are.
                            int FontSize = drawingData.UseDefaultFontSize ? (int)CRI_Setting_FontSize : drawingData.FontSize;
                            int DimensionFontSize = drawingData.UseDefaultFontSize ? (int)CRI_Setting_DimensionFontSize : drawingData.DimensionFontSize;

                            // The OSC value reaches the renderer only when mitigating collisions;
                            // otherwise it gets 0.
                            var renderer = new Drawing.PrimitiveRendererWPF(width, height, this._reportUnits, FontSize, DimensionFontSize, shouldMitigateCollisions, shouldMitigateCollisions ? originalOscSettingValue : 0f, true);
                            renderer.SetPrimitives(buffer);

                            // Every primitive's mask is hidden first, nested primitives included,
                            // so nothing is visible by default.
                            foreach (var primitive in Daldaren.Shared.DrawingPrimitives.PrimitiveBuffer.FlattenPrimitives(buffer, false))
                            {
                                renderer.SetVisibility(primitive.Mask, false);
                            }

                            // Must follow the hiding loop: shown before it, the overall mask would
                            // be hidden again by any primitive carrying the same mask.
                            renderer.SetVisibility(overallMask, true);

                            // Font size and deadzones depend on each other, so the work is split
                            // into a fitting pass, a deadzone pass, a refit pass and a final
                            // placement pass.
                            if (shouldMitigateCollisions)
                            {
                                // First, perform a check without deadzones to ensure everything visible can fit in the window
                                float adjustedFontSize = CalculateFontSize(renderer, buffer, width, height, new List<PrimitiveDeadzone>());
                                // then re-do this mitigation now that deadzones have been calculated
                                var deadzoneCalculatedList = MitigatePrimitiveCollisions(reportArgs, addedMoveableDimensionInfos, true, adjustedFontSize, reportArgs.TrussInfo.VisibilityChecker, profileExtents);
                                // Refitting with the deadzones included gives a smaller or equal
                                // font size whenever the deadzones reach past the primitive
                                // bounds.
                                var fontSizeNoCollisions = CalculateFontSize(renderer, buffer, width, height, deadzoneCalculatedList);
                                // this should be done after the overall font size is calculated so we can use gps to keep a uniform distance
                                MitigatePrimitiveCollisions(reportArgs, addedMoveableDimensionInfos, false, fontSizeNoCollisions, reportArgs.TrussInfo.VisibilityChecker, profileExtents);

                                // Runs last, so it works on positions already settled by the
                                // second mitigation pass, using the final font size.
                                this.SpecializedPrimitiveMitigation(reportArgs, _reportUnits, fontSizeNoCollisions, reportArgs.TrussInfo.VisibilityChecker);
                            }

                            // Shading drives both the fill color mode and the shading flag passed
                            // to RenderPrimitives, so the two always agree.
                            bool shouldShowShading = IsVisible_ShowShading;
                            renderer.FillColorMode = shouldShowShading ? LormeNix.Structure.Reporting.Drawing.PrimitiveRendererWPF.ColorType.MemberReportColorLineStyle : LormeNix.Structure.Reporting.Drawing.PrimitiveRendererWPF.ColorType.None;
                            renderer.RenderPrimitives(drawingContext, buffer, shouldShowShading);

                            // Set the drawing scale as the max amount to fit both the height and width of the image
                            var drawingMetaData = drawingData as ITrussCRIDrawingMetaData;
                            // Only drawing data that also implements the metadata interface
                            // receives the scale; for other data this step is skipped.
                            if (drawingMetaData != null)
                            {
                                // Each axis divides the world extent, times 12, by the image size
                                // in resolution units (pixels divided by pixels per unit).
                                // Example: world height 20 at 960 px and 96 per unit gives
                                // 20×12/10 = 24, and world width 50 at 1920 px gives 50×12/20 =
                                // 30.
                                double metaDataHeight = (buffer.WorldBounds.Height * 12d) / (height / verticalResolution);
                                double metaDataWidth = (buffer.WorldBounds.Width * 12d) / (width / horizontalResolution);

                                // The axis with the larger absolute value wins, so in the example
                                // above the scale is 30; that value lets the whole buffer fit both
                                // dimensions.
                                drawingMetaData.DrawingScale = Math.Abs(metaDataHeight) > Math.Abs(metaDataWidth) ? metaDataHeight : metaDataWidth;
                            }
                        }


                        // If the drawing data is of a production truss, and it's a multi condition truss - go back and restore it's display condition
                        var prodTruss = trussEntity as ITrussProfile;
                        // Runs even when drawing was skipped, as long as the resolved entity is a
                        // multi-condition truss profile.
                        if (prodTruss != null && prodTruss.IsMultiConditionTruss())
                        {
                            var product = prodTruss.ModeledTrussFrame()?.TrussDesign as LormeNix.ModeledTruss.IMDSMDesignTruss;
                            // An index of -1 means no original reporting condition is stored, so
                            // the current condition is left as it is.
                            if (product != null && product.OriginalReportingConditionIndex != -1)
                            {
                                TrussDesignEngineUtility.ApplyConditionForReports(drawingData.Portal, prodTruss, product.OriginalReportingConditionIndex);
                            }
                        }
                    }
                }

                // Reached on every non-throwing path, including design time and the empty case, so
                // the returned visual always has its content committed.
                drawingContext.Close();
                return drawingVisual;
            }
            finally
            {
                // DrawingData is read again here rather than through the local, so this also runs
                // when the failure happened before the local was set.
                DrawingData?.Portal?.Job?.EntitiesCache.EnableClear();
            }
        }

        /// <summary>
        /// Generates a FRect from a TrussProfile's profile extents, as if it has no locational offset and no caps/graspbars
        /// </summary>
        /// <param name="profile">The truss profile to create from</param>
        private FRect CalculateTrussProfileExtents(ITrussProfile profile)
        {
            // The cap origin offset is added to all four edges, shifting the rectangle as a whole
            // before the buffer is applied.
            FPoint memberOffset = profile.CapOriginOffset;
            // Margin added on each side so the extents used by collision mitigation extend a
            // little beyond the bare profile.
            float bufferSize = Daldaren.Shared.Units.TolSixInchToInternal;
            // Left and Bottom move by minus the buffer and Right and Top by plus it, so the
            // rectangle grows on every side when Top is greater than Bottom. Example: left 0,
            // right 100, offset X 2 gives 2 minus buffer and 102 plus buffer.
            return new FRect(
                profile.ProfileExtents.Left + memberOffset.X - bufferSize,
                profile.ProfileExtents.Top + memberOffset.Y + bufferSize,
                profile.ProfileExtents.Right + memberOffset.X + bufferSize,
                profile.ProfileExtents.Bottom + memberOffset.Y - bufferSize);
        }

        /// <summary>
        /// Given a drawing data object, attempts to find and return an IEntity that corresponds to a truss entity in production
        /// This will be a TrussEntity, unless it is an engineering truss and specifically uses a
        /// production truss (multi-truss engineering scenario) where that will be returned
        /// </summary>
        private static IEntity GetProductionTrussFromDrawingData(ITrussCRIDrawingData drawingData)
        {
            // Same guard as the caller's, so the method also stands alone on null or empty input.
            if (drawingData?.Portal == null || drawingData.ModelID == Guid.Empty)
                return null;

            // The model ID may name a modeled truss or an engineering truss; the lookup is
            // recursive and caches entity types along the way.
            IEntity trussEntity = drawingData.Portal.Job.EntitiesCache.FindChildEntityAndCacheTypes(drawingData.ModelID, true);
            // If it's a modeled truss, we'll need to fetch the production truss from that instead
            var truss = trussEntity as TrussEntity;
            // Only a modeled truss that records a production truss ID is redirected; other
            // entities, and modeled trusses with an empty ID, are returned as first found.
            if (truss != null && truss.ProductionTrussID != Guid.Empty)
            {
                // The result is replaced by whatever the second lookup returns, and the modeled
                // truss itself is not kept as a fallback.
                trussEntity = drawingData.Portal.Job.EntitiesCache.FindChildEntityAndCacheTypes(truss.ProductionTrussID, true);
            }
            return trussEntity;
        }

        /// <summary>
        /// Fits the visible drawing, and any deadzones, into width by height. It sets the
        /// renderer's view scale to that fit and returns the resulting font size in screen pixels,
        /// or -1 when the bounds are infinite.
        /// </summary>
        private float CalculateFontSize(Drawing.PrimitiveRendererWPF primitiveRenderer, Daldaren.Shared.DrawingPrimitives.PrimitiveBuffer buffer, float width, float height, List<PrimitiveDeadzone> deadzones)
        {
            // No visibility modifiers are applied, so bounds come from the visibility mask alone.
            DrawingInfo.VisibilityModifiers m = 0;
            DrawingInfo.VisibilityModifiers modifiers = m;
            VisibilityChecker vc = new VisibilityChecker();
            // Visible primitives are those whose mask is not hidden in the renderer, so bounds
            // follow the visibility set up in CreateDrawingVisual.
            vc.OverallMask = Mask.OnesComplement(primitiveRenderer.GetHiddenMask());

            // World bounds cover only primitives passing this checker, so hidden labels do not
            // widen the fit.
            RectangleF actualBounds1 = buffer.GetWorldBounds(vc, modifiers);

            // merge the original bounds with all the deadzone rectangles
            foreach (PrimitiveDeadzone deadzone in deadzones)
            {
                // Union grows the bounds to enclose each deadzone, so labels pushed outside the
                // truss still fit in the image.
                actualBounds1 = RectangleF.Union(actualBounds1, deadzone.Boundary);
            }

            // Infinite bounds would give a zero scale. The -1 result is returned before the
            // renderer's view scale is changed.
            if (float.IsInfinity(actualBounds1.Width) || float.IsInfinity(actualBounds1.Height))
                return -1f;

            // Example: an 800 by 600 image and bounds of 200 by 100 give scales of 4 and 6.
            double actualScaleX = width / actualBounds1.Width;
            double actualScaleY = height / actualBounds1.Height;

            // The smaller scale wins, 4 in the example above, so the whole bounds fit in both
            // directions.
            double actualScale = Math.Min(actualScaleX, actualScaleY);
            // The view scale is stored on the renderer, so later font queries and rendering use
            // this fit until the next call replaces it.
            primitiveRenderer.CurrViewScale = (float)actualScale;

            // Now calculate font size for this scaling
            float currFontWorld, currSysFontsizePts, fontSizeScreenPixels;
            // Only the screen pixel size is returned; the world and system point sizes are read
            // but not used here.
            primitiveRenderer.GetFontSize(out currFontWorld, out currSysFontsizePts, out fontSizeScreenPixels);
            return fontSizeScreenPixels;
        }
    }
}
