/*
 * Works out a wood wall's sheathing heights at either end, picks drawing masks from the wall's
 * load-bearing, field-framed, locked and stacking state, and copies imported opening values onto
 * opening assembly properties. It also builds and applies the wall's display properties and sets
 * up new walls and copies. Refabrication fabricates sub-components in a fixed order, then handles
 * interference, stud ties, bottom-plate packers and nailing regions. GetSheathingHeight reads the
 * sheet zones that refabrication leaves behind. TopPlateHoldback feeds the display properties
 * getter.
 */
using System;
using System.Drawing.Drawing2D;
using System.Linq;
using Daldaren.Commonwall.Utilities;
using Daldaren.Entity;
using Daldaren.Entity.Building;
using Daldaren.Entity.BuildingPanel;
using Daldaren.Entity.LayerPanel;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.WallBarriers;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Member;
using Daldaren.Processes.WallPanel;
using Daldaren.Reporting.OutputSettings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Chords;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Importing.Wall;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.PlanChecker.Wall;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Entity;
using Daldaren.Shared.EntityTypeInformation;
using Daldaren.Shared.ExportInformation;
using Daldaren.Shared.ImportExport;
using Daldaren.Shared.ImportExport.Models;
using Daldaren.Shared.Masks;
using Daldaren.Shared.UserInterface.Labeling;
using Daldaren.Shared.Utilities;
using Daldaren.Woodwall.Utilities;
using Daldaren.Woodwall.Utilities.AssemblyServices;
using g3dWin32;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypeInformation;
using NonDesignMaterialSelection = Daldaren.Materials.NonDesignMaterialSelection;
using DesignMaterialSelection = Daldaren.Materials.DesignMaterialSelection;
using ApplicationModeSettings = LormeNix.Settings.ApplicationModeSettings;
using StructureInputMode = LormeNix.Settings.StructureInputMode;

namespace Daldaren.Entity
{
    partial class WoodWall : CommonWall, IWoodWall
    {
        /// <summary>
        /// Draws a vertical line at the chosen end of the wall's elevation polygon and collects the
        /// Y values where each sheet zone's polygon crosses it. It returns the highest crossing for
        /// the top and the lowest for the bottom. If no zone crosses the line, it falls back to the
        /// wall's TopHeight or BottomHeight.
        /// </summary>
        float GetSheathingHeight(WallInputEnd end, bool top)
        {
            // These sentinels survive only when no crossing point was found, and the checks in the
            // return statements below test for exactly that.
            float minimumHeight = float.MaxValue;
            float maximumHeight = float.MinValue;
            PolygonN wallPolygon = base.GetWallElevPolygon(0);
            // StartsAtRightEnd swaps which polygon side counts as the start; for a polygon
            // spanning x 0 to 3000 that starts at the right end, startX is 3000 and endX is 0.
            float startX = StartsAtRightEnd ? wallPolygon.Right() : wallPolygon.Left();
            float endX = StartsAtRightEnd ? wallPolygon.Left() : wallPolygon.Right();
            // Only the X of this point matters, since the line through it is vertical.
            LineEq endLine = new FPoint(end == WallInputEnd.Start ? startX : endX, 0).VerticalLine();
            PolygonN expandedPolygon = default(PolygonN);

            foreach (ISheetZone sheetZone in this.GetAllEntitiesOfType(typeof(ISheetZone), false))
            {
                // Growing each zone by the tolerance distance lets a zone whose edge lies on the
                // end line, within tolerance, still give crossing points.
                sheetZone.ElevationViewPolygon.Expand(Units.ToleranceDistance, out expandedPolygon);

                foreach (FPoint point in expandedPolygon.GetIntersectPoints(endLine))
                {
                    minimumHeight = Math.Min(minimumHeight, point.Y);
                    maximumHeight = Math.Max(maximumHeight, point.Y);
                }
            }

            // Worked case: if one zone crosses the end line at Y 100 and Y 2400, the top result is
            // 2400 and the bottom result is 100.
            if (top)
            {
                return maximumHeight != float.MinValue ? maximumHeight : base.TopHeight;
            }

            return minimumHeight != float.MaxValue ? minimumHeight : base.BottomHeight;
        }

        /// <summary>
        /// Thin wrappers that fix the top flag passed to GetSheathingHeight.
        /// </summary>
        public float GetSheathingTopHeight(WallInputEnd end)
        {
            return GetSheathingHeight(end, true);
        }

