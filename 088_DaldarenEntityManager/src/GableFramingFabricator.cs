/*
 * Builds the members of a cantilevered gable framing entity around its gable truss. Fabricate can
 * recreate a waling plate ledger through the ledger-creation manager. FabricateSupportMembers then
 * has the truss manager auto-create support members as trusses from one shared creation container:
 * up to two outer members over wall or beam bearings of the backspan support, then inner members
 * at locations the framing computes between them. Inner members are kept only if their top chord
 * ends project inside the remaining extents. When the framing is in the job, its handle and labels
 * are then built and the parent is told of the change.
 */
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ModeledTruss.DataCollections;
using LormeNix.ModeledTruss.Enumerations.Connect2D;
using Daldaren.Entity;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Shared.DisplayProperties.TrussProperties;
using System;
using System.Collections.Generic;

namespace Daldaren.EntityManager
{
    using Units = Daldaren.Shared.Units; // part 318\'s namespace Daldaren.Units would hide the class here
    using TrussEndCut = Daldaren.Shared.DisplayProperties.TrussProperties.TrussEndCut; // the truss defaults' cuts (325 holds a member end cut of that name)
    /// <summary>
    /// Wraps one framing and job portal; Fabricate can run repeatedly, because it clears the waling
    /// plate and support members before rebuilding them.
    /// </summary>
    internal class GableFramingFabricator
    {
        #region Fields
        /// <summary>
        /// The framing being built; every method reads its trim lines, properties and backspan
        /// support, and created members are added to it as children.
        /// </summary>
        private Entity.GableFraming _gableFraming;
        private IJobPortalEx _jobPortal;
        #endregion

        #region Constructors
        public GableFramingFabricator(Entity.GableFraming gableFraming, IJobPortalEx jobPortal)
        {
            _gableFraming = gableFraming;
            _jobPortal = jobPortal;
        }
        #endregion

