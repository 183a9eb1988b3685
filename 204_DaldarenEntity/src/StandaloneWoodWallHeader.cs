using System;
using System.Collections;
using System.Runtime.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Service;
using Daldaren.Entity;
using Daldaren.Engineering;
using Daldaren.Settings;
using Lormenix.Design;
using Daldaren.Serialization;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// Standalone header placed in a wood wall.
    /// </summary>
    [Serializable]
    public class StandaloneWoodWallHeader : WoodWallHeader, IContainHeaderInfo
    {
        #region Private member data

        // Display header properties
        private HeaderProperties properties;

        // Reference line for header
        private LineSeg referenceSegment;

        // Equivalent header end line equations
        private LineEq startLine;
        private LineEq endLine;

        // Binary container versioning to not break old files due
        // to material intern code
        [NonSerialized]private NonDesignMaterialSelection tempHeaderCapMaterial;
        [NonSerialized]private NonDesignMaterialSelection tempHeaderSillMaterial;
        [NonSerialized]private NonDesignMaterialSelection tempFillerMaterial;
        [NonSerialized]private bool tempBuildOnPrimary;

        #endregion

        #region Constructors

        /// <summary>
        /// Blank constructor
        /// </summary>
        private StandaloneWoodWallHeader()
            : base()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="headerToCopy"></param>
        protected StandaloneWoodWallHeader(StandaloneWoodWallHeader headerToCopy)
            : base(headerToCopy)
        {
            // Copy misc.
            HeaderProperties = HeaderProperties.NewInstance(headerToCopy.HeaderProperties);
            // The segment is copied so later in-place edits to referenceSegment, for example in
            // Shift or ExtendByLength, do not affect the source header.
            referenceSegment = new LineSeg(headerToCopy.referenceSegment);
            StartLine = headerToCopy.startLine;
            EndLine = headerToCopy.endLine;
        }

        public StandaloneWoodWallHeader(HeaderProperties props, LineSeg refSegment, LineEq start, LineEq end)
            : base()
        {
            // Initialize
            HeaderProperties = HeaderProperties.NewInstance(props);
            referenceSegment = new LineSeg(refSegment);
            StartLine = start;
            EndLine = end;
        }

        #endregion

        #region Public properties

        public HeaderProperties HeaderProperties
        {
            get { return properties; }
            set { properties = value; }
        }

        protected override LineSeg ReferenceSegment
        {
            // Returns a copy, so callers cannot edit the stored segment in place.
            get { return new LineSeg(referenceSegment); }
        }

        /// <summary>
        /// Start line equal height check
        /// </summary>
        private LineEq StartLine
        {
            get { return startLine; }
            // End lines are always stored in interned form, so every assignment must go through
            // this setter rather than the field.
            set { startLine = LineEq.Intern(value); }
        }

        /// <summary>
        /// End line equal height check
        /// </summary>
        private LineEq EndLine
        {
            get { return endLine; }
            set { endLine = LineEq.Intern(value); }
        }

        #endregion

        #region Public methods

        public override IEntity CreateCopy()
        {
            return (new StandaloneWoodWallHeader(this));
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Custom serialization constructor
        /// </summary>
        /// <param name="info">Serialization info object</param>
        /// <param name="context">Results</param>
        private StandaloneWoodWallHeader(SerializationInfo info, StreamingContext context)
            : base(info, context, typeof(StandaloneWoodWallHeader))
        {
            // Binary container versioning to not break on materials change to intern material names:
            // these tmp material variables need to be saved and set upon deserialization to ensure no null
            // material names occur

            if (info.Contains("headerCapMaterial"))
            {
                // Older files stored these materials on the header itself. They are held here
                // until OnDeserialization, once HeaderProperties is available, and keys that are
                // absent leave the fields at null or false.
                tempHeaderCapMaterial = info.GetValue("headerCapMaterial", typeof(NonDesignMaterialSelection)) as NonDesignMaterialSelection;
            }
            if (info.Contains("headerSillMaterial"))
            {
                tempHeaderSillMaterial = info.GetValue("headerSillMaterial", typeof(NonDesignMaterialSelection)) as NonDesignMaterialSelection;
            }
            if (info.Contains("fillerMaterial"))
            {
                tempFillerMaterial = info.GetValue("fillerMaterial", typeof(NonDesignMaterialSelection)) as NonDesignMaterialSelection;
            }
            if (info.Contains("buildOnPrimary"))
            {
                tempBuildOnPrimary = info.GetBoolean("buildOnPrimary");
            }
        }

        public override void OnDeserialization(object sender)
        {
            // Call base
            base.OnDeserialization(sender);

            // Set binary container materials
            HeaderProperties.HeaderCapMaterial = NonDesignMaterialSelection.Intern(tempHeaderCapMaterial);
            HeaderProperties.HeaderSillMaterial = NonDesignMaterialSelection.Intern(tempHeaderSillMaterial);
            HeaderProperties.HeaderFillerMaterial = NonDesignMaterialSelection.Intern(tempFillerMaterial);
            BuildOnPrimary = tempBuildOnPrimary;
        }
        #endregion

        #region IHeader Implementation

        protected override IContainHeaderInfo HeaderInformation
        {
            get { return this; }
        }

        IHeader IContainHeaderInfo.Header
        {
            get { return this; }
        }

        FPoint[] IContainHeaderInfo.HeaderPoly
        {
            get
            {
                // Consider all IMembers 
                foreach (IWoodWallMember mem in EntityEnumerableUtilities.Filter(Entities, false, typeof(IWoodWallMember)))
                {
                    // Check if it is the header
                    if (mem.Type == MemberType.Header)
                    {
                        // Get the elevation poly, the header should have one, elevation poly
                        ArrayList polys = mem.GetElevationPolys(false);
                        // Only the first elevation poly is used, and only when it has exactly four
                        // corners. Any other shape falls through to the next header member or to
                        // null.
                        if (polys != null && polys.Count > 0 && ((PolygonN)polys[0]).NumPoints == 4)
                        {
                            // Cast poly
                            PolygonN poly = (PolygonN)polys[0];
                            // Forces clockwise winding, so the corner search below walks the
                            // points in a known direction.
                            if (!poly.IsClockwise())
                            {
                                poly.Reverse();
                            }

                            // Now find the point with the smallest bl corner (based on shifting to 0,0 in poly gen)
                            FPoint wallCenter = poly.Centre();

                            // Locate point
                            int currentIndex = 0;
                            for (int i = 0; i < 4; i++)
                            {
                                // Picks the corner whose own X and whose successor's X both lie
                                // left of the centre, so the returned points start on the left
                                // edge. If no corner matches, index 0 is kept.
                                if (poly[i].X < wallCenter.X && wallCenter.X > poly[(i + 1) % 4].X)
                                {
                                    currentIndex = i;
                                    break;
                                }
                            }
                            // The four points come back in the clockwise order set above, rotated
                            // to start at the chosen corner. Callers get null when no header
                            // member with a four point elevation poly exists.
                            return (new[] {poly[currentIndex], poly[(currentIndex + 1) % 4], poly[(currentIndex + 2) % 4],
                                       poly[(currentIndex + 3) % 4]});
                        }
                    }    
                }

                // Fail
                return null;
            }
        }

        /// <summary>
        /// Gets the generically defined header material handler for library queries
        /// </summary>
        public DesignMaterialSelection DesignMaterialForHeader
        {
            get { return(HeaderProperties.HeaderMaterial); }
            set { HeaderProperties.HeaderMaterial = value; }
        }

        Polygon4 IContainHeaderInfo.HeaderCenter2DPoly
        {
            get
            {
                // Get the header poly in 3D
                FPoint[] poly3d = HeaderPoly;
                if (poly3d != null && poly3d.Length == 4)
                {
                    // Build poly 4 to look for bl corner
                    Polygon4 poly = new Polygon4(poly3d);
                    // The points arrive clockwise from HeaderPoly and are reversed here, so this
                    // 2D poly runs the other way.
                    if (poly.IsClockwise())
                    {
                        poly.Reverse();
                    }

                    // Get the bl corner which should be first point (idx = 0) now that it is 
                    // clockwise from the top right corner
                    FPoint blCorner = poly.BottomLeft();
                    int startIdx = poly.IndexOfClosestPoint(blCorner);

                    // Build a 2d poly and shift the points to start from bl corner
                    // then shift all points by bl corner to shift poly to 0,0 in XZ plane
                    Polygon4 poly2d = new Polygon4();
                    // Rotates the four points to start at the bottom left corner and subtracts
                    // that corner, so point 0 is always (0,0). For example, with startIdx 2,
                    // points 2,3,0,1 land in slots 0 to 3.
                    for (int i = startIdx; i < startIdx + 4; i++)
                    {
                        // Wraps the index without a modulo. Values of i stay below startIdx + 4,
                        // and startIdx is at most 3, so i - 4 stays within 0 to 3.
                        int pIdx = i < 4 ? i : i - 4;
                        poly2d[i - startIdx] = poly[pIdx] - blCorner;
                    }
                    return (poly2d);
                }
                return null;
            }
        }

        float IContainHeaderInfo.HeaderWidth
        {
            get
            {
                // Consider all IMembers 
                foreach (IWoodWallMember mem in EntityEnumerableUtilities.Filter(Entities, false, typeof(IWoodWallMember)))
                {
                    // Check if it is the header
                    if (mem.Type == MemberType.Header)
                    {
                        // Find extent
                        float leftX, rightX;
                        mem.XExtents(out leftX, out rightX);
                        // Width comes from the first header member found. It is 0 when there is
                        // none.
                        return rightX - leftX;
                    }
                }

                // Fail
                return 0;
            }
        }

        MemberProblemType IContainHeaderInfo.HeaderProblemType
        {
            get 
            {
                // Need to check the style of thd header...with Multi-Ply it needs to be the ply count, else it is just the solid case
                if (HeaderProperties.HeaderStyleProps.IsSolidHeaderStyle)
                {
                    return MemberProblemType.SolidHeader;
                }

                // Default
                return MemberProblemType.MultipleMembers;
            }
        }

        UsageCategory IContainHeaderInfo.UsageCategory
        {
            get { return UsageCategory.Wall; }
        }

        public PreferredFastener Fastener 
        {
            get { return PreferredFastener.FullRound; }
        }

        public PreferredManufacturer FastenerManufacturer
        {
            get { return (PreferredManufacturer.LormeNix); }
        }

        void IContainHeaderInfo.SetHeaderLabelMask(ILabel label)
        {
            bool isLoadBearing = ParentWall.IsLoadBearing;
            bool isFieldFramed = ((IWoodWall)ParentWall).IsFieldFramed;
            // Subassembly components use their own label and design tag masks. All other component
            // types use the standalone ones.
            if (ParentWallComponent.ComponentTypeName == WoodWallComponent.Subassembly)
            {
                label.Mask = DrawingMaskCache.SubassemblyHeaderLabels(isLoadBearing, isFieldFramed);
                label.DesignTagMask = DrawingMaskCache.SubassemblyHeaderDesignTags(isLoadBearing, isFieldFramed);
            }
            else
            {
                label.Mask = DrawingMaskCache.StandaloneHeaderLabels(isLoadBearing, isFieldFramed);
                label.DesignTagMask = DrawingMaskCache.StandaloneHeaderDesignTags(isLoadBearing, isFieldFramed);
            }
        }

        string[] IContainHeaderInfo.GetHeaderReportMessages()
        {
            return (null);
        }

        IDisplayHeaderProperties IContainHeaderInfo.GetHeaderDisplayProperties()
        {
            return(new DisplayHeaderProperties(HeaderProperties.NewInstance(properties), MPHorizontal.Solution, true, true));
        }

        void IContainHeaderInfo.SetHeaderDisplayProperties(IDisplayHeaderProperties modifiedProps, EntityChangeType changeType, out bool refabricateWall)
        {
            // Override part of the base version
            properties = HeaderProperties.NewInstance(((DisplayHeaderProperties)modifiedProps).HeaderProperties);

            // Mark component as user modified
            ParentWallComponent.UserModified = true;

            // Send the host wall the "parent changed" notification
            ParentWall.EntityChanged(this, EntityChangeType.ChildModified);
            // The component-changed notification is sent before the specific change type, on every
            // update.
            ParentWall.EntityChanged(this, changeType);

            // Fabricate it
            Fabricate();
            refabricateWall = false;

            // See if we need to refabricate the host wall
            if (changeType >= EntityChangeType.MinRecalculateHeaderRequiredChangeType)
            {
                refabricateWall = true;
            }
        }

        /// <summary>
        /// User's build option
        /// </summary>
        public bool BuildOnPrimary
        {
            get { return HeaderProperties.FabricateHeaderFromPrimarySide; }
            set { HeaderProperties.FabricateHeaderFromPrimarySide = value; }
        }

        public string HeaderStyle
        {
            get { return HeaderProperties.HeaderStyleProps.Name; }
        }
        #endregion

        #region Fabrication

        public void Fabricate()
        {
            // Get the host wall if any
            IWoodWall wall = ParentWoodWall;
            // Without a host wall there is no thickness or material picker, so the existing
            // members are left untouched.
            if (wall == null)
            {
                return;
            }

            // Clear any entities
            Clear();

            // Get the thickness and see what style we have
            float wallThickness = wall.Thickness;
            HeaderStylePropertiesBase headerStyleProps = properties.HeaderStyleProps;
            if (!(headerStyleProps is HeaderStyleProperties ))
            {
                return;
            }

            // Now pass thru any material updates that have occurred, can do as they all sit atop the
            // HeaderMaterial and it's ply count. Mostly cosmetic or affects weight calcs while HeaderMaterial it's ply count
            // determines the actual number to fabricate the header with

            // Goes down to plane.Ply too, gets the thickness from there
            Hashtable memberProps = ((HeaderStyleProperties)headerStyleProps).GetMemberCrossSections(wallThickness,
                properties.HeaderMaterial, properties.HeaderFillerMaterial, wall.Materials.BlockMaterialPicker,
                properties.HeaderCapMaterial, properties.HeaderSillMaterial, FacilityAccessor.FacilityID);
            // Each cross section key is built into its own members from its rect. The build order
            // follows Hashtable enumeration, which is not fixed.
            foreach (HeaderStyleMemberProperties memProps in memberProps.Keys)
            {
                // Value is FRect
                FRect rect = memberProps[memProps] as FRect;
                AddMembers(memProps, rect);
            }
        }

        private void AddMembers(HeaderStyleMemberProperties memProps, FRect rect)
        {
            // Set to start of header
            float curPosX = rect.Left;

            // Properties
            MaterialSelectionBase mat = memProps.Material;
            // Fillers are always laid flat, whatever the OnEdge flag says. Only cap, sill and ply
            // members can stand on edge.
            bool isEdgeMember = memProps.Type != HeaderStyleMemberType.Filler && memProps.OnEdgeMember;
            OrientationModification orient = isEdgeMember ? OrientationModification.Strong : OrientationModification.Flat;

            // Member plies
            int ply = mat.SelectedMaterialPly;

            // Thin plies accordingly, use the plane plies for fillers when needed
            float thickness, width;
            WallMemberProperties.CalculateThinnedDimensions(mat, orient, out thickness, out width);
            if (memProps.Type == HeaderStyleMemberType.Filler)
            {
                // A filler is never wider than the vertical room its rect gives, even when the
                // thinned material is wider.
                width = Math.Min(rect.Top - rect.Bottom, width);
            }

            for (int i = 0; i < ply; i++)
            {
                // Set up the reference line
                float off = isEdgeMember ? i + 0.5f : 0.5f;
                // Each ply is offset from the reference segment by the rect bottom plus half a
                // width per step. For an edge member with width 1.5, plies sit at 0.75, 2.25, 3.75
                // and so on. Flat members always use the half width offset and advance along X
                // instead.
                LineSeg refLine = referenceSegment.ParallelVectorDis(-rect.Bottom - (off * width));

                // Set up the member props 
                WallMemberProperties props = WallMemberProperties.NewInstance(mat, memProps.HeaderMemberType,
                    MemberReduction.None, BuildOnPrimary, 
                    curPosX, orient, thickness, width, WallMemberProductionStyle.Standard);

                IWoodWallMember mem = WoodWallMemberFactory.NewIMemberInstance(this, refLine, 
                    CommonWallProperties.WallReferenceLine.StartToEnd, startLine, endLine, props);
                if (mem != null)
                {
                    AddEntity(mem);
                }

                // Increment width if we are not on a edge member (which override the counter inside the 'for' construct)
                if (!isEdgeMember)
                {
                    // Flat members are placed side by side along X, one thickness apart. Edge
                    // members keep the same X and stack through their offset instead.
                    curPosX += thickness;
                }
            }        
        }

        #endregion

        #region Transformations

        public override bool GeometricTransform(ITransform transform)
        {
            // For this to work, we need a transform
            if (transform != null)
            {
                // Update
                referenceSegment = transform.TransformLineSeg(referenceSegment);
                StartLine = transform.TransformLine(StartLine);
                EndLine = transform.TransformLine(EndLine);

                // Fabricate and make changes to host 
                Fabricate();
                HandleUserModification();
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// Extend or increase header size
        /// </summary>
        /// <param name="detail">This will always be the WoodWallHeader</param>
        /// <param name="distance"></param>
        /// <returns></returns>
        public override bool ExtendByLength(HitTestDetail detail, float distance)
        {
            // We just affect plan view
            if (detail.ViewType == ViewType.Plan)
            {
                // Get the reference segment end up and move it distance units
                LineEq oldReferenceLine = new LineEq(referenceSegment);
                if (detail.ClosestEnd == HitTestDetail.End.Start)
                {
                    // A negative distance is passed to FindPointDistFromEnd, so a positive
                    // distance lengthens the segment past this end.
                    referenceSegment[0] = referenceSegment.FindPointDistFromEnd(-distance, 0);
                    StartLine = oldReferenceLine.Perpendicular(referenceSegment[0]);
                }
                else
                {
                    referenceSegment[1] = referenceSegment.FindPointDistFromEnd(-distance, 1);
                    EndLine = oldReferenceLine.Perpendicular(referenceSegment[1]);
                }

                // Regenerate
                Fabricate();
                HandleUserModification();
                return (true);
            }
            return (false);
        }

        public override bool ExtendToLine(HitTestDetail detail, HitTestDetail detailToExtendTo)
        {
            // We just affect plan view
            if (detail.ViewType == ViewType.Plan)
            {
                // Get the reference segment end up and move it distance units
                LineEq header = new LineEq(referenceSegment);
                LineEq line = new LineEq(detailToExtendTo.ClosestSelectedSegment);
                // Parallel lines have no intersection, so the extend is refused and false is
                // returned with nothing changed.
                if (!header.IsParallel(line))
                {
                    // Check which end was clicked
                    if (detail.ClosestEnd == HitTestDetail.End.Start)
                    {
                        // Replace its equation with the intersection of its equation with the given distToExtends host line's equation
                        referenceSegment[0] = header.Intersect(line);
                        // The target line becomes the end line, so members are cut along it rather
                        // than square to the header.
                        StartLine = line;
                    }
                    else
                    {
                        referenceSegment[1] = header.Intersect(line);
                        EndLine = line;
                    }

                    // Regenerate
                    Fabricate();
                    HandleUserModification();
                    return (true);
                }
            }
            return (false);
        }

        public override bool Shift(float distance, float wallStart, float wallEnd)
        {
            // Determine where we lay
            float minX, maxX;
            Extents(out minX, out maxX);

            // Shift and get the minimum clearance against the wall
            float newMinX = minX + distance, newMaxX = maxX + distance;
            // A shift that would leave the header entirely outside the wall is handled specially.
            // The same applies when it would land within a sixteenth of an inch (less tolerance)
            // of either wall end. In those cases the header is snapped to the wall end instead of
            // being moved.
            if ((newMaxX < wallStart) ||
                (Math.Abs(newMaxX - wallStart) < (Units.TolSixteenthInchToInternal - Units.ToleranceDistance)) ||
                (newMinX > wallEnd) ||
                (Math.Abs(newMinX - wallEnd) < (Units.TolSixteenthInchToInternal - Units.ToleranceDistance)))
            {
                // We need to tank past the start or end of the wall, so just send it over the wall extents
                WallInputEnd end = newMinX < wallStart ? WallInputEnd.Start : WallInputEnd.End;
                UpdateLocationToEndOfWall(end, wallStart, wallEnd);
                return (true);
            }

            // Adjust
            referenceSegment[0] = referenceSegment[0].Translation(distance, 0);
            referenceSegment[1] = referenceSegment[1].Translation(distance, 0);

            // Adjust the end lines as well
            StartLine = StartLine.ShiftHorizontally(distance);
            EndLine = EndLine.ShiftHorizontally(distance);

            Fabricate(); 
            HandleUserModification();
            return (true);
        }

        #endregion

        /// <summary>
        /// Adds shop and SE scroll switch JobTreeParentID in case we are a manually added piece
        /// </summary>
        /// <param name="gp"></param>
        /// <param name="viewType"></param>
        /// <param name="args"></param>
        protected override void AddMemberPrimitives(ref GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args)
        {
            // Call base to create it
            base.AddMemberPrimitives(ref gp, viewType, args);
            
            // Generate the parent ID so selecting it in shop view or engineering scroll will pop up the correct
            // wall, 698956
            if (viewType == ViewType.Shop && ParentWallComponent != null &&
                ParentWallComponent.ComponentTypeName == WoodWallComponent.ManuallyAddedPieces)
            {
                gp.PrimitiveInfo.Add("JobTreeParentID", ParentWall.ID);
            }
        }
    }
}
