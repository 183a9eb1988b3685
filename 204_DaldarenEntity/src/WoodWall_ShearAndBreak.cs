using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using Daldaren;
using Daldaren.Catalogs;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ModeledWall.Platform;
using Daldaren.Persistence.Framework;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Translation;
using Daldaren.Software.ModeModule;
using Daldaren.Technology.Reporting;
using Daldaren.Woodwall.Utilities;

using DaldarenTypes = Daldaren;

namespace Daldaren.Entity {
	internal partial class WoodWall : CommonWall, IWoodWall
    {
        /// <summary>
        /// Main wall check if component of this type still can be made (does not account for Break errors) 
        /// </summary>
        /// <param name="props">Properties if for what we would like to construct</param>
        /// <param name="message">the message to place in the MessageBox</param>
        /// <returns>True if component can be made with these props</returns>
        protected override bool CanCreateShearPanelComponent(DaldarenTypes.Shared.DisplayProperties.ShearPanelProperties props, ref string message)
        {
            bool componentOk = base.CanCreateShearPanelComponent(props, ref message);
            if (componentOk && props.PanelType == ShearAssemblyType.Rigid)
            {
                if (props.PanelManufacturer == Manufacturer.Simpson)
                {
                    float panelHeight = (props.Placement == PlacementType.Exactly) ? ((IShearPanel)props.PanelSelection.SelectedInstanceMaterial).NetPanelHeight - props.ElevationOffset : ((IShearPanel)props.PanelSelection.SelectedInstanceMaterial).NetPanelHeight;
                    // The panel must fill the wall between the bottom and the underside of the top
                    // plates within a sixteenth of an inch. With Exactly placement, the elevation
                    // offset is taken off the net panel height first. Setting the message does not
                    // change componentOk, so the result still comes from the base check.
                    if (Math.Abs(this.VerticalLength - this.TotalDepthOfTopPlates - panelHeight) > Daldaren.Shared.Units.TolSixteenthInchToInternal)
                    {
                        message = string.Format(Strings.Text(Strings.ID.CanNotAddOrLoadSheathingMessage__OnlyStudHeightsOfMultipleCanBeUsed), new object[0] { });
                    }
                }
                else if (props.PanelManufacturer == Manufacturer.Panelclaw)
                {
                    var panel = (props.PanelSelection.SelectedInstanceMaterial as IShearPanel);
                    float panelLength = panel.NetPanelHeight;
                    float wallTopHeight = this.Properties.TopHeight;

                    float topShearPanelPlate = 0.0f;
                    float botShearPanelPlate = 0.0f;
                    var plt = this.GetPlateComponent(true);
                    if (plt != null)
                    {
                        topShearPanelPlate = plt.TotalPlateWidth;
                    }

                    plt = this.GetPlateComponent(false);
                    if (plt != null)
                    {
                        botShearPanelPlate = plt.TotalPlateWidth;
                    }

                    // This is the part of the wall left above the panel and its top plate. For
                    // example, a 96 wall with a 90 panel and a 1.5 top plate gives 4.5 exposed.
                    float exposedPlateHeight = wallTopHeight - (panelLength + topShearPanelPlate);

                    float dimToTopOfTopPlate = 0;
                    switch (props.Placement)
                    {

                        case PlacementType.Top:
                            dimToTopOfTopPlate = exposedPlateHeight;
                            break;

                        // Bottom and Exactly placements also take away the bottom plate width. Top
                        // placement leaves it out because the panel already sits against the top.
                        // Any other placement keeps dimToTopOfTopPlate at zero, so no message is
                        // set.
                        case PlacementType.Bottom:
                        case PlacementType.Exactly:
                            dimToTopOfTopPlate = exposedPlateHeight - botShearPanelPlate;
                            break;
                    }

                    // The limit is 1.5 inches in internal units, plus the 3D tolerance, so a gap
                    // exactly at 1.5 does not trigger the message.
                    float minHeight = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(1.5f) /*(in inches) */ + Tolerances.Tol3D;
                    
                    // Only a gap larger than the limit sets the message. componentOk is still
                    // returned unchanged.
                    if (dimToTopOfTopPlate > minHeight)
                    {
                        message = Strings.Text(Strings.ID.RestrictionWithPanelClaws);
                    }
                }
            }

            return componentOk;
        }