        public float GetSheathingBottomHeight(WallInputEnd end)
        {
            return GetSheathingHeight(end, false);
        }

        public override Shared.Mask GetEstimationFormulaVisibilityMask()
        {
            return EstimationFormulaVisibilityMask;
        }

        /// <summary>
        /// The union of every wood-wall-line mask detail, covering load-bearing and
        /// non-load-bearing walls, field and panel framing, and the shared label. As an
        /// expression-bodied property, it is rebuilt on each read.
        /// </summary>
        internal static Shared.Mask EstimationFormulaVisibilityMask =>
            default(Shared.Mask)
                | Types.MaskDetail(FamilyType.WALL_WOOD_LINE, WoodWallLineID.LoadBearingWall_Field)
                | Types.MaskDetail(FamilyType.WALL_WOOD_LINE, WoodWallLineID.LoadBearingWall_Panel)
                | Types.MaskDetail(FamilyType.WALL_WOOD_LINE, WoodWallLineID.LoadBearingWoodWallLabel_Field)
                | Types.MaskDetail(FamilyType.WALL_WOOD_LINE, WoodWallLineID.LoadBearingWoodWallLabel_Panel)
                | Types.MaskDetail(FamilyType.WALL_WOOD_LINE, WoodWallLineID.NonLoadBearingWall_Field)
                | Types.MaskDetail(FamilyType.WALL_WOOD_LINE, WoodWallLineID.NonLoadBearingWall_Panel)
                | Types.MaskDetail(FamilyType.WALL_WOOD_LINE, WoodWallLineID.NonLoadBearingWoodWallLabel_Field)
                | Types.MaskDetail(FamilyType.WALL_WOOD_LINE, WoodWallLineID.NonLoadBearingWoodWallLabel_Panel)
                | Types.MaskDetail(FamilyType.WALL_WOOD_LINE, WoodWallLineID.WoodWallLabel);

        /// <summary>
        /// Each switch mask below is looked up in DrawingMaskCache using the wall's load-bearing
        /// and field-framed flags, so flipping either flag changes which mask is returned.
        /// </summary>
        public override Shared.Mask OpeningHeaderLabelSwitchMask
        {
            get
            {
                return DrawingMaskCache.HeaderLabels(IsLoadBearing, IsFieldFramed);
            }
        }
        public override Shared.Mask OpeningLabelSwitchMask
        {
            get
            {
                // In panel-stacking input mode, the opening label mask depends only on whether the
                // wall is stacked, and the load-bearing and field-framed flags are ignored.
                if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
                {
                    if (!((IStackable)this).IsStacked)
                    {
                        return DrawingMaskCache.UnStackedOpeningLabel;
                    }
                    else
                    {
                        return DrawingMaskCache.StackedOpeningLabel;

                    }

                }

                return DrawingMaskCache.OpeningLabels(IsLoadBearing, IsFieldFramed);
            }
        }

        public override Shared.Mask ReferenceLineSwitchMask
        {
            get
            {
                return DrawingMaskCache.ReferenceLines(IsLoadBearing, IsFieldFramed);
            }
        }

        /// <summary>
        /// All four load-bearing and field-framed combinations map to their own cached door-swing
        /// mask.
        /// </summary>
        public override Shared.Mask DoorSwingSwitchMask
        {
            get
            {
                if (IsLoadBearing)
                {
                    if (!IsFieldFramed)
                    {
                        return DrawingMaskCache.loadBearingDoorSwings_Panel;
                    }
                    else
                    {
                        return DrawingMaskCache.loadBearingDoorSwings_Field;
                    }
                }
                else
                {
                    if (!IsFieldFramed)
                    {
                        return DrawingMaskCache.nonLoadBearingDoorSwings_Panel;
                    }
                    else
                    {
                        return DrawingMaskCache.nonLoadBearingDoorSwings_Field;
                    }
                }
            }
        }


        public override Shared.Mask SheathingLineSwitchMask
        {
            get
            {
                return DrawingMaskCache.SheathingLines(IsLoadBearing, IsFieldFramed);
            }
        }
        public override Shared.Mask CladdingLineSwitchMask
        {
            get
            {
                return DrawingMaskCache.CladdingLines(IsLoadBearing, IsFieldFramed);
            }
        }
        
        
        public override Shared.Mask PrimarySideSwitchMask
        {
            get
            {
                return DrawingMaskCache.PrimarySide(IsLoadBearing, IsFieldFramed);
            }
        }