        #region Properties
        private CantileveredGableFramingProperties Properties
        {
            get { return _gableFraming.Properties; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns true whether or not anything was built; with no gable truss nothing is touched,
        /// so the result does not tell the two cases apart.
        /// </summary>
        public bool Fabricate()
        {
            // Don't try & fabricate if we can't determine which truss the bracing needs
            if (_gableFraming.GableTruss != null)
            {
                // The old waling plate is cleared every time, so a framing that no longer needs
                // one ends up without it.
                _gableFraming.ClearWalingPlate();
                if (_gableFraming.IsWalingPlateRequired)
                {
                    // If no ledger manager is registered, the waling plate is skipped and support
                    // members are still built below.
                    IManageGableEndLedgerCreation ledgerManager = (IManageGableEndLedgerCreation)_jobPortal.Managers.FindManager(typeof(IManageGableEndLedgerCreation));
                    if (ledgerManager != null)
                    {
                        EntitySegment topChordEntity1 = new EntitySegment((ISelectable)_gableFraming.GableTruss, (Enum)TrussLineID.TopChordLeft);
                        EntitySegment topChordEntity2 = new EntitySegment((ISelectable)_gableFraming.GableTruss, (Enum)TrussLineID.TopChordRight);
                        LineSeg3D topChordSeg1, topChordSeg2;
                        // Orders the chords so that topChordSeg1 is the one not containing the
                        // reference edge start point; for example, if the left chord holds that
                        // point, seg1 is the right chord and seg2 the left.
                        if (topChordEntity1.Segment3D().IsPointOnLine(_gableFraming.GableTruss.ReferenceEdge.StartPoint))
                        {
                            topChordSeg1 = topChordEntity2.Segment3D();
                            topChordSeg2 = topChordEntity1.Segment3D();
                        }
                        else
                        {
                            topChordSeg1 = topChordEntity1.Segment3D();
                            topChordSeg2 = topChordEntity2.Segment3D();
                        }

                        Plane3D topChordPlane1, topChordPlane2;
                        // The first and last top chord planes are passed alongside the two chord
                        // segments to the ledger manager.
                        topChordPlane1 = _gableFraming.GableTruss.TopChordPlanes[0].Plane(true);
                        topChordPlane2 = _gableFraming.GableTruss.TopChordPlanes[_gableFraming.GableTruss.TopChordPlanes.Count - 1].Plane(true);
                        _gableFraming.WalingPlate = ledgerManager.CreateGableEndSupportLedger(
                            _gableFraming.GableTruss as IAllowLedgerInput,
                            _gableFraming.Properties.WalingPlateMaterial.ApplicationCategory, _gableFraming.Properties.WalingPlateMaterial, topChordSeg1, topChordSeg2, _gableFraming.WalingPlateElevationRelativeToGable,
                            topChordPlane1,
                            topChordPlane2);
                    }
                }

                // Support members are rebuilt whether or not a waling plate was made.
                FabricateSupportMembers();

                // CreateGableFramingLabel must run before UpdateAnchor, because it assigns Label
                // when it is still null; CreateLabels then rebuilds the labels of every labelled
                // child.
                if (_gableFraming.ContainedInJob)
                {
                    _gableFraming.CalculateHandleLocation();
                    GableFramingLabelGenerator.CreateGableFramingLabel(_gableFraming, _jobPortal);
                    GableFramingLabelGenerator.CreateLabels(_gableFraming, _jobPortal);
                    _gableFraming.Label.UpdateAnchor();
                }
                // clearing false on Fabrication so we get called on Paint only if something changed.
                ((IAdjustRoofMember)_gableFraming).MemberNeedsRebuild = false;
                // Our fabricator brings us into this universe, so we announce that.
                _gableFraming.Parent.EntityChanged(_gableFraming.GableTruss, EntityChangeType.Add);
            }
            return true;
        }

        private void FabricateSupportMembers()
        {
            // Existing support members are cleared first, so a repeat fabrication replaces them
            // rather than adding to them.
            _gableFraming.ClearSupportMembers();

            TrussManager trussManager = (TrussManager)_jobPortal.Managers.FindManager(typeof(ITrussManager));

            // Setup truss container
            TrussCreationDataContainer trussContainer = SetupTrussCreationDataContainer();

            // Start with extents being the backspan support
            LineSeg lineSegSupportExtents = new LineSeg(((ITruss)_gableFraming.BackspanSupport).BottomLeftHeel.Point2D(), ((ITruss)_gableFraming.BackspanSupport).BottomRightHeel.Point2D());
            // The equation is taken from the untrimmed heel line; it stays valid after trimming,
            // because the trim points are projected onto this same line.
            LineEq lineEqSupportExtents = new LineEq(lineSegSupportExtents);

            // Fabricate outer supports (if any) which will trim the extents
            FabricateOuterSupports(trussContainer, trussManager, ref lineSegSupportExtents, out FPoint supportMember1InnerPoint, out FPoint supportMember2InnerPoint);

            // If outer supports were both fabricated, fabricate the support members in between
            if (supportMember1InnerPoint != null && supportMember2InnerPoint != null)
            {
                // Reached only when both outer members were built; their inner points, already
                // projected onto the heel line, bound the locations the framing computes, with
                // increaseOutsideSpacing set to true.
                List<FPoint> supportMemberLocations = _gableFraming.CalculateSupportMemberLocations(increaseOutsideSpacing: true, supportMember1InnerPoint, supportMember2InnerPoint);
                LineEq lineEqSupportMemberStart = new LineEq(_gableFraming.SupportMemberStartTrimLine.Seg2D);
                LineEq lineEqSupportMemberEnd = new LineEq(_gableFraming.SupportMemberEndTrimLine.Seg2D);
                foreach (FPoint supportMemberLocation in supportMemberLocations)
                {
                    // Set on each pass because FabricateOuterBearingSupportMember leaves the
                    // shared container at Left or MiddleOfLine.
                    trussContainer.Justification = TrussEdge.Right;
                    // Each location is projected onto the start and end trim lines, giving a
                    // reference segment that spans them.
                    FPoint supportMemberStart = lineEqSupportMemberStart.Project(supportMemberLocation);
                    FPoint supportMemberEnd = lineEqSupportMemberEnd.Project(supportMemberLocation);
                    trussContainer.ReferenceSegment = new LineSeg(supportMemberStart, supportMemberEnd);

                    // A null result skips this location without adding anything.
                    ITruss truss = trussManager.AutoCreateTruss(trussContainer);

                    if (truss != null)
                    {
                        // Only keep the member if both top chord ends lie within the extents
                        FPoint projectedPoint = lineEqSupportExtents.Project(((ISelectable)truss).LineSegment(new EntitySegment((ISelectable)truss, TrussLineID.TopChordLeft)).StartPoint.Point2D());
                        // The left and right top chord start points must both project onto the
                        // trimmed extents segment; the right one is checked only if the left
                        // passes.
                        bool isWithinExtents = lineSegSupportExtents.PointOn(projectedPoint);
                        if (isWithinExtents)
                        {
                            projectedPoint = lineEqSupportExtents.Project(((ISelectable)truss).LineSegment(new EntitySegment((ISelectable)truss, TrussLineID.TopChordRight)).StartPoint.Point2D());
                            isWithinExtents = lineSegSupportExtents.PointOn(projectedPoint);
                        }

                        if (isWithinExtents)
                        {
                            // Fetches the material-dependent member types for GableStud and puts
                            // GableStud itself at the front of that list.
                            List<EntityTypeMember> memberTypes = EntityTypingUtility.GetMaterialDependentMember(truss.Properties.TrussMemberMaterialProperties.MaterialPropertiesID, EntityTypeMember.GableStud);
                            memberTypes.Insert(0, EntityTypeMember.GableStud);

                            MaterialAnalysisInfo materialInfo = truss.Properties.TrussMemberMaterialProperties.GetSelectedAnalysisForMemberType(EntityTypeMember.GableStud);
                            // Swaps in new member material properties built from the framing's
                            // member material and the GableStud analysis, then adopts the truss as
                            // a child of the framing.
                            truss.Properties.TrussMemberMaterialProperties = TrussTypeMaterialProperties.NewInstance(truss.Properties.TrussMemberMaterialProperties, _gableFraming.SprocketMemberMaterial, materialInfo, memberTypes.ToArray());
                            _gableFraming.AddEntity(truss);
                        }
                        else
                        {
                            // A member outside the extents was never added to the framing, so it
                            // is deleted through the framing's parent.
                            _gableFraming.Parent.InitiateEntityDelete(truss);
                        }
                    }
                }
            }
        }

        private TrussCreationDataContainer SetupTrussCreationDataContainer()
        {
            // One container is shared by every support member; callers set ReferenceSegment and
            // Justification per member, and everything else is fixed here.
            TrussCreationDataContainer container = new TrussCreationDataContainer();
            // Bottom chord tributary width comes from the job's roof design preferences.
            DesignPreferencesProperties designPreferences = _jobPortal.Job.CreatePropertiesType<DisplayDesignPreferencesProperties>().GetBaseProperties() as DesignPreferencesProperties;
            container.BottomChordTributaryWidth = designPreferences.RoofBottomChordTributaryWidth;
            container.TopAutoProfile = TopChordAutoProfile.Disabled;
            container.BottomAutoProfile = BottomChordAutoProfile.FlatFromLeftBearing;
            container.Plies = _gableFraming.Properties.SprocketPly;
            container.TopProfileIncludeNonIntersectedPlanes = false;
            container.BottomProfileIncludeNonIntersectedPlanes = false;
            container.TwoEdgeDef = false;
            container.RespectPiggyBackPlane = false;
            container.TopChordsPlanes.Clear();
            container.BottomChordsPlanes.Clear();
            // The start trim line bounds both left chord ends and the end trim line bounds both
            // right chord ends, so every member runs exactly between the two trim lines.
            container.TrussEnds.TCLeft = new TrussEnd(_gableFraming.SupportMemberStartTrimLine);
            container.TrussEnds.BCLeft = new TrussEnd(_gableFraming.SupportMemberStartTrimLine);
            container.TrussEnds.TCRight = new TrussEnd(_gableFraming.SupportMemberEndTrimLine);
            container.TrussEnds.BCRight = new TrussEnd(_gableFraming.SupportMemberEndTrimLine);
            // Members are plain trusses with top chord auto profiling off, the bottom chord flat
            // from the left bearing, undefined end cuts and no girder flag.
            container.Type = UserInputTrussType.NoneTruss;
            container.BCLeftEndCut = TrussEndCut.Undefined;
            container.BCRightEndCut = TrussEndCut.Undefined;
            container.TCLeftEndCut = TrussEndCut.Undefined;
            container.TCRightEndCut = TrussEndCut.Undefined;
            container.IsGirder = false;
            container.ForceGirderFlag = false;
            container.RafterType = RafterTypes.SingleRafter;
            container.EntitiesAlreadyCreated = new EntityCollection();
            container.IsTrimmed = true;
            // The gable truss and backspan support are registered as entities already created.
            container.EntitiesAlreadyCreated.Add(_gableFraming.GableTruss);
            container.EntitiesAlreadyCreated.Add(_gableFraming.BackspanSupport);
            return container;
        }

        // Fabricates up to two outer support members on the wall or beam bearings of the backspan support,
        // trimming the extents to the inner point of each one that was fabricated.
        private void FabricateOuterSupports(TrussCreationDataContainer container, TrussManager trussMgr, ref LineSeg extentsSeg, out FPoint supportMember1InnerPoint, out FPoint supportMember2InnerPoint)
        {
#pragma warning disable IDE0018 // Inline variable declaration
#pragma warning disable IDE0059 // Unnecessary assignment of a value
            // Both outputs start as null, which the caller reads as "that outer member was not
            // built".
            supportMember1InnerPoint = supportMember2InnerPoint = null;
#pragma warning restore IDE0018 // Inline variable declaration
#pragma warning restore IDE0059 // Unnecessary assignment of a value

            // Supports come from the backspan support's member problem; only active connections
            // whose supporter is a wall or beam are considered.
            IMemberConnectionBase[] supports = ((IExposesMemberProblem)(_gableFraming.BackspanSupport as IExposesMemberProblemTruss)).MemberProblem.GetActualSupports();

            IBearing bearing1 = null, bearing2 = null;
            foreach (IMemberConnectionBase supportBase in supports)
            {
                if (supportBase is IMemberConnection support && support.Active)
                {
                    IBearing supportBearing = support.ActualConnection;
                    if (supportBearing?.ISupporter is ICommonWall || supportBearing?.ISupporter is IBeam)
                    {
                        // The first two qualifying bearings fill the slots in order.
                        if (bearing1 == null)
                        {
                            bearing1 = supportBearing;
                        }
                        else if (bearing2 == null)
                        {
                            bearing2 = supportBearing;
                        }
                        else
                        {
                            // We've already got two supports so sort this out then override one
                            float firstDist = new FPoint(supportBearing.Location).Distance(new FPoint(bearing1.Location));
                            // A third or later bearing replaces whichever slot it lies nearer to.
                            // For example, with bearings at 0 and 10 and a new one at 8, the
                            // distances are 8 and 2, so bearing2 is replaced; a tie within
                            // tolerance replaces bearing1.
                            float secondDist = new FPoint(supportBearing.Location).Distance(new FPoint(bearing2.Location));

                            if (firstDist.IsGreaterThan(secondDist, Units.ToleranceDistance))
                            {
                                // Closer to the second one...replace second
                                bearing2 = supportBearing;
                            }
                            else
                            {
                                // Closer to the first one...replace first
                                bearing1 = supportBearing;
                            }
                        }
                    }
                }
            }

            // Built before any trimming, so both inner points are projected onto the original heel
            // line.
            LineEq lineEq = new LineEq(extentsSeg);
            // MARK: 1 create outer support (if any)
            if (bearing1 != null)
            {
                supportMember1InnerPoint = FabricateOuterBearingSupportMember(bearing1, container, trussMgr);
                // Project the inner point onto the extents and trim them to it
                if (supportMember1InnerPoint != null)
                {
                    supportMember1InnerPoint = lineEq.Project(supportMember1InnerPoint);
                    // The inner point replaces whichever end of the extents it is nearer to; for
                    // example, extents from 0 to 20 with an inner point at 3 become 3 to 20.
                    if (extentsSeg.StartPoint.Distance(supportMember1InnerPoint) < extentsSeg.EndPoint.Distance(supportMember1InnerPoint))
                    {
                        extentsSeg = new LineSeg(supportMember1InnerPoint, extentsSeg.EndPoint);
                    }
                    else
                    {
                        extentsSeg = new LineSeg(extentsSeg.StartPoint, supportMember1InnerPoint);
                    }
                }
            }
            if (bearing2 != null)
            {
                // The second member trims the already trimmed segment, so with the first inner
                // point at 3 and this one at 17, the extents become 3 to 17.
                supportMember2InnerPoint = FabricateOuterBearingSupportMember(bearing2, container, trussMgr);
                if (supportMember2InnerPoint != null)
                {
                    supportMember2InnerPoint = lineEq.Project(supportMember2InnerPoint);
                    if (extentsSeg.StartPoint.Distance(supportMember2InnerPoint) < extentsSeg.EndPoint.Distance(supportMember2InnerPoint))
                    {
                        extentsSeg = new LineSeg(supportMember2InnerPoint, extentsSeg.EndPoint);
                    }
                    else
                    {
                        extentsSeg = new LineSeg(extentsSeg.StartPoint, supportMember2InnerPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one outer member over a wall or beam bearing and returns its inner point,
        /// projected onto the start trim line; returns null for other supporters or when the truss
        /// manager creates nothing.
        /// </summary>
        private FPoint FabricateOuterBearingSupportMember(IBearing supportBearing, TrussCreationDataContainer container, TrussManager trussMgr)
        {
            LineSeg mbtSide;
            LineSeg mtbSide;
            if (supportBearing.ISupporter is ICommonWallStructural commonWall)
            {
                mbtSide = commonWall.BearingLeftLine;
                mtbSide = commonWall.BearingRightLine;
            }
            else if (supportBearing.ISupporter is IBeam beam)
            {
                mbtSide = beam.LeftSideSegment;
                mtbSide = beam.RightSideSegment;
            }
            else
            {
                return null;
            }

            // Find out what side to use
            LineSeg supportSegment = _gableFraming.SupportMemberStartTrimLine.Seg2D;
            LineEq supportSegmentEq = new LineEq(supportSegment);
            FPoint supportSegProjectedBearingLocation = supportSegmentEq.Project(new FPoint(supportBearing.Location));
            // useSegPoint is the trim line end farther from the bearing. For example, a bearing
            // projecting 2 from the start and 18 from the end selects the end; a tie also selects
            // the end.
            FPoint useSegPoint = supportSegment.StartPoint.Distance(supportSegProjectedBearingLocation).IsGreaterThan(supportSegment.EndPoint.Distance(supportSegProjectedBearingLocation), Units.ToleranceDistance) ? supportSegment.StartPoint : supportSegment.EndPoint;
            FPoint mbtSideProjectedBearingLocation = new LineEq(mbtSide).Project(new FPoint(supportBearing.Location));
            FPoint mtbSideProjectedBearingLocation = new LineEq(mtbSide).Project(new FPoint(supportBearing.Location));
            float mbtSideProjectedBearingDistanceToUseSegPoint = useSegPoint.Distance(mbtSideProjectedBearingLocation);
            float mtbSideProjectedBearingDistanceToUseSegPoint = useSegPoint.Distance(mtbSideProjectedBearingLocation);
            // Defaults to the mtbSide projection; the mbtSide projection is used only when it is
            // farther from useSegPoint by more than tolerance.
            FPoint useSideProjectedBearingLocation = mtbSideProjectedBearingLocation;
            // Use the side whose projected bearing location is farther from the chosen trim line end
            if (mbtSideProjectedBearingDistanceToUseSegPoint.IsGreaterThan(mtbSideProjectedBearingDistanceToUseSegPoint, Units.ToleranceDistance))
            {
                useSideProjectedBearingLocation = mbtSideProjectedBearingLocation;
            }

            LineEq supportMemberStartEq = new LineEq(_gableFraming.SupportMemberStartTrimLine.Seg2D);
            LineEq supportMemberEndEq = new LineEq(_gableFraming.SupportMemberEndTrimLine.Seg2D);
            // The chosen side point is projected onto both trim lines, giving the member's
            // reference segment.
            FPoint supportMemberBegin = supportMemberStartEq.Project(useSideProjectedBearingLocation);
            FPoint supportMemberEnd = supportMemberEndEq.Project(useSideProjectedBearingLocation);
            LineSeg refLineSeg = new LineSeg(supportMemberBegin, supportMemberEnd);
            ITruss outerTruss;
            // A positive end offset shifts the segment; if the shift moved it away from
            // useSegPoint, it is redone in the opposite direction. For example, if an offset of
            // 1.5 raises the distance from 10 to 11.5, a shift of -1.5 is used instead.
            if (_gableFraming.Properties.EndProcketOffset.IsGreaterThan(0f, Units.ToleranceDistance))
            {
                LineSeg shiftedRefLineSeg = refLineSeg.Shift(_gableFraming.Properties.EndProcketOffset);
                if (shiftedRefLineSeg.Distance(useSegPoint) > refLineSeg.Distance(useSegPoint))
                {
                    shiftedRefLineSeg = refLineSeg.Shift(-_gableFraming.Properties.EndProcketOffset);
                }

                refLineSeg = shiftedRefLineSeg;
                // The bearing location is re-projected onto the shifted line, so the overshoot
                // test below measures against the shifted position.
                useSideProjectedBearingLocation = new LineEq(refLineSeg).Project(useSideProjectedBearingLocation);
            }
            // MARK: fabrication for auxillary Bottom Cord
            container.ReferenceSegment = refLineSeg;
            // Left justification is tried first; the shared container keeps whichever
            // justification is last set here.
            container.Justification = TrussEdge.Left;
            outerTruss = trussMgr.AutoCreateTruss(container);
            if (outerTruss != null)
            {
                // Both top chord start points are projected onto the start trim line so their
                // distances from useSegPoint can be compared with the bearing side's.
                FPoint topChordLeftPoint = supportSegmentEq.Project(((ISelectable)outerTruss).LineSegment(new EntitySegment((ISelectable)outerTruss, TrussLineID.TopChordLeft)).StartPoint.Point2D());
                FPoint topChordRightPoint = supportSegmentEq.Project(((ISelectable)outerTruss).LineSegment(new EntitySegment((ISelectable)outerTruss, TrussLineID.TopChordRight)).StartPoint.Point2D());
                float topChordLeftDist = useSegPoint.Distance(topChordLeftPoint);
                float topChordRightDist = useSegPoint.Distance(topChordRightPoint);

                // If the member reaches past the bearing side, justify it the other way
                if (topChordLeftDist.IsGreaterThan(useSegPoint.Distance(useSideProjectedBearingLocation), Units.ToleranceDistance) || topChordRightDist.IsGreaterThan(useSegPoint.Distance(useSideProjectedBearingLocation), Units.ToleranceDistance))
                {
                    // Only one retry is made, with middle justification; the first truss is
                    // deleted through the parent, and the points and distances are re-measured on
                    // the new one.
                    container.Justification = TrussEdge.MiddleOfLine;
                    _gableFraming.Parent.InitiateEntityDelete(outerTruss);
                    outerTruss = trussMgr.AutoCreateTruss(container);
                    topChordLeftPoint = supportSegmentEq.Project(((ISelectable)outerTruss).LineSegment(new EntitySegment((ISelectable)outerTruss, TrussLineID.TopChordLeft)).StartPoint.Point2D());
                    topChordRightPoint = supportSegmentEq.Project(((ISelectable)outerTruss).LineSegment(new EntitySegment((ISelectable)outerTruss, TrussLineID.TopChordRight)).StartPoint.Point2D());
                    topChordLeftDist = useSegPoint.Distance(topChordLeftPoint);
                    topChordRightDist = useSegPoint.Distance(topChordRightPoint);
                }

                // Same GableStud material swap as for the inner members, applied before the truss
                // becomes a child of the framing.
                List<EntityTypeMember> memberTypes = EntityTypingUtility.GetMaterialDependentMember(outerTruss.Properties.TrussMemberMaterialProperties.MaterialPropertiesID, EntityTypeMember.GableStud);
                memberTypes.Insert(0, EntityTypeMember.GableStud);

                MaterialAnalysisInfo materialInfo = outerTruss.Properties.TrussMemberMaterialProperties.GetSelectedAnalysisForMemberType(EntityTypeMember.GableStud);
                outerTruss.Properties.TrussMemberMaterialProperties = TrussTypeMaterialProperties.NewInstance(outerTruss.Properties.TrussMemberMaterialProperties, _gableFraming.SprocketMemberMaterial, materialInfo, memberTypes.ToArray());
                _gableFraming.AddEntity(outerTruss);
                // The top chord point nearer useSegPoint, the far end, is the inner point; equal
                // distances return the left point.
                if (topChordLeftDist > topChordRightDist)
                {
                    return topChordRightPoint;
                }
                return topChordLeftPoint;
            }
            return null;
        }

        /// <summary>
        /// Repeats the handle and label steps from the end of Fabricate, then also notifies the
        /// parent that the label entity was updated.
        /// </summary>
        public void CreateAllLabels()
        {
            _gableFraming.CalculateHandleLocation();
            GableFramingLabelGenerator.CreateGableFramingLabel(_gableFraming, _jobPortal);
            GableFramingLabelGenerator.CreateLabels(_gableFraming, _jobPortal);
            _gableFraming.Label.UpdateAnchor();
            _gableFraming.Parent.EntityChanged((IEntity)_gableFraming.Label, EntityChangeType.UPDATE);
        }

        /// <summary>
        /// Sets the flag when the centre of the fabrication polygon lies on the positive side of
        /// the line from vertex 0 to vertex 3, so the polygon needs at least four vertices.
        /// </summary>
        private void GetJustifications(out bool rightJustifyStartOutlooker)
        {
            FPoint centre = _gableFraming.FabricationPoly.Centre();
            LineSeg startSide = new LineSeg(_gableFraming.FabricationPoly[0], _gableFraming.FabricationPoly[3]);
            rightJustifyStartOutlooker = startSide.WhichSide(centre) > 0;
        }

        #endregion
    }
}
