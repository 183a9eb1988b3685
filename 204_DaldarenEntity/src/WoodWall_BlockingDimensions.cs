/*
 * These WoodWall partial members add elevation auto-dimension segments to an AutoDimensionProfile.
 * They cover universal dimension members, raised blocking heights, brickwork runs with brick-count
 * labels, and internal room spans between walls that butt this one. Each Add* routine reads the
 * wall's geometry and the WallAutoDimensionProperties settings and appends horizontal or vertical
 * AutoDimensionSegment objects. Positions are built in local elevation X; when StartsAtRightEnd is
 * set they go through MirrorElevation, and each left/right pair is swapped so the smaller X stays
 * first. Horizontal groups sit at the elevation polygon's top or bottom as the settings choose,
 * and each ends with a short width-label segment.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.DrawingHandler;
using Daldaren.DrawingHandler.ManualDimension;
using Daldaren.DrawingHandler.OrthogonalDraw;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.SheetZones.Skins;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.ExportAutomation;
using Daldaren.ExportAutomation.Planning;
using Daldaren.FrameType;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.PlanChecker;
using Daldaren.PropertyPage.WAutoBrickWork;
using Daldaren.Scripting.Wall;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.PanelLifting;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Results;
using Daldaren.Utility;

namespace Daldaren.Entity
{
    internal partial class WoodWall : CommonWall, Daldaren.ServiceInterfaces.ISelectableWithOthers, Daldaren.ServiceInterfaces.ISelectable, Daldaren.Entity.IWoodWall, Daldaren.Entity.IWall, Daldaren.ServiceInterfaces.IEntity, System.ICloneable, LormeNix.Settings.ISupportedModes, Daldaren.Interfaces.IEntityID, Daldaren.ServiceInterfaces.ILinearEntityLabel, Daldaren.ServiceInterfaces.IEntityLabel, Daldaren.ServiceInterfaces.IEntityParent, Daldaren.Interfaces.ISharedWall, Daldaren.ServiceInterfaces.IEntityContainer, Daldaren.ServiceInterfaces.IMemberReportable, Daldaren.ServiceInterfaces.IMemberReportableBase, Daldaren.ServiceInterfaces.IExposesMemberProblem, Daldaren.ServiceInterfaces.IDesignTag, Daldaren.ServiceInterfaces.IDesignStatus, Daldaren.ServiceInterfaces.IEngErrorsAndWarnings, Daldaren.ServiceInterfaces.IParticipateInEngineering, Daldaren.ServiceInterfaces.IOptionsEntity, Daldaren.ServiceInterfaces.ISelectableEx, Daldaren.ServiceInterfaces.IDraw, Daldaren.ServiceInterfaces.ILinearStructural, Daldaren.ServiceInterfaces.IStructural, Daldaren.ServiceInterfaces.ICommonWall, Daldaren.ServiceInterfaces.IDimensionContainer, Daldaren.ServiceInterfaces.ICheck3DInterior, Daldaren.ServiceInterfaces.IElevationViewOffset, Daldaren.ServiceInterfaces.ILinearQuickLevelInput, Daldaren.ServiceInterfaces.IModify, Daldaren.ServiceInterfaces.IGeometricModifyBase, Daldaren.ServiceInterfaces.IElevationViewCommonWall, Daldaren.ServiceInterfaces.IComparisonDataProvider, Daldaren.ServiceInterfaces.IWallEntityLabel, Daldaren.ServiceInterfaces.IExposesMemberProblemDesignSettable, Daldaren.Entity.ISimpleWall, Daldaren.ServiceInterfaces.Importing.IContainCreationTagData, Daldaren.ServiceInterfaces.IExportTBK, Daldaren.Entity.IMergeableWall, Daldaren.ServiceInterfaces.Stacking.IStackableWallPanel, Daldaren.ServiceInterfaces.Stacking.IStackable, Daldaren.ServiceInterfaces.IDragDropMove, Daldaren.ServiceInterfaces.IAutoDimensionable, Daldaren.ServiceInterfaces.Options.IOptionableEntityHighlight, Daldaren.Entity.IWallGlobalStudReference, Daldaren.Entity.IProvideProductionNote, Daldaren.Entity.IWallPlanCheckerEntity, Daldaren.ServiceInterfaces.IPlanCheckerEntity, Daldaren.ServiceInterfaces.ILinkToEntity, Daldaren.ServiceInterfaces.ICanProvideCuttingList, Daldaren.ServiceInterfaces.IPanelMaterialEntity, Daldaren.Entity.IRebuildWall, Daldaren.ServiceInterfaces.IAttachToLayer, Daldaren.ServiceInterfaces.IToolWindowDisplay, Daldaren.ServiceInterfaces.IComplexStructuralMaterial, Daldaren.ServiceInterfaces.IAutomationTraceOutputEntity, Daldaren.ServiceInterfaces.IReviewable, Daldaren.ServiceInterfaces.SearchAndView.IModelDataProvider, Daldaren.ServiceInterfaces.AddIn_Interfaces.IValidBOMLicensing, Daldaren.ServiceInterfaces.IBeamPocketLocation, Daldaren.ServiceInterfaces.IElevationViewDisplayer, Daldaren.ServiceInterfaces.SearchAndView.IModelDataComplexProvider, Daldaren.ServiceInterfaces.SearchAndView.IModelDataSelectionProvider, IWoodWallShared, ICommonWallShared, Daldaren.ServiceInterfaces.IProvideAdditionalBuildingEnvelopeSurfaces, Daldaren.ServiceInterfaces.IExposesWeight, Daldaren.ServiceManager.PanelLifting.IPanelLifting, Daldaren.ServiceInterfaces.IExposesEngineeredConstruct, Daldaren.ServiceInterfaces.IProvideNailingRegionComponents, Daldaren.Interfaces.IInteractiveWoodWall, Daldaren.ServiceInterfaces.IAutomationXmlWallOutput, Daldaren.ServiceInterfaces.IDrawOrthogonalConnections
    {
        private void AddUDMDimensons(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
        {
            // One text mask and one line mask are built here and shared by both the vertical and
            // the horizontal universal-member dimensions, so both sets of segments use the same
            // display masks.
            Mask textMask = Types.MaskDetail(FamilyType.UniversalDimensionMember, DimensionLineID.UniversalDim);
            Mask lineMask = Types.MaskDetail(FamilyType.UniversalDimensionMember, DimensionLineID.TnLines);
            AddUDMVerticalDimensions(result, dimProps, textMask, lineMask);
            AddUDMHorizontalDimensions(result, dimProps, polyElev, textMask, lineMask);
        }

        private void AddUDMHorizontalDimensions(AutoDimensionProfile result, WallAutoDimensionProperties dimProps, PolygonN polyElev, Mask textMask, Mask lineMask)
        {
            // When the wall holds no universal-member items, nothing is added at all, not even the
            // trailing width label.
            IEnumerable<IExposeUDMItem> enumerable = Entities.Filter<IExposeUDMItem>(true);
            if (!enumerable.Any())
            {
                return;
            }
            IOrderedEnumerable<FPoint> orderedEnumerable = from udm in enumerable
                                                           select udm.BottomLeftCornerInElevationView into point
                                                           orderby point.X
                                                           select point;
            // Every horizontal universal-member segment sits on one Y: the elevation polygon's top
            // or bottom, as chosen by the overall-length location setting.
            float num = ((dimProps.OverallLengthDimLocation == AutoDimElevLocation.Top) ? polyElev.Top() : polyElev.Bottom());
            // The anchor is the wall end at StartMostX when StartsAtRightEnd is set, otherwise
            // EndMostX. It is prepended ahead of the X-sorted corners rather than sorted in with
            // them.
            FPoint input = new FPoint(StartsAtRightEnd ? StartMostX : EndMostX, num);
            List<FPoint> list = orderedEnumerable.Prepend(input).ToList();
            // Consecutive points are chained into segments. Example: anchor X 120 and corners at X
            // 30 and 80 give the list [120, 30, 80] and the segments 120→30 and 30→80.
            for (int i = 1; i < list.Count; i++)
            {
                result.AddUnique(new AutoDimensionSegment(list[i - 1], list[i], AutoDimensionOrientation.Horizontal, NestLevelUDM(dimProps), isPartial: false, DimensionFormat.Full, autoCenter: true, isHighlighted: false, lineMask, textMask));
            }
            // The width label spans AdditionalDimensionOffset beyond the anchor X, and its text is
            // placed one tenth of that offset past the anchor.
            FPoint dimensionTextLocation = new FPoint(input.X + AdditionalDimensionOffset * 0.1f, num);
            FPoint startPoint = new FPoint(input.X, num);
            FPoint fPoint = new FPoint(input.X + AdditionalDimensionOffset, num);
            result.Add(new AutoDimensionSegment(startPoint, fPoint, AutoDimensionOrientation.Horizontal, NestLevelUDM(dimProps), isPartial: false, DimensionFormat.Width, autoCenter: true, isHighlighted: false, dimensionTextLocation, Strings.Text(Strings.ID.AD_Elev_UDM_Width_Label), DimensionPurpose.Member, lineMask, textMask));
        }

        private void AddUDMVerticalDimensions(AutoDimensionProfile result, WallAutoDimensionProperties dimProps, Mask textMask, Mask lineMask)
        {
            // Blocking rows are ordered by the Y of their linear segment's start point, lowest
            // first, so that each row's list index decides how far out its vertical dimension is
            // nested.
            List<IBlockingRow> list = ((from row in from udm in Entities.Filter<IBlockingRow>(false)
                                        select (IBlockingRow)udm
                                        orderby row.LinearSegment.StartPoint.Y
                                        select row).ToList());
            for (int i = 0; i < list.Count; i++)
            {
                // Only the row's own child entities that expose a universal-member item are taken.
                // Their bottom-left elevation corners are sorted by X so First() picks the
                // leftmost one.
                IEnumerable<FPoint> enumerable = from udm in (from IExposeUDMItem udm in list[i].Entities.OfType<IExposeUDMItem>()
                                                              select udm).Cast<IExposeUDMItem>()
                                                 select udm.BottomLeftCornerInElevationView into point
                                                 orderby point.X
                                                 select point;
                // Rows with no universal-member items add nothing, but they still use up an index,
                // so the nest levels of the rows after them are unchanged.
                if (enumerable.Any())
                {
                    // The dimension runs from X 0 at the wall's bottom height to the leftmost item
                    // corner. The nest level is -(i+1), so the first row gets -1, the second -2,
                    // and so on outward.
                    result.AddUnique(new AutoDimensionSegment(new FPoint(0f, base.BottomHeight), enumerable.First(), AutoDimensionOrientation.Vertical, -(i + 1), isPartial: false, DimensionFormat.Height, autoCenter: true, isHighlighted: true, lineMask, textMask));
                }
            }
        }

        private void AddBlockingHeightDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
        {
            // Each group comes back with its blocking members sharing one height. Only the group's
            // first member, and for sloped groups also its last member, is used to place
            // dimensions.
            IEnumerable<IList<IWoodWallMember>> uniqueHeightBlockGroups = ((IWoodWall)this).GetUniqueHeightBlockGroups();
            if (!uniqueHeightBlockGroups.Any())
            {
                return;
            }
            // Of the many height points returned, only leftTopHeight and rightTopHeight are read
            // below. They are the base each blocking dimension is measured up from on that side.
            GetDimensionHeightPoints(polyElev, false, this, out var leftTop, out var rightTop, out var bottomLeftTop, out var bottomRightTop, out var leftBottom, out var rightBottom, out var leftTopHeight, out var leftBottomZ, out var rightTopHeight, out var rightBottomZ, out var dimLeftX, out var dimRightX);
            float x = BlockingHeightDimOffsetLeft;
            float x2 = BlockingHeightDimOffsetRight;
            // These left and right flags, heights and X positions carry over between groups. Once
            // a side has been set, it keeps being compared against its top height on later passes.
            bool flag = false;
            bool flag2 = false;
            float top = 0f;
            float dimLeftX2 = 0f;
            float top2 = 0f;
            float dimRightX2 = 0f;
            List<BlockingStudBay> list = new List<BlockingStudBay>();
            foreach (IEnumerable<IWoodWallMember> item in uniqueHeightBlockGroups)
            {
                IWoodWallMember wwm = item.First();
                // The block's dimension height is taken from the wall's GetBlockDimHeight, given
                // the member and the negated X of its centre segment's start point.
                float blockDimHeight = ((IWoodWall)this).GetBlockDimHeight(wwm, 0f - wwm.CenterSegment.StartPoint.X, dimProps);
                // When StartsAtRightEnd is set, the dimension goes on the right side, using the
                // right offset and a mirrored X. Otherwise it goes on the left side at the
                // unmirrored X.
                if (StartsAtRightEnd)
                {
                    flag2 = true;
                    top2 = blockDimHeight;
                    dimRightX2 = MirrorElevation(wwm.LeftSegment.FindPointDistFromEnd(x2).X);
                }
                else
                {
                    flag = true;
                    top = blockDimHeight;
                    dimLeftX2 = wwm.LeftSegment.FindPointDistFromEnd(x).X;
                }
                list.Add(new BlockingStudBay(wwm.LeftSegment[0].X, wwm.LeftSegment[1].X, blockDimHeight));
                // A dimension is added only when the block sits above that side's top height by
                // more than the distance tolerance. Blocking at or below the top height gets no
                // dimension.
                if (flag && top - leftTopHeight > Units.ToleranceDistance)
                {
                    AddBlockingHeightDimension(dimLeftX2, leftTopHeight, top, result);
                }
                if (flag2 && top2 - rightTopHeight > Units.ToleranceDistance)
                {
                    AddBlockingHeightDimension(dimRightX2, rightTopHeight, top2, result);
                }
                // A non-horizontal left segment means the blocking follows a slope. The last
                // member of the group is then measured too, using its End.X and the
                // FindPointDistFromEnd overload with the extra argument 1, so both ends of the
                // sloped run can be dimensioned.
                if (!wwm.LeftSegment.IsHorizontal(Units.ToleranceDistance))
                {
                    wwm = item.Last();
                    blockDimHeight = ((IWoodWall)this).GetBlockDimHeight(wwm, 0f - wwm.End.X, dimProps);
                    if (StartsAtRightEnd)
                    {
                        flag2 = true;
                        top2 = blockDimHeight;
                        dimRightX2 = MirrorElevation(wwm.LeftSegment.FindPointDistFromEnd(x2, 1).X);
                    }
                    else
                    {
                        flag = true;
                        top = blockDimHeight;
                        dimLeftX2 = wwm.LeftSegment.FindPointDistFromEnd(x, 1).X;
                    }
                    list.Add(new BlockingStudBay(wwm.LeftSegment[0].X, wwm.LeftSegment[1].X, blockDimHeight));
                    if (flag && top - leftTopHeight > Units.ToleranceDistance)
                    {
                        AddBlockingHeightDimension(dimLeftX2, leftTopHeight, top, result);
                    }
                    if (flag2 && top2 - rightTopHeight > Units.ToleranceDistance)
                    {
                        AddBlockingHeightDimension(dimRightX2, rightTopHeight, top2, result);
                    }
                }
            }
        }

        private void AddBlockingHeightDimension(float x, float btm, float top, AutoDimensionProfile result)
        {
            FPoint startPoint = new FPoint(x, btm);
            FPoint endPoint = new FPoint(x, top);
            // The segment is vertical and partial with nest level 0. It runs from the side's top
            // height up to the block height at the given X, with no auto-centring.
            result.Add(new AutoDimensionSegment(startPoint, endPoint, AutoDimensionOrientation.Vertical, 0, isPartial: true, DimensionFormat.Height, autoCenter: false, isHighlighted: true, DimensionPurpose.Member));
        }

        // The left offset scales with the font size of the top-plate blocking height label
        // settings. Example: a font size of 10 gives an offset of 6.5.
        private float BlockingHeightDimOffsetLeft
        {
            get
            {
                Type dimensionLabelSettingsType = DimensionUtilities.GetDimensionLabelSettingsType(DimensionFormat.Height, ViewType.Elevation, LabelSettingCategory.TopPlateBlockingBlockDim);
                ILabelSettings labelSettings = ContainingJob.CreatePropertiesFromType(dimensionLabelSettingsType) as ILabelSettings;
                return labelSettings.Font.Size * 0.65f;
            }
        }

        // The right offset uses the same label settings but a larger factor. Example: a font size
        // of 10 gives 10.5, which is more than the left offset's 6.5.
        private float BlockingHeightDimOffsetRight
        {
            get
            {
                Type dimensionLabelSettingsType = DimensionUtilities.GetDimensionLabelSettingsType(DimensionFormat.Height, ViewType.Elevation, LabelSettingCategory.TopPlateBlockingBlockDim);
                ILabelSettings labelSettings = ContainingJob.CreatePropertiesFromType(dimensionLabelSettingsType) as ILabelSettings;
                return labelSettings.Font.Size * 1.05f;
            }
        }

        // Picks a height between a top and a bottom according to AutodimBlockingToHeight. Example:
        // top 96 and bottom 92.5 give 94.25 for Center. Any value other than Top, Bottom or Center
        // gives 0.
        private float CalcBlockingDimensionHeight(WallAutoDimensionProperties dimProps, float top, float bottom)
        {
            float result = 0f;
            switch (dimProps.AutodimBlockingToHeight)
            {
                case TopCenterOrBottom.Top:
                    result = top;
                    return result;
                case TopCenterOrBottom.Bottom:
                    return bottom;
                case TopCenterOrBottom.Center:
                    return (top + bottom) / 2f;
                default:
                    return result;
            }
        }

        public float DimensionLineOffset { get { return 0.0f; } }

        private void AddBrickworkDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
        {
            // Without collinear brickwork, no brickwork dimensions or width label are added.
            List<SheetZones.IBrickwork> collinearBrickwork = new List<SheetZones.IBrickwork>(SheetZones.BrickworkHelpers.GetCollinearBrickwork(this));
            if (collinearBrickwork.Count <= 0)
            {
                return;
            }
            var autoBrickwork = AutoBrickwork as Daldaren.Entity.SheetZones.Brickwork;
            // x and x2 bound the brickwork local to this wall. The segments drawn below are
            // clipped to this range.
            float x = autoBrickwork.LocalBrickPlanPolygon.Left();
            float x2 = autoBrickwork.LocalBrickPlanPolygon.Right();
            if (StartsAtRightEnd)
            {
                float num = MirrorElevation(x);
                x = MirrorElevation(x2);
                x2 = num;
            }
            // x3 and x4 bound all the brickwork. They supply the outer markers and the full
            // lengths used for brick counts where a span crosses this wall's local bounds.
            float x3 = autoBrickwork.AllBrickPlanPolygon.Left();
            float x4 = autoBrickwork.AllBrickPlanPolygon.Right();
            if (StartsAtRightEnd)
            {
                float num2 = MirrorElevation(x3);
                x3 = MirrorElevation(x4);
                x4 = num2;
            }
            List<AutodimOffset> list = new List<AutodimOffset>();
            // The int.MinValue and int.MaxValue indices tag the two outer markers. Each opening
            // then adds a marker pair with a running index, with its Key flagged as the opening
            // side.
            list.Add(new AutodimOffset(int.MinValue, x3));
            list.Add(new AutodimOffset(2147483647, x4));
            int num3 = 0;
            foreach (KeyValuePair<float, float> openingOffset in autoBrickwork.OpeningOffsets)
            {
                list.Add(new AutodimOffset(num3++, openingOffset.Key, isOpeningMarker: true));
                list.Add(new AutodimOffset(num3++, openingOffset.Value));
            }
            // The markers are ordered with AutodimOffset's own comparison. The loop then measures
            // between each neighbouring pair.
            list.Sort();
            AutoBrickworkProperties properties = autoBrickwork.Properties;
            int num4 = NestLevelBrickwork(dimProps);
            float top = ((dimProps.BrickworkDimLocation == AutoDimElevLocation.Top) ? polyElev.Top() : polyElev.Bottom());
            for (int i = 1; i < list.Count; i++)
            {
                float minX = list[i - 1].MinX;
                float minX2 = list[i].MinX;
                float num5 = Math.Abs(minX2 - minX);
                // Spans no longer than the distance tolerance, such as coincident markers, are
                // skipped.
                if (!(num5 > Units.ToleranceDistance))
                {
                    continue;
                }
                DimensionFormat format = DimensionFormat.Full;
                float num6 = minX;
                float num7 = minX2;
                // Clipping chooses the format. A start clipped to x gives BrickworkMemberRight, an
                // end clipped to x2 gives BrickworkMemberLeft, and a span clipped at both ends
                // gives BrickworkMemberRightLeft.
                if (num6 < x)
                {
                    format = DimensionFormat.BrickworkMemberRight;
                    num6 = x;
                }
                if (num7 > x2)
                {
                    format = ((format != DimensionFormat.BrickworkMemberRight) ? DimensionFormat.BrickworkMemberLeft : DimensionFormat.BrickworkMemberRightLeft);
                    num7 = x2;
                }
                // A span that lies wholly outside this wall's local brickwork after clipping is
                // dropped.
                if (num7 < x || num6 > x2)
                {
                    continue;
                }
                // Where a span crosses a local bound, the brick count uses the full run out to the
                // overall brickwork edge. Example: x3 0, x 100, span 0 to 150 draws 100 to 150 but
                // counts a length of 150. If a span crosses both bounds, the right-bound rule
                // below is the one that stands.
                if (minX < x - Units.ToleranceDistance && minX2 > x + Units.ToleranceDistance)
                {
                    num5 = minX2 - x3;
                }
                if (minX < x2 - Units.ToleranceDistance && minX2 > x2 + Units.ToleranceDistance)
                {
                    num5 = x4 - minX;
                }
                int num8;
                int num9;
                int num10;
                // The returned value and the three out values feed the label text chosen below.
                float num11 = SheetZones.BrickworkHelpers.ComputeBrickCounts(num5, properties, out num8, out num9, out num10);
                FPoint startPoint = new FPoint(num6, top);
                FPoint endPoint = new FPoint(num7, top);
                if (dimProps.BrickworkDimUnits == AutoDimBrickworkUnits.Brick)
                {
                    // In Brick units, a span is labelled with its display distance followed by "B"
                    // when the returned value is below tolerance and the previous marker is not an
                    // opening side. Every other span keeps the default segment text.
                    if (num11 < Units.ToleranceDistance && !list[i - 1].IsOpening)
                    {
                        bool isImperial = UnitsFactory.DefaultInstance.IsCurrentDisplayInImperial;
                        string arg = UnitsFactory.DefaultInstance.InternalToDisplayString(num5, Units.Type.Distance, isImperial);
                        string text = string.Format("{0}B", arg);
                        result.Add(new AutoDimensionSegment(startPoint, endPoint, AutoDimensionOrientation.Horizontal, num4, isPartial: false, format, autoCenter: true, isHighlighted: true, new FPoint(0f, 0f), text, DimensionPurpose.OverallLengthBrickGap));
                    }
                    else
                    {
                        result.Add(new AutoDimensionSegment(startPoint, endPoint, AutoDimensionOrientation.Horizontal, num4, isPartial: false, format, autoCenter: true, isHighlighted: true, DimensionPurpose.OverallLengthBrickGap));
                    }
                    continue;
                }
                // Otherwise the label is the count num8 with a suffix, then the brickwork label.
                // The suffix is ".5" when the returned value is within tolerance and num9 is
                // positive, or the returned value divided by the brick length formatted as ".#"
                // otherwise. Example: num8 12 with num9 1 gives "12.5"; a ratio of 0.3 gives
                // "12.3".
                string text2 = ((num11 < Units.ToleranceDistance) ? string.Format("{0}{1} {2}", num8, (num9 > 0) ? ".5" : "", Strings.Text(Strings.ID.AD_Elev_Brickwork_Label)) : string.Format("{0}{1} {2}", num8, (num11 / properties.BrickSizeProps.BrickLength).ToString(".#"), Strings.Text(Strings.ID.AD_Elev_Brickwork_Label)));
                result.Add(new AutoDimensionSegment(startPoint, endPoint, AutoDimensionOrientation.Horizontal, num4, isPartial: false, format, autoCenter: true, isHighlighted: false, new FPoint(0f, 0f), text2, DimensionPurpose.OverallLengthBrickCount));
            }
            // The brickwork width label starts at the local right bound x2 and extends
            // AdditionalDimensionOffset beyond it.
            FPoint input = new FPoint(x2 + AdditionalDimensionOffset * 0.1f, top);
            FPoint startPoint2 = new FPoint(x2, top);
            FPoint fPoint = new FPoint(x2 + AdditionalDimensionOffset, top);
            result.Add(new AutoDimensionSegment(startPoint2, fPoint, AutoDimensionOrientation.Horizontal, num4, isPartial: false, DimensionFormat.Width, autoCenter: true, isHighlighted: false, input, Strings.Text(Strings.ID.AD_Elev_Brickwork_Width_Label), DimensionPurpose.FullBrickWidth));
        }

        // Walks the ordered markers with a depth counter. An opening marker is tested and then
        // raises the depth; any other marker lowers the depth and is then tested. A marker is kept
        // only at depth 1 or less and only if its X differs from the last kept X by more than
        // tolerance. Example: wall start, butting wall from 40 to 45, then wall end keeps all four
        // markers. A second butting wall nested inside the first is dropped because it is reached
        // at depth 2.
        private List<AutodimOffset> BuildInternalRoomOffsets(List<AutodimOffset> offsets)
        {
            List<AutodimOffset> list = new List<AutodimOffset>();
            int num = 0;
            // Starting from negative infinity ensures the first marker always passes the distance
            // check.
            float num2 = float.NegativeInfinity;
            foreach (AutodimOffset offset in offsets)
            {
                if (offset.IsOpening)
                {
                    if (num <= 1 && Math.Abs(num2 - offset.MinX) > Units.ToleranceDistance)
                    {
                        list.Add(offset);
                        num2 = offset.MinX;
                    }
                    num++;
                    continue;
                }
                num--;
                if (num <= 1 && Math.Abs(num2 - offset.MinX) > Units.ToleranceDistance)
                {
                    list.Add(offset);
                    num2 = offset.MinX;
                }
            }
            return list;
        }

        private void AddInternalRoomDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
        {
            List<IWall> list = new List<IWall>();
            // Only connecting walls that butt into this wall make room breaks. Other connections
            // are ignored.
            foreach (IWall connectingWall in base.ConnectingWalls)
            {
                if (IsButtedBy(connectingWall))
                {
                    list.Add(connectingWall);
                }
            }
            float num = base.LocalStartX;
            float num2 = base.LocalEndX;
            List<AutodimOffset> list2 = new List<AutodimOffset>();
            // The wall's own start and end are the outer pair, with the start flagged as an
            // opening so BuildInternalRoomOffsets counts it as depth 1. These markers keep the
            // unmirrored X, because mirroring below changes only num and num2.
            list2.Add(new AutodimOffset(int.MinValue, num, isOpeningMarker: true));
            list2.Add(new AutodimOffset(2147483647, num2));
            if (StartsAtRightEnd)
            {
                float x = MirrorElevation(num);
                num = MirrorElevation(num2);
                num2 = x;
            }
            int num3 = 0;
            foreach (ISimpleWall item in list)
            {
                // Each butting wall's two face lines are intersected with this wall's reference
                // line. The points are mapped back through the plan view transformer to local X,
                // and the smaller X becomes the opening marker.
                FPoint fPoint = item.LeftLine.Intersect(base.RefLine);
                FPoint fPoint2 = item.RightLine.Intersect(base.RefLine);
                float x2 = base.PlanViewTransformer.Reverse((PointF)fPoint).X;
                float x3 = base.PlanViewTransformer.Reverse((PointF)fPoint2).X;
                float x4 = Math.Min(x2, x3);
                float x5 = Math.Max(x2, x3);
                list2.Add(new AutodimOffset(num3++, x4, isOpeningMarker: true));
                list2.Add(new AutodimOffset(num3++, x5));
            }
            list2.Sort();
            // After filtering, the remaining markers are the room boundaries. Overlapping butting
            // walls merge, and faces within tolerance of the previous boundary drop out.
            list2 = BuildInternalRoomOffsets(list2);
            int num4 = NestLevelInternalRoom(dimProps);
            float top = ((dimProps.InternalRoomDimLocation == AutoDimElevLocation.Top) ? polyElev.Top() : polyElev.Bottom());
            for (int i = 1; i < list2.Count; i++)
            {
                float minX = list2[i - 1].MinX;
                float minX2 = list2[i].MinX;
                // With StartsAtRightEnd, both ends are mirrored and swapped so the segment still
                // runs from the smaller X to the larger one.
                if (StartsAtRightEnd)
                {
                    float x6 = MirrorElevation(minX2);
                    minX2 = MirrorElevation(minX);
                    minX = x6;
                }
                if (!(Math.Abs(minX2 - minX) > Units.ToleranceDistance))
                {
                    continue;
                }
                FPoint startPoint = new FPoint(minX, top);
                FPoint endPoint = new FPoint(minX2, top);
                // Every remaining span longer than the tolerance becomes a full-format internal
                // room dimension at the chosen top or bottom Y.
                result.Add(new AutoDimensionSegment(startPoint, endPoint, AutoDimensionOrientation.Horizontal, num4, isPartial: false, DimensionFormat.Full, autoCenter: true, isHighlighted: false, DimensionPurpose.InternalRoomLabelAndDim));
            }
            // num2 here is the mirrored right end when StartsAtRightEnd is set, so the wall width
            // label always starts at the right-hand end in elevation.
            FPoint input = new FPoint(num2 + AdditionalDimensionOffset * 0.1f, top);
            FPoint startPoint2 = new FPoint(num2, top);
            FPoint fPoint3 = new FPoint(num2 + AdditionalDimensionOffset, top);
            result.Add(new AutoDimensionSegment(startPoint2, fPoint3, AutoDimensionOrientation.Horizontal, num4, isPartial: false, DimensionFormat.Width, autoCenter: true, isHighlighted: false, input, Strings.Text(Strings.ID.AD_Elev_Wall_Width_Label), DimensionPurpose.InternalRoomLabelAndDim));
        }
    }
}