        /// <summary>
        /// Main wall check if component of this type still can be made (does not account for Break errors) 
        /// </summary>
        /// <param name="props">the intended entity properties</param>
        /// <param name="message">the message to place in the MessageBox</param>
        /// <returns>True if component can be made with these props</returns>
        /// 
        protected override bool CanCreatePortalComponent(DaldarenTypes.Shared.DisplayProperties.PortalProperties props, ref string message)
        {
            bool componentOk = base.CanCreatePortalComponent(props, ref message);
            return componentOk;
        }


        /// <summary>
        /// Handles the connection further handled by this derived class.   Default base functionality does not override base.
        /// </summary>
        /// <param name="connections">The connections to handle</param>
        /// 
        public override bool HandleConnections(ConnectionObjectList connections)
        {
            return false;
        }


        /// <summary>
        /// GetConnectionObjects - This function returns all the connection points of the wall
        ///  That is the primary left and right
        ///  It also include the top and bottom connections of all the windows, doors, bracings etc.
        /// </summary>
        /// <returns>Connection Object LIst</returns>
        /// 
        public override List<ConnectionObject> GetAllUsedConnections()
        {
            //Let the base class add the corners to the list
            List<ConnectionObject> connections = base.GetAllUsedConnections();

            foreach (WoodWallComponentEntity component in this.InternalEntities.Filter<WoodWallComponentEntity>(true))
            {
                foreach (ConnectionObject componentConn in component.ConnectionObjects)
                {
                    // Component connections that duplicate a connection point already in the list,
                    // such as the corners added by the base, are skipped. Each point therefore
                    // appears only once.
                    if (!connections.Exists(test => test.Equal(componentConn, Compare.ConnectionPoints)))
                        connections.Add(componentConn);
                }
            }
            return connections;
        }

        /// <summary>
        /// Removes the pitch breaks of the wall and adds them again.
        /// </summary>
        /// <returns></returns>
        public override bool HandleRaking()
        {
            // The pitch breaks are removed first and the cached 2D regions are cleared before they
            // are added back. This way the re-added breaks are computed against fresh regions, not
            // the stale cached geometry.
            var pitchBreaksList = RemovePitchBreaks();
            _regions2D = null;
            AddPitchBreaks(pitchBreaksList);
            return true;
        }

        public override DaldarenTypes.ServiceInterfaces.FabricationType WallFabricationType
        {
            get
            {
                // A wall that is not field framed is always reported as panelized.
                if (!IsFieldFramed)
                {
                    return DaldarenTypes.ServiceInterfaces.FabricationType.Panelized;
                }
                return DaldarenTypes.ServiceInterfaces.FabricationType.FieldFramed;
            }
        }