        /// <summary>
        /// Runs the base setup first, then overrides opening assembly settings only when
        /// openingProps is a DisplayOpeningAssemblyProperties. Each imported value is applied only
        /// when it is present, so missing values leave the existing settings untouched.
        /// </summary>
        public override void SetupFromImportArgs(OpeningImportArgs oi, IDisplayOpeningAssemblyProperties openingProps)
        {
            base.SetupFromImportArgs(oi, openingProps);

            if (openingProps is DisplayOpeningAssemblyProperties)
            {
                // ContainedProps must be an OpeningAssemblyProperties; the direct cast throws
                // InvalidCastException otherwise.
                OpeningAssemblyProperties osp = (OpeningAssemblyProperties)((DisplayOpeningAssemblyProperties)openingProps).ContainedProps;

                if (oi.TopCrippleLayout != null)
                {
                    // A value of 0 maps to EqualSpaced and any other value maps to
                    // EqualLeftAndRight, applied alike to header, filler and sill cripples.
                    osp.HeaderCrippleLayout = oi.TopCrippleLayout == 0 ? CrippleLayoutEnum.EqualSpaced : CrippleLayoutEnum.EqualLeftAndRight;
                    osp.FillerCrippleLayout = oi.TopCrippleLayout == 0 ? CrippleLayoutEnum.EqualSpaced : CrippleLayoutEnum.EqualLeftAndRight;
                    osp.SillCrippleLayout = oi.TopCrippleLayout == 0 ? CrippleLayoutEnum.EqualSpaced : CrippleLayoutEnum.EqualLeftAndRight;
                }

                if (oi.CrippleSpacing.HasValue)
                {
                    osp.HeaderCrippleSpacing = oi.CrippleSpacing.Value;
                    osp.FillerCrippleSpacing = oi.CrippleSpacing.Value;
                    osp.SillCrippleSpacing = oi.CrippleSpacing.Value;
                }

                if (oi.IncludeHeaderSill.HasValue)
                {
                    osp.IncludeHeaderSill = oi.IncludeHeaderSill.Value;
                }

                if (oi.WindowSillPlies != null)
                {
                    osp.SillPly = (int)oi.WindowSillPlies;
                }

                // Ply counts are set only when both the left and right values are supplied; a
                // single side on its own is ignored.
                if (oi.LeftKingStudPly != null && oi.RightKingStudPly != null)
                {
                    osp.KingStudPly = StartEndPly.New((int)oi.LeftKingStudPly, (int)oi.RightKingStudPly);
                }
                if (oi.LeftTrimmerPly != null && oi.RightTrimmerPly != null)
                {
                    osp.TrimmerPly = StartEndPly.New((int)oi.LeftTrimmerPly, (int)oi.RightTrimmerPly);
                }

                // Only a positive ply count replaces the header material's plies; zero or a
                // negative count keeps them.
                if (oi.HeaderPlies > 0)
                {
                    osp.HeaderMaterial = (DesignMaterialSelection)osp.HeaderMaterial.Copy_SetPlies(oi.HeaderPlies);
                }

                // These style strings run after the TopCrippleLayout mapping, so a valid style
                // overrides it for header and filler. Enum.Parse throws if the string is not a
                // CrippleLayoutEnum member name.
                if (MxfImportTools.ValidateMXFOpeningAssemblyProperty(oi.StudsAboveOpeningStyle))
                {
                    osp.HeaderCrippleLayout = (CrippleLayoutEnum)Enum.Parse(typeof(CrippleLayoutEnum), oi.StudsAboveOpeningStyle);
                    osp.FillerCrippleLayout = (CrippleLayoutEnum)Enum.Parse(typeof(CrippleLayoutEnum), oi.StudsAboveOpeningStyle);
                }

                if (MxfImportTools.ValidateMXFOpeningAssemblyProperty(oi.StudsBelowOpeningStyle))
                {
                    osp.SillCrippleLayout = (CrippleLayoutEnum)Enum.Parse(typeof(CrippleLayoutEnum), oi.StudsBelowOpeningStyle);
                }

                if (MxfImportTools.ValidateMXFOpeningAssemblyProperty(oi.HeaderStyleName))
                {
                    osp.HeaderStyleProps.Name = oi.HeaderStyleName;
                }

                if (oi.HeaderMaterial != null)
                {
                    // Each material is rebuilt from the imported list name, material name and ID,
                    // and the result is assigned back; the as cast yields null if the copy is not
                    // of the expected selection type.
                    osp.HeaderMaterialPicker = osp.HeaderMaterialPicker.Copy_RepopulateFromLegacyData(oi.HeaderMaterial.ConsiderListName, oi.HeaderMaterial.MaterialName, oi.HeaderMaterial.MaterialID) as DesignMaterialSelection;
                }

                if (oi.CrippleMaterial != null)
                {
                    // One imported cripple material is applied to the header, filler and sill
                    // cripples alike.
                    osp.HeaderCrippleMaterial = osp.HeaderCrippleMaterial.Copy_RepopulateFromLegacyData(oi.CrippleMaterial.ConsiderListName, oi.CrippleMaterial.MaterialName, oi.CrippleMaterial.MaterialID) as NonDesignMaterialSelection;
                    osp.FillerCrippleMaterial = osp.FillerCrippleMaterial.Copy_RepopulateFromLegacyData(oi.CrippleMaterial.ConsiderListName, oi.CrippleMaterial.MaterialName, oi.CrippleMaterial.MaterialID) as NonDesignMaterialSelection;
                    osp.SillCrippleMaterial = osp.SillCrippleMaterial.Copy_RepopulateFromLegacyData(oi.CrippleMaterial.ConsiderListName, oi.CrippleMaterial.MaterialName, oi.CrippleMaterial.MaterialID) as NonDesignMaterialSelection;
                }

                if (oi.HeaderSillMaterial != null)
                {
                    osp.HeaderSillMaterial = osp.HeaderSillMaterial.Copy_RepopulateFromLegacyData(oi.HeaderSillMaterial.ConsiderListName, oi.HeaderSillMaterial.MaterialName, oi.HeaderSillMaterial.MaterialID) as NonDesignMaterialSelection;
                }

                if (oi.WindowSillMaterial != null)
                {
                    // Plies are numbered from 1 through Count inclusive, and every ply gets the
                    // same window sill material; an empty map is left unchanged.
                    for (int ply = 1; ply <= osp.SillMultiPlyMaterialMap.Count; ply++)
                    {
                        osp.SillMultiPlyMaterialMap.SetPlyMaterial(ply, osp.SillMultiPlyMaterialMap.GetPlyMaterial(ply).Copy_RepopulateFromLegacyData(oi.WindowSillMaterial.ConsiderListName, oi.WindowSillMaterial.MaterialName, oi.WindowSillMaterial.MaterialID) as NonDesignMaterialSelection);
                    }
                }

                if (oi.FillerMaterial != null)
                {
                    osp.FillerMaterial = osp.FillerMaterial.Copy_RepopulateFromLegacyData(oi.FillerMaterial.ConsiderListName, oi.FillerMaterial.MaterialName, oi.FillerMaterial.MaterialID) as NonDesignMaterialSelection;
                }

                if (oi.LeftKingStudMaterial != null)
                {
                    // Left maps to the Startmost material. New_StartMaterial builds a pair with
                    // the new start and the existing end.
                    var startMaterial = osp.KingStudMat.Startmost.Copy_RepopulateFromLegacyData(oi.LeftKingStudMaterial.ConsiderListName, oi.LeftKingStudMaterial.MaterialName, oi.LeftKingStudMaterial.MaterialID) as NonDesignMaterialSelection;

                    osp.KingStudMat = StartEndMaterial.New_StartMaterial(osp.KingStudMat, startMaterial);
                }

                if (oi.RightKingStudMaterial != null)
                {
                    // Because KingStudMat was reassigned above, reading Endmost here keeps a left
                    // material that was just set, so importing both sides updates both ends.
                    var endMaterial = osp.KingStudMat.Endmost.Copy_RepopulateFromLegacyData(oi.RightKingStudMaterial.ConsiderListName, oi.RightKingStudMaterial.MaterialName, oi.RightKingStudMaterial.MaterialID) as NonDesignMaterialSelection;

                    osp.KingStudMat = StartEndMaterial.New_EndMaterial(osp.KingStudMat, endMaterial);
                }

                if (oi.LeftTrimmerMaterial != null)
                {
                    var startMaterial = osp.TrimmerMat.Startmost.Copy_RepopulateFromLegacyData(oi.LeftTrimmerMaterial.ConsiderListName, oi.LeftTrimmerMaterial.MaterialName, oi.LeftTrimmerMaterial.MaterialID) as NonDesignMaterialSelection;

                    osp.TrimmerMat = StartEndMaterial.New_StartMaterial(osp.TrimmerMat, startMaterial);
                }

                if (oi.RightTrimmerMaterial != null)
                {
                    var endMaterial = osp.TrimmerMat.Endmost.Copy_RepopulateFromLegacyData(oi.RightTrimmerMaterial.ConsiderListName, oi.RightTrimmerMaterial.MaterialName, oi.RightTrimmerMaterial.MaterialID) as NonDesignMaterialSelection;

                    osp.TrimmerMat = StartEndMaterial.New_EndMaterial(osp.TrimmerMat, endMaterial);
                }

            }
        }

