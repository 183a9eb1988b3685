/*
 * Works out the geometry and child structure of a floor truss. It turns top-chord step details
 * into left and right profile points, and sets the visibility and color masks on the truss label
 * and its cassette elevation label. It builds floor zones from web details by projecting each one
 * into the member problem's frame and clipping a quadrilateral between the top and bottom profile
 * points. It tests whether a segment is fully covered by bottom face contacts, lists child
 * entities for display, registers line-ID enums and default colors, and fills hover info. Add and
 * remove calls go through the shared `InternalEntities` collection, which is the `entities` field.
 * `AddEntity` first delegates the duplicate check and insertion, and only then sets the parent and
 * raises the add notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Estimation;
using Geometry;
using Member.MXFExport;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;
using LormeNix.Settings;
using Daldaren.Entity.DesignSplit;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using static Daldaren.Interfaces.EntityInfo;
using Daldaren.LocalizedStrings;
using Daldaren.Persistence.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Accessories;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.BearingUpdate;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.DWG;
using Daldaren.ServiceInterfaces.Estimation.LinearEntity;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.MaterialSubstitution;
using Daldaren.ServiceInterfaces.MCADExporter;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.Common;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using static Daldaren.SuiteHelpers.Costing;
using Daldaren.Utilities;
using Daldaren.ContentExport.Entity;
using Daldaren.Entity.ManualTrimming;
using Daldaren.ModelGroups;
using Daldaren.ModelGroups.CassetteOutput;
using Daldaren.Reporting.Periscope.DpiScaler;

namespace Daldaren.Entity
{
    using Configuration = LormeNix.Settings.Configuration;

    internal partial class FloorTruss : EntityBase,
                                  IFloorTruss,
                                  IAllowAccessory,
                                  IProvideExtraHangerInfo, // Note: we piggy-back on to the IAllowAccessory interface
                                  IInterAppSelectable,
                                  IAutoDimensionableTruss,
                                  IAllowLoad,
                                  IAllowLoadInElevation,
                                  IReportable,
                                  IEntityGroupLabel,
                                  ILinkToEntity,
                                  IDragDropMovePoint,
                                  IDoubleClickDrag,
                                  IToolWindowDisplay,
                                  IAttachToLayer,
                                  IEditAndSequenceTruss,
                                  IModelDataContainsEntitiesProvider,
                                  IModelDataProvider,
                                  IAllowAsHipInfillTopExtentLine,
                                  IFloorTrussStructural,
                                  IAllowTrussInput,
                                  IAllowCassetteAssociation,
                                  IBearingUpdateEntity,
                                  IAllowFloorTrim,
                                  IAllowLedgerInput,
                                  ILedgerElevationReferenceObject,
                                  IElevationViewOffset,
                                  IAllowHatching,
                                  IDependOnOthers,
                                  IDragDropMoveEntity,
                                  ITrussDetailCollection,
                                  ISupportFloorZone,
                                  IBirdsEyeViewDisplayer,
                                  IElevationViewDisplayer,
                                  ILoadMarkerSupported,
                                  IExposesInfillAreas,
                                  IModelDataProviderEntityTypeIdentifier,
                                  IUsesAlternativeContactSurfaceLogic,
                                  IAllowEndDetailInstallGap,
                                  IDrawElevationBuildingEnvelope,
                                  IBirdsEyeViewAlignmentProvider,
                                  IDynamicTypedEntity,
                                  IDrawInElevationBackground,
                                  IEstimateCadElevation,
                                  IUserConfirmedElevationDisplay,
                                  IPosiStrut,
                                  IValidDefinition,
                                  IModeledFloorData,
                                  IReviewable,
                                  IModelDataComplexProvider,
                                  ITrussSetGroupingEntity,
                                  IOptionReplace,
                                  IMaterialSubstitutionEntity,
                                  IDWGBlockConsolidatable,
                                  IAutomationXmlTrussOutput,
                                  IComparableEntity,
                                  IElevationViewEntityTypable,
                                  IComplexStructuralMaterial,
                                  IExportMXFLinearMember,
                                IExportMXFLinearMemberContainer,
                                IExportMXF,
                                ILinearEntityEstimate,
                                IModifyProfileAndEntities,
                                IExposeTrussMaterialProperties,
                                IExportIFCFloorContainerMember,
                                ISelectableWithOthers,
                                IHasPlies,
                                ISearchAndReplaceEntity,
                                ISupportDrawingNoteVisibility,
                                IUpdateTrussMemberMaterial,
                                IContainsMultipleLabels,
                                ILinearEntityLabelEx,
                                IContainConnectionDetails,
                                IHaveCassetteElevationLabel,
                                IColorizationSchemeArgsProvider,
                                ISwitchMaskProvider,
                                IExportMCAD,
                                IMDSMModelData,
                                ICarbonStoreMass
    {
        // Returns two profile points for a step detail. X is the distance from
        // `RefSegment.StartPoint`, and Y is `TrussDepth` minus a height or drop, so Y is measured
        // down from the top of the truss. Details consumed here are appended to the caller's
        // `topChordStepDetailsHandled` list, except in the combined branch, which adds nothing. In
        // the last branch, if the detail's properties are not `TopChordStepFloorDetailProperties`,
        // both outputs stay null.
        private void CalculateStepDetailProfilePoints(FloorTrussDetail stepDetail, List<IFloorTrussDetail> trussDetails, ref List<FloorTrussDetail> topChordStepDetailsHandled, out FPoint left, out FPoint right)
        {
            left = null;
            right = null;

            if (stepDetail is FloorTrussCombinedStepDetail combined)
            {
                // Both points come from the same `OtherLocation` and the same height, so a
                // combined step returns one point twice.
                left = new FPoint(RefSegment.StartPoint.Distance(combined.OtherLocation), Properties.TrussDepth - stepDetail.Height);
                right = new FPoint(RefSegment.StartPoint.Distance(combined.OtherLocation), Properties.TrussDepth - stepDetail.Height);
                return;
            }

            if (ProgramConfiguration.IsCurrentConfiguration(Configuration.SmartJoistCutter))
            {
                // The step is paired with a second top-chord step detail and split into a left and
                // a right detail. Either side can be null, which the checks below handle. Both
                // sides are recorded as handled.
                GetLeftAndRightStepDetails(stepDetail, GetSecondTopChordStepDetail(stepDetail, trussDetails), out var leftStepDetail, out var rightStepDetail);
                if (leftStepDetail != null)
                    topChordStepDetailsHandled.Add(leftStepDetail);
                if (rightStepDetail != null)
                    topChordStepDetailsHandled.Add(rightStepDetail);

                // A missing left detail puts the left point at x = 0 with the right detail's
                // height. A missing right detail puts the right point at the full `RefSegment`
                // length with the left detail's height. For example, with length 240, a left
                // detail at 60 of height 4, no right detail and depth 14, the result is (60, 10)
                // and (240, 10).
                if (leftStepDetail != null)
                    left = new FPoint(RefSegment.StartPoint.Distance(leftStepDetail.Location), Properties.TrussDepth - leftStepDetail.Height);
                else
                    left = new FPoint(0, Properties.TrussDepth - rightStepDetail.Height);
                if (rightStepDetail != null)
                    right = new FPoint(RefSegment.StartPoint.Distance(rightStepDetail.Location), Properties.TrussDepth - rightStepDetail.Height);
                else
                    right = new FPoint(RefSegment.Length(), Properties.TrussDepth - leftStepDetail.Height);
                return;
            }
            else
            {
                // Outside SmartJoistCutter, only the single detail itself is recorded.
                topChordStepDetailsHandled.Add(stepDetail);
                if (stepDetail.Properties is TopChordStepFloorDetailProperties properties)
                {
                    var distFromJoistEndToStepDetail = RefSegment.StartPoint.Distance(stepDetail.Location);
                    // This is the total drop at the deep end of the step: the flat drop plus the
                    // pitch rise over the step length. For example, drop 2, length 24 and pitch
                    // 0.25 give 8.
                    var joistDepth = properties.StepDropDistance + properties.StepFloorLength*properties.Pitch;
                    // A left detail runs back from its location, with the deeper end on the left.
                    // With depth 14, location 100, length 24, drop 2 and total drop 8, this gives
                    // left (76, 6) and right (100, 12).
                    if (properties.LeftDetail)
                    {
                        var stepStartDist = distFromJoistEndToStepDetail - properties.StepFloorLength;
                        var stepEndDist = distFromJoistEndToStepDetail;
                        left = new FPoint(stepStartDist, Properties.TrussDepth - joistDepth);
                        right = new FPoint(stepEndDist, Properties.TrussDepth - properties.StepDropDistance);
                    }
                    else
                    {
                        // A right-hand detail runs forward from its location, with the shallow end
                        // on the left. The same numbers give left (100, 12) and right (124, 6).
                        var stepStartDist = distFromJoistEndToStepDetail;
                        var stepEndDist = distFromJoistEndToStepDetail + properties.StepFloorLength;
                        left = new FPoint(stepStartDist, Properties.TrussDepth - properties.StepDropDistance);
                        right = new FPoint(stepEndDist, Properties.TrussDepth - joistDepth);
                    }
                }
            }
        }

        // Does nothing without a label. The label's switch and color masks come from the
        // initial-label caches while the label is initial and the truss is not designed, and from
        // the regular label caches otherwise. Design-tag and condition-tag masks are set in either
        // case. Each label that changes gets a visibility change notification.
        public virtual void SetLabelMasks()
        {
            if (Label != null)
            {
                // The direct cast to `IMemberProblemTruss` throws if `MemberProblem` does not
                // implement it. Short-circuiting means it runs only when `InitialLabel` is true.
                if (Properties.InitialLabel &&
                    ((IMemberProblemTruss) MemberProblem).TrussDesignState == TrussDesignStates.NotDesigned)
                {
                    Label.Mask = EntityTypeMasksCache.InitialLabelSwitchMasks.GetMask(FamilyType.FloorTrussEntityType,
                        EntityTypeID, true);
                    Label.ColorMask = EntityTypeMasksCache.InitialLabelColorMasks.GetMask(FamilyType.FloorTrussEntityType,
                        EntityTypeID, true);
                }
                else
                {
                    // Under SmartJoistCutter, the engineering switch mask is OR'ed into the label
                    // mask, so those switches also control label visibility.
                    if (ProgramConfiguration.IsCurrentConfiguration(Configuration.SmartJoistCutter))
                    {
                        Label.Mask = EntityTypeMasksCache.LabelSwitchMasks.GetMask(FamilyType.FloorTrussEntityType,
                                         EntityTypeID, true) | EngineeringSwitchMask;
                    }
                    else
                        Label.Mask = EntityTypeMasksCache.LabelSwitchMasks.GetMask(FamilyType.FloorTrussEntityType,
                            EntityTypeID, true);
                    Label.ColorMask = EntityTypeMasksCache.LabelColorMasks.GetMask(FamilyType.FloorTrussEntityType,
                        EntityTypeID, true);
                }

                Label.DesignTagMask = EntityTypeMasksCache.DesignTagSwitchMasks.GetMask(FamilyType.FloorTrussEntityType,
                    EntityTypeID, true);
                Label.ConditionTagMask = EntityTypeMasksCache.ConditionTagSwitchMasks.GetMask(FamilyType.FloorTrussEntityType,
                    EntityTypeID, true);
                Label.SetUserEditedColorMask(FamilyType.FloorTruss, FloorTrussLineID.UserEditedTrussLabel);
                EntityChanged(Label, EntityChangeType.Visibility);
                if (CassetteElevationLabel != null)
                {
                    // The cassette elevation label copies the main label's switch, color and
                    // design-tag masks, but not its condition-tag mask.
                    CassetteElevationLabel.Mask = Label.Mask;
                    CassetteElevationLabel.ColorMask = Label.ColorMask;
                    CassetteElevationLabel.DesignTagMask = Label.DesignTagMask;
                    CassetteElevationLabel.SetUserEditedColorMask(FamilyType.FloorTruss, FloorTrussLineID.UserEditedTrussLabel);
                    EntityChanged(CassetteElevationLabel, EntityChangeType.Visibility);
                }
            }
        }

        // Builds a four-corner zone between the truss chords over the X span of `segment`; only
        // the X values of the segment are used. Each vertical line is defined by two points at y =
        // 0 and y = 2, which only fix its direction. Corners are stored as top-start,
        // bottom-start, bottom-end, top-end, so the points go around the quadrilateral in order.
        private bool CalculateZonePolygon(LineSeg segment, out FPoint[] poly)
        {
            poly = new FPoint[4];
            var startVert = new LineEq(new FPoint(segment.StartPoint.X, 0), new FPoint(segment.StartPoint.X, 2));
            var endVert = new LineEq(new FPoint(segment.EndPoint.X, 0), new FPoint(segment.EndPoint.X, 2));
            FPoint pntIntersect;
            var topChordPoints = this.TopProfilePoints;
            var bottomChordPoints = this.BottomProfilePoints;
            // Consecutive profile points are paired into segments. When a vertical line meets more
            // than one segment, for example at a shared vertex, the later segment's hit overwrites
            // the earlier one. A profile with fewer than two points leaves the corners null.
            for (int i = 1; i < topChordPoints.Count; ++i)
            {
                var topSeg = new LineSeg(topChordPoints[i - 1], topChordPoints[i]);
                if (topSeg.Intersect(startVert, out pntIntersect) && topSeg.PointOn(pntIntersect))
                    poly[0] = pntIntersect;
                if (topSeg.Intersect(endVert, out pntIntersect) && topSeg.PointOn(pntIntersect))
                    poly[3] = pntIntersect;
            }

            for (int i = 1; i < bottomChordPoints.Count; ++i)
            {
                var bottomSeg = new LineSeg(bottomChordPoints[i - 1], bottomChordPoints[i]);
                if (bottomSeg.Intersect(startVert, out pntIntersect) && bottomSeg.PointOn(pntIntersect))
                    poly[1] = pntIntersect;
                if (bottomSeg.Intersect(endVert, out pntIntersect) && bottomSeg.PointOn(pntIntersect))
                    poly[2] = pntIntersect;
            }

            // Only create a zone if all points are filled in.
            return poly.All(pt => pt != null);
        }
        
        // This overload is for callers that do not need the vertical offset; it discards it.
        public IEnumerable<IFloorZone> FloorZones()
        {
            float yOffset;
            return FloorZones(out yOffset);
        }

        // For each web detail in `InternalEntities`, the location is moved into the member
        // problem's frame by subtracting `ConversionPoint` and rotating by `ConversionAngle`. A
        // segment as wide as the detail, centered on that point, then sets the zone's X span.
        // Details whose polygon cannot be completed are skipped. `yOffset` stays 0 when no zone is
        // produced.
        public IEnumerable<IFloorZone> FloorZones(out float yOffset)
        {
            var floorZones = new List<IFloorZone>();
            yOffset = 0f;
            UpdateLocalFrameOfReference();
            foreach(var fFTP in InternalEntities.Filter<FloorTrussDetail>(false, detail => detail.IsWebDetail))
            {
                var fpProjectedToConverted =
                    new Point3D(fFTP.Location.X, fFTP.Location.Y, 0)
                        .Translation(-MemberProblem.ConversionPoint.X,
                            -MemberProblem.ConversionPoint.Y,
                            -MemberProblem.ConversionPoint.Z)
                        .RotationZ((float)Math.Cos(MemberProblem.ConversionAngle),
                            (float)Math.Sin(MemberProblem.ConversionAngle))
                        .Point2DY();
                // The zone is centered on the projected point. For example, width 4 at x = 50
                // spans 48 to 52.
                var fptZoneStart = fpProjectedToConverted.Translation(-fFTP.Width * .5f, 0);
                var fptZoneEnd = fpProjectedToConverted.Translation(fFTP.Width * .5f, 0);
                var lsZone = new LineSeg(fptZoneStart, fptZoneEnd);
                FPoint[] poly;
                if (CalculateZonePolygon(lsZone, out poly))
                {
                    var floorZoneRegion = new TempFloorZoneRegion(fFTP.Properties);
                    var fzi = new FloorZoneInfo(lsZone, floorZoneRegion, poly);
                    // Only the first zone sets `yOffset`: the lowest polygon Y minus the zone
                    // segment's midpoint Y. For example, a lowest Y of 0 and a midpoint Y of 3
                    // give -3.
                    if (!floorZones.Any())
                    {
                        var minY = poly.Min(pt => pt.Y);
                        yOffset = minY - lsZone.MidPoint.Y;
                    }
                    floorZones.Add(fzi);
                }
            }
            return floorZones;
        }

        // Starts with `lineSeg` as the only uncovered piece and removes the part each qualifying
        // bottom contact overlaps. It returns true as soon as nothing is left uncovered, and false
        // if any part is still uncovered after all connections. A null or empty `activeBearings`
        // means supporters are not filtered by bearing.
        private bool IsWebbingSegmentContinuallySupported(IEnumerable<IConnection> connections, LineSeg lineSeg, IEnumerable<IBearing> activeBearings = null)
        {
            var extentSegments = new ArrayList {lineSeg};
            foreach (var conn in connections)
            {
                // For each connection that has us as the supported entity and is a face-to-face, find the distance along
                // our web segment that the contact surface between the two entities.
                if (ReferenceEquals(conn.Supported, this) &&
                    conn.IsVoluminous() == false &&
                    conn.IsPlanar() &&
                    conn.SupportedSurface != null &&
                    conn.SupportedSurface.Face == ContactFaceType.Bottom)
                {
                    // The cast to `ICommonWallStructural` runs only for wall supporters, because
                    // of short-circuiting. Non-wall supporters always qualify, and walls qualify
                    // only when load-bearing.
                    if (!conn.Supporter.IsWall() || 
                         ((ICommonWallStructural) conn.Supporter).IsLoadBearing)
                    {
                        if (activeBearings == null || !activeBearings.Any() || activeBearings.Any(bearing => bearing.SupporterEntity == conn.Supporter))
                        {
                            // The contact must be found, and its left Z must not sit more than the
                            // tolerance above `BottomHeight`. Only `zLeft` is tested, and the test
                            // is one-sided. With `BottomHeight` 96, a `zLeft` of 96.005 or any
                            // lower value passes, while 97 fails.
                            if (GetConnectionObjectInformation(conn,
                                out var distAlongExtentSegmentLeft,
                                out var distAlongExtentSegmentRight,
                                out var zLeft,
                                out var zRight) && zLeft - BottomHeight < Daldaren.Shared.Units.ToleranceDistance)
                            {
                                // We found a facetoface connection that applies to OUR support configuration.
                                // Now we need to subtract the area of overlap from extentSegments.
                                var fpCSLeftEnd = RefSegment.FindPointDistFromEnd(distAlongExtentSegmentLeft);
                                var fpCSRightEnd = RefSegment.FindPointDistFromEnd(distAlongExtentSegmentRight);
                                var extentSegment = new LineSeg(fpCSLeftEnd, fpCSRightEnd);
                                // Zero-length contacts are skipped, so they never change the
                                // uncovered list.
                                if (extentSegment.Length().IsNotZero(Daldaren.Shared.Units.ToleranceDistance))
                                {
                                    extentSegments = extentSegment.RemoveOverlapFromSegmentList(extentSegments,
                                        Daldaren.Shared.Units.ToleranceDistance);
                                    if (extentSegments.Count == 0)
                                        return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        public bool HasWebbingSegmentContinuallySupported()
        {
            // Reads each detail's stored continual-support flag instead of recomputing coverage.
            // The `foreach` cast throws if any element of `TrussDetails` is not a
            // `FloorTrussDetail`.
            foreach (FloorTrussDetail detail in TrussDetails)
            {
                if (detail.IsContinuallySupported &&
                    detail.DetailType == FloorTrussDetail.FloorTrussDetailType.WebbingDetail)
                    return true;
            }
            return false;
        }

        // Evaluated lazily, so each enumeration re-reads the current containers. The base entities
        // always come first. When an elevation container exists, all of its entities follow, and
        // then the design entities if there is a member problem.
        public override IEnumerable<IEntity> Entities
        {
            get
            {
                foreach (var entity in base.Entities)
                {
                    yield return entity;
                }

                if (trussElevationEntityContainer != null)
                {
                    foreach (var entity in trussElevationEntityContainer.AllEntities)
                    {
                        yield return entity;
                    }

                    if (HasMemberProblem)
                    {
                        foreach (var entity in TrussDesignEntities)
                        {
                            yield return entity;
                        }
                    }
                }
                else if (HasMemberProblem && ProgramConfiguration.IsCurrentConfiguration(Configuration.Optitruss))
                {
                    // We shouldn't draw the truss design entities in the floor plan container since they are covered
                    // by the trees, however it did work for OptiTruss before so this code needs to persist for now.
                    foreach (var entity in TrussDesignEntities.OfType<TrussDesignChaseOpening>())
                    {
                        yield return entity;
                    }
                    foreach (var entity in TrussDesignEntities.OfType<ITrussDesignUserLoad>())
                    {
                        yield return entity;
                    }
                }
            }
        }

        // Design entities are read from `DesignDataCache` on each access.
        public IEnumerable<IEntity> TrussDesignEntities => DesignDataCache.DesignEntities;

        // Registers `FloorTrussLineID` under the floor-truss family and `TrussLineExtID` under the
        // container enum family. It then sets default colors: library trusses also get a dash
        // pattern, and production trusses are fully transparent. It always returns true.
        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.FloorTruss, typeof(FloorTrussLineID));
            Types.RegisterEntityEnum(FamilyType.ContainerEnum, typeof(TrussLineExtID));

            Types.RegisterDefaultColorStyle(FamilyType.FloorTruss, FloorTrussLineID.UserEditedTrussLabel, Color.Blue, Color.Transparent);
            Types.RegisterDefaultColorStyle(FamilyType.FloorTruss, FloorTrussLineID.LeftEndIndicator, Color.Purple, Color.Transparent);

            Types.RegisterDefaultColorStyle(FamilyType.FloorTruss, FloorTrussLineID.LibraryFloorTruss, Color.Blue, Color.Transparent, Daldaren.Shared.DefaultOptiDashPatterns.DashPattern);
            Types.RegisterDefaultColorStyle(FamilyType.FloorTruss, FloorTrussLineID.ProductionFloorTruss, Color.Transparent, Color.Transparent);
            Types.RegisterDefaultColorStyle(FamilyType.FloorTruss, FloorTrussLineID.UserFloorTruss, Color.Silver, Color.Transparent);
            Types.RegisterDefaultColorStyle(FamilyType.FloorTruss, FloorTrussLineID.NeedsReview, Color.Aquamarine, Color.Transparent);

            return true;
        }

        // Falls back to the localized type name when there is no label.
        public override string EntityName => Label != null ? Label.Text : EntityTypeName;

        public override string EntityTypeName => Strings.Text(Strings.ID.FloorTruss_TYPENAME);

        public override void UpdateEntityInfo(EntityInfo entityInfo)
        {
            // Unlike `EntityName`, the fallback here is a fixed English string, not the localized
            // type name.
            entityInfo.Name = Label != null ? Label.Text : "Floor Truss";
            // Distances are converted from internal units to display strings, so the text follows
            // the current display units.
            entityInfo.ShortInfo = "Bottom Height: " + UnitsFactory.DefaultInstance.InternalToDisplayString(BottomHeight, Units.Type.Distance);

            entityInfo.Properties = EntityTypeName +
                                    "  Depth :" + UnitsFactory.DefaultInstance.InternalToDisplayString(Properties.TrussDepth, Units.Type.Distance) +
                                    " Length :" + UnitsFactory.DefaultInstance.InternalToDisplayString(RefSegment.Length(), Units.Type.Distance) +
                                    "  Ply :" + Properties.Ply;

            // Hover popups for the begin and end joist connections are added only in plan view.
            // They are anchored at points on `RefSegment` found from the negated hover end-offset
            // distance.
            if (entityInfo.CurrentView == ViewType.Plan)
            {
                var dist = (float)-DefaultConstants.Infrastructure.HoverPopupEndOffsetDistance;
                PointF startPoint = RefSegment.FindPointDistFromEnd(dist);
                PointF endPoint = RefSegment.FindPointDistFromEnd(dist, 1);

                entityInfo.PopUps.Add(new EntityInfo.EntityInfoPopUp(EntityInfo.TextFlags.Hover_BeginJoistConnectionDimension, startPoint, EntityInfo.PopUpAlignment.TopLeft));
                entityInfo.PopUps.Add(new EntityInfo.EntityInfoPopUp(EntityInfo.TextFlags.Hover_EndJoistConnectionDimension, endPoint, EntityInfo.PopUpAlignment.TopLeft));
            } 
            entityInfo.HoverOverType = HoverOverDisplayType.Line;
        }


        public override IEnumerable<Primitive> GetHighlightPrimitives(Mask mask, ViewType view)
        {
            // Only plan view has a highlight: a closed polyline over the plan polygon. Every other
            // view gets an empty array.
            return view == ViewType.Plan ? new Primitive[] { new PolyLine(mask, PlanPolygon.Points, true) } : new Primitive[0];

        }

        public override bool Optionable => true;

        public override MaterialProductType ProductType => MaterialProductType.Joist;

        // Exposes the backing `entities` field itself, so changes through this property change the
        // truss's own children.
        public EntityCollection InternalEntities => entities;

        // An entity that is not present returns false with nothing changed. Otherwise it is
        // removed, the removal notification is raised, and only then is its parent cleared.
        public bool RemoveEntity(IEntity e)
        {
            var retVal = false;
            if (InternalEntities.Contains(e) == true)
            {
                InternalEntities.Remove(e);
                EntityRemoved(e);
                e.Parent = null;
                retVal = true;
            }
            return retVal;
        }

        // Relies on the helper below to reject duplicates. The parent is set and the add
        // notification raised only when the entity was newly inserted, so adding it twice raises
        // no second event.
        public bool AddEntity(IEntity e)
        {
            var retVal = false;
            if (AddEntityWithoutSettingParentContainer(e))
            {
                e.Parent = this;
                EntityAdded(e);
                retVal = true;
            }
            return retVal;
        }

        // Inserts the entity only if it is not already present. Its existing parent is left as is
        // and no add notification is raised, so callers using this directly must handle both
        // themselves.
        public bool AddEntityWithoutSettingParentContainer(IEntity e)
        {
            var retVal = false;
            if (InternalEntities.Contains(e) == false)
            {
                InternalEntities.Add(e);
                retVal = true;
            }
            return retVal;
        }
    }
}
