/*
 * Builds the members of one outlooker framing set (fascia, infill outlookers, heel and blocking
 * members, or parapet trusses) and adds each created entity to that set. Fabricate is the entry
 * point. It refreshes the backspan support and clears the set. It then either lays parapet trusses
 * along the wall, or creates fascia, infill and outrigger blocking in that order, and regenerates
 * labels when the set is in the job. The set and the job portal given to the constructor are the
 * state every helper reads. Most layout is worked in plan view, with distances converted through
 * the set's plane when spacing is measured vertically. AdjustExistingFascia and CreateAllLabels
 * are separate public steps, and the former expects infill to be fabricated already.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Accessory;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.Shared;

namespace Daldaren.EntityManager
{
    using Units = Daldaren.Shared.Units; // part 318\'s namespace Daldaren.Units would hide the class here
    /// <summary>
    /// Performs all the fabrication required for an outlooker set.
    /// </summary>
    internal class OutlookerFabricator
    {
        /// <summary>
        /// The framing set being fabricated. Every created fascia, infill member, parapet truss and
        /// blocking container is added to it, and its properties drive every layout choice below.
        /// </summary>
        private Entity.OutlookerFraming outlookerSet;
        /// <summary>
        /// Supplies the job, its design preferences and the auto-frame, fascia and accessory
        /// managers that are looked up during fabrication.
        /// </summary>
        private IJobPortalEx JobPortal;

        /// <summary>
        /// Evaluated once, when the type is initialised. In the Asia-Pacific configuration it
        /// switches on centred heel members, a default heel offset, raked-wall blocking, a
        /// different infill layout start and eave-overhang infill for outriggers.
        /// </summary>
        private static readonly bool _isAsiaPacific = Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific);

        /// <summary>
        /// Only stores the set and portal; no geometry is computed until Fabricate or one of the
        /// other public methods is called.
        /// </summary>
        public OutlookerFabricator(Entity.OutlookerFraming of, IJobPortalEx jobPortal)
        {
            outlookerSet = of;
            JobPortal = jobPortal;
        }

        private OutlookerFramingProperties Properties
        {
            get { return outlookerSet.Properties; }
        }

        /// <summary>
        /// This method will cause the outlooker members to be fabricated.
        /// </summary>
        public bool Fabricate(bool suppressMessage, bool typeChanged = false)
        {
            // Starts from the caller's flag and is set to true when the overhang warning is shown
            // below; this is what Fabricate returns once a backspan support exists.
            bool showMessage = suppressMessage;
            // The cast yields null when no manager with this name is registered or it is of
            // another type, and the backspan recalculation below is then skipped.
            var autoFrameManager = JobPortal.AllManagers.FindManager("EntityManager.AutoFrameManager") as AutoFrameManager;

            if (outlookerSet != null)
            {
                // A recalculation runs when the set asks for one or when auto-calculation is on.
                // The request flag is cleared only after a backspan support was found, so a failed
                // search is tried again on the next call.
                if (outlookerSet.NeedsBackspanReCalc || outlookerSet.Properties.AutoCalculateBackSpan)
                {
                    if (autoFrameManager != null)
                    {
                        AutoFrameHelper.ReCalcBackspan(outlookerSet, JobPortal);

                        if (outlookerSet.BackspanSupport != null)
                        {
                            outlookerSet.NeedsBackspanReCalc = false;
                        }

                        // Bounds are reset after the backspan may have moved so later geometry
                        // reads the updated extents.
                        outlookerSet.ResetBounds();
                    }
                }
            }

            // Without a backspan support none of the layout can be computed. The set is left
            // uncleared and false is returned regardless of the message flags.
            if (outlookerSet == null || outlookerSet.BackspanSupport == null)
            {
                return false;
            }

            // Existing child entities are removed before anything is created, so repeated
            // fabrication replaces members rather than adding a second copy.
            outlookerSet.Clear();

            bool rightJustifyFirstOutlooker;

            // Decided before any member is created because the first outlooker line, the heel
            // justification and every spacing sign depend on which side of the fabrication
            // polygon's first edge the set lies.
            GetJustifications(out rightJustifyFirstOutlooker);

            // Parapet sets get trusses only; no fascia, infill or blocking is made for them.
            if (outlookerSet.Properties.Type == OutlookerSetType.ParapetWall)
            {
                FabricateParapetTrusses(autoFrameManager);
            }
            else
            {
                // The same list of intersecting supports is shared by fascia, infill and blocking
                // so each step works against identical supports.
                var supports = outlookerSet.FindIntersectingSupports();

                // Create fascia
                CreateFascia(supports);

                // Create infill
                if (Properties.Type != OutlookerSetType.Vergeside)
                {
                    // Only vergeside sets carry a verge overhang, so other types clear the
                    // manager's pending warning flag and store a zero overhang distance.
                    autoFrameManager.shouldDisplayInvalidOverhangMessage = false;
                    Properties.VergeOverhangDistance = 0.0f;
                }
                else
                {
                    // A 0.5 mm margin in internal units keeps rounding noise from tripping the
                    // maximum-overhang check.
                    var margin = UnitsFactory.DefaultInstance.DistanceToInternal(0.5f, Units.LengthUnits.MM);
                    var endSupport = OutlookerUtil.GetInfillEndSupport(outlookerSet, supports);
                    // The previous distance is kept so the warning is raised only when the
                    // overhang changes by more than the distance tolerance, or when the caller
                    // reports a type change.
                    float oldOverhangLength = outlookerSet.Properties.VergeOverhangDistance;
                    Properties.VergeOverhangDistance = outlookerSet.CalculateVergeOverhangDistance(endSupport);
                    // Example: if the maximum were 600 mm, an overhang of 600.6 mm triggers the
                    // warning path while 600.4 mm does not, because of the 0.5 mm margin.
                    if ((Properties.VergeOverhangDistance > DefaultConstants.Outlooker.MaximumOverhangLength + margin))
                    {
                        // In auto mode the warning is handed to the manager by raising its flag,
                        // and that raised flag in turn stops the immediate message below.
                        if (autoFrameManager != null && autoFrameManager.InAutoMode)
                        {
                            autoFrameManager.shouldDisplayInvalidOverhangMessage = true;
                        }

                        // The message is shown here only when it is not suppressed, the overhang
                        // or type changed, and the auto-frame manager has not taken the warning
                        // over.
                        if (!suppressMessage && (!FloatingPointExtensions.IsEqual(Properties.VergeOverhangDistance, oldOverhangLength, Units.ToleranceDistance) || typeChanged) &&
                            !autoFrameManager.shouldDisplayInvalidOverhangMessage)
                        {
                            outlookerSet.DisplayInvalidVergeOverhangLengthWarningMessage();
                            showMessage = true;
                        }
                    }
                    else if (autoFrameManager != null)
                    {
                        // An overhang within the limit cancels any warning still pending on the
                        // manager.
                        autoFrameManager.shouldDisplayInvalidOverhangMessage = false;
                    }
                }
                // Infill runs after fascia because it looks up the rake fascia entities the set
                // now holds and uses them as each member's start support.
                CreateInfill(rightJustifyFirstOutlooker, supports);

                // Blocking
                CreateBlocking(supports, outlookerSet.FindIntersectingRakedWalls());
            }

            // For sets not contained in the job no handle or label work is done.
            if (outlookerSet.ContainedInJob)
            {
                // Label and handle
                outlookerSet.CalculateHandleLocation();
                // The set label is generated before the child labels, and the anchor is updated
                // last so it follows the newly calculated handle location.
                LabelGenerator.CreateOutlookerFramingLabel(outlookerSet, JobPortal);
                LabelGenerator.CreateLabels(outlookerSet, JobPortal);
                outlookerSet.Label.UpdateAnchor();
            }

            return showMessage;
        }

        /// <summary>
        /// Places parapet trusses along the wall between the run's start and end lines. One truss
        /// sits at each end, inset by that end's offset plus half the top chord width. Further
        /// trusses are then stepped inward alternately from left and right by the infill spacing
        /// until the gap left no longer exceeds one spacing. Example: 3000 between the end lines
        /// and 600 spacing adds lines at 600, 2400, 1200 and 1800, giving six trusses 600 apart.
        /// </summary>
        private void FabricateParapetTrusses(AutoFrameManager autoFrameManager)
        {
            // outlooker is assumed to be horizontal and aligned along the wall.
            // We can simply use the start and end lines to determine the run.
            EntitySegment wallSegment = outlookerSet.PlaneReference.BaseEntitySegment;
            // Orientation is normalised first so the sign taken from runLine1 below points from
            // the start of the wall run toward its end.
            LineEq runLine1, runLine2; // Will be oriented 1 -> 2
            DetermineOrientaton(out runLine1, out runLine2);

            // Create truss(es).
            FPoint runStart, runEndPoint;

            // The run lines are cut by the wall's plan segment to get the points the run spans on
            // the wall.
            wallSegment.Seg2D.Intersect(runLine1, out runStart);
            wallSegment.Seg2D.Intersect(runLine2, out runEndPoint);

            // Fsign tells which side of the start line the end point lies on. sign steps inward
            // from the start line and signOpp steps inward from the end line.
            float sign = runLine1.Fsign(runEndPoint);
            float signOpp = sign * -1;

            // Need the material width to determine reverse lines. This is new now becuase a
            // parapet truss is centered on a line.
            ITrussMemberMaterial material;
            Properties.ParapetMaterialProperties.GetTrussMemberMaterial(LormeNix.EntityTypes.EntityTypeMember.TopChord, out material);
            // Half the top chord width is added to the end offsets because each truss is laid out
            // on its centreline, which keeps the truss face at the requested offset.
            float halfWidth = material.MemberMaterial.SelectedInventoryMaterial.ActualWidth * 0.5f;

            List<LineEq> trussLines = new List<LineEq>();

            // From start to end on the wall
            LineEq l1 = runLine1.ParallelDis(sign * (Properties.ParapetLeftEndOffset + halfWidth));
            trussLines.Add(l1);
            LineEq l2 = runLine2.ParallelDis(signOpp * (Properties.ParapetRightEndOffset + halfWidth));
            trussLines.Add(l2);
            
            // distSpan is the gap left between the innermost left and right truss lines and is
            // what ends the loop.
            float distSpan = l1.ParallelDist(l2);

            // Truss lines.
            while (distSpan.IsGreaterThan(outlookerSet.InfillSpacing, Units.ToleranceDistance))
            {
                l1 = l1.ParallelDis(sign * outlookerSet.InfillSpacing);
                trussLines.Add(l1);
                distSpan = l1.ParallelDist(l2);
                // Checked again after moving the left line, so no right line is added once the gap
                // has already closed to one spacing or less.
                if (distSpan.IsGreaterThan(outlookerSet.InfillSpacing, Units.ToleranceDistance))
                {
                    l2 = l2.ParallelDis(signOpp * outlookerSet.InfillSpacing);
                    trussLines.Add(l2);
                    distSpan = l1.ParallelDist(l2);
                }
            }

            foreach (var l in trussLines)
            {
                FPoint nextPt;
                wallSegment.Seg2D.Intersect(l, out nextPt);

                // Each line's crossing with the wall segment becomes the truss location, and all
                // parapet trusses use right edge justification.
                CreateParapetTruss(autoFrameManager, nextPt, Daldaren.Shared.DisplayProperties.TrussEdge.Right);
            }
        }

        /// <summary>
        /// Returns the set's start and end lines, swapped when needed so that going from the start
        /// line to the end line follows the direction of the backspan support segment nearest the
        /// wall midpoint. Both lines are cut by that segment's line, and the vector between the two
        /// hits is compared with the segment's start-to-end vector.
        /// </summary>
        private void DetermineOrientaton(out LineEq startRunLine, out LineEq endRunLine)
        {
            startRunLine = outlookerSet.StartLine;
            endRunLine = outlookerSet.EndLine;

            var wallSegment = outlookerSet.PlaneReference.BaseEntitySegment;
            var wallClosestSupSegment = outlookerSet.BackspanSupport.ClosestEntitySegment(wallSegment.Seg2D.MidPoint);

            var wallEq = new LineEq(wallClosestSupSegment.Seg2D);
            FPoint s1, s2;
            wallEq.Intersect(startRunLine, out s1);
            wallEq.Intersect(endRunLine, out s2);
            Vector3D v1 = new Vector3D(new Point3D(s1, 0.0f), new Point3D(s2, 0.0f));
            Vector3D v2 = new Vector3D(new Point3D(wallClosestSupSegment.Seg2D.StartPoint, 0.0f), new Point3D(wallClosestSupSegment.Seg2D.EndPoint, 0.0f));

            if (!(v1.IsSameDirectionAs(v2)))
            {
                startRunLine = outlookerSet.EndLine;
                endRunLine = outlookerSet.StartLine;
            }
        }

        /// <summary>
        /// Builds one truss through the auto-frame manager's truss manager and stamps it with the
        /// parapet material's entity type. It then detaches the truss from the container it was
        /// created in and adds it to this set. Returns null when no truss is produced.
        /// </summary>
        private ITruss CreateParapetTruss(AutoFrameManager autoFrameManager, FPoint locationPoint, TrussEdge justification)
        {
            var trussContainer = SetupParapetTrussCreationDataContainer(locationPoint, justification);

            if (trussContainer != null)
            {
                var newTruss = autoFrameManager.TrussMgr.AutoCreateTruss(trussContainer);

                if (newTruss != null)
                {
                    newTruss.Properties.EntityTypeID = outlookerSet.Properties.ParapetMaterialProperties.MaterialPropertiesID;

                    ((IEntityContainer)newTruss.Parent).RemoveEntity(newTruss);

                    // After removal from its first parent the set becomes the truss's container,
                    // so clearing the set on the next fabrication removes the truss too.
                    outlookerSet.AddEntity(newTruss);
                }

                return newTruss;
            }

            return null;
        }

        /// <summary>
        /// Fills a creation container for a single-ply, non-girder gable truss spanning from the
        /// wall segment to the backspan support segment nearest the wall midpoint. The truss has
        /// vertical end cuts, a level bottom chord plane at the wall's height under the location
        /// point, and a top chord plane one top chord depth above it.
        /// </summary>
        private TrussCreationDataContainer SetupParapetTrussCreationDataContainer(FPoint locationPoint, TrussEdge justification)
        {
            TrussCreationDataContainer ret = new TrussCreationDataContainer();

            DesignPreferencesProperties designPrefsProp = JobPortal.Job.CreatePropertiesType<DisplayDesignPreferencesProperties>().GetBaseProperties() as DesignPreferencesProperties;

            // Tributary width is the larger of the set's infill spacing and the roof bottom chord
            // preference; for example 600 spacing against a 1200 preference gives 1200.
            ret.BottomChordTributaryWidth = Math.Max(outlookerSet.Properties.InfillSpacing, designPrefsProp.RoofBottomChordTributaryWidth);
            ret.TopAutoProfile = TopChordAutoProfile.Vertical;
            ret.BottomAutoProfile = BottomChordAutoProfile.FlatFromLeftBearing;

            ret.Plies = 1;
            ret.TopProfileIncludeNonIntersectedPlanes = false;
            ret.BottomProfileIncludeNonIntersectedPlanes = false;
            ret.TwoEdgeDef = false;
            ret.RespectPiggyBackPlane = false;

            ret.TopChordsPlanes.Clear();
            ret.BottomChordsPlanes.Clear();

            ret.MaterialProperties = TrussTypeMaterialProperties.NewInstance(outlookerSet.Properties.ParapetMaterialProperties);
            ret.TrussDepth = outlookerSet.Properties.ParapetVerticalMemberHeight;
            ret.BottomHeight = outlookerSet.Properties.ParapetVerticalMemberDropHeight;

            // The bottom chord plane is level at the height the 3D wall segment has directly above
            // the location point.
            Plane3D bottomChordPlane = Plane3D.CreateHorizontal(outlookerSet.PlaneReference.BaseEntitySegment.Seg3D.GetZfromXY(locationPoint));
            ret.BottomChordsPlanes.Add(new TrussPlane(bottomChordPlane));

            {
                ITrussMemberMaterial material;
                outlookerSet.Properties.ParapetMaterialProperties.GetTrussMemberMaterial(LormeNix.EntityTypes.EntityTypeMember.TopChord, out material);
                // The top chord plane is offset by the top chord material's depth, so depth and
                // bottom height come from the parapet properties while the chord planes follow the
                // wall.
                Plane3D topChordPlane = bottomChordPlane.ParallelPlane(material.MemberMaterial.SelectedInventoryMaterial.ActualDepth);
                ret.TopChordsPlanes.Add(new TrussPlane(topChordPlane));
            }

            var wallSegment = outlookerSet.PlaneReference.BaseEntitySegment;
            // Same nearest-segment lookup as DetermineOrientaton, so the right truss end matches
            // the segment used to orient the run.
            var wallClosestSupSegment = outlookerSet.BackspanSupport.ClosestEntitySegment(wallSegment.Seg2D.MidPoint);

            ret.TrussEnds.TCLeft = new TrussEnd(wallSegment);
            ret.TrussEnds.BCLeft = new TrussEnd(wallSegment);
            ret.TrussEnds.TCRight = new TrussEnd(wallClosestSupSegment);
            ret.TrussEnds.BCRight = new TrussEnd(wallClosestSupSegment);
            ret.Type = UserInputTrussType.Gable;
            ret.InputDesiredShapeTrussType = ShapeClass.Gable;
            ret.BCLeftEndCut = TrussProperties.TrussEndCut.Vertical;
            ret.BCRightEndCut = TrussProperties.TrussEndCut.Vertical;
            ret.TCLeftEndCut = TrussProperties.TrussEndCut.Vertical;
            ret.TCRightEndCut = TrussProperties.TrussEndCut.Vertical;

            ret.IsGirder = false;
            ret.ForceGirderFlag = false;
            ret.RafterType = TrussProperties.RafterTypes.SingleRafter;

            ret.EntitiesAlreadyCreated = new EntityCollection();
            ret.IsTrimmed = true;

            // The reference segment runs from the location's foot on the wall line to its foot on
            // the support line, fixing where the truss spans between them.
            FPoint pStart = wallSegment.Eq2D.Project(locationPoint);
            FPoint pEnd = wallClosestSupSegment.Eq2D.Project(locationPoint);

            ret.ReferenceSegment = new LineSeg(pStart, pEnd);

            ret.Justification = justification;

            return ret;
        }

        /// <summary>
        /// Create all dependents for this daddy.
        /// Including labels, child entities etc.
        /// </summary>
        public void CreateAllLabels()
        {
            // Regenerates labels without refabricating. The set label comes first, then a label
            // for each fascia and each blocking container among the set's descendants, then the
            // remaining child labels and the anchor.
            outlookerSet.CalculateHandleLocation();
            LabelGenerator.CreateOutlookerFramingLabel(outlookerSet, JobPortal);

            foreach (IRoofFascia fascia in EntityEnumerableUtilities.GetAllEntitiesOfType(outlookerSet, typeof(IRoofFascia), true))
            {
                fascia.Label = FasciaMgr.CreateFasciaLabel(fascia);
            }

            foreach (IRoofAccessoryContainerEntity container in EntityEnumerableUtilities.GetAllEntitiesOfType(outlookerSet, typeof(IRoofAccessoryContainerEntity), true))
            {
                BlockingMgr.CreateAccessoryLabels(container);
            }
            LabelGenerator.CreateLabels(outlookerSet, JobPortal);
            outlookerSet.Label.UpdateAnchor();
        }

        /// <summary>
        /// Must not be called until the infill has been fabricated.
        /// Void area created by infill requires this to have already occured.
        /// This will extend overlapped fascia when justified the same way.
        /// If the opposite justification, or one exists on one side only
        /// then nothing will happen.
        /// </summary>
        public void AdjustExistingFascia()
        {
            // Collects automatic fascia on this set's roof plane from the containing level; the
            // first one found fixes the justification that the rest are compared with.
            List<IRoofFascia> planeFascias = new List<IRoofFascia>();

            // Determine justification
            FasciaJustification justification = FasciaJustification.RightTrim;
            bool sameSites = true;
            bool firstTime = true;

            EntityCollection ents = EntityEnumerableUtilities.GetAllEntitiesOfType(outlookerSet.Plane.ContainingLevel, typeof(IRoofFascia), true);

            foreach (IRoofFascia aFascia in ents)
            {
                // Only fascia on the same roof plane and flagged automatic are candidates for
                // clipping; others are never touched.
                if (aFascia.RoofPlane == outlookerSet.Plane && aFascia.Properties.AutomaticFascia)
                {
                    if (firstTime)
                    {
                        firstTime = false;
                        justification = aFascia.Properties.Justification;
                    }
                    else
                    {
                        if (justification != aFascia.Properties.Justification)
                        {
                            sameSites = false;
                        }
                    }

                    planeFascias.Add(aFascia);
                }
            }

            // When no fascia matched, the default RightTrim is compared here, but the clipping
            // below then works on an empty list.
            if (justification != Properties.EaveFasciaJustification)
            {
                sameSites = false;
            }

            // Mixed justifications, or ones that differ from this set's eave fascia justification,
            // leave every existing fascia as it is.
            if (!sameSites)
            {
                return;
            }

            if (Properties.RakeFasciaType != OutlookerFasciaType.None)
            {
                // A null result for the configured rake type skips rake clipping but still lets
                // the eave step run.
                IRoofFascia newRakeFascia = outlookerSet.RakeFascia(Properties.RakeFasciaType);
                if (newRakeFascia != null)
                {
                    // Existing fascia are clipped to the overhang line, between the new rake
                    // fascia's start and end trim lines.
                    LineEq refLine = newRakeFascia.EndTrimDetail.Eq2D;
                    LineEq startLine = newRakeFascia.StartTrimDetail.Eq2D;
                    LineEq o = new LineEq(outlookerSet.OverhangSeg);

                    if (sameSites)
                    {
                        ClipExistingFasciasToNewFascia(o, startLine, refLine, planeFascias);
                    }
                }
            }

            if (Properties.EaveFasciaType != OutlookerFasciaType.None && outlookerSet.HasEave)
            {
                IRoofFascia newEaveFascia = outlookerSet.EaveFascia(Properties.EaveFasciaType);

                if (newEaveFascia != null)
                {
                    // For the eave, the reference is the set's start line and the trims come from
                    // the new eave fascia itself.
                    LineEq refLine = new LineEq(outlookerSet.StartLine);
                    LineEq startLine = newEaveFascia.StartTrimDetail.Eq2D;
                    LineEq endLine = newEaveFascia.EndTrimDetail.Eq2D;

                    if (sameSites)
                    {
                        ClipExistingFasciasToNewFascia(refLine, startLine, endLine, planeFascias);
                    }
                }
            }
        }

        // Only supports one support on left and right only
        private void GetJustifications(out bool rightJustifyStartOutlooker)
        {
            // Tests which side of the polygon edge from vertex 0 to vertex 3 the polygon centre
            // lies on; a positive WhichSide result right justifies the first outlooker.
            FPoint truePlanCentre = outlookerSet.FabricationPoly.Centre();
            LineSeg side1 = new LineSeg(outlookerSet.FabricationPoly[0], outlookerSet.FabricationPoly[3]);

            rightJustifyStartOutlooker = side1.WhichSide(truePlanCentre) > 0;
        }

        private IManageFasciaCreation FasciaMgr
        {
            // Looked up from the job's managers on every access; the cast gives null if no manager
            // of this interface is registered.
            get { return JobPortal.Managers.FindManager(typeof(IManageFasciaCreation)) as IManageFasciaCreation; }
        }

        private static void ClipExistingFasciasToNewFascia(LineEq fasciaLine, LineEq startLine, LineEq endLine, List<IRoofFascia> existingFascias)
        {
            // Passed by reference to ClipToLines; when it comes back true the fascia is deleted
            // through its parent.
            bool debug = false;

            foreach (IRoofFascia aFascia in existingFascias)
            {
                aFascia.ClipToLines(fasciaLine, startLine, endLine, ref debug);

                if (debug)
                {
                    aFascia.Parent.InitiateEntityDelete(aFascia);
                }
            }
        }
        

        /// <summary>
        /// Creates fascia for the outlooker.
        /// </summary>
        private void CreateFascia(List<IBackspanSupport> supports)
        {
            // A set without a roof plane cannot host fascia, so neither rake nor eave fascia is
            // created.
            if (outlookerSet.Plane == null)
            {
                return;
            }

            // Rake fascia
            if (Properties.RakeFasciaType != OutlookerFasciaType.None)
            {
                outlookerSet.RakeFascia(Properties.RakeFasciaType);
                // Outlooker framing start & end line
                LineSeg overhangSeg = outlookerSet.OverhangSeg;
                // By default the rake runs between the start line and the end line along the
                // overhang segment.
                LineEq startLine = new LineEq(outlookerSet.StartLine);

                // When both rake and eave fascia are lean and either end has an eave, two specific
                // application configurations start the rake at the outer eave fascia line instead.
                if (Properties.EaveFasciaType == OutlookerFasciaType.Lean && Properties.RakeFasciaType == OutlookerFasciaType.Lean)
                {
                    if (outlookerSet.HasEave || outlookerSet.HasEaveAtEnd)
                    {
                        if (LormeNix.Settings.ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SyrolorCustomer) ||
                            LormeNix.Settings.ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SouthPacificOutlooker))
                        {
                            startLine = outlookerSet.OuterEaveFasciaLine;
                        }
                    }
                }

                LineEq endLine = new LineEq(outlookerSet.EndLine);
                LineEq refLine = new LineEq(overhangSeg);

                CreateRakeFascia(outlookerSet, refLine, startLine, endLine, FasciaMgr);
            }

            // Eave fascia
            if (Properties.EaveFasciaType != OutlookerFasciaType.None)
            {
                // One eave fascia is created for each end that has an eave, so a set can get none,
                // one or two.
                List<LineEq> eaveLines = new List<LineEq>();
                if (outlookerSet.HasEave)
                {
                    eaveLines.Add(new LineEq(outlookerSet.StartLine));
                }
                if (outlookerSet.HasEaveAtEnd)
                {
                    eaveLines.Add(new LineEq(outlookerSet.EndLine));
                }

                foreach (LineEq refLine in eaveLines)
                {
                    // Both eaves use the same pair of trim lines; each eave segment runs between
                    // their crossings with that eave's reference line.
                    Tuple<LineEq, LineEq> trimLines = OutlookerUtil.CalculateEaveFasciaTrimLines(outlookerSet);

                    LineSeg eaveSeg = new LineSeg(trimLines.Item1.Intersect(refLine), trimLines.Item2.Intersect(refLine));

                    // Eave segments overlapping the vertical cut of a northlight clipping plane
                    // get no eave fascia.
                    if (!IsSegOnNorthlightVertical(eaveSeg))
                    {
                        outlookerSet.ExternalFascia(eaveSeg, Properties.EaveFasciaType);
                        CreateEaveFascia(outlookerSet, refLine, trimLines.Item1, trimLines.Item2, FasciaMgr);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the set's eave settings onto new fascia properties. A lean outlooker fascia type
        /// becomes a lean fascia and any other type a structural one. The justification, analysis
        /// info and material come from the eave settings.
        /// </summary>
        private IAddinRoofSolid CreateEaveFascia(Daldaren.Entity.OutlookerFraming outlookerSet, LineEq refLine, LineEq startTrimLine, LineEq endTrimLine, IManageFasciaCreation fasciaMgr)
        {
            RoofFasciaProperties props = new RoofFasciaProperties();

            props.FasciaType = (outlookerSet.Properties.EaveFasciaType == OutlookerFasciaType.Lean) ? FasciaType.Lean : FasciaType.Structural;
            props.Justification = Properties.EaveFasciaJustification;
            props.AnalysisInfo = MaterialAnalysisInfo.New(outlookerSet.Properties.EaveFasciaAnalysisInfo);
            props.Material = DesignMaterialSelection.NewInstance(outlookerSet.Properties.EaveFasciaMaterial.ApplicationCategory, outlookerSet.Properties.EaveFasciaMaterial);

            return CreateFascia(outlookerSet, props, refLine, startTrimLine, endTrimLine, fasciaMgr);
        }

        /// <summary>
        /// Same mapping from the rake settings. The created fascia is also passed to the fascia
        /// manager's automatic clip to the roof plane.
        /// </summary>
        private static IAddinRoofSolid CreateRakeFascia(Daldaren.Entity.OutlookerFraming outlookerSet, LineEq refLine, LineEq startTrimLine, LineEq endTrimLine, IManageFasciaCreation fasciaMgr)
        {
            RoofFasciaProperties props = new RoofFasciaProperties();

            props.FasciaType = (outlookerSet.Properties.RakeFasciaType == OutlookerFasciaType.Lean) ? FasciaType.Lean : FasciaType.Structural;
            props.Justification = outlookerSet.Properties.RakeFasciaJustification;
            props.AnalysisInfo = MaterialAnalysisInfo.New(outlookerSet.Properties.RakeFasciaAnalysisInfo);
            props.Material = DesignMaterialSelection.NewInstance(outlookerSet.Properties.RakeFasciaMaterial.ApplicationCategory, outlookerSet.Properties.RakeFasciaMaterial);

            var fascia = CreateFascia(outlookerSet, props, refLine, startTrimLine, endTrimLine, fasciaMgr);

            fasciaMgr.AutoClipRakeFasciaToPlane(fascia);

            return fascia;
        }

        /// <summary>
        /// Shared last step for eave and rake fascia. It applies the set-wide trim, length override
        /// and supply settings with zero offsets and marks the fascia as framing-generated. It then
        /// builds the fascia on the set's plane, adds it to the set, and labels it only when the
        /// set is in the job.
        /// </summary>
        private static IAddinRoofSolid CreateFascia(Daldaren.Entity.OutlookerFraming outlookerSet, RoofFasciaProperties fasciaProps, LineEq refLine, LineEq startTrimLine, LineEq endTrimLine, IManageFasciaCreation fasciaMgr)
        {
            OutlookerFramingProperties props = outlookerSet.Properties;

            fasciaProps.TrimMembers = props.FasciaTrimToMembers;
            fasciaProps.LengthOverride = props.LengthOverrideFacsia;
            fasciaProps.Supplied = props.IncludeMaterials;
            fasciaProps.VerticalOffset = 0.0f;
            fasciaProps.HorizontalOffset = 0.0f;
            fasciaProps.AutomaticByFraming = true;

            IRoofFascia newFascia = RoofFasciaFactory.NewInstance(outlookerSet.Plane, fasciaProps, refLine, startTrimLine, endTrimLine, outlookerSet, outlookerSet.Properties.OutlookersFabricationType);

            if (newFascia != null)
            {
                outlookerSet.AddEntity(newFascia);

                if (outlookerSet.ContainedInJob)
                {
                    newFascia.Label = fasciaMgr.CreateFasciaLabel(newFascia);
                }
            }

            return newFascia;
        }

        /// <summary>
        /// Lays out all infill. Vergeside sets with battens in the run direction get one centred
        /// member per batten and stop there. Otherwise heel members over eaves are made first.
        /// Outriggers with battens in the run direction then get batten members. The general path
        /// places the first outlooker, heel blocking infill, the high-heel member and an evenly
        /// spaced run between them, and optional eave-overhang infill follows.
        /// </summary>
        private void CreateInfill(bool rightJustifyFirstOutlooker, List<IBackspanSupport> supports)
        {
            // The lean rake fascia is preferred as each member's start support, with the
            // structural one as fallback; both may be absent.
            IRoofFascia rakeFascia = outlookerSet.RakeFascia(OutlookerFasciaType.Lean);
            if (rakeFascia == null)
            {
                rakeFascia = outlookerSet.RakeFascia(OutlookerFasciaType.Structural);
            }
            LineEq innerRakeFascia = outlookerSet.InnerRakeFasciaLine;

            // Outlooker framing start & end line
            IBackspanSupport endSupport = OutlookerUtil.GetInfillEndSupport(outlookerSet, supports);
            LineEq innerBackspan = outlookerSet.InnerBackspanLine;

            // Piggyback sets use a plane offset by the support's top chord depth; every other type
            // uses the set's own plane (see InfillPlaneEq).
            Plane3D infillPlaneTop = InfillPlaneEq;

            float notchDepth, notchWidth;
            outlookerSet.GetInfillNotchInfo(out notchDepth, out notchWidth);
            // Members start centred on their lines; later steps switch the justification before
            // each group is created.
            OutlookerInfillEntityProperties infillProps = new OutlookerInfillEntityProperties(outlookerSet.InfillMemberMaterial, outlookerSet.InfillMaterialAnalysisInfo,
                Properties.Type, Properties.InfillOrientation, OoPlaneRefAxis.Center, Properties.IncludeMaterials);

            // Vergeside outlooker with batten
            if ((Properties.Type == OutlookerSetType.Vergeside) && (Properties.CantileverBattenInfillType == CantileverBattenInfillPlacement.BattensRunDirection))
            {
                LineEqArray battenLines = GetBattenLines();
                if (battenLines.Count > 0)
                {
                    infillProps.Justification = OoPlaneRefAxis.Center;
                    foreach (LineEq battenLine in battenLines)
                    {
                        CreateInfillEntity(infillProps, battenLine, rakeFascia, innerRakeFascia, endSupport, innerBackspan, notchDepth, notchWidth, false, false, supports);
                    }
                    // Returning here skips heel members and the general layout whenever at least
                    // one batten crosses the overhang; with none, the general path runs instead.
                    return;
                }
            }

            float memberWidthPlan = outlookerSet.InfillMaterialWidth;
            float memberDepthPlan = outlookerSet.InfillMemberDepth;

            // Everything else
            float memberWidth = memberWidthPlan * Properties.InfillPly;
            // Total width is plan width times ply count, and multiplying by the plane's C term
            // gives the pitched thickness used in clearances; for example 45 by 2 plies is 90, and
            // with C of 0.9 that gives 81.
            float memberWidthPitchedThick = memberWidth * infillPlaneTop.PositiveZPlane().C;

            // The first line is offset from the heel or start line. The last defaults to the
            // fabrication end line, but for run-end starts on piggyback, lean-to or high-eave sets
            // it becomes the infill end line. Either way it is then moved in by the high-heel or
            // ridge offset.
            LineEq firstOutlookerLine = GetFirstOutlookerLine(rightJustifyFirstOutlooker, memberDepthPlan, infillPlaneTop, supports);
            LineEq lastOutlookerLine = outlookerSet.FabricationEndLine;
            if (Properties.InfillStartLocation == OutlookerInfillStartLocation.RunEnd)
            {
                // Need to run infill on low side in piggyback outlookers too but might need to be bearable
                if (outlookerSet.Properties.Type == OutlookerSetType.Piggyback || outlookerSet.Properties.Type == OutlookerSetType.Leanto || outlookerSet.HasEaveAtEnd)
                {
                    lastOutlookerLine = outlookerSet.InfillEndLine(supports);
                }
            }
            lastOutlookerLine = GetLastOutlookerLine(rightJustifyFirstOutlooker, memberDepthPlan, lastOutlookerLine);

            // The points where the first and last lines meet the inner rake fascia line drive the
            // side and distance tests that follow.
            FPoint firstPt = firstOutlookerLine.Intersect(innerRakeFascia);
            FPoint lastPt = lastOutlookerLine.Intersect(innerRakeFascia);
            List<ICommonWallStructural> wallSupports = outlookerSet.FindIntersectingRakedWalls();

            if (outlookerSet.HasEave)
            {
                // The start-eave heel member runs from firstPt toward lastPt.
                CreateOverhangHeelMember(supports, wallSupports, memberWidthPitchedThick, rakeFascia, innerRakeFascia, infillProps, rightJustifyFirstOutlooker, firstPt, lastPt, false);
            }

            if (outlookerSet.HasEaveAtEnd &&
                Properties.InfillStartLocation != OutlookerInfillStartLocation.RiseEnd)
            {
                // At the far eave firstPt and lastPt swap roles; a rise-end infill start leaves
                // the far eave without a heel member.
                CreateOverhangHeelMember(supports, wallSupports, memberWidthPitchedThick, rakeFascia, innerRakeFascia, infillProps, rightJustifyFirstOutlooker, lastPt, firstPt, true);
            }

            // Outrigger outlooker runing parallel to rakes
            if ((Properties.Type == OutlookerSetType.Outrigger) && (Properties.OutriggerBattenInfillType == OutriggerBattenInfillPlacement.BattensRunDirection))
            {
                LineEqArray battenLines = GetBattenLines();
                if (battenLines.Count > 0)
                {
                    infillProps.Justification = OoPlaneRefAxis.Center;
                    var heelMemberLine = outlookerSet.HeelLine(supports);
                    var refPt = heelMemberLine.Intersect(innerRakeFascia);
                    // Battens within three notch widths of where the heel line meets the inner
                    // rake are skipped; with a 45 notch width that is anything closer than 135.
                    float minDist = (3.0f * notchWidth);
                    foreach (LineEq battenLine in battenLines)
                    {
                        FPoint batPt = battenLine.Intersect(innerRakeFascia);
                        if (refPt.Distance(batPt) >= minDist)
                        {
                            CreateInfillEntity(infillProps, battenLine, rakeFascia, innerRakeFascia, endSupport, innerBackspan, notchDepth, notchWidth, false, false, supports);
                        }
                    }
                    return;
                }
            }

            // Create heel member.
            var supports2 = new List<IBackspanSupport>(supports);

            // This logic only supports one support on left and right only
            if ((outlookerSet.FabricationStartLine.Fsign(firstPt) != outlookerSet.FabricationEndLine.Fsign(firstPt)) &&
                (firstOutlookerLine.ParallelDist(outlookerSet.FabricationStartLine) < lastOutlookerLine.ParallelDist(outlookerSet.FabricationStartLine)))
            {
                // Reached only when firstPt lies between the fabrication start and end lines and
                // the first line is nearer the start than the last line is; otherwise no regular
                // infill or heel blocking is laid out.
                OoPlaneRefAxis heelJustification;
                // A zero heel offset in the Asia-Pacific configuration centres the heel member;
                // otherwise it is set to the back or front face depending on the first outlooker's
                // justification.
                if (_isAsiaPacific && FloatingPointExtensions.IsZero(Properties.InfillHeelOffset, 0.0f))
                {
                    heelJustification = OoPlaneRefAxis.Center;
                }
                else
                {
                    heelJustification = rightJustifyFirstOutlooker ? OoPlaneRefAxis.Back : OoPlaneRefAxis.Front;
                }
                infillProps.Justification = heelJustification;
                // The first outlooker uses its own ply count; the regular ply is restored before
                // the high-heel and spaced members.
                infillProps.Ply = Properties.FirstInfillPly;
                CreateInfillEntity(infillProps, firstOutlookerLine, rakeFascia, innerRakeFascia, endSupport, innerBackspan, notchDepth, notchWidth, false, false, supports);
                // Blocking infill fills the gap between the heel line and the first outlooker, and
                // again at the far eave for run-end starts.
                CreateBlockingInfillMembers(outlookerSet.HeelLine(supports), infillProps, firstOutlookerLine, rakeFascia, innerRakeFascia,
                    endSupport, innerBackspan, firstPt, lastPt, supports, outlookerSet.Properties.InfillBlockingRunDirection, wallSupports);

                if (outlookerSet.HasEaveAtEnd && (Properties.InfillStartLocation == OutlookerInfillStartLocation.RunEnd))
                {
                    CreateBlockingInfillMembers(outlookerSet.InfillEndLine(supports), infillProps, lastOutlookerLine, rakeFascia, innerRakeFascia,
                        endSupport, innerBackspan, lastPt, firstPt, supports, outlookerSet.Properties.InfillBlockingRunDirection, wallSupports);
                }

                float dist = firstOutlookerLine.Distance(lastPt);
                float heelMemberWidth = memberWidthPlan * Properties.FirstInfillPly * infillPlaneTop.PositiveZPlane().C;
                // Regular infill needs lastPt to be at least the heel member's pitched width plus
                // one pitched member thickness away, on the same side of firstPt as the start
                // line's point. Example: 45 wide, 1 ply, C 0.9 gives 40.5, and adding 81 makes the
                // limit 121.5.
                if (dist >= heelMemberWidth + memberWidthPitchedThick &&
                    (firstPt.Sign(lastPt) == outlookerSet.FabricationStartLine.Intersect(innerRakeFascia).Sign(lastPt)))
                {
                    infillProps.Justification = rightJustifyFirstOutlooker ? OoPlaneRefAxis.Front : OoPlaneRefAxis.Back;
                    infillProps.Ply = Properties.InfillPly;
                    // The member at the last line is skipped when IsInfillRequiredAtHighHeel says
                    // the high heel needs none.
                    if (IsInfillRequiredAtHighHeel())
                    {
                        CreateInfillEntity(infillProps, lastOutlookerLine, rakeFascia, innerRakeFascia, endSupport, innerBackspan, notchDepth, notchWidth, false, false, supports);
                    }
                    float spacing = CalculatePlanViewDistance(outlookerSet.InfillSpacing);
                    // Spacing is converted to plan view and negated for right-justified sets so
                    // the run steps from the first line toward the last.
                    if (rightJustifyFirstOutlooker) { spacing *= -1; }

                    // The clearance is one and a half pitched member widths plus the tolerance;
                    // for example 90 total width with C 0.9 gives 121.5 plus tolerance.
                    float memberWidthTotalThick = memberWidth * 1.5f * (float)Math.Abs(infillPlaneTop.C) + Units.ToleranceDistance;
                    LineEq layoutStartLine;
                    float remainingDist;
                    FPoint layoutStartPt;
                    int numOfMembers;
                    if (outlookerSet.Properties.Type == OutlookerSetType.Piggyback || outlookerSet.Properties.Type == OutlookerSetType.Leanto)
                    {
                        // Piggyback and lean-to sets start one spacing beyond the first
                        // outlooker's offset from the fabrication start line, with the offset sign
                        // matched to the spacing direction.
                        float startOffset = outlookerSet.FabricationStartLine.Distance(firstOutlookerLine.Intersect(innerRakeFascia));
                        if (rightJustifyFirstOutlooker) { startOffset *= -1; }
                        layoutStartLine = outlookerSet.FabricationStartLine.ParallelVectorDis(spacing + startOffset);
                        remainingDist = layoutStartLine.Distance(lastPt);
                        infillProps.Justification = rightJustifyFirstOutlooker ? OoPlaneRefAxis.Back : OoPlaneRefAxis.Front;
                    }
                    else
                    {
                        if (_isAsiaPacific)
                        {
                            // Allow for non-perpendicular products
                            LineEq heelRefLine = outlookerSet.HeelLine(supports);
                            // This offset is measured from the heel line rather than the start
                            // line, so the layout follows a heel line that is not square to the
                            // run.
                            var existingOffset = heelRefLine.Distance(firstOutlookerLine.Intersect(innerRakeFascia));
                            if (rightJustifyFirstOutlooker)
                            {
                                existingOffset *= -1;
                            }
                            layoutStartLine = heelRefLine.ParallelVectorDis(spacing + existingOffset);
                        }
                        else
                        {
                            // Independent Fascia Platform
                            LineEq refLayoutLine = outlookerSet.FabricationStartLine;
                            var existingOffset = refLayoutLine.Distance(firstOutlookerLine.Intersect(innerRakeFascia));
                            // Other configurations snap to whole spacings from the fabrication
                            // start line, taking the first multiple that clears the first
                            // outlooker plus the clearance. Example: offset 150, clearance 121.5
                            // and spacing 600 give floor(271.5/600)+1 = 1. An offset of 550 gives
                            // floor(671.5/600)+1 = 2.
                            var monitor = (int)Math.Floor(Math.Abs((existingOffset + memberWidthTotalThick) / spacing)) + 1;

                            layoutStartLine = refLayoutLine.ParallelVectorDis(spacing * monitor);
                        }
                        
                        // The snapped line is shifted by half the heel member's pitched width to
                        // match a front or back heel justification; a centred heel leaves it in
                        // place.
                        switch (heelJustification)
                        {
                            case OoPlaneRefAxis.Center:
                                break;
                            case OoPlaneRefAxis.Front:
                                layoutStartLine = layoutStartLine.ParallelVectorDis(heelMemberWidth / 2.0f);
                                break;
                            default:
                                layoutStartLine = layoutStartLine.ParallelVectorDis(-heelMemberWidth / 2.0f);
                                break;
                        }

                        remainingDist = layoutStartLine.Distance(lastPt);
                        infillProps.Justification = OoPlaneRefAxis.Center;
                    }

                    layoutStartPt = layoutStartLine.Intersect(innerRakeFascia);
                    // No spaced members are made once the layout start has crossed the last line.
                    // Otherwise count = floor(|(remaining - clearance)/spacing|)+1, so 3000
                    // remaining, 121.5 clearance and 600 spacing gives 4 + 1 = 5 members.
                    numOfMembers = (lastOutlookerLine.Fsign(layoutStartPt) != lastOutlookerLine.Fsign(firstPt))
                        ? 0
                        : (int)Math.Floor(Math.Abs((remainingDist - memberWidthTotalThick) / spacing)) + 1;

                    CreateInfillEntity(infillProps, layoutStartLine, numOfMembers, spacing, rakeFascia, innerRakeFascia, endSupport, innerBackspan, notchDepth, notchWidth, supports);
                }
            }

            // Eave-overhang infill is for piggyback and lean-to sets, and for outriggers in the
            // Asia-Pacific configuration, when the set's property requests it.
            if (outlookerSet.Properties.IncludeEaveOverhangInfill && 
                (outlookerSet.Properties.Type == OutlookerSetType.Piggyback || outlookerSet.Properties.Type == OutlookerSetType.Leanto || (_isAsiaPacific && outlookerSet.Properties.Type == OutlookerSetType.Outrigger)))
            {
                // Eaves shorter than 200 mm, converted to internal units, get no overhang infill.
                float minEaveLengthForInfillOverhang = UnitsFactory.DefaultInstance.DistanceToInternal(200.0f, Units.LengthUnits.MM);
                bool includeInfillOverhang = true;
                if (outlookerSet.HasEave)
                {
                    var startPoint = innerRakeFascia.Intersect(outlookerSet.StartLine);
                    var heelLine = outlookerSet.HeelLine(supports);
                    var innerHeel = innerRakeFascia.Intersect(heelLine);
                    // Skipped when the start point is no further from the end line than the inner
                    // heel point is, meaning no overhang lies beyond the heel.
                    if (outlookerSet.EndLine.DistanceSq(startPoint) - outlookerSet.EndLine.DistanceSq(innerHeel) <= Units.ToleranceDistance)
                    {
                        includeInfillOverhang = false;
                    }
                    else if (outlookerSet.Plane.Properties.Overhang < minEaveLengthForInfillOverhang)
                    {
                        includeInfillOverhang = false;
                    }

                    if (includeInfillOverhang)
                    {
                        // The eave layout steps away from the heel into the overhang, which is
                        // opposite to the main run's step direction.
                        int sign = (rightJustifyFirstOutlooker) ? 1 : -1;
                        LineEq eaveOutlookerLine = GetFirstOutlookerLineUnderEave(heelLine, sign, memberDepthPlan, infillPlaneTop, supports2, outlookerSet.Plane.Properties.Overhang);
                        if (eaveOutlookerLine != null)
                        {
                            float spacing = CalculatePlanViewDistance(outlookerSet.InfillSpacing);
                            // Members fit between the first eave line and the overhang segment's
                            // first point; for example 700 distance, 81 thickness and 300 spacing
                            // give (int)(619/300)+1 = 3.
                            int numOfMembers = (int)((eaveOutlookerLine.Distance(outlookerSet.OverhangSeg[0]) - memberWidthPitchedThick) / spacing) + 1;
                            spacing *= sign;
                            infillProps.Justification = rightJustifyFirstOutlooker ? OoPlaneRefAxis.Front : OoPlaneRefAxis.Back;
                            CreateInfillEntity(infillProps, eaveOutlookerLine, numOfMembers, spacing, rakeFascia, innerRakeFascia, endSupport, innerBackspan, notchDepth, notchWidth, supports);
                        }
                    }
                }
                if (outlookerSet.HasEaveAtEnd)
                {
                    var heelLine = outlookerSet.InfillEndLine(supports);
                    // The far eave's overhang is the distance from the end line to the infill end
                    // line, and it must exceed the 200 mm minimum.
                    var overhangDistance = outlookerSet.EndLine.ParallelDist(heelLine);
                    if (overhangDistance > minEaveLengthForInfillOverhang)
                    {
                        int sign = (rightJustifyFirstOutlooker) ? -1 : 1;
                        LineEq eaveOutlookerLine = GetFirstOutlookerLineUnderEave(heelLine, sign, memberDepthPlan, infillPlaneTop, supports2, overhangDistance);
                        if (eaveOutlookerLine != null)
                        {
                            float spacing = CalculatePlanViewDistance(outlookerSet.InfillSpacing);
                            // Uses the overhang segment's second point, the far-eave end, and the
                            // sign opposite to the start eave's.
                            int numOfMembers = (int)((eaveOutlookerLine.Distance(outlookerSet.OverhangSeg[1]) - memberWidthPitchedThick) / spacing) + 1;
                            spacing *= sign;
                            infillProps.Justification = rightJustifyFirstOutlooker ? OoPlaneRefAxis.Front : OoPlaneRefAxis.Back;
                            CreateInfillEntity(infillProps, eaveOutlookerLine, numOfMembers, spacing, rakeFascia, innerRakeFascia, endSupport, innerBackspan, notchDepth, notchWidth, supports);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates and fabricates one infill entity along refLine. For non-heel members on
        /// non-vergeside sets, the member ends at the alternate trim instead of endTrim when that
        /// trim meets refLine closer to the start. That alternate end is supported by the lean eave
        /// fascia or, failing that, the structural one.
        /// </summary>
        private void CreateInfillEntity(OutlookerInfillEntityProperties props, LineEq refLine, ILinearStructural startSupport, LineEq startTrim,
            ILinearStructural endSupport, LineEq endTrim, float notchDepth, float notchWidth, bool isHeelMember, bool isHeelBlock, List<IBackspanSupport> supports)
        {
            LineEq overhangInnerLine = endTrim;
            ILinearStructural endingSupport = endSupport;
            if (!isHeelMember && (props.Type != OutlookerSetType.Vergeside))
            {
                LineEq alternateLine = AlternateEndTrim(refLine);
                // Alternate lines parallel to refLine are ignored because they give no usable
                // crossing.
                if ((alternateLine != null) && !alternateLine.IsParallel(refLine, Units.ToleranceAngle))
                {
                    FPoint refLineStart = refLine.Intersect(startTrim);
                    // Squared distances from the start-trim point along refLine decide which trim
                    // the member reaches first.
                    if (refLineStart.DistanceSq(refLine.Intersect(endTrim)) > refLineStart.DistanceSq(refLine.Intersect(alternateLine)))
                    {
                        endingSupport = outlookerSet.EaveFascia(OutlookerFasciaType.Lean);
                        if (endingSupport == null)
                        {
                            endingSupport = outlookerSet.EaveFascia(OutlookerFasciaType.Structural);
                        }
                        overhangInnerLine = alternateLine;
                    }
                }
            }
            OutlookerInfillBase firstLayoutLeft = OutlookerInfillFactory.Create(outlookerSet.Properties, props, outlookerSet.PlaneReference, refLine,
                startSupport, startTrim, endingSupport, overhangInnerLine, notchDepth, notchWidth, isHeelMember, isHeelBlock, supports, outlookerSet.OverhangLine);

            // The factory can return null, and then nothing is added. Otherwise the entity joins
            // the set before its own Fabricate is called.
            if (firstLayoutLeft != null)
            {
                outlookerSet.AddEntity(firstLayoutLeft);
                firstLayoutLeft.Fabricate();
            }
        }

        /// <summary>
        /// Offers a nearer end trim for infill. With an eave it is the inner eave fascia line.
        /// Without one, on a non-absolute plane reference, it is the start line if refLine crosses
        /// the start segment built along the inner backspan line. In every other case it is null.
        /// </summary>
        private LineEq AlternateEndTrim(LineEq refLine)
        {
            // Eave preferred computing.
            if (outlookerSet.HasEave)
            {
                return outlookerSet.InnerEaveFasciaLine;
            }

            // Create a new line segment of the alternate end trim and compute against a provided reference line
            // ... and return the LineEq of the start line if this new line segment intersects the reference line.
            if (!(outlookerSet.HasEave) && !((EntitySegment)outlookerSet.PlaneReference).IsAbsoluteEntitySegment)
            {
                LineSeg altTrimSeg = OutlookerUtil.CalculateStartSegmentAlongSide((EntitySegment)outlookerSet.PlaneReference, outlookerSet.InnerBackspanLine);
                FPoint intersectPt;
                if (refLine.Intersect(altTrimSeg, out intersectPt))
                {
                    return outlookerSet.StartLine;
                }
            }

            // For all other cases we can simply return null as it is really only a possibility for alternate
            // usage by the eave side.
            return null;
        }

        /// <summary>
        /// Fills the gap between the heel line and the first layout line with short members at the
        /// infill spacing, clipped at the innermost support surface. Members step from the heel
        /// toward lastPt; a 1500 gap with 600 spacing gives members at 600 and 1200 and stops
        /// before 1800.
        /// </summary>
        private void CreateBlockingInfillMembers(LineEq heelLine, OutlookerInfillEntityProperties infillProps, LineEq firstLayoutLine,
            ILinearStructural startSupport, LineEq startTrim, ILinearStructural endSupport, LineEq endTrim, FPoint firstPt, FPoint lastPt,
            List<IBackspanSupport> supports, OutlookerInfillBlockingRunDirection infillBlockingRunDirection, List<ICommonWallStructural> wallSupports = null)
        {
            float dist = firstLayoutLine.ParallelDist(heelLine);
            // A null list is treated as empty so the support count check below can run.
            supports = supports ?? new List<IBackspanSupport>();

            // Gaps no larger than one infill spacing get no blocking infill.
            if (dist.IsGreaterThan(Properties.InfillSpacing, Units.ToleranceDistance))
            {
                float spacing = (CalculatePlanViewDistance(outlookerSet.InfillSpacing) * heelLine.Fsign(lastPt));
                LineEqArray supportLines = new LineEqArray();

                // The blocking's plan thickness is its width for vertical orientation and its
                // depth for flat, and half of it is laid either side of each blocking reference
                // line.
                float orientedHt = (Properties.InfillOrientation == Orientation.Vertical) ? Properties.BlockingMaterial.SelectedInstanceMaterial.ActualWidth :
                    Properties.BlockingMaterial.SelectedInstanceMaterial.ActualDepth;
                if (supports.Count > 0)
                {
                    // Determine the first support
                    IBackspanSupport support = GetFirstIntersectingSupport(supports, heelLine.ParallelDis(spacing));
                    // The support crossed by the first blocking line, or the first support if none
                    // is crossed, contributes its edges. Stacked two-vertical outriggers with
                    // blocking also add lines either side of the blocking centreline.
                    supportLines.Add(support.Edges);

                    if (Properties.IncludeOutriggerBlocking &&
                        Properties.Type == OutlookerSetType.Outrigger &&
                        Properties.StackedTopChord == TrussStackedChord.TwoVertical)
                    {
                        LineEq eqn = GetBlockingReferenceLine(support);
                        supportLines.Add(eqn.ParallelDis(-orientedHt * 0.5f));
                        supportLines.Add(eqn.ParallelDis(orientedHt * 0.5f));
                    }
                }
                else if (wallSupports?.Count > 0 && _isAsiaPacific)
                {
                    // Without backspan supports, the Asia-Pacific configuration uses the first
                    // raked wall, but only when the first blocking line crosses its plan.
                    ICommonWallStructural wall = wallSupports[0];
                    if (wall.PlanPolygon.IsLineIntersecting(heelLine.ParallelDis(spacing)))
                    {
                        supportLines.Add(new LineEq(wall.CenterSegment.ParallelDis(-orientedHt * 0.5f)));
                        supportLines.Add(new LineEq(wall.CenterSegment.ParallelDis(orientedHt * 0.5f)));

                        if (Properties.IncludeOutriggerBlocking &&
                            Properties.Type == OutlookerSetType.Outrigger &&
                            Properties.StackedTopChord == TrussStackedChord.TwoVertical)
                        {
                            LineEq wallLine = GetWallBlockingReferenceLine(wall);
                            supportLines.Add(wallLine.ParallelDis(-orientedHt * 0.5f));
                            supportLines.Add(wallLine.ParallelDis(orientedHt * 0.5f));
                        }
                    }
                }

                if (supportLines.Count > 0)
                {
                    // Blocking line used for clipping.
                    LineEq innerMostSurface = OutlookerUtil.InnerMostLine(supportLines, outlookerSet.OverhangSeg[0]);

                    // Blocking only inserted into area outside inner most surface.
                    FPoint fabLineStart = heelLine.Intersect(startTrim);
                    FPoint fabLine = heelLine.Intersect(innerMostSurface);
                    // Blocking is made only when the innermost surface is at least a sixteenth of
                    // an inch from the start trim along the heel line and lies closer to the end
                    // trim than the start point does.
                    if (fabLineStart.Distance(fabLine) >= (Units.TolSixteenthInchToInternal) && endTrim.DistanceSq(fabLineStart) > endTrim.DistanceSq(fabLine))
                    {
                        float l = spacing;
                        while (Math.Abs(l).IsLessThan(dist, Units.ToleranceDistance))
                        {
                            LineEq blockingLayoutLine = heelLine.ParallelDis(l);
                            // Outriggers that extend heel members run each block full length to
                            // the regular end support without notches; all others become heel
                            // blocks ending at the innermost surface.
                            if ((Properties.ExtendHeelMemberToBackspanMember) && (Properties.Type == OutlookerSetType.Outrigger))
                            {
                                CreateInfillEntity(infillProps, blockingLayoutLine, startSupport, startTrim, endSupport, endTrim, 0.0f, 0.0f, false, false, supports);
                            }
                            else
                            {
                                if (infillBlockingRunDirection == OutlookerInfillBlockingRunDirection.PerpendicularToMembers)
                                {
                                    // For the perpendicular run direction, each block is laid
                                    // parallel to the first layout line at the same offset,
                                    // measured back toward the heel.
                                    blockingLayoutLine = firstLayoutLine.ParallelDis(-l);
                                }
                                CreateInfillEntity(infillProps, blockingLayoutLine, startSupport, startTrim, null, innerMostSurface, 0.0f, 0.0f, true, true, supports);
                            }
                            l += spacing;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only in the Asia-Pacific configuration for sets with an end eave and a
        /// zero high-heel offset; every other case requires high-heel infill.
        /// </summary>
        private bool IsInfillRequiredAtHighHeel()
        {
            // ASIA PACIFIC: This can be zero to negative values to account for specified overhangs at high heel.
            // If zero check for presence of overhang at the high heel.
            return (!(_isAsiaPacific && outlookerSet.HasEaveAtEnd && FloatingPointExtensions.IsZero(Properties.InfillHighHeelOffset, 0.0f)));
        }

        // outrigger heel is a run of the infill overhang
        private void CreateOverhangHeelMember(List<IBackspanSupport> supports, List<ICommonWallStructural> wallSupports, float memberWidthPlan, IRoofFascia startSupport, LineEq startTrim, OutlookerInfillEntityProperties infillProps, 
            bool rightJustifyFirstOutlooker, FPoint firstPt, FPoint lastPt, bool rightOverhang)
        {
            // Creates the single heel member under an eave overhang: at the start eave, or at the
            // end eave when rightOverhang is set. It needs overhang heel blocking enabled and at
            // least one support or raked wall. It is skipped when the heel line is missing or
            // coincides with the eave limit line, unless that limit lies on a northlight vertical,
            // which forces an extended member.
            if (Properties.IncludeOverhangHeelBlocking)
            {
                if (supports.Count > 0 || wallSupports.Count > 0)
                {
                    LineEq heelLine = null;
                    LineEq heelLimitLine = null;
                    // The end eave uses the infill end line bounded by the end line; the start
                    // eave uses the heel reference line bounded by the start line.
                    if (rightOverhang)
                    {
                        heelLine = outlookerSet.InfillEndLine(supports);
                        heelLimitLine = outlookerSet.EndLine;
                    }
                    else
                    {
                        heelLine = outlookerSet.HeelReferenceLine(supports);
                        heelLimitLine = outlookerSet.StartLine;
                    }

                    // If overhang fascia is vertical we must extend the heel member
                    bool extendMember = Properties.ExtendHeelMemberToBackspanMember;
                    bool isNorthlightVertical = IsLineOnNorthlightVertical(heelLimitLine);
                    if (isNorthlightVertical)
                    {
                        extendMember = true;
                    }
                    else if (heelLine == null || heelLine.EquivalentLine(heelLimitLine, Units.ToleranceDistance))
                    {
                        return;
                    }

                    if (rightOverhang)
                    {
                        // A special condition that requires the accounting for the presence of a member due to the 
                        // slope of the plane is required with asymmetry pitches roof planes.
                        float offsetToHeelMember = 0f;
                        // At the end eave the heel line moves toward lastPt by the blocking's plan
                        // footprint on the pitched plane. Flush bottom uses width times cos pitch;
                        // otherwise it is width cos plus height sin. For 45 wide, 90 deep vertical
                        // blocking at 30 degrees that is 38.97, or 38.97 + 45 = 83.97.
                        if (Properties.HeelMemberJustification == OutlookerFramingProperties.HeelMemberAlignment.Flushbottom)
                        {
                            offsetToHeelMember = (float)(((Properties.InfillOrientation == Orientation.Vertical) ?
                                Properties.BlockingMaterial.SelectedInstanceMaterial.ActualWidth :
                                Properties.BlockingMaterial.SelectedInstanceMaterial.ActualDepth) * Math.Cos(outlookerSet.Plane.Pitch));
                        }
                        else
                        {
                            float width;
                            float height;
                            if (Properties.InfillOrientation == Orientation.Vertical)
                            {
                                width = Properties.BlockingMaterial.SelectedInstanceMaterial.ActualWidth;
                                height = Properties.BlockingMaterial.SelectedInstanceMaterial.ActualDepth;
                            }
                            else
                            {
                                width = Properties.BlockingMaterial.SelectedInstanceMaterial.ActualDepth;
                                height = Properties.BlockingMaterial.SelectedInstanceMaterial.ActualWidth;
                            }
                            offsetToHeelMember = (float)((width * Math.Cos(outlookerSet.Plane.Pitch)) + (height * Math.Sin(outlookerSet.Plane.Pitch)));
                        }
                        float sign = heelLine.Fsign(lastPt);
                        heelLine = heelLine.ParallelDis(offsetToHeelMember * sign);
                    }
                    else if (Properties.HeelMemberJustification == OutlookerFramingProperties.HeelMemberAlignment.Shortbottom)
                    {
                        // A short-bottom heel at the start eave moves away from lastPt by the
                        // oriented height times sin pitch; a depth of 90 at 30 degrees gives 45.
                        float offsetToHeelMember = (float)(((Properties.InfillOrientation == Orientation.Vertical) ?
                            Properties.BlockingMaterial.SelectedInstanceMaterial.ActualDepth :
                            Properties.BlockingMaterial.SelectedInstanceMaterial.ActualWidth) * Math.Sin(outlookerSet.Plane.Pitch));
                        float sign = -heelLine.Fsign(lastPt);
                        heelLine = heelLine.ParallelDis(offsetToHeelMember * sign);
                    }

                    // memberWidthPlan here is the pitched thickness passed in by CreateInfill. A
                    // heel within that distance of firstPt is too close, except on piggyback sets,
                    // but is still made when high-heel infill is not required.
                    bool heelMemberTooClose = (Properties.Type != OutlookerSetType.Piggyback) && heelLine.Distance(firstPt) <= memberWidthPlan - Units.ToleranceDistance;
                    bool excludeInfillAtHighHeel = rightOverhang && !IsInfillRequiredAtHighHeel(); // when highheel under fascia not required, we draw only the blocking member
                    // The heel line must also be more than one member thickness from lastPt, so it
                    // never sits on the far end of the run.
                    if ((!heelMemberTooClose || excludeInfillAtHighHeel) && heelLine.Distance(lastPt) > memberWidthPlan - Units.ToleranceDistance)
                    {
                        infillProps.Justification = rightJustifyFirstOutlooker ? OoPlaneRefAxis.Back : OoPlaneRefAxis.Front;

                        LineEqArray supportLines = new LineEqArray();

                        float orientedHt = (Properties.InfillOrientation == Orientation.Vertical) ? Properties.BlockingMaterial.SelectedInstanceMaterial.ActualWidth :
                                Properties.BlockingMaterial.SelectedInstanceMaterial.ActualDepth;
                        if (supports.Count > 0)
                        {
                            IBackspanSupport support = GetFirstIntersectingSupport(supports, heelLine);
                            supportLines.Add(support.Edges);

                            if (Properties.IncludeOutriggerBlocking &&
                                Properties.Type == OutlookerSetType.Outrigger &&
                                Properties.StackedTopChord == TrussStackedChord.TwoVertical)
                            {
                                LineEq eqn = GetBlockingReferenceLine(support);
                                supportLines.Add(eqn.ParallelDis(-orientedHt * 0.5f));
                                supportLines.Add(eqn.ParallelDis(orientedHt * 0.5f));
                            }
                        } 
                        else if (wallSupports.Count > 0)
                        {
                            // For raked walls, lines either side of the wall's blocking centreline
                            // are added only with outrigger blocking enabled in the Asia-Pacific
                            // configuration; otherwise the list stays empty and no heel member is
                            // made.
                            if (Properties.IncludeOutriggerBlocking &&
                                _isAsiaPacific)
                            {
                                LineEq wallLine = GetWallBlockingReferenceLine(wallSupports[0]);
                                supportLines.Add(wallLine.ParallelDis(-orientedHt * 0.5f));
                                supportLines.Add(wallLine.ParallelDis(orientedHt * 0.5f));
                            }
                        }

                        if (supportLines.Count > 0)
                        {
                            // The innermost line, judged from the overhang segment's first point,
                            // is where a non-extended heel member stops.
                            LineEq innerMostLine = OutlookerUtil.InnerMostLine(supportLines, outlookerSet.OverhangSeg[0]);

                            FPoint fabLineStart = heelLine.Intersect(startTrim);
                            FPoint fabLine = heelLine.Intersect(innerMostLine);
                            LineEq overhangLine = outlookerSet.OuterBackspanLine;
                            // Same sixteenth-inch distance and side test as blocking infill, but
                            // measured against the outer backspan line rather than the end trim.
                            if (fabLineStart.Distance(fabLine) >= (Units.TolSixteenthInchToInternal) && overhangLine.DistanceSq(fabLineStart) > overhangLine.DistanceSq(fabLine))
                            {
                                if (extendMember)
                                {
                                    // An extended member may be moved off the northlight boundary
                                    // and runs to the regular infill end support at the outer
                                    // backspan line. The heel-block flag is cleared when a
                                    // northlight forced the extension.
                                    heelLine = AdjustHeelLineForNorthlight(isNorthlightVertical, infillProps, heelLine, startTrim, heelLimitLine);
                                    IBackspanSupport endSupport = OutlookerUtil.GetInfillEndSupport(outlookerSet, supports);

                                    OutlookerInfillEntityProperties heelMemberProps = infillProps;
                                    CreateInfillEntity(heelMemberProps, heelLine,
                                        startSupport, startTrim, endSupport, overhangLine, 0.0f, 0.0f, true, !isNorthlightVertical, supports);
                                }
                                else
                                {
                                    OutlookerInfillEntityProperties heelMemberProps = infillProps;
                                    // Non-extended heels are heel blocks with no end support,
                                    // trimmed at the innermost support line.
                                    CreateInfillEntity(heelMemberProps, heelLine,
                                        startSupport, startTrim, null, innerMostLine, 0.0f, 0.0f, true, true, supports);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only for a northlight vertical limit, places the heel line off the boundary, on the
        /// heel's side, by (depth × tan pitch + width) × cos pitch. Lean-to sets add the verge span
        /// and overhang depths and take the wider width. Example: depth 90, width 45 at 30 degrees
        /// gives (51.96 + 45) × 0.866 = 83.97.
        /// </summary>
        private LineEq AdjustHeelLineForNorthlight(bool isNorthlightVertical, OutlookerInfillEntityProperties infillProps, LineEq heelLine, LineEq startTrim, LineEq boundaryLine)
        {
            if (!isNorthlightVertical)
            {
                return heelLine;
            }

            float heelMemberDepth, heelMemberWidth;
            if (Properties.Type == OutlookerSetType.Leanto)
            {
                heelMemberDepth = Properties.VergeSpanMaterial.SelectedInstanceMaterial.ActualDepth + Properties.VergeOverhangMaterial.SelectedInstanceMaterial.ActualDepth;
                heelMemberWidth = Math.Max(Properties.VergeSpanMaterial.SelectedInstanceMaterial.ActualWidth, Properties.VergeOverhangMaterial.SelectedInstanceMaterial.ActualWidth);
            }
            else
            {
                heelMemberDepth = infillProps.Material.SelectedInstanceMaterial.ActualDepth;
                heelMemberWidth = infillProps.Material.SelectedInstanceMaterial.ActualWidth;
            }
            FPoint heelLineStart = heelLine.Intersect(startTrim);
            float sign = boundaryLine.Fsign(heelLineStart);
            float offset = ((heelMemberDepth * (float)Math.Tan(outlookerSet.Plane.Pitch)) + heelMemberWidth) * (float)Math.Cos(outlookerSet.Plane.Pitch);

            return boundaryLine.ParallelDis(sign * offset);
        }

        /// <summary>
        /// Cuts the boundary line between the overhang line and the inner backspan line and tests
        /// that segment; a null line is never treated as lying on a northlight vertical.
        /// </summary>
        private bool IsLineOnNorthlightVertical(LineEq boundaryLine)
        {
            if (boundaryLine == null)
            {
                return false;
            }

            FPoint startPt = boundaryLine.Intersect(new LineEq(outlookerSet.OverhangSeg));
            FPoint endPt = boundaryLine.Intersect(outlookerSet.InnerBackspanLine);
            return IsSegOnNorthlightVertical(new LineSeg(startPt, endPt));
        }

        /// <summary>
        /// True when the segment overlaps, within tolerance, the plan vertical cut of any
        /// northlight plane among the set plane's clipping planes. False when the plane reference
        /// has no valid plane.
        /// </summary>
        private bool IsSegOnNorthlightVertical(LineSeg eaveSeg)
        {
            if (outlookerSet.PlaneReference.ValidPlane != null)
            {
                foreach (IPlaneReference segClip in outlookerSet.PlaneReference.ValidPlane.ClippingPlanes)
                {
                    if ((segClip.ValidPlane != null) && segClip.ValidPlane.IsNorthlightPlane)
                    {
                        if ((eaveSeg.Overlap(segClip.ValidPlane.PlanVerticalCutSeg, Units.ToleranceDistance)))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private IBackspanSupport GetFirstIntersectingSupport(List<IBackspanSupport> supports, LineEq line)
        {
            // By default we return the first support if it turns out that none of the supports actually
            // intersect the given LineEq.
            var intersectingSupport = supports[0];
            // The first support in list order whose plan polygon the line crosses wins; the list
            // must be non-empty because its first element is read as the fallback.
            foreach (var support in supports)
            {
                if (support.PlanPolygon.IsLineIntersecting(line))
                {
                    intersectingSupport = support;
                    break;
                }
            }
            return intersectingSupport;
        }

        private LineEq GetLastOutlookerLine(bool rightJustifyFirstOutlooker, float memberDepth, LineEq endLine)
        {
            // Perpendicular distance from the high heel.
            float offsetFromHighHeelPlanView = (outlookerSet.HasEaveAtEnd) ? Properties.InfillHighHeelOffset : Properties.InfillRidgeOffset;
            // Uses the high-heel offset when the end has an eave and the ridge offset otherwise,
            // converted to plan view.
            offsetFromHighHeelPlanView = CalculatePlanViewDistance(offsetFromHighHeelPlanView);

            Plane3D infillPlaneTop = InfillPlaneEq;

            //Do not allow overlap onto the backspan fascia.
            float minMemberOffset = (float)Math.Abs(memberDepth * ((infillPlaneTop.A * endLine.A + infillPlaneTop.B * endLine.B) / ((float)Math.Sqrt(endLine.A * endLine.A + endLine.B * endLine.B))));
            // minMemberOffset is the plan shift between the top and bottom of a member of this
            // depth across endLine: depth times the plane's horizontal normal projected onto the
            // line's unit normal. Example: depth 90, plane A,B of 0.5,0 and a line normal of 1,0
            // give 45, so a requested 30 becomes 45.
            if (offsetFromHighHeelPlanView.IsLessThanOrEqual(minMemberOffset, Units.ToleranceDistance))
            {
                offsetFromHighHeelPlanView = minMemberOffset;
            }

            // The offset is applied back into the set from the end line: positive for
            // right-justified sets, negative otherwise.
            int sign = (rightJustifyFirstOutlooker) ? 1 : -1;
            return endLine.ParallelVectorDis(sign * offsetFromHighHeelPlanView);
        }

        /// <summary>
        /// Finds the first infill line, offset by the heel offset in plan view from the heel line
        /// (with an eave) or the fabrication start line. For piggyback and lean-to sets the line is
        /// then moved so the member clears the bottom chord of the first built-up truss. The final
        /// offset is written to FirstInfillMbrDist in property units.
        /// </summary>
        private LineEq GetFirstOutlookerLine(bool rightJustifyFirstOutlooker, float memberDepth, Plane3D infillPlaneTop, List<IBackspanSupport> supports)
        {
            LineEq retLine;
            int sign = (rightJustifyFirstOutlooker) ? -1 : 1;

            // Perpendicular distance from the heel member centerline to the closest member first outlooker line.
            var refLine = (outlookerSet.HasEave) ? outlookerSet.HeelLine(supports) : outlookerSet.FabricationStartLine;

            float offsetFromHeelPlanView = Properties.InfillHeelOffset;
            // Apply default if combination of RW Custom LOS and RW Response Mode returns zero.
            if (_isAsiaPacific && FloatingPointExtensions.IsZero(offsetFromHeelPlanView, 0.0f))
            {
                // Default the offset to the infill spacing.
                offsetFromHeelPlanView = Properties.InfillSpacing;
            }
            // The sign is applied before the plan conversion; left-justified sets step in the
            // positive direction.
            retLine = refLine.ParallelVectorDis(CalculatePlanViewDistance(sign * offsetFromHeelPlanView));

            if ((Properties.Type == OutlookerSetType.Piggyback) || (Properties.Type == OutlookerSetType.Leanto))
            {
                IRoofTruss support = GetFirstNonGableTruss(supports);
                if (support != null)
                {
                    Plane3D bottomPlane = infillPlaneTop.ParallelPlane(memberDepth);

                    List<LineSeg3D> botChSegs = new List<LineSeg3D>();
                    // Consecutive bottom chord points form the chord segments; a truss with fewer
                    // than two points gives none.
                    for (int i = 0; i < support.BCPoints.Count - 1; i++)
                    {
                        LineSeg3D btmLineSeg = new LineSeg3D(support.BCPoints[i], support.BCPoints[i + 1]);
                        botChSegs.Add(btmLineSeg);
                    }

                    bool validInfilLine = false;
                    // Loops until no chord segment is left, the line does not interfere, or the
                    // adjusted line crosses the chord's plan footprint. A segment whose adjusted
                    // line misses it is removed so the next nearest is tried.
                    while (!validInfilLine)
                    {
                        validInfilLine = true;
                        LineSeg3D botChSeg = FindClosestTrussBottomChord(botChSegs, retLine);
                        if (botChSeg != null)
                        {
                            LineEq infilLine;
                            if (InfillInterferesWithTrussBottomChord(support, botChSeg, retLine, infillPlaneTop, bottomPlane, out infilLine))
                            {
                                if (InfillIntersectsTrussBottomChord2D(botChSeg, infilLine))
                                {
                                    retLine = infilLine;
                                    validInfilLine = true;
                                }
                                else
                                {
                                    botChSegs.Remove(botChSeg);
                                    validInfilLine = false;
                                }
                            }
                        }
                    }
                }
            }

            // Stored in property units, so vertical spacing divides the plan distance by the
            // plane's C term again.
            outlookerSet.Properties.FirstInfillMbrDist = CalculatePropertyDistance(refLine.ParallelDist(retLine));

            return retLine;
        }
        
        /// <summary>
        /// Inverse of CalculatePlanViewDistance: for vertical spacing the plan distance is divided
        /// by the plane's C term, so 519.6 with C 0.866 gives 600.
        /// </summary>
        private float CalculatePropertyDistance(float distancePlanView)
        {
            float ret;
            if (outlookerSet.Properties.InfillSpacingOrientation == RoofMemberSpacingOrientation.Vertical)
            {
                ret = distancePlanView / outlookerSet.PlaneEq.PositiveZPlane().C;
            }
            else
            {
                ret = distancePlanView;
            }
            return ret;
        }

        /// <summary>
        /// Searches the given supports and then the backspan support for the first truss that has
        /// at least two bottom chord points and a built-up gable status; returns null if none
        /// qualifies.
        /// </summary>
        private IRoofTruss GetFirstNonGableTruss(List<IBackspanSupport> supports)
        {
            var modifiedSupports = new List<IBackspanSupport>(supports);
            modifiedSupports.Add(outlookerSet.BackspanSupport);
            foreach (var support in modifiedSupports)
            {
                var supportTruss = support as IRoofTruss;
                if (supportTruss != null && supportTruss.BCPoints.Count > 1 && supportTruss.GableStatus == Shared.DisplayProperties.Truss.GableType.BuiltUp)
                {
                    return supportTruss;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first non-degenerate segment whose plan footprint the line crosses within
        /// tolerance. Failing that it returns the segment with the endpoint nearest the line by
        /// squared distance, or null for an empty or all-degenerate list.
        /// </summary>
        private static LineSeg3D FindClosestTrussBottomChord(List<LineSeg3D> trussBtmChords, LineEq infillLine)
        {
            LineSeg3D retSeg = null;
            float closestPtDistSq = float.MaxValue;
            foreach (LineSeg3D btmChordSeg in trussBtmChords)
            {
                LineSeg btmChordSeg2D = new LineSeg(btmChordSeg[0].Point2D(), btmChordSeg[1].Point2D());
                if (btmChordSeg2D.Length() > Units.ToleranceDistance)
                {
                    FPoint intersection;
                    if (btmChordSeg2D.Intersect(infillLine, Units.ToleranceDistance, out intersection))
                    {
                        return btmChordSeg;
                    }
                    float startPointDistSq = infillLine.DistanceSq(btmChordSeg2D[0]);
                    float endPointDistSq = infillLine.DistanceSq(btmChordSeg2D[1]);
                    if (startPointDistSq < closestPtDistSq)
                    {
                        retSeg = btmChordSeg;
                        closestPtDistSq = startPointDistSq;
                    }
                    if (endPointDistSq < closestPtDistSq)
                    {
                        retSeg = btmChordSeg;
                        closestPtDistSq = endPointDistSq;
                    }
                }
            }
            return retSeg;
        }

        /// <summary>
        /// Plan-only test used to accept an adjusted infill line: degenerate chords, shorter than
        /// the tolerance, never count as crossed.
        /// </summary>
        private static bool InfillIntersectsTrussBottomChord2D(LineSeg3D trussBtmChord, LineEq infillLine)
        {
            LineSeg btmChordSeg2D = new LineSeg(trussBtmChord[0].Point2D(), trussBtmChord[1].Point2D());
            if (btmChordSeg2D.Length() > Units.ToleranceDistance)
            {
                FPoint intersection;
                if (btmChordSeg2D.Intersect(infillLine, Units.ToleranceDistance, out intersection))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the infill's cross-section plane from its top line and a point on the bottom
        /// plane, then cuts it with the chord's vertical plane to get a 3D line across the member
        /// depth. That line is intersected with the chord's top surface and with a plane one chord
        /// depth below it. When RelativeTVal gives matching results, the infill is reported as
        /// interfering. The replacement line is where a parallel cross-section plane through the
        /// bottom-plane and chord-plane meeting point cuts the infill top plane.
        /// </summary>
        private bool InfillInterferesWithTrussBottomChord(IRoofTruss truss, LineSeg3D trussBtmChord, LineEq infillLine, 
            Plane3D infillPlaneTop, Plane3D infillPlaneBtm, out LineEq possibleInfillLine)
        {
            bool ret = false;
            possibleInfillLine = infillLine;
            // The infill is considered only between the overhang line and the inner backspan line;
            // a zero-length span reports no interference.
            LineSeg infillLineSeg = new LineSeg(infillLine.Intersect(outlookerSet.OverhangLine), infillLine.Intersect(outlookerSet.InnerBackspanLine));
            if (infillLineSeg.Length().IsGreaterThan(0.0f, Units.ToleranceDistance))
            {
                Point3D pTop1 = infillPlaneTop.ProjectPointVertically(infillLineSeg[0]);
                Point3D pTop2 = infillPlaneTop.ProjectPointVertically(infillLineSeg[1]);
                Point3D pBtm1 = infillPlaneBtm.Project(pTop1);

                Plane3D infillLinePlane = new Plane3D(pTop1, pTop2, pBtm1);

                Plane3D trussBtmChordVertPlane = trussBtmChord.VerticalPlane();
                Point3D interTopPt1, interBtmPt1;
                if (infillPlaneTop.Intersect(infillLinePlane, trussBtmChordVertPlane, out interTopPt1) &&
                    infillPlaneBtm.Intersect(infillLinePlane, trussBtmChordVertPlane, out interBtmPt1))
                {
                    LineEq3D infillLineFromPitchedPlane = new LineSeg3D(interTopPt1, interBtmPt1).ToLineEq3D();
                    Plane3D trussBtmChordSurfacePlane = GetSurfacePlane(trussBtmChord);
                    Plane3D trussBtmChordPlane = trussBtmChordSurfacePlane.ParallelPlane(-truss.BCDepth);
                    Point3D interTopPt2, interBtmPt2;
                    if (trussBtmChordPlane.Intersect(infillLineFromPitchedPlane, out interTopPt2) &&
                        trussBtmChordSurfacePlane.Intersect(infillLineFromPitchedPlane, out interBtmPt2))
                    {
                        int iTopF = infillLineFromPitchedPlane.RelativeTVal(interTopPt1, interBtmPt1);
                        int iTopB = infillLineFromPitchedPlane.RelativeTVal(interTopPt2, interBtmPt1);
                        if (iTopF == iTopB)
                        {
                            ret = true;
                            Point3D zIntersection;
                            infillPlaneBtm.Intersect(trussBtmChordVertPlane, trussBtmChordPlane, out zIntersection);
                            Plane3D newInfillPlane = infillLinePlane.ParallelPlane(zIntersection);
                            LineEq3D newInfillLine;
                            newInfillPlane.Intersect(infillPlaneTop, out newInfillLine);
                            possibleInfillLine = newInfillLine.Line2D();
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// (v × up) × v is perpendicular to v and lies in the vertical plane holding it, so the
        /// plane contains the segment and is level across it. PositiveZPlane turns its normal
        /// upward.
        /// </summary>
        private static Plane3D GetSurfacePlane(LineSeg3D seg)
        {
            Vector3D vector = seg.ToVector3D();
            return new Plane3D(vector.CrossProduct(new Vector3D(0.0f, 0.0f, 1.0f)).CrossProduct(vector), seg.StartPoint).PositiveZPlane();
        }

        private LineEqArray GetBattenLines()
        {
            LineEqArray battenLines = new LineEqArray();
            IEntityContainer roofPlaneContainer = outlookerSet.Plane as IEntityContainer;

            if (roofPlaneContainer != null)
            {
                // Do not use the BatMgr to check for battens since debatten will prevent their fabrication.
                // This also removes the need to check for decking plane interferences.
                foreach (IAddinRoofDecking decking in EntityEnumerableUtilities.Filter(roofPlaneContainer.Entities, false, new Type[] { typeof(IAddinRoofDecking) }))
                {
                    if (decking.IsBattens)
                    {
                        // Batten plan width is taken from the normal batten material's actual
                        // depth and used to build each batten's two edge lines.
                        float battenWidth = decking.RoofMaterialProps.NormalBattensMaterialSelection.SelectedInstanceMaterial.ActualDepth;
                        foreach (MemberInfo batten in decking.BattensController.GetNormalBattens())
                        {
                            FPoint refPt = null;
                            // Only battens whose reference segment crosses the overhang segment
                            // give an infill line.
                            if (outlookerSet.OverhangSeg.Intersect(batten.RefSegment, ref refPt, false))
                            {
                                LineSeg edge1 = null, edge2 = null;
                                batten.CreateEdgeLineSegments(battenWidth, out edge1, out edge2);
                                // The centreline joins the midpoints of matching ends of the two
                                // edge segments, so each infill member is centred under its
                                // batten.
                                LineEq battenLine = new LineEq(new LineSeg(new FPoint((edge1[0].X + edge2[0].X) / 2.0f, (edge1[0].Y + edge2[0].Y) / 2.0f),
                                    new FPoint((edge1[1].X + edge2[1].X) / 2.0f, (edge1[1].Y + edge2[1].Y) / 2.0f)));
                                battenLines.Add(battenLine);
                            }
                        }
                    }
                }
            }
            return battenLines;
        }

        /// <summary>
        /// Converts a property distance to plan view: vertical spacing multiplies by the C term of
        /// the upward-facing plane, so 600 with C 0.866 gives 519.6; horizontal spacing is used as
        /// is.
        /// </summary>
        private float CalculatePlanViewDistance(float distanceProperty)
        {
            float offset;
            if (Properties.InfillSpacingOrientation == RoofMemberSpacingOrientation.Vertical)
            {
                offset = distanceProperty * outlookerSet.PlaneEq.PositiveZPlane().C;
            }
            else
            {
                offset = distanceProperty;
            }
            return offset;
        }

        /// <summary>
        /// Piggyback sets work on a plane parallel to the set's plane, offset by the backspan
        /// support's top chord depth; other types use the set's plane.
        /// </summary>
        private Plane3D InfillPlaneEq
        {
            get
            {
                Plane3D widthCalcPlane = outlookerSet.PlaneEq;
                if (Properties.Type == OutlookerSetType.Piggyback)
                {
                    widthCalcPlane = widthCalcPlane.ParallelPlane(OutlookerUtil.SupportTopChordDepth(outlookerSet.BackspanSupport));
                }
                return widthCalcPlane;
            }
        }

        /// <summary>
        /// Creates numOfMembers regular infill members from layoutStartLine, each line shifted from
        /// the last by spacing; a count of zero or less creates nothing.
        /// </summary>
        private void CreateInfillEntity(OutlookerInfillEntityProperties props, LineEq layoutStartLine, int numOfMembers, float spacing, ILinearStructural startSupport, LineEq startTrim,
            ILinearStructural endSupport, LineEq endTrim, float notchDepth, float notchWidth, List<IBackspanSupport> supports)
        {
            LineEq tempLine = new LineEq(layoutStartLine);
            for (int i = 0; i < numOfMembers; i++)
            {
                CreateInfillEntity(props, tempLine, startSupport, startTrim, endSupport, endTrim, notchDepth, notchWidth, false, false, supports);
                tempLine = tempLine.ParallelVectorDis(spacing);
            }
        }

        private LineEq GetFirstOutlookerLineUnderEave(LineEq heelLine, int sign, float memberDepth, Plane3D infillPlaneTop, List<IBackspanSupport> supports, float overhangLength)
        {
            float cantilever = outlookerSet.Plane.Properties.Cantilever;
            float memberOffsetPlanView = outlookerSet.Properties.EaveOverhangInfillOffset;

            // Default to Cantilever distance if not defined by customer. Utilizing outlook cantilever as default will underfill the soffit.
            if (memberOffsetPlanView < Units.ToleranceDistance)
            {
                memberOffsetPlanView = cantilever;
                var backspanPt = new FPoint();
                // A line pushed far into the overhang (depth × 10000) must reach the overhang
                // line; the point it hits is used to measure against a sloped truss support's wall
                // line.
                var asymmetryTest = heelLine.ParallelVectorDis(sign * memberDepth * 10000);
                if (asymmetryTest.Intersect(outlookerSet.OverhangLine, out backspanPt))
                {
                    var additionalSupports = new List<IBackspanSupport>(supports);
                    if (!additionalSupports.Contains(outlookerSet.BackspanSupport))
                    {
                        additionalSupports.Add(outlookerSet.BackspanSupport);
                    }
                    // Evaluate if there is a sloped backspan support.
                    foreach (var support in additionalSupports)
                    {
                        if (support is IRoofTruss)
                        {
                            var wallLine = OutlookerUtil.GetSupporterWallLine(support, backspanPt, heelLine, true);
                            if (wallLine != null)
                            {
                                // If asymmetry is present modify the memberOffset distance.
                                var backspanDist = wallLine.Distance(backspanPt);
                                var offsetDist = heelLine.Distance(backspanPt);
                                // If the heel is farther from that point than the wall line is,
                                // the excess is added; for example 400 against 350 adds 50.
                                if (offsetDist <= backspanDist)
                                {
                                    break;
                                }
                                memberOffsetPlanView += offsetDist - backspanDist;
                                break;
                            }
                        }
                    }
                }
                
            }
            else
            {
                // A user-set offset is converted to plan view; the cantilever is still subtracted
                // below.
                memberOffsetPlanView = CalculatePlanViewDistance(memberOffsetPlanView);
            }

            var widthCalcPlane = infillPlaneTop;

            float memberWidthPitchedThick = outlookerSet.InfillMaterialWidth * widthCalcPlane.PositiveZPlane().C;
            float minMemberOffset = (float)(memberDepth * ((widthCalcPlane.A * heelLine.A + widthCalcPlane.B * heelLine.B) / ((float)Math.Sqrt(heelLine.A * heelLine.A + heelLine.B * heelLine.B))));
            
            // Net offset is the chosen offset plus the member's plan shift minus the cantilever.
            // So the default becomes just the asymmetry excess plus the shift; for example 50 plus
            // 45 gives 95.
            memberOffsetPlanView += Math.Abs(minMemberOffset);

            memberOffsetPlanView -= cantilever;

            // Do not allow plane/entity to extend past the end of outlooker overhang.
            float limit = overhangLength - memberWidthPitchedThick - Math.Abs(minMemberOffset);
            // Clamped so the member stays inside the overhang: overhang length minus pitched
            // thickness and plan shift; for example 500 - 81 - 45 caps it at 374.
            if (memberOffsetPlanView > limit)
            {
                memberOffsetPlanView = limit;
            }

            return heelLine.ParallelVectorDis(sign * memberOffsetPlanView);
        }

        private IManagerAccessory BlockingMgr
        {
            // Fetched from the job's managers on every access; used for containers, blocking
            // fabrication and labels.
            get { return JobPortal.Managers.ManagerAccessory; }
        }

        private void CreateBlocking(List<IBackspanSupport> supports, List<ICommonWallStructural> wallSupports)
        {
            // Blocking is made only for outriggers with blocking enabled and at least one support
            // or raked wall.
            if (Properties.Type != OutlookerSetType.Outrigger || !Properties.IncludeOutriggerBlocking ||
                (supports.Count == 0 && wallSupports.Count == 0))
            {
                return;
            }

            List<OutlookerInfillBase> sortedLookers = new List<OutlookerInfillBase>();
            foreach (OutlookerInfillBase looker in EntityEnumerableUtilities.Filter(outlookerSet.Entities, false, new Type[] { typeof(OutlookerInfillBase) }))
            {
                sortedLookers.Add(looker);
            }

            if (sortedLookers.Count < 1)
            {
                return;
            }

            // Infill members are sorted so GetBlockingSeg can walk inward from both ends of the
            // run.
            sortedLookers.Sort(outlookerSet.CompareOutlookersAscending);

            LineEq leftTrim = null;
            LineEq rightTrim = null;
            // Stacked two-vertical chords trim blocking between the inner eave and inner high-eave
            // fascia lines; otherwise only the fabrication end line trims it.
            if (Properties.StackedTopChord == TrussStackedChord.TwoVertical)
            {
                leftTrim = outlookerSet.InnerEaveFasciaLine;
                rightTrim = outlookerSet.InnerHighEaveFasciaLine;
            }
            else
            {
                rightTrim = new LineEq(outlookerSet.FabricationEndLine);
            }

            LineEq line = null;
            foreach (IBackspanSupport support in supports)
            {
                LineEq nextLine = GetBlockingReferenceLine(support);
                // Consecutive supports sharing a blocking line, within tolerance, produce one run.
                // Each run gets a new list because the callee removes entries from it.
                if (line == null || !nextLine.EquivalentLine2(line, Units.ToleranceDistance))
                {
                    CreateBlocking(new List<OutlookerInfillBase>(sortedLookers), nextLine, leftTrim, rightTrim, support, outlookerSet.Properties);
                }
                line = nextLine;
            }

            // Raked walls get blocking only in the Asia-Pacific configuration, with trims chosen
            // by where the infill starts.
            if (_isAsiaPacific)
            {
                foreach (ICommonWallStructural wall in wallSupports)
                {
                    LineEq nextLine = GetWallBlockingReferenceLine(wall);
                    var leftTrimAP = leftTrim;
                    var rightTrimAP = rightTrim;
                    if (outlookerSet.Properties.InfillStartLocation == OutlookerInfillStartLocation.RunEnd)
                    {
                        leftTrimAP = outlookerSet.HeelLine(supports);
                        if (outlookerSet.HasEaveAtEnd)
                        {
                            rightTrimAP = outlookerSet.InfillEndLine(supports);
                        }
                    }
                    else if (outlookerSet.Properties.InfillStartLocation == OutlookerInfillStartLocation.RiseEnd)
                    {
                        leftTrimAP = outlookerSet.StartLine;
                        if (outlookerSet.HasEaveAtEnd)
                        {
                            // For rise-end starts with an end eave, the right trim is the end line
                            // moved by the eave fascia material width.
                            rightTrimAP = outlookerSet.EndLine.ParallelVectorDis(outlookerSet.Properties.EaveFasciaMaterial.SelectedInstanceMaterial.ActualWidth);
                        }
                    }

                    // line carries over from the support loop, so the first wall is compared with
                    // the last support's blocking line.
                    if (line == null || !nextLine.EquivalentLine2(line, Units.ToleranceDistance))
                    {
                        CreateBlocking(new List<OutlookerInfillBase>(sortedLookers), nextLine, leftTrimAP, rightTrimAP, null, outlookerSet.Properties, wall);
                    }
                    line = nextLine;
                }
            }
        }

        private void CreateBlocking(List<OutlookerInfillBase> sortedLookers, LineEq blockingLine, LineEq startTrimLine,
            LineEq endTrimLine, IBackspanSupport support, OutlookerFramingProperties properties, ICommonWallStructural wallSupport = null)
        {
            // A null segment means the blocking line did not reach both ends or did not overlap
            // the support, and no blocking is made.
            LineSeg blockingSeg = GetBlockingSeg(support, blockingLine, sortedLookers, startTrimLine, endTrimLine, wallSupport);
            if (blockingSeg == null)
            {
                return;
            }

            Hashtable lookerIntersections = new Hashtable();
            // Iterates backwards so RemoveAt does not shift entries not yet visited; outlookers
            // the blocking segment misses are dropped.
            for (int i = sortedLookers.Count - 1; i >= 0; i--)
            {
                OutlookerInfillBase looker = sortedLookers[i];
                FPoint lookerIntersection = null;
                if (looker.RefSegment.Intersect(blockingSeg, ref lookerIntersection, false))
                {
                    // Outlooker IDs must be distinct, since Hashtable.Add rejects a repeated key.
                    lookerIntersections.Add(looker.ID, lookerIntersection);
                }
                else
                {
                    sortedLookers.RemoveAt(i);
                }
            }

            IPlane plane = outlookerSet.Plane;
            if (plane != null)
            {
                IRoofAccessoryContainerEntity container = BlockingMgr.CreateRoofAccessoryContainerInstance();
                container.TopReferencePlane = plane;
                container.BottomReferencePlane = null;
                container.ReferenceObject = null;
                // The container follows the roof plane with no bottom plane or reference object;
                // its reference is the blocking segment projected onto the plane.
                container.Properties = GetBlockingContainerProps(blockingSeg.GetProjected3DLineSeg(plane.PlaneEqn), BlockingMgr);

                List<ISupportRoofAccessories> supports = new List<ISupportRoofAccessories>();
                foreach (ISupportRoofAccessories looker in sortedLookers)
                {
                    supports.Add(looker);
                }
                // The accessory fabricator creates blocking between the remaining outlookers.
                EntityCollection newMembers = BlockingMgr.CreateDimensionalRoofBlockingFabricator(container, null).FabricateContainer(supports);
                if (newMembers.Count > 0)
                {
                    EntityCollection validMembers = new EntityCollection();
                    foreach (IAccessoryBlockingMember member in newMembers)
                    {
                        // Validation reads the containers the set holds now, before this container
                        // is added, so new members are checked against earlier blocking.
                        if (IsValidBlocking(member, wallSupport != null, EntityEnumerableUtilities.Filter<IRoofAccessoryContainerEntity>(outlookerSet.Entities, true).ToList()))
                        {
                            // Need to set fab type for project truss level display to detect maximum child fab type(s).
                            member.FabricationType = properties.OutlookersFabricationType;
                            validMembers.Add(member);
                        }
                    }
                    // The container joins the set only if at least one member passed validation;
                    // otherwise the created members are discarded.
                    if (validMembers.Count > 0)
                    {
                        outlookerSet.AddEntity(container);
                        foreach (IAccessoryBlockingMember member in validMembers)
                        {
                            container.AddEntity(member);
                        }
                        if (outlookerSet.ContainedInJob)
                        {
                            BlockingMgr.CreateAccessoryLabels(container);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determine if the blocking can be a valid entity.
        /// We will only proceed with wall supports present.
        /// Blocking entity is backed out of any valid supports
        /// for OOP affect on bottom plate.
        /// </summary>
        /// <param name="acc">The accessory blocking member.</param>
        /// <param name="hasWallSupport">Supporting wall present in the outlooker production.</param>
        /// <param name="roofAccessoryContainerEntities">The existing blocking container entities.</param>
        internal static bool IsValidBlocking(IAccessoryBlockingMember acc,
            bool hasWallSupport, List<IRoofAccessoryContainerEntity> roofAccessoryContainerEntities)
        {
            // retval marks rejection and the method returns its negation. Missing, invalid or
            // empty plan geometry is rejected. With a wall support, a member whose plan overlaps
            // any existing blocking member is rejected. Everything else is accepted.
            bool retval = false;
            if (acc != null && acc.PlanPolygon != null && !acc.HasInvalidGeometry &&
                acc.PlanPolygon.Points.Count() > 0)
            {
                if (hasWallSupport)
                {
                    foreach (var accBase in roofAccessoryContainerEntities)
                    {
                        foreach (IAccessoryBlockingMember otherBlocking in accBase.Entities)
                        {
                            if (acc.PlanPolygon.Intersect(otherBlocking.PlanPolygon))
                            {
                                retval = true;
                                break;
                            }
                        }
                        if (retval) { break; }
                    }
                }
            }
            else
            {
                retval = true; // Skip invalid geometry
            }
            return (!retval);
        }

        /// <summary>
        /// Returns the centreline between the support's two edges. A perpendicular through the
        /// origin's foot on the first edge crosses both edges, and a parallel is taken through the
        /// midpoint of those crossings. Edges at x=100 and x=145 give the line x=122.5.
        /// </summary>
        private LineEq GetBlockingReferenceLine(IBackspanSupport support)
        {
            LineEq baseLine = support.Edges[0];
            LineEq th2 = support.Edges[1];
            LineEq perpendicularFromOrigin = baseLine.Perpendicular(baseLine.Project(new FPoint(0.0f, 0.0f)));
            return baseLine.ParallelPoint(new LineSeg(baseLine.Intersect(perpendicularFromOrigin), th2.Intersect(perpendicularFromOrigin)).MidPoint);
        }

        /// <summary>
        /// Same midline construction using the wall's left and right segments.
        /// </summary>
        private LineEq GetWallBlockingReferenceLine(ICommonWallStructural wallSupport)
        {
            LineEq baseLine = new LineEq(wallSupport.LeftSegment);
            LineEq th2 = new LineEq(wallSupport.RightSegment);
            LineEq perpendicularFromOrigin = baseLine.Perpendicular(baseLine.Project(new FPoint(0.0f, 0.0f)));
            return baseLine.ParallelPoint(new LineSeg(baseLine.Intersect(perpendicularFromOrigin), th2.Intersect(perpendicularFromOrigin)).MidPoint);
        }

        /// <summary>
        /// Finds the blocking segment's two ends. A trim line sets an end where the blocking line
        /// meets it. The right trim is ignored when the high-heel or ridge offset is below
        /// tolerance, so the blocking then stops at the last outlooker.
        /// </summary>
        private LineSeg GetBlockingSeg(IBackspanSupport support, LineEq blockingLine, List<OutlookerInfillBase> sortedLookers, LineEq startTrimLine, LineEq endTrimLine, 
            ICommonWallStructural wallSupport = null)
        {
            int i = 0;
            int j = sortedLookers.Count - 1;
            FPoint leftPoint = null;
            FPoint rightPoint = null;
            if ((startTrimLine != null) && (!blockingLine.Intersect(startTrimLine, out leftPoint)))
            {
                leftPoint = null;
            }
            if ((endTrimLine != null) && ((!blockingLine.Intersect(endTrimLine, out rightPoint)) || ((outlookerSet.HasEaveAtEnd ? Properties.InfillHighHeelOffset : Properties.InfillRidgeOffset) < Units.ToleranceDistance)))
            {
                rightPoint = null;
            }
            // Walks inward from both ends of the sorted list at once, filling each missing end
            // from the outermost outlooker whose reference segment the blocking line crosses.
            while (i < sortedLookers.Count && j >= 0 && (leftPoint == null || rightPoint == null))
            {
                LineSeg leftLine = new LineSeg(sortedLookers[i].RefSegment);
                LineSeg rightLine = new LineSeg(sortedLookers[j].RefSegment);
                if (leftPoint == null && !leftLine.Intersect(blockingLine, out leftPoint))
                {
                    leftPoint = null;
                }
                if (rightPoint == null && !rightLine.Intersect(blockingLine, out rightPoint))
                {
                    rightPoint = null;
                }
                i++;
                j--;
            }
            LineSeg retVal = null;
            if (leftPoint != null && rightPoint != null)
            {
                LineSeg possibleRetSeg = new LineSeg(leftPoint, rightPoint);
                if (support != null)
                {
                    List<LineSeg> supportTopChord;
                    // For a backspan support the candidate is kept only if the support's top is
                    // defined by the infill plane and one of its top chord segments, projected
                    // onto the blocking line, overlaps it.
                    if (support.IsTopDefinedByPlane(InfillPlaneEq, out supportTopChord))
                    {
                        retVal = FindBlockingOverlapSeg(supportTopChord, possibleRetSeg, blockingLine);
                    }
                }
                else if (wallSupport != null)
                {
                    List<LineSeg> supportEdges = new List<LineSeg>();
                    supportEdges.Add(wallSupport.LeftSegment);
                    supportEdges.Add(wallSupport.RightSegment);
                    // For a raked wall the candidate is kept when either wall face, projected onto
                    // the blocking line, overlaps it.
                    retVal = FindBlockingOverlapSeg(supportEdges, possibleRetSeg, blockingLine);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the whole candidate, not the overlap, as soon as any projected segment overlaps
        /// it within tolerance; null when none does.
        /// </summary>
        private LineSeg FindBlockingOverlapSeg(List<LineSeg> segments, LineSeg possibleRetSeg, LineEq blockingLine)
        {
            LineSeg retSeg = null;
            LineSeg resultSeg = null;
            foreach (LineSeg segment in segments)
            {
                if (blockingLine.Project(segment).Overlap(possibleRetSeg, Units.ToleranceDistance, out resultSeg, 0.0025f))
                {
                    retSeg = possibleRetSeg;
                    break;
                }
            }
            return retSeg;
        }

        /// <summary>
        /// Marks the container as outlooker blocking fabricated as OOP, top-justified on the set's
        /// plane and facing up, using the blocking material. Flat infill switches the material to
        /// flat.
        /// </summary>
        private IRoofAccessoryContainerProperties GetBlockingContainerProps(LineSeg3D seg, IManagerAccessory manAcc)
        {
            IRoofAccessoryContainerProperties containerProperties = manAcc.NewProperties();
            containerProperties.IsOutlookersBlocking = true;
            containerProperties.IsValleyBlocking = false;
            containerProperties.FabricationType = RoofAccessoryFabricationType.OOP;
            containerProperties.ReferenceLineSeg3D = seg;
            containerProperties.TopPlane = outlookerSet.PlaneEq;
            containerProperties.VerticalJustification = RoofAccessoryPropVJustification.Top;
            containerProperties.DimBlockMaterial = Properties.BlockingMaterial;
            containerProperties.Orientation = RoofAccessoryPropDirection.Up;
            if (Properties.InfillOrientation == Orientation.Flat)
            {
                containerProperties.SetMaterialOnFlat();
            }
            return containerProperties;
        }
    }
}