        /// <summary>
        /// A locked wall always uses the locked line mask. Otherwise the wall mask is requested
        /// with true as its first argument, whatever IsLoadBearing is.
        /// </summary>
        public override Shared.Mask BottomPlateViewColorMask
        {
            get
            {
                return !IsLocked ? DrawingMaskCache.Wall(true, IsFieldFramed) : DrawingMaskCache.WoodWallLineLocked;
            }
        }

        /// <summary>
        /// Reports a change if the base reset changed anything, or if a WoodWallLabel's framing
        /// arrow direction had to be brought in line with LabelFramingArrowDirection.
        /// </summary>
        public override bool UpdateLabelReset()
        {
            var changed = base.UpdateLabelReset();
            var arrowDirection = LabelFramingArrowDirection;
            if((Label is WoodWallLabel) && ((WoodWallLabel)Label).FramingArrowDirection != arrowDirection)
            {
                ((WoodWallLabel)Label).FramingArrowDirection = arrowDirection;
                changed = true;
            }

            return changed;
        }

        public override void SetLabel(ILabel l, ILabelSettings labelSettings, IJobPortalEx jobPortal)
        {
            // Always wraps the incoming label in a new WoodWallLabel that carries the current
            // arrow direction, then runs the shared label setup; l as Label gives null when l is
            // not a Label.
            label = new WoodWallLabel(l as Label, this, this.ContainingJob, LabelFramingArrowDirection);

            base.SetLabelCommon(label, labelSettings, jobPortal);
        }