        /// <summary>
        /// This function breaks down a wall into pieces - this is used to make new walls
        /// after an existing wall is split apart.
        /// </summary>
        /// <param name="breakPoint">the point to break the wall</param> 
        /// <returns></returns>
        public override bool Break(Single breakPoint)
        {
            // A locked wall can never be broken. An unlocked wall is refused only when a component
            // that cannot be broken sits at the break point.
            if (!IsLocked)
            {
                foreach (IWoodWallComponent component in Components)
                {
                    if (!component.CanBeBroken && component.BreakLocationCheck(breakPoint))
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool CanExtendToLocation(LineSeg tempRef, int end)
        {
            // The plan point at the chosen end is mapped back into wall-local coordinates. Only
            // its X is used as the break position along the wall.
            var tempPoint2 = PlanViewTransformer.Reverse(new PointF(tempRef[end].X, tempRef[end].Y));
            float breakPoint = tempPoint2.X;
            

            if (!this.IsLocked)
            {
                foreach (IWoodWallComponent component in this.Components)
                {
                    if (!component.CanBeBroken)
                    {
                        //We need to bypass tests of walls components kind of breakpoint test. 
                        //Test against WindowBracing with special breakpoint. 
                        //A wood wall can't be extended over a component like WindowBacing or StrippedWindowBracing. 

                        if (component is INeedWallBoundaryValidation tester && 
                            tester.NeedsValidation)
                        {
                            continue;
                        }

                        if (component.BreakLocationCheck(breakPoint) == true)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Called After Break, after a dragged breakpoint is dropped, to prepare this copy of the original for extending to the left or right.
        /// This will move entities from original to the new wall that are on the left or right side of the break., based on the input.
        /// </summary>
        /// <param name="rightWall"></param>
        /// <param name="refLine"></param>
        /// <param name="breakPoint"></param>
        public override void DistributeWallEntitiesFromBrokenWall(ref IWall rightWall, LineEq refLine, FPoint breakPoint)
        {
            // Nothing is distributed unless the right wall is a wood wall. The cast on the next
            // line relies on that being a WoodWall.
            if (rightWall is IWoodWall rw)
            {
                //Clear the blocking!! 
                ((WoodWall)rightWall).RemoveAllAutomaticBlocking();

                WoodWallBreakDistributor distributor = new WoodWallBreakDistributor();
                // The offset is negative: it is the distance from the start of the reference
                // segment to the break point. A break 40 along the wall gives -40.
                float refPos = -this.RefSegment[0].Distance(breakPoint);
                WallBreakData bData = new WallBreakData(refLine, breakPoint, refPos);
                distributor.DistributeEntitiesOnBreak(this, rw, bData);

                // Stud alignment is reapplied to the new wall only when this wall is aligned.
                if (this.IsAligned)
                {
                    this.StudAlignmentEntity.Align(rw);
                }

                //So that users don't have to re-add the brickwork
                Daldaren.Entity.SheetZones.Brickwork brick = AutoBrickwork as Daldaren.Entity.SheetZones.Brickwork;
                // The brickwork is copied only when the right wall has no automatic brickwork of
                // its own, so it is never added twice.
                if (brick != null && rw.AutoBrickwork == null)
                {                    
                    ((IEntityContainer)rw).AddEntity(brick.CreateCopy());
                }                   
            }
        }

        /// <summary>
        /// Merges two walls together with the same properties
        /// </summary>
        /// <param name="refSeg">The reference Line Segment for the merged wall.</param>
        /// <param name="walls">The walls being merged</param>
        /// <param name="mergedWall">The Wall to be merged (May be a copy of walls[0].</param>
        /// <returns>The new wall modified. Can be the original walls[0], or mergedWall.</returns>
        public override IWall Merge(Daldaren.Geometry.LineSeg refSeg, IWall[] walls, IWall mergedWall)
        {
            // The merged wall is rebuilt on the new reference segment using the first wall's
            // properties. Properties of the other walls are not used here.
            WoodWall retWall = mergedWall as WoodWall;

            CommonWall firstWall = walls[0] as CommonWall;

            retWall.Create(refSeg, firstWall.WallProperties);

            return retWall;
        }

        protected override CommonWallMergeDistributor MergeDistributor
        {
            // Each call returns a new distributor instance.
            get { return new WoodWallMergeDistributor(); }
        }

        /// <summary>
        /// Determines if a wall can merge it's openings.
        /// This used to merge headers.
        /// </summary>
        /// <param name="openings"></param>
        /// <returns></returns>
        public override bool CanMergeHeaders(Daldaren.ServiceInterfaces.EntityCollection openings)
        {
            //iterate through and make sure that both header ends of every opening use the same extension method
            if (openings.Count < 2)
                return false;

            for (int i = 0; i < openings.Count; i++)
            {
                OpeningAssembly currOpening = openings[i] as OpeningAssembly;

                // Anything that is not an opening assembly stops the merge.
                if (currOpening == null)
                    return false;

                // An opening with no header extension on either end is accepted. If either end is
                // extended, both ends must use GableEnd.
                if (currOpening.Properties.ExtendHeaderLeftEndMethod != ExtendHeaderEnum.DoNotExtend
                    || currOpening.Properties.ExtendHeaderRightEndMethod != ExtendHeaderEnum.DoNotExtend)
                {
                    if (currOpening.Properties.ExtendHeaderRightEndMethod != ExtendHeaderEnum.ExtendToWallOuter
                        || currOpening.Properties.ExtendHeaderLeftEndMethod != ExtendHeaderEnum.ExtendToWallOuter)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the type of the wall
        /// </summary>
        public override WallTypeCorneringPriority WallCorneringPriority => WallTypeCorneringPriority.Lowest;

        /// <summary>
        /// Replaces all connections references during an edit connections
        /// </summary>
        /// <param name="originalConnectionObject">the original</param>
        /// <param name="replacementConnectionObject">the replacement</param>
        public override void WallConnections_Replace(ConnectionObject originalConnectionObject, ConnectionObject replacementConnectionObject)
        {
            base.WallConnections_Replace(originalConnectionObject, replacementConnectionObject);

            //Replace all2 underlying component connections as well
            foreach (WoodWallComponentEntity component in this.GetAllEntitiesOfType(typeof(WoodWallComponentEntity), true))
            {
                for (int i = 0; i < component.ConnectionObjects.Count; i++)
                {
                    ConnectionObject testConnectionObject = component.ConnectionObjects[i];

                    //JumpOvers should be the only component connections that are not exactly equal
                    if (testConnectionObject.Equal(originalConnectionObject, Compare.ConnectionPoints))
                    {
                        var replacedconnObj = (testConnectionObject.ReplaceFrom(replacementConnectionObject));
                        component.ConnectionObjects.ReplaceAt(i, replacedconnObj as ConnectionObject);
                    }
                }
            }
        }

        public bool IsConnectionObjectWithinComponents(ConnectionObject connObj)
        {
            foreach (WoodWallComponentEntity component in Components)
            {
                // Unlike the replace step, this check uses Contains on the list, not the
                // connection point comparison.
                if (component.ConnectionObjects.Contains(connObj))
                {
                    return true;
                }
            }

            return false;
        }

        public override bool InitElevationLabel(ILabel templateLabel)
        {
            return InitElevationLabel(templateLabel, SubViewType.None);
        }


        public override bool InitElevationLabel(ILabel lbl, SubViewType subType)
        {
            bool retVal = false;
            if (lbl != null)
            {
                Label l = lbl as Label;
                // The label is always forced into the wall section view, whatever the sub view is.
                l.ForceLabelToView(ViewType.WallSection);

                if (subType == SubViewType.BottomPlateView)
                {
                    l.Mask = DrawingMaskCache.BottomPlateViewPanelLabels;
                    l.SubViewCreatedIn = SubViewType.BottomPlateView;
                }

                // The location is created only after the mask and sub view are set, so bottom
                // plate view labels are placed with those settings.
                l.CreateLocation();
                retVal = true;
            }
            return retVal;
        }

        public override LocationLabel SetElevationLabelPosition(ILabel lbl, PointF placementPoint)
        {
            float rotation = 0.0f;
            Daldaren.Shared.DisplayProperties.LabelProperties.HJustification hJ = Daldaren.Shared.DisplayProperties.LabelProperties.HJustification.Center;
            Daldaren.Shared.DisplayProperties.LabelProperties.VJustification vJ = Daldaren.Shared.DisplayProperties.LabelProperties.VJustification.Center;

            // When the wall starts at its right end, X is mirrored so the label lands at the same
            // physical spot.
            if (StartsAtRightEnd)
                //WoodWall to mirror it's location
                placementPoint.X = MirrorElevation(placementPoint.X);

            if (lbl.SubViewCreatedIn == SubViewType.BottomPlateView)
            {
                // In the bottom plate view, the label is moved away from the centre by half the
                // text height plus the wall primitive thickness. Points below zero are moved
                // downward instead of upward.
                float dist = 0.5f * lbl.CalculateWorldTextSize().Height;
                dist += BottomPlateViewWallPrimitiveThickness;
                //shift the label parallel and down to level with label/symbol(jack) top.
                if (placementPoint.Y < 0.0f)
                    dist = -dist;
                placementPoint.Y = GetOffsetFromBottomPlateViewHeight(dist);
            }

            return new LocationLabel(placementPoint, rotation, hJ, vJ);
        }

        public override void PrepareElevationLabels(ILabel lbl)
        {
            if (lbl != null)
            {
                Label l = lbl as Label;

                if (l.SubViewCreatedIn == SubViewType.BottomPlateView)
                {
                    if (l.IsPinned)
                    {
                        float nextHeight = GetBottomPlateViewStartHeight();

                        // LastBottomPlateHeight set to float.MaxValue means no earlier height is
                        // known. In that case, and when the height has not changed, a pinned label
                        // is left where it is.
                        if (LastBottomPlateHeight != float.MaxValue && nextHeight != LastBottomPlateHeight)
                        {
                            // The pinned label, its leaders and its anchor are all shifted by the
                            // height change, so the label keeps its place relative to the bottom
                            // plate view. For example, a last height of 10 and a next height of 12
                            // gives a delta of -2, and the label moves up 2.
                            float delta = LastBottomPlateHeight - nextHeight;

                            l.MoveLocation(l.Location, new PointF(l.Location.X, l.Location.Y - delta));

                            l.UpdateLeaderVerticalStartLocs(delta);

                            l.UpdateAnchor();
                            return;
                        }
                    }
                    else
                    {
                        l.CreateLocation();
                    }
                }
                else if (!l.IsPinned)
                {
                    l.CreateLocation();
                }
            }
        }

        /// <summary>
        /// Override this function to provide more custom heights for WoodWall
        /// </summary>
        /// <param name="x">The x point on the wall in local coordinates at test height</param>
        /// <param name="actualHeight">Whether the actual height at the location is returned</param>
        /// <returns>Returns a float value for the top height of wall</returns>
        public override float TopHeightLocal(float x, bool actualHeight = false)
        {
            // The actual height is sampled at x on both ends of the range. Otherwise the base
            // height is used.
            if (actualHeight)
            {
                return HeightAtLoc(true, x, x);
            }

            return base.TopHeightLocal(x);
        }

        /// <summary>
        /// Returns the wall height at the given point
        /// </summary>
        /// <param name="x">The point at which the wall height needs to be determined</param>
        /// <param name="actualHeight">Whether the actual height at the location is returned</param>
        /// <returns>the wall height</returns>
        public override float BottomHeightLocal(float x, bool actualHeight = false)
        {
            if (actualHeight)
            {
                return HeightAtLoc(false, x, x);
            }

            return base.BottomHeightLocal(x);
        }

        public override void CleanUpOnAddFromOption(IEntity toAdd)
        {
            ISheetZone zone = toAdd as ISheetZone;
            // Adding a system-generated sheet zone replaces the existing automatic sheet zone, so
            // the wall never holds two.
            if (zone != null && zone.SystemGenerated && AutoSheetZone != null)
            {
                InternalEntities.Remove(AutoSheetZone);
            }          
        }

        /// <summary>
        /// This method calculates and stores total shipping weight based on boardfeet
        /// and various material densities.
        /// </summary>
        /// <returns></returns>
        /// 
        public float TotalShippingWeight()
        {
            //If weight is null or zero, you need calculation                with containing level
            if (totalShippingWeight == 0 && ContainingLevel != null)
                CalculateTotalShippingWeight();

            return totalShippingWeight;
        }

        void CalculateTotalShippingWeight()
        {
            //Compute total weight
            totalShippingWeight = DaldarenTypes.Shared.Units.ConvertForceToMass(   CalculateWeightWallStripBracing() +
                                    CalculateWeightShearPanels() +
                                    CalculateWeightFraming() +
                                    CalculateWeightSheathing() +
                                  CalculateInsulationWeight());
        }

        public void ResetShippingWeight()
        {
            // Resetting to zero makes the next TotalShippingWeight call recalculate.
            totalShippingWeight = 0;
        }

        public override float ShippingWeight
        {
            get { return Properties.PanelShippingWeight; }
        }

        public override float WallStudSpacing
        {
            get { return Properties.CommonStudProps.StudSpacing; }
        }

        /// <summary>
        /// Clears all cached design information that may be held in a wood wall.
        /// </summary>
        public void ClearWallDesignInfo()
        {
            // Both caches are rebuilt on their next request after they are cleared.
            memberContactAreas = null;
            wallTieDowns = null;
        }

        public override ServiceInterfaces.IWallLoadApplicator GetWallLoadApplicator()
        {
            if (wallLoadApplicator == null)
            {
                // The applicator is created lazily and kept until ResetWallLoadApplicator is
                // called.
                wallLoadApplicator = new WoodWallLoadApplicator(this);
            }

            return wallLoadApplicator;
        }

        public override void ResetWallLoadApplicator()
        {
            wallLoadApplicator = null;
            // The static state of WoodWallLoadApplicator is also reset, not just this wall's
            // instance.
            WoodWallLoadApplicator.Reset();
        }

        public override bool DrawDefaultWallDesignLoadCells(GroupPrimitive gp)
        {
            if (wallLoadApplicator != null)
            {
                return wallLoadApplicator.DrawDefaultWallDesignLoadCells(gp);
            }

            // This exsits solely because some wall types do not have wall grid that have a full sets of tributary borders provided.
            // It is easier to show a tributary representative cell (like a 2 inch wide grid cell) than when an upstream breaks and only 
            // one of the broken walls has a partial tributary area for it.  Displaying this information to users gives them a representative cell
            // that carries the load. 
            return base.DrawDefaultWallDesignLoadCells(gp);
        }

        public override IEnumerable<LormeNix.ModeledWall.IMemberContactArea> GetMemberContactAreas()
        {
            if (memberContactAreas == null)
            {
                // Calculating member contact areas is expensive, so use the cached information on the wall,
                // which can be cleared when a wall changes.
                memberContactAreas = WoodWall_DesignHelpers.GetMemberContactAreas(this);
            }

            // A copy of the cache is returned, so callers cannot change the cached list.
            return new  List<LormeNix.ModeledWall.IMemberContactArea>(memberContactAreas);
        }

        public override IEnumerable<LormeNix.ModeledWall.IWallTieDown> GetWallPanelTieDowns()
        {
            if (wallTieDowns == null)
            {
                wallTieDowns = new List<LormeNix.ModeledWall.IWallTieDown>();
                // Build tie down information that is appropriate for DPS based on the NailCount / NailSize on the tie downs in woodwall
                foreach (var tieDown in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(IStudTieMember), true).Cast<IStudTieMember>())
                {
                    LormeNix.ModeledWall.IModeledWallMember tieDownMember;
                    LormeNix.ModeledWall.IModeledWallMember studMember;
                    LormeNix.Geometry.Polygon2D connectorPolygon;
                    // A tie down is added only when the helper succeeds and finds both the tie
                    // down member and the stud. Any other tie down is dropped without notice.
                    if (WoodWall_DesignHelpers.GetTieDownDesignInfo(this, tieDown, out tieDownMember, out studMember, out connectorPolygon)
                        && tieDownMember != null
                        && studMember != null)
                    {
                        //Add the two way-ish connection between each tie down component and the stud it's fastening to.
                        wallTieDowns.Add(new WoodWallTieDown(tieDownMember, studMember, connectorPolygon));
                    }
                }
            }

            // A copy is returned, so callers cannot change the cached list.
            return new List<LormeNix.ModeledWall.IWallTieDown>(wallTieDowns);
        }

        /// <summary>
        /// This method will provide polygons that represent any sheet bracing on rigid sheets, that is,
        /// any <see cref="Daldaren.Entity.SheetZones.ISheetMember">sheet zones</see> that are found within
        /// or on this wall.
        /// </summary>
        /// <returns>A collection of <see cref="Daldaren.Geometry.PolygonN"/></returns>
        public override IEnumerable<PolygonN> GetSheetBracingPolygons()
        {
            // get all the grid zone polygons
            foreach (var sheetMember in ((Daldaren.ServiceInterfaces.EntityBase)this).Entities.Filter<ISheetMember>(true))
            {
                yield return TrimSheetToWall(sheetMember);
            }

            // get the grid zone polygons on all the wall perpendicular to this wall
            foreach (var wall in ConnectingWalls)
            {
                if (wall is WoodWall otherWall)
                {
                    foreach (var sheetMember in ((Daldaren.ServiceInterfaces.EntityBase)otherWall).Entities.Filter<ISheetMember>(true))
                    {
                        // We need to test that the sheets are overlapping this wall, as
                        // all the collateral "sheets" on the perpendicular walls are included, regardless of junction.
                        if (otherWall.PlanLineSegForPolygon(sheetMember.ElevationViewPolygon).Overlap(this.PrimaryLineSegment, Daldaren.Shared.Units.ToleranceDistance))
                        {
                            yield return TrimSheetToWall(sheetMember);
                        }
                        
                    }
                }
            }
        }

        private DaldarenTypes.Geometry.LineSeg PlanLineSegForPolygon(PolygonN elevationViewPolygon)
        {
            var transformer = this.PlanViewTransformer;
            LineEq eq = new LineEq(GetWallLineSegment(CommonWallProperties.WallSide.Centre));
            // The left and right edges of the polygon are moved into plan and projected onto the
            // wall centre line. The result is the polygon's horizontal extent as a plan segment.
            FPoint tempA = transformer.Move(new PointF(elevationViewPolygon.Left(), 0.0f));
            FPoint tempB = transformer.Move(new PointF(elevationViewPolygon.Right(), 0.0f));
            FPoint projA = eq.Project(tempA);
            FPoint projB = eq.Project(tempB);

            return new DaldarenTypes.Geometry.LineSeg(projA, projB);
        }

        /// <summary>
        /// Takes a zone that is represented in plan, and trims it back to wall size.
        /// </summary>
        /// <param name="sheetMember"></param>
        /// <returns></returns>
        private PolygonN TrimSheetToWall(ISheetMember sheetMember)
        {
            PolygonN polygon = sheetMember.ElevationViewPolygon;

            // What this method aims to do is "horizontally" bound the incoming polygon
            // to the bounds of this wall

            PolygonN wallPoly = GetWallElevPolygon(0f);

            // actualized individual grid zones may return on connecting walls, so account for it
            ISheetZone zone = sheetMember.FindParent<ISheetZone>();
            // Sheets whose zone belongs to another wall are in that wall's elevation coordinates.
            // They are moved to plan and then back into this wall's elevation.
            if (zone != null && zone.ParentWall != this)
            {
                var parentTransformer = ((IElevationViewCommonWall)zone.ParentWall).PlanViewTransformer;
                PolygonN otherWallMovedView = parentTransformer.Move(sheetMember.ElevationViewPolygon);
                polygon = PlanViewTransformer.Reverse(otherWallMovedView);
            }

            // for each horizontal boundary of the wall's poly
            // test for the grid zone crossing over it.
            // If it does, and the centre of that side of the break is closer
            // to the centre of the relevant boundary of the wall, keep that side.
            polygon = BreakPolygonAt(polygon, wallPoly.Left(), wallPoly);
            polygon = BreakPolygonAt(polygon, wallPoly.Right(), wallPoly);

            return polygon;
        }

        private static PolygonN BreakPolygonAt(PolygonN polygon, float xLocation, PolygonN wallElevPolygon)
        {
            PolygonN retVal = polygon;
            // This builds a vertical line at xLocation. The two points differ only in Y, so any
            // nonzero Y span works.
            LineEq linEq = new LineEq(new FPoint(xLocation, 0), new FPoint(xLocation, 10.0f)); // the y really doesn't matter
            ArrayList polIn2 = polygon.BreakAlongLine(linEq);

            // When the line does not split the polygon, the polygon is returned unchanged. Only
            // the first two pieces are compared.
            if (polIn2.Count > 1)
            {
                PolygonN p1 = (PolygonN)polIn2[0];
                PolygonN p2 = (PolygonN)polIn2[1];

                FPoint boundsPoint = wallElevPolygon.Centre();
                // The piece whose centre is nearer the wall centre is kept. On a tie, the second
                // piece is kept.
                if (p1.Centre().DistanceSq(boundsPoint) < p2.Centre().DistanceSq(boundsPoint))
                {
                    retVal = p1;
                }
                else
                {
                    retVal = p2;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Gets the design groupings of the wall as a <see cref="LormeNix.ModeledWall.IWallDesignGrouping"/>.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<LormeNix.ModeledWall.IWallDesignGrouping> GetNotRequiringDesignGroupings()
        {
            return ((IMemberProblemWall)this.MemberProblem).NonDesignGroupings;
        }

        public override IEnumerable<LormeNix.ModeledWall.IWallDesignGrouping> CalculateGroupsNotRequiringDesign()
        {
            return WallDesignGroupingHelper.CalculateGroupsNotRequiringDesign(this);
        }

        /// <summary>
        /// Gets the materialloading properties from the wall for DPS attributes.
        /// </summary>
        public override LormeNix.Engineering.Loading.MaterialLoadingProperties WallMaterialLoadingProperties
        {
            get
            {
                return Properties.WallMaterialLoadingProperties;
            }
        }

        public override float NotchForBracing
        {
            get { return Properties.NotchForBracing; }
        }

        public override float CappingPlateThickness
        {
            get
            {
                return AdditionalTopSegmentOffsetForContactSurfaces;
            }
        }


        public override IEnumerable<LormeNix.ModeledWall.IModeledWallMember> GetBottomPlatePackers()
        {
            BottomPlatePackerComponent packer = GetBottomPlatePackerComponent();
            if (packer != null)
            {
                return packer.ModeledBottomPlatePackers;
            }
            return Enumerable.Empty<LormeNix.ModeledWall.IModeledWallMember>();
        }

        internal Junction GetJunctionBasedOnStructuralConnection(ConnectionObject connection)
        {
            foreach (Junction junc in this.Junctions)
            {
                if (junc.ConnectionObjects != null)
                {
                    foreach (ConnectionObject conn in junc.ConnectionObjects)
                    {
                        if (conn.Equal(connection, Daldaren.ServiceInterfaces.Compare.ConnectionPoints))
                        {
                            return junc;
                        }
                    }
                }
            }
            return null;
        }

        internal DaldarenTypes.ServiceInterfaces.ConnectionObjectList JunctionConnections
        {
            get
            {
                DaldarenTypes.ServiceInterfaces.ConnectionObjectList list = new DaldarenTypes.ServiceInterfaces.ConnectionObjectList();
                foreach (Junction junction in this.Junctions)
                {
                    foreach (ConnectionObject conn in junction.ConnectionObjects)
                    {
                        list.Add(conn);
                    }
                }
                return list;
            }
        }


        /// <summary>
        /// Gets junctions within this wall.
        /// </summary>
        public EntityCollection Junctions
        {
            get
            {
                // Only direct children are searched, not nested entities.
                return this.GetAllEntitiesOfType(typeof(IJunction), false);
            }
        }

        /// <summary>
        /// Gets wall cavity fillers within this wall
        /// </summary>
        public EntityCollection WallCavityFillerEntities
        {
            get
            {
                return this.GetAllEntitiesOfType(typeof(WallCavityFiller), false);
            }
        }

        [Obsolete("This is no longer used. Please update to use Junctions instead.", true)]
        public EntityCollection Subcomponents
        {
            get
            {
                return null;
            }
        }

        internal bool UpdateJunction(Junction j)
        {
            bool reversedLeft;
            bool reversedRight;
            float leftDist;
            float rightDist;

            JunctionType newJunctionType = JunctionType.Butting;

            GetJunctionLocationAttributes(j.ConnectionObjects,
                                          out reversedLeft,
                                          out reversedRight,
                                          out leftDist,
                                          out rightDist,
                                          ref newJunctionType);

            //update Junction Properties!
            IJunctionTemplate template = j.Properties.Template;

            // A change of junction type resets the template from the library and clears the user
            // modified flag. With the same type, the current template is kept.
            if (newJunctionType != j.JunctionType)
            {
                j.JunctionType = newJunctionType;
                template = JunctionTemplate(newJunctionType);

                j.UserModified = false;
            }

            JunctionProperties newProps = CreateJunctionProperties(j.ConnectionObjects, template);

            // Location attributes are applied after the properties are created, so they override
            // anything the template set.
            ApplyJunctionLocationAttributesToProperties(ref newProps, leftDist, rightDist, reversedLeft, reversedRight);


            j.Properties = newProps;

            // Change notification goes to the parent only when the junction is in a job.
            if (j.ContainedInJob)
                j.Parent.EntityChanged(j, EntityChangeType.Properties);

            j.WidthAdjustDuringFabrication(true);

            return true;
        }

        IJunctionTemplate JunctionTemplate(JunctionType type)
        {
            IJunctionTemplate newTemplateProp = null;

            switch (type)
            {
                case JunctionType.StartCorner:
                case JunctionType.EndCorner:

                    newTemplateProp = Properties.CornerTemplate(JunctionLibraryCollection);

                    break;

                case JunctionType.StartMidJunctionBreak:
                case JunctionType.EndMidJunctionBreak:

                    newTemplateProp = Properties.MidBreakTemplate(JunctionLibraryCollection);

                    break;

                case JunctionType.StartSideBreak:
                case JunctionType.EndSideBreak:

                    newTemplateProp = Properties.SideBreakTemplate(JunctionLibraryCollection);

                    break;

                default:
                    newTemplateProp = Properties.TeeTemplate(JunctionLibraryCollection);

                    break;
            }

            // A missing library template gives a null template. Found templates are cloned, so the
            // library copy is never changed.
            if (null == newTemplateProp)
                return null;

            return (IJunctionTemplate)newTemplateProp.CreateClone();
        }

        /// <summary>
        /// This method will create a new JunctionProperties object that is initialized for this wall
        /// with the given junction location attributes. These attributes will determine which
        /// lib templates are used if any.
        /// </summary>
        /// <returns>A new JunctionProperties object for this wall</returns>
        public JunctionProperties CreateJunctionProperties(JunctionType type, ConnectionObjectList connections)
        {
            IJunctionTemplate newTemplateProp = JunctionTemplate(type);

            return CreateJunctionProperties(connections, newTemplateProp);
        }

        JunctionProperties CreateJunctionProperties(ConnectionObjectList connections, IJunctionTemplate template)
        {
            JunctionProperties junctionProps;

            // create material properties based on generic junction and connected wall material properties
            var props = GetJunctionsButtingWallMaterialProperties(connections);

            // When no butting wall material properties are found, the junction uses only this
            // wall's material properties.
            if (props is null)
            {
                junctionProps = new JunctionProperties(Properties.MaterialProperties, template, JunctionLibraryCollection);
            }
            else
            {
                junctionProps = new JunctionProperties(Properties.MaterialProperties, props, template, JunctionLibraryCollection);
            }
                       

            return junctionProps;
        }

    }
}
