/*
 * Places valley blocking along the valley trusses of the current level in a single command step,
 * then trims the new blocks against the trusses they touch. GetNextCommandStep runs
 * InputValleyBlocks. For each valley truss, that method either centres one block on a truss with
 * no bearings or adds end blocks where the bottom chord cantilevers past its first or last
 * bearing, using lengths from CheckCantileverConditionForValleyTruss. The blocks just created are
 * found again by matching their reference lines against the segments that were built.
 * AutoTrimBlocking then cuts each one to a vertical plane of an overlapping, connected non-valley
 * truss and moves that end's support onto the truss. With no parent command the step finishes with
 * Abort, which marks the job changed and clears the manager's current command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.EntityTypes;
using Daldaren.Entity;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Accessory;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.MemberProperties;
using Daldaren.Utilities;
using Point3DArray = Daldaren.Geometry.Point3DArray;

namespace Daldaren.EntityManager
{
    using Units = Daldaren.Shared.Units; // part 318\'s namespace Daldaren.Units would hide the class here
    /// <summary>
    /// A command that takes the user through the process of inputting Valley Blocks.
    /// </summary>
    class AutoValleyBlockingCommand : BaseCommand
    {

        /// <summary>
        /// When null, GetNextCommandStep aborts the command right after its single step.
        /// </summary>
        BaseCommand _parentCommand;

        #region Convenience Properties and Fields
        AutoFrameManager AutoFrameManager
        {
            get { return EntityManager as AutoFrameManager; }
        }

        /// <summary>
        /// Lazy iterator: the level filter reruns on every enumeration, so InputValleyBlocks walks
        /// it once for Count() and again in its foreach.
        /// </summary>
        IEnumerable<IRoofTruss> AllValleyTrussInLevel
        {
            get
            {
                foreach (IRoofTruss tr in JobPortal.Job.CurrentLevel.Entities.Filter(true, typeof(IRoofTruss)))
                {
                   if (tr.IsValley()) //checking for valley truss
                   {
                       yield return tr;
                   }
                }
              
            }
        }

        /// <summary>
        /// Collects the distinct non-valley roof trusses that the given member supports through the
        /// job's connection manager. The list is empty for a null support, a missing manager or no
        /// connections. AutoTrimBlocking uses this list as the candidates for trimming a block.
        /// </summary>
        List<IRoofTruss> AllConnectedNonValleyTrusses(IStructural support)
        {
            List<IRoofTruss> validTrusses = new List<IRoofTruss>();
            if (support != null)
            {
                var connectionManager = JobPortal.Job?.ConnectionManager;
                if (connectionManager != null)
                {
                    IConnectionList conns = connectionManager.GetAllConnectionInvolvingSupporter(support);
                    if (conns != null && conns.Count > 0)
                    {
                       foreach (IConnection conn in conns)
                        {
                            //need to restrict all tithe valley trusses
                            if (conn.Supported != null && conn.Supported is IRoofTruss &&
                                !validTrusses.Contains((IRoofTruss)conn.Supported) && !((IRoofTruss)conn.Supported).IsValley())
                            {
                                // The Contains check above keeps a truss from being added twice
                                // when it has several connections to the same supporter.
                                validTrusses.Add((IRoofTruss)conn.Supported);
                            }
                        }
                    }
                }
                
            }
            return validTrusses;

        }

        /// <summary>
        /// Builds a new list on every read, gathered from the internal entities of every roof
        /// accessory container in the current level.
        /// </summary>
        List<IAccessoryBlockingMember> AllAcessoryBlocksInCurrentLevel
        {
            get
            {
                List<IAccessoryBlockingMember> validMembers = new List<IAccessoryBlockingMember>();
                foreach (var accContainer in JobPortal.Job.CurrentLevel.Entities.Filter(true, typeof(IRoofAccessoryContainerEntity)))
                {
                   // The typed foreach casts each internal entity, so every entity in these
                   // containers must be an IAccessoryBlockingMember.
                   foreach (IAccessoryBlockingMember mem in ((IRoofAccessoryContainerEntity)accContainer).InternalEntities)
                    {
                        validMembers.Add(mem);
                    }
                }

                return validMembers;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoValleyBlockingCommand"/> class.
        /// </summary>
        /// <param name="cmdID">The command ID.</param>
        /// <param name="theJobPortal">The job portal.</param>
        /// <param name="parentManager">The parent manager for this command.</param>
        /// <param name="parentCommand"></param>
        public AutoValleyBlockingCommand(int cmdID, IJobPortalEx theJobPortal, AutoFrameManager parentManager, BaseCommand parentCommand)
            : base(cmdID, theJobPortal, parentManager)
        {
            this._parentCommand = parentCommand;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the next command step.
        /// </summary>
        /// <returns></returns>
        public override CommandStep GetNextCommandStep()
        {
            CommandStep step = new CommandStep();

            // All the work happens in this one step; the step is always reported as NextStep.
            InputValleyBlocksStep(step);

            if (_parentCommand == null)
                Abort();

            return step;
        }

        /// <summary>
        /// Aborts this instance.
        /// </summary>
        /// <returns></returns>
        public override bool Abort()
        {
            // Marks the job changed before releasing the manager's current command, so the blocks
            // created or trimmed in this run are recorded.
            CleanUp();
            AutoFrameManager.ClearCurrentCommand();
            return base.Abort();
        }
        /// <summary>
        /// Input the valley Blocking
        /// </summary>
        /// <param name="step">The step.</param>
        private void InputValleyBlocksStep(CommandStep step)
        {
            InputValleyBlocks();
            step.CommandCurrentStatus = CommandStep.CommandStatus.NextStep;
        }
        /// <summary>
        /// Input the valley blocks
        /// </summary>
        private void InputValleyBlocks()
        {
            // Wait cursor for the whole pass; both the early return and the normal end reset it.
            AutoFrameManager.SetHardwareCursorExt(InteractiveCursorPrimitive.HardwareCursorType.Wait);
            IEnumerable<IRoofTruss> roofTrusses = AllValleyTrussInLevel;
            if (roofTrusses.Count() == 0)
            {
                AutoFrameManager.SetHardwareCursorExt(InteractiveCursorPrimitive.HardwareCursorType.NoHardwareCursor);
                return;
            }            

            IEnumerable<IComplexPlane> allPlanes = AutoFrameHelper.AllPlanesInLevel(JobPortal).Cast<IComplexPlane>();

            // Fixed sizes converted from millimetres to internal units: 150 is the cantilever
            // needed for a block when the truss has a single bearing, 450 is the cantilever needed
            // otherwise, and 1500 is the block length.
            float TrimAdjustValue = UnitsFactory.DefaultInstance.DistanceToInternal(150f, Units.LengthUnits.MM);
            float cantLimit = UnitsFactory.DefaultInstance.DistanceToInternal(450f, Units.LengthUnits.MM);
            float blockLength = UnitsFactory.DefaultInstance.DistanceToInternal(1500f, Units.LengthUnits.MM);

            IManagerAccessory managAccessory = JobPortal.Managers.ManagerAccessory;
            foreach (var roofTruss in roofTrusses)
            {
                // The bearings come back sorted, so the first and last entries are the end
                // supports used for cantilever measurement.
                var brgs = roofTruss.MemberProblem.GetSortedBearingsList(false);
                var valleyRefLineSeg = roofTruss.ReferenceEdge.ToLineEq3D().Line2D();
                LineSeg leftCantBlock = null, centreblock = null, rightCantBlock = null;

                if (brgs == null || brgs.Count == 0)    //no structural support for the valley truss
                {
                    // With no bearings, the bottom chord's end points are projected onto the 2D
                    // reference line to give the span that the block is centred on.
                    var blockLineSeg = new LineSeg(valleyRefLineSeg.Project(roofTruss.BCPoints.First().Point2D()),
                        valleyRefLineSeg.Project(roofTruss.BCPoints.Last().Point2D()));

                    // Trims an equal amount from each end so the block is blockLength long; for
                    // example, a 4000 mm span gives (4000 - 1500) / 2 = 1250 mm cut from each end.
                    float LineLen = (blockLineSeg.Length() - blockLength) / 2;
                    centreblock = new LineSeg(blockLineSeg.FindPointDistFromEnd(LineLen, 0), blockLineSeg.
                        FindPointDistFromEnd(LineLen, 1));

                    managAccessory.CreateValleyBlocking(roofTruss, centreblock);
                }
                else
                {
                    // The start and end supports come back null, with a zero cantilever, when the
                    // bearing's supporter cannot carry roof accessories.
                    CheckCantileverConditionForValleyTruss(roofTruss, out float leftCant, out float rightCant, out ISupportRoofAccessories startSupport,
                        out ISupportRoofAccessories endSupport);
                    // A truss with two or more bearings gets blocks only if at least one end
                    // cantilevers 450 mm or more; a single-bearing truss is never skipped here.
                    if (brgs.Count != 1 && leftCant < cantLimit && rightCant < cantLimit)
                    {
                        continue;
                    }
                    // Without bottom chord planes the truss gets no blocks and no trimming.
                    if (((ITruss)roofTruss).BCPlanes.Count == 0) { continue; }
                    var lineseg = new LineSeg(valleyRefLineSeg.Project(roofTruss.BCPoints.First().Point2D()),
                        valleyRefLineSeg.Project(roofTruss.BCPoints.Last().Point2D()));

                    if ((brgs.Count == 1 && leftCant >= TrimAdjustValue) || leftCant >= cantLimit)
                    {
                        // The block runs from leftCant back by blockLength, measured from end 0 of
                        // the segment; for example, a 600 mm cantilever gives distances of 600 and
                        // -900 from that end.
                        leftCantBlock = new LineSeg(lineseg.FindPointDistFromEnd(leftCant, 0), lineseg.
                            FindPointDistFromEnd(leftCant - blockLength, 0));
                        managAccessory.CreateValleyBlocking(roofTruss, leftCantBlock, startSupport);
                    }
                    // Mirrors the left case, measuring from end 1 of the segment and attaching the
                    // block to the last bearing's support.
                    if ((brgs.Count == 1 && rightCant >= TrimAdjustValue) || rightCant >= cantLimit)
                    {
                        rightCantBlock = new LineSeg(lineseg.FindPointDistFromEnd(rightCant, 1), lineseg.
                            FindPointDistFromEnd(rightCant - blockLength, 1));
                        managAccessory.CreateValleyBlocking(roofTruss, rightCantBlock, endSupport);

                    }
                }

                // Collect the blocks that were just created and trim them against the supporting trusses.
                var accBlocks = AllAcessoryBlocksInCurrentLevel;
                // CreateValleyBlocking does not hand back the new members, so they are found again
                // in the level as any block whose two reference end points both lie, within
                // tolerance, on one of the segments built for this truss.
                var newAddedBlocks = new List<IAccessoryBlockingMember>();
                foreach (var block in accBlocks)
                {
                    var centreBlockOverlaps = centreblock != null && centreblock.PointOn(block.MemberReferenceLineSeg.StartPoint, Units.ToleranceDistance) &&
                        centreblock.PointOn(block.MemberReferenceLineSeg.EndPoint, Units.ToleranceDistance);
                    var leftCantBlockOverlaps = leftCantBlock != null && leftCantBlock.PointOn(block.MemberReferenceLineSeg.StartPoint, Units.ToleranceDistance) &&
                        leftCantBlock.PointOn(block.MemberReferenceLineSeg.EndPoint, Units.ToleranceDistance);
                    var rightCantBlockOverlaps = rightCantBlock != null && rightCantBlock.PointOn(block.MemberReferenceLineSeg.StartPoint, Units.ToleranceDistance) &&
                        rightCantBlock.PointOn(block.MemberReferenceLineSeg.EndPoint, Units.ToleranceDistance);
                    if (centreBlockOverlaps || leftCantBlockOverlaps || rightCantBlockOverlaps)
                    {
                        // AddUnique keeps a block from being listed twice if it lies on more than
                        // one segment.
                        newAddedBlocks.AddUnique(block);
                    }
                    
                }

                if (newAddedBlocks != null && newAddedBlocks.Count() > 0)
                {
                    AutoTrimBlocking(newAddedBlocks, managAccessory);
                }

            }

            AutoFrameManager.SetHardwareCursorExt(InteractiveCursorPrimitive.HardwareCursorType.NoHardwareCursor);
              
        }

        /// <summary>
        /// For each non-truss structural block, takes the non-valley trusses connected to either
        /// end support whose plan overlaps the block's plan. A truss trims the block only if its
        /// bottom chord or additional bottom chord contact surfaces really meet the block's
        /// surfaces. The block is then cut to a vertical plane through one side of that truss, and
        /// the matching end's support moves to the truss.
        /// </summary>
        private void AutoTrimBlocking(List<IAccessoryBlockingMember> blockingMembers, IManagerAccessory manAcc)
        {
            
            foreach (var blk in blockingMembers)
            {
                var blockingMemberStruct = blk as IStructural;
                bool isTrimmed = false;
                if ((!(blk is ITruss)) && blockingMemberStruct != null)  //applying only when blk is not a truss
                {
                    
                    // The two lists are joined without removing duplicates, so a truss connected
                    // to both end supports is checked twice.
                    var allConnectedSupporterEndSuptTrusses = AllConnectedNonValleyTrusses(blk.StartEndSupport);
                    var allConnectedSupporterStartSuptTrusses = AllConnectedNonValleyTrusses(blk.EndEndSupport);
                    var allTrussesConnectedToBlockingPiece = new List<IRoofTruss>();
                    allTrussesConnectedToBlockingPiece.AddRange(allConnectedSupporterEndSuptTrusses);    //adding all trusses connected to one one end of the accessory block
                    allTrussesConnectedToBlockingPiece.AddRange(allConnectedSupporterStartSuptTrusses);  //adding all trusses connected to another end of the accessory block
                    
                    if (allTrussesConnectedToBlockingPiece.Count() > 0)
                    {
                     // A plan-polygon overlap is only a coarse filter; the volume test below
                     // decides whether any cut is made.
                     var truss =    allTrussesConnectedToBlockingPiece.FindAll(r => r.PlanPolygon.Overlaps(blockingMemberStruct.PlanPolygon));
                        if(truss != null && truss.Count > 0)
                        {
                            ContactSurfaceCollection[] blkcontactSurface = new ContactSurfaceCollection[] { blockingMemberStruct.ContactSurfaces };
                            foreach (var tr in truss)
                            {
                                IStructural rm = tr;
                                isTrimmed = false;
                                IExposesMemberProblemTruss ms = tr as IExposesMemberProblemTruss;
                                if (ms != null && rm != null)
                                {
                                    // Only the bottom chord members count as contact, so the block
                                    // is trimmed where it meets the supporting truss's chord.
                                    List<EntityTypeMember> entTypeMem = new List<EntityTypeMember>() { EntityTypeMember.BottomChord, EntityTypeMember.AdditionalBottomChord };
                                    var contactSurfaces = ms.DesignEntityContactSurfaces(entTypeMem);

                                    if (VolumeOverlapExist(blkcontactSurface, contactSurfaces))
                                    {
                                        Plane3D vertPlane = null;
                                        // The truss plan sides that cross any side of the block's
                                        // plan outline are the candidate faces to trim against.
                                        var validPlaneSides = blockingMemberStruct.PlanPolygon.Sides.ToList();
                                        var trussPlaneSides = new List<LineSeg>();
                                        FPoint intersect;
                                        foreach (var line in rm.PlanPolygon.Sides)
                                        {
                                            var modLine = validPlaneSides.Find(s => s.Intersect(line, out intersect));
                                            if (modLine != null)
                                            {
                                                trussPlaneSides.Add(line);
                                            }
                                        }

                                        if (trussPlaneSides.Count > 0)
                                        {
                                            // After sorting by length, the last entry is the
                                            // longest crossing side, and its vertical plane is the
                                            // default cut.
                                            trussPlaneSides = trussPlaneSides.OrderBy(s => s.Length()).ToList();
                                            vertPlane = trussPlaneSides[trussPlaneSides.Count - 1].VerticalPlane();
                                            // When exactly two crossing sides share the longest
                                            // length (for example, both long faces of a truss
                                            // crossed by the block), the side closer to the
                                            // midpoint of the block's reference edge is used. The
                                            // lengths are compared for exact equality.
                                            if (trussPlaneSides.GroupBy(l => l.Length()).Any(s => s.Count() == 2 && s.Key == trussPlaneSides[trussPlaneSides.Count - 1].Length()))
                                            {
                                                var l1 = trussPlaneSides[trussPlaneSides.Count - 1];
                                                var l2 = trussPlaneSides[trussPlaneSides.Count - 2];
                                                var midPoint = blockingMemberStruct.ReferenceEdge.LineSeg2D().MidPoint;

                                                // l1 is replaced by l2 only if l1 is farther from
                                                // the midpoint by more than the tolerance; on a tie
                                                // l1 stays.
                                                if (new LineEq(l1).DistanceSq(midPoint).IsGreaterThan(new LineEq(l2).DistanceSq(midPoint), Units.ToleranceDistance))
                                                {
                                                    vertPlane = l2.VerticalPlane();
                                                }
                                            }
                                            if (vertPlane != null)
                                            {
                                                var lineEq3d = new LineEq3D(rm.ReferenceEdge);
                                                Point3D intersectPoint = default;
                                                // The truss's reference line decides which end is
                                                // trimmed: the start end is tried first, and the
                                                // else keeps a block from being cut at both ends by
                                                // one truss.
                                                if (blk.StartEndSupport != null && lineEq3d.Intersect(blk.StartEndSupport.ReferenceEdge, out intersectPoint))
                                                {
                                                    // The support is reassigned before trimming; later
                                                    // trusses in this loop test against the new support.
                                                    blk.StartEndSupport = tr;
                                                    manAcc.TrimAccessoryToPlane(blk, vertPlane, true);
                                                    isTrimmed = true;
                                                }
                                                else if (blk.EndEndSupport != null && lineEq3d.Intersect(blk.EndEndSupport.ReferenceEdge, out intersectPoint))
                                                {
                                                    blk.EndEndSupport = tr;
                                                    manAcc.TrimAccessoryToPlane(blk, vertPlane, false);
                                                    isTrimmed = true;
                                                }
        
                                            }
              
                                        }

                                        // The parent is told of the geometry change only when this
                                        // truss actually cut the block.
                                        if (isTrimmed)
                                        {
                                            blk.Parent.EntityChanged(blk, EntityChangeType.Geometry);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true at the first pair of surface collections whose intersection gives points
        /// that ConnectionUtility classifies as real contact geometry. It returns false otherwise,
        /// including when either input is empty.
        /// </summary>
        public bool VolumeOverlapExist(IEnumerable<ContactSurfaceCollection> blockingMemSurfaces, IEnumerable<ContactSurfaceCollection> roofContactSurfaces)
        {
            Point3DArray points = default;
            foreach (var blkMemSurface in blockingMemSurfaces)
            {
                foreach (var roofContactSurface in roofContactSurfaces)
                {
                    if (IntersectionRetriever.RetrieveIntersection(blkMemSurface, roofContactSurface,
                        out points))
                    {
                        if (points.Count > 0 && ConnectionUtility.GetContactGeometry(points.CopyToArray()) != ContactGeometry.None)
                        {
                            return true;
                        }
                    }

                }
            }

            return false;
        }

        /// <summary>
        /// Checking for any cantilever condition for supported valley truss (with more than one bearing). 
        /// </summary>
        /// <param name="valleyTruss">The truss for which to check.</param>
        /// <param name="startCant"> Start Cantilever if any</param>
        /// <param name="endCant"> End Cantilever if any</param>
        /// <param name="startSupport"></param>
        /// <param name="endSupport"></param>
        static private void CheckCantileverConditionForValleyTruss(IRoofTruss valleyTruss, out float startCant, out float endCant, out ISupportRoofAccessories startSupport, 
            out ISupportRoofAccessories endSupport)
        {
            // Called only when the truss has at least one bearing, so brgs[0] and the last entry
            // exist; with one bearing, the start and end come from the same connection.
            var brgs = valleyTruss.MemberProblem.GetSortedBearingsList(false);
            var bCPointsArray = (valleyTruss.MemberProblem as IMemberProblemTruss).ExtendedBCProfile.ToArray();               
                startSupport = ((IMemberConnection)brgs[0]).Supporter as ISupportRoofAccessories;
                endSupport = ((IMemberConnection)brgs[brgs.Count - 1]).Supporter as ISupportRoofAccessories;
            // The bottom chord profile may run in either X direction, so the first and last
            // profile points are swapped to always measure from the outer chord end to the
            // outermost bearing edge.
            if (bCPointsArray[bCPointsArray.Length-1].X > bCPointsArray[0].X)
            {
                // For example, a profile from X 0 to 6000 with the first bearing beginning at 500
                // and the last ending at 5400 gives startCant 500 and endCant 600, both at or
                // above the 450 mm limit.
                startCant = startSupport != null ? ((IMemberConnection)brgs[0]).GetBegPoint().X - bCPointsArray[0].X : 0f;
                endCant = endSupport != null ? bCPointsArray[bCPointsArray.Length-1].X - ((IMemberConnection)brgs[brgs.Count-1]).GetEndPoint().X : 0f;
            }
            else
            {
                startCant = startSupport != null ? ((IMemberConnection)brgs[0]).GetBegPoint().X - bCPointsArray[bCPointsArray.Length-1].X : 0f;
                endCant = endSupport != null ? bCPointsArray[0].X - ((IMemberConnection)brgs[brgs.Count-1]).GetEndPoint().X : 0f;
            }
        }
        #endregion       
        #region Private Methods

        /// <summary>
        /// Cleans up the data after the command has ended.
        /// </summary>
        private void CleanUp()
        {
            // The only cleanup is flagging the job as changed; no command state is reset here.
            JobPortal.Job.SetJobChanged();
        }
        #endregion
    }
}