        /// <summary>
        /// Reading this getter has a side effect: it writes the current total shipping weight into
        /// Properties each time. It also gathers the stud, auto-sheet-zone and plate-support
        /// details that the display object needs.
        /// </summary>
        public override DisplayPropertiesBase WallDisplayProperties
        {
            get
            {
                // This is stored so Estimate can use it.
                Properties.PanelShippingWeight = this.TotalShippingWeight();
                var commonStudsProps = CommonStudComponent.ComponentDisplayProperties as DisplayCommonStudProperties;
                var sheathedBottom = false;
                // The flag becomes true as soon as any sheet zone on the wall is not system
                // generated.
                foreach (Entity.SheetZones.ISheetZone zone in this.GetAllEntitiesOfType(typeof(Entity.SheetZones.ISheetZone), false))
                {
                    sheathedBottom |= !zone.SystemGenerated;
                }

                // sfp stays null when the wall has no auto sheet zone.
                var sfp = AutoSheetZone != null ? (DisplayAutoSheetZoneProperties)((IWoodWallComponent)AutoSheetZone).ComponentDisplayProperties : null;
                bool singleBottomPlate;
                bool doubleTopPlate;
                GetTopPlateHeaderSupportDisplayInfo(out singleBottomPlate, out doubleTopPlate);
                var woodWallDisplayProperties = new DisplayWoodWallProperties(Properties, MinimumHeightOfTopRakes, MaximumHeightOfBottomRakes, sheathedBottom, BottomHeightLocal(), TopHeightLocal(), IsBottomRaked, IsTopRaked, BundleName,
                    commonStudsProps, sfp, singleBottomPlate, doubleTopPlate);

                woodWallDisplayProperties.DoDisplayLabelingProps = false;

                woodWallDisplayProperties.StartVTPHoldBack = TopPlateHoldback(WallInputEnd.Start);
                woodWallDisplayProperties.EndVTPHoldBack = TopPlateHoldback(WallInputEnd.Finish);
                woodWallDisplayProperties.HasParentWall = true;

                return woodWallDisplayProperties;
            }
            // Replaces Properties with a new WoodWallProperties built from the display object's
            // base properties; the cast throws if value is not a DisplayWoodWallProperties.
            set
            {
                var displayProperties = (DisplayWoodWallProperties)value;

                Properties = new WoodWallProperties((WoodWallProperties)displayProperties.GetBaseProperties());
            }
        }

        /// <summary>
        /// Returns 0 unless the top plate has an attached outer plate and an editable plate
        /// component exists. Start reads the start holdback, and any other end reads the end
        /// holdback.
        /// </summary>
        float TopPlateHoldback(WallInputEnd end)
        {
            float value = 0;

            if (Properties.TopPlateProps.HasAttachedOuterPlate)
            {
                var editablePlates = GetPlateComponent(true);

                if (editablePlates != null)
                {
                    if (end == WallInputEnd.Start)
                    {
                        value = editablePlates.OuterPlateStartHoldback.Holdback;
                    }
                    else
                    {
                        value = editablePlates.OuterPlateEndHoldback.Holdback;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Acts only when the replaced wall is an aligned WoodWall with an alignment entity; that
        /// entity is then aligned to this wall.
        /// </summary>
        public override void PerformWallReplacementSpecifics(IWall wall)
        {
            WoodWall sourceWall = wall as WoodWall;

            if (sourceWall != null
                && sourceWall.IsAligned)
            {
                if (sourceWall.StudAlignmentEntity != null)
                {
                    sourceWall.StudAlignmentEntity.Align(this);
                }
            }
        }

        /// <summary>
        /// Clears this wall's material list items and marks its elevation cache stale before
        /// copying. The copy's studs are then unaligned, so it does not take part in the source
        /// wall's stud alignment.
        /// </summary>
        public override IWall CreateCopy()
        {
            ClearMaterialListItems();
            ElevationDrawingCacheNeedsUpdated = true;
            WoodWall newWall = new WoodWall(this);

            newWall.UnAlignStuds();

            return newWall;
        }

        /// <summary>
        /// RefSegment is assigned before the length check, so a rejected call still replaces it. A
        /// segment shorter than the minimum wall length, within tolerance, returns false before any
        /// properties are set.
        /// </summary>
        public override bool Create(LineSeg refSeg, CommonWallProperties props)
        {
            this.RefSegment = new LineSeg(refSeg);

            if (this.RefSegment.Length().IsLessThan(DefaultConstants.Walls.MinimumLength, Units.ToleranceDistance))
            {
                return false;
            }

            // Material layer offsets are refreshed from the new properties before base
            // initialization and foundation creation run.
            this.Properties = new WoodWallProperties((WoodWallProperties)props);
            UpdateMaterialLayerPropertiesOffsets();

            base.InitializeWall();

            CreateFoundationComponents();
            FileSerializedVersion = 31;
            return true;
        }

        public override float Thickness => Properties.Thickness;

        /// <summary>
        /// Adds the capping plate's material width to the base offset when a capping plate is
        /// present; with a base of 0 and a width of 38, the result is 38.
        /// </summary>
        public override float AdditionalTopSegmentOffsetForContactSurfaces
        {
            get
            {
                var offset = base.AdditionalTopSegmentOffsetForContactSurfaces;

                if (Properties.TopPlateProps.HasCappingPlate)
                {
                    var cappingPlateThickness = CommonWallUtilities.GetMaterialWidth(Properties.MaterialProperties.CappingPlateMaterialPicker.
                        SelectedInstanceMaterial);

                    offset += cappingPlateThickness;
                }

                return offset;
            }
        }

        /// <summary>
        /// Returns true only when the base refabrication succeeds. On success, it rebuilds members,
        /// resolves interference and refreshes nailing regions. On failure, it rebuilds only the
        /// custom component templates. ClearAssemblyGroups and the primary-side flag run on both
        /// paths.
        /// </summary>
        public override bool Refabricate()
        {
            bool refabricate = false;

            if (base.Refabricate())
            {
                if (this.ReviewStatus == EntityReviewStatus.Changed)
                {
                    this.ReviewStatus = EntityReviewStatus.Reviewed;
                }
                // A wall with no containing job is recorded as not fabricated in draft mode.
                if ((ContainingJob != null) && ContainingJob.InDraftMode)
                {
                    FabricatedInDraftMode = true;
                }
                else
                {
                    FabricatedInDraftMode = false;
                }
                refabricate = true;

                // Interference caches are cleared on every component before any new members are
                // fabricated.
                foreach (var component in Components)
                {
                    component.ClearInterferenceDetectionCache();
                }

                // Clear all "hidden" info...
                ClearWallDesignInfo();

                // Auto sheathing is refreshed only when an auto sheet zone exists and the nailer
                // stud placement is Span; the out result is discarded.
                if (AutoSheetZone != null && Properties.AutoStudProps.StudPlacementNailer == JoiningStudPlacement.Span)
                {
                    bool dummyResults;

                    ((IWoodWall)this).UpdateAutoSheathing(out dummyResults);
                }

                FabricateSubComponents();

                // Do this after all other fabricating members are in place...
                foreach (var entity in Entities.Filter(false, typeof(Subassembly)))
                {
                    ((Subassembly)entity).CleanUpInterference();
                }

                // Rebating, automatic interference resolution and trenching run in this order,
                // after the subassembly cleanup.
                RebateMembers();
                AutoResolveInterferences();
                TrenchMembers();

                // Stud ties are created for every StudTieComponent once the members have been
                // rebated, resolved and trenched.
                foreach (var item in Components.Filter(false, typeof(StudTieComponent)))
                {
                    ((StudTieComponent)item).CreateStudTies();
                }

                CreateBottomPlatePackers();
                UpdateInterferences();

                // Zeroes the stored shipping weight and marks the elevation drawing cache stale,
                // so both reflect the refabricated members.
                totalShippingWeight = 0;
                ElevationDrawingCacheNeedsUpdated = true;

                // Only worry about nailing lines unless not doing a job
                if ((ContainingJob != null) && !ContainingJob.InDraftMode)
                {
                    if (Properties.SheathingProps.SheetZoneProps.SpecifyFasteners)
                    {
                        // Create/Update the NailingRegionComponent *before* attempting to prepare the nailing lines
                        ((IProvideNailingRegionComponents)this).NailingRegionComponents.RefreshCollection();
                    }

                    // Nailing lines are computed from the wall and then pushed into the nailing
                    // region components. This runs only when a job exists and is not in draft
                    // mode.
                    var nailingLines = ((IProvideNailingRegionComponents)this).GetNailingLines();

                    ((IProvideNailingRegionComponents)this).NailingRegionComponents.ApplyWallNailingRegionProperties(nailingLines);
                }
            }
            else
            {
                // make our cutstrings still exist
                foreach (var cString in Entities.Filter(false, typeof(CustomComponent)).Cast<CustomComponent>())
                {
                    // Each custom component template is reset, moved to the component's defined
                    // line location, and its simulator members are fabricated against this wall.
                    cString.Template.ResetMembers();
                    cString.Template.SetDefinedLineLocation(cString.DefinedLineLocation);
                    cString.Template.FabricateSimulatorMembers(this);
                }
            }

            // Assembly groups are cleared whether or not the base refabrication succeeded.
            ClearAssemblyGroups();

            // indicate that the wall was just fabricated for the primary side (as opposed to deserialize automatically flipping sides)
            WasFabricatedForPrimarySideViewing = !ViewFromSecondarySide;

            return refabricate;
        }

        /// <summary>
        /// Creates bottom plate packers only when the wall has a packer component; otherwise
        /// nothing happens.
        /// </summary>
        void CreateBottomPlatePackers()
        {
            var packerComponent = this.GetBottomPlatePackerComponent();
            if (packerComponent != null)
            {
                packerComponent.CreateBottomPlatePackers();
            }
        }

        /// <summary>
        /// Starts from the base contact segments. When the primary side is Left, it adds the
        /// primary sheet zone segments unless the primary materials are none. Otherwise it adds the
        /// secondary sheathing segment, but only if that sheathing is thicker than the tolerance
        /// distance.
        /// </summary>
        public override LineSegArray LeftContactSegments
        {
            get
            {
                LineSegArray segments = base.LeftContactSegments;
                if (PrimarySide == WallPrimarySide.Left)
                {
                    if (!IsPrimaryMaterialsIsNone)
                    {
                        segments.Add(PrimarySheetZoneSegments);
                    }
                }
                else if (Properties.SecondarySheathingThickness > Units.ToleranceDistance)
                {
                    segments.Add(SecondarySheathingSeg);
                }

                return segments;
            }
        }
    }
}
