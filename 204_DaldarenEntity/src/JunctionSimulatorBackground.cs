using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Runtime.Serialization;

using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Geometry;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Collections;

namespace Daldaren.Entity
{
	/// <summary>
	/// Represents the collection of elements that are common to all templates when dealing with
	/// junctions
	/// 
	/// NOTE: This is a live-connection.  If the original wall has sizing changed, then this object will
	/// also become updated (same is true of any displayed drawing).  This means that we don't need to
	/// push out notifications, and we don't have to worry about migration/persistance.  This will
	/// all be cached, altered as necesssary, and then rendered.  The rendering will handle sucking
	/// in the various display properties for self contained logic.
	/// </summary>
	[Serializable]
	public class JunctionSimulatorBackground : EntityBase, ISelectable, IDraw, IPersist, ISerializable
	{
        #region Properties and Fields

        private JunctionSimulatorBackgroundProperties properties;
        private IWoodWall buttedWall;

        public JunctionSimulatorBackgroundProperties Properties
        {
            get
            {
                // Properties are created on first read, so this getter never returns null.
                if (properties == null)
                {
                    properties = new JunctionSimulatorBackgroundProperties();
                }

                return properties;
            }
        }

        #endregion Properties and Fields

        #region Cache Objects
        /// <summary>
        /// Cached values are represented as follows: The link [Key] has a subset of segments [Value[]]
        /// which, when combined create the complete functioning logic for that link
        /// </summary>
        [NonSerialized]
        private MultiMap<JunctionCoreLinks, LineSeg> cachedLines = new MultiMap<JunctionCoreLinks, LineSeg>();

        public MultiMap<JunctionCoreLinks, LineSeg> CachedLines
        {
            get
            {
                // Sometimes we may need to construct some cached elements just to check some values 

                if (cachedLines == null || cachedLines.Count == 0)
                {
                    // The order of population matters, because the plate and stud segments read
                    // the butted wall's plate widths and height from properties. The getter
                    // rebuilds whenever the map is empty, so clearing it is enough to force a
                    // fresh build on the next read. The butting-wall and stud steps read
                    // ParentTemplate, so Parent must already be a JunctionSimulatorTemplate before
                    // this first runs.
                    cachedLines = new MultiMap<JunctionCoreLinks, LineSeg>();
                    PopulateButtedWallOutlineSegs();
                    PopulateButtingWallSegs();
                    PopulateStudSegs();
                }

                return cachedLines;
            }
        }

        #endregion Cache Objects

        #region Helper Properties

        /// <summary>
        /// Returns the parent template that supports this background (and all it entails)
        /// </summary>
        private JunctionSimulatorTemplate ParentTemplate
        {
            get { return Parent as JunctionSimulatorTemplate; }
        }

        /// <summary>
        /// The wall the junction is framed in (none for a background restored from its settings).
        /// </summary>
        internal IWoodWall ButtedWall
        {
            get { return buttedWall; }
        }

        /// <summary>
        /// Moves the ladder studs to the studs given (a missing stud places its ladder stud at X 0),
        /// so the lines are built again on the next read.
        /// </summary>
        internal void SetLadderStuds(IWoodWallMember startStud, IWoodWallMember endStud)
        {
            properties.ButtedWallLeftStudStartingLocation = startStud != null ? startStud.LeftSegment.StartPoint.X : 0;
            properties.ButtedWallRightStudStartingLocation = endStud != null ? endStud.RightSegment.StartPoint.X : 0;
            cachedLines = null;
            backgroundBuffer = null;
        }

        #endregion Helper Properties

        #region Configuration

        private JunctionSimulatorBackground()
        {
        }

        /// <summary>
        /// Creates a new background object for the specified wall.
        /// </summary>
        /// <param name="buttedWall"></param>
        /// <param name="startStud"></param>
        /// <param name="endStud"></param>
        /// <param name="buttingWallStart"></param>
        /// <param name="buttingWallEnd"></param>
        public JunctionSimulatorBackground(IWoodWall buttedWall, IWoodWallMember startStud, IWoodWallMember endStud, float buttingWallStart, float buttingWallEnd)
        {
            this.buttedWall = buttedWall;
            properties = new JunctionSimulatorBackgroundProperties();
            properties.BlockHeight = buttedWall.Properties.BlockLength;
            properties.BottomPlateWidth = buttedWall.GetPlateComponent(false).TotalPlateWidth;
            // The butting wall height is taken from the butted wall, so both heights are always
            // equal when built here.
            properties.ButtedWallHeight = buttedWall.TopHeight - buttedWall.BottomHeight;
            // A missing stud places that ladder stud at X 0.
            properties.ButtedWallLeftStudStartingLocation = startStud != null ? startStud.LeftSegment.StartPoint.X : 0;
            properties.ButtedWallLength = buttedWall.StartSegment.Length();
            // The right stud uses the start X of the end stud's right segment.
            properties.ButtedWallRightStudStartingLocation = endStud != null ? endStud.RightSegment.StartPoint.X : 0;
            properties.ButtedWallStudLayoutDistance = buttedWall.CommonStudsComponent.Properties.StudSpacing;
            properties.ButtingWallHeight = buttedWall.TopHeight - buttedWall.BottomHeight;
            properties.ButtingWallLocation = buttingWallStart;
            // Abs makes the width the same whichever end is passed first. The location, however,
            // is always taken from buttingWallStart.
            properties.ButtingWallWidth = Math.Abs(buttingWallStart - buttingWallEnd);
            properties.TopPlateWidth = buttedWall.GetPlateComponent(true).TotalPlateWidth;

            properties.BlockMaterial = buttedWall.Properties.MaterialProperties.BlockMaterialPicker;
            properties.StudMaterial = buttedWall.Properties.MaterialProperties.StudMaterialPicker;
            properties.RungMaterial = buttedWall.Properties.MaterialProperties.RungMaterialPicker;
        }

        /// <summary>
        /// This constructor is used when restoring the element.  Since a number of values are simply not
        /// possible to reconstruct, some settings will be assumed (i.e., this indicates if a wall is floating or ladder
        /// based.)
        /// </summary>
        /// <param name="backgroundProperties"></param>
        public JunctionSimulatorBackground(JunctionSimulatorBackgroundProperties backgroundProperties)
        {
            // The supplied properties are copied, so later edits to the argument do not reach this
            // background.
            properties = new JunctionSimulatorBackgroundProperties(backgroundProperties);
        }

        /// <summary>
        /// This constructor is used to deep copy an existing background onto a new entity
        /// </summary>
        /// <param name="originalBackground"></param>
        public JunctionSimulatorBackground(JunctionSimulatorBackground originalBackground)
            : base(originalBackground)
        {
            // The wall reference is shared with the original, while the properties are copied into
            // a new instance below.
            this.buttedWall = originalBackground.buttedWall;

            this.properties = new JunctionSimulatorBackgroundProperties(originalBackground.properties);
        }
        #endregion Configuration

        #region Overridden Properties

        public override string EntityName
        {
            get
            {
                return Strings.Text(Strings.ID.kSimulatorRootBackground);
            }
        }

        public override string EntityTypeName
        {
            get
            {
                return Strings.Text(Strings.ID.kSimulatorRootBackground);
            }
        }

        #endregion Overriden Properties

        #region Helper Methods

        private BuilderLineID GetLineID(JunctionCoreLinks linkToUse)
        {
            switch (linkToUse)
            {
                case JunctionCoreLinks.ButtedWall_BottomOfTopPlate:
                case JunctionCoreLinks.ButtedWall_TopOfBottomPlate:
                    return BuilderLineID.InnerPlateLines;
                case JunctionCoreLinks.ButtedWall_AbsoluteBottom:
                case JunctionCoreLinks.ButtedWall_AbsoluteTop:
                    return BuilderLineID.WallExtents;
                case JunctionCoreLinks.ButtedWall_HorizontalCenter:
                case JunctionCoreLinks.ButtingWall_CenterVertical:
                    // Centre lines map to HiddenLines, which are registered as transparent. They
                    // stay invisible but can still be highlighted.
                    return BuilderLineID.HiddenLines;
                case JunctionCoreLinks.ButtedWall_LeftLadderStud:
                case JunctionCoreLinks.ButtedWall_RightLadderStud:
                    return BuilderLineID.LadderStud;
                case JunctionCoreLinks.ButtingWall_Left:
                case JunctionCoreLinks.ButtingWall_Right:
                case JunctionCoreLinks.ButtingWall_FloatingLine:
                    return BuilderLineID.ButtingWallLines;
                default:
                    // Any link not listed is styled as a butting wall line.
                    return BuilderLineID.ButtingWallLines;
            }
        }

        private void PopulateButtedWallOutlineSegs()
        {
            FPoint absoluteTopLeft = null;
            FPoint absoluteTopRight = null;
            FPoint absoluteBottomLeft = null;
            FPoint absoluteBottomRight = null;

            if (buttedWall != null)
            {
                // Append the "profiles" to describe the "outline" of our bottom plates and tops -- this is accomplished by 
                // extracting the border lines from the wall and recreating the effective outline (so we don't have to worry
                // about the central elements obscuring our ability to create the bounding box)
                CreateTopBottomWallSegs(JunctionCoreLinks.ButtedWall_BottomOfTopPlate, buttedWall.TopRakeSegments, out absoluteTopLeft, out absoluteTopRight);
                // From rakes, only the inner plate lines are cached here. The absolute top and
                // bottom links receive no segments on this path.
                CreateTopBottomWallSegs(JunctionCoreLinks.ButtedWall_TopOfBottomPlate, buttedWall.BottomRakeSegments, out absoluteBottomLeft, out absoluteBottomRight);
            }
            else
            {
                // This constructs a normal wall profile
                absoluteTopLeft = new FPoint(0, properties.ButtedWallHeight);
                absoluteTopRight = new FPoint(properties.ButtedWallLength, properties.ButtedWallHeight);
                var topOfTopPlate = new LineSeg(absoluteTopLeft, absoluteTopRight);

                cachedLines.Add(JunctionCoreLinks.ButtedWall_AbsoluteTop, topOfTopPlate);
                // The inner face of the top plate is offset from the top by the top plate width,
                // on the side opposite to the bottom plate's offset below.
                cachedLines.Add(JunctionCoreLinks.ButtedWall_BottomOfTopPlate, topOfTopPlate.ParallelDis(-properties.TopPlateWidth));

                absoluteBottomLeft = new FPoint(0, 0);
                absoluteBottomRight = new FPoint(properties.ButtedWallLength, 0);
                var bottomOfBottomPlate = new LineSeg(absoluteBottomLeft, absoluteBottomRight);

                cachedLines.Add(JunctionCoreLinks.ButtedWall_AbsoluteBottom, bottomOfBottomPlate);
                // The inner face of the bottom plate lies one bottom plate width above the
                // absolute bottom.
                cachedLines.Add(JunctionCoreLinks.ButtedWall_TopOfBottomPlate, bottomOfBottomPlate.ParallelDis(properties.BottomPlateWidth));
            }

            // We now compute the dynamic "center" of the wall -- this is easy because we use the minimum X / Y (for rakes)
            float centerOfWallX1 = absoluteBottomLeft.X;
            // The centre line runs through the midpoint between the top and bottom outline at each
            // end. For example, a bottom at Y 0 and a top at Y 96 give a centre Y of 48. With
            // rakes, each end is computed separately, so the line can slope.
            float centerOfWallY1 = (absoluteTopLeft.Y - absoluteBottomLeft.Y) / 2 + absoluteBottomLeft.Y;

            float centerOfWallX2 = absoluteBottomRight.X;
            float centerOfWallY2 = (absoluteTopRight.Y - absoluteBottomRight.Y) / 2 + absoluteBottomRight.Y;

            cachedLines.Add(JunctionCoreLinks.ButtedWall_HorizontalCenter, new LineSeg(new FPoint(centerOfWallX1, centerOfWallY1), new FPoint(centerOfWallX2, centerOfWallY2)));
        }

        private void CreateTopBottomWallSegs(JunctionCoreLinks typeOfLink, ArrayList rakeCollection, out FPoint leftMostPoint, out FPoint rightMostPoint)
        {
            // The sentinels make the first segment always replace both points. If the rake
            // collection is empty, the points keep these extreme X values and a Y of 0, and the
            // centre line is built from them.
            leftMostPoint = new FPoint(float.MaxValue, 0);
            rightMostPoint = new FPoint(float.MinValue, 0);

            foreach (LineSeg currentRakeSeg in rakeCollection)
            {
                cachedLines.Add(typeOfLink, currentRakeSeg);

                if (leftMostPoint.X > Math.Min(currentRakeSeg.StartPoint.X, currentRakeSeg.EndPoint.X))
                {
                    // When the start and end X are equal, the end point is taken. Only the X
                    // coordinate drives the choice, so the Y of the returned point comes from
                    // whichever endpoint is leftmost.
                    leftMostPoint = currentRakeSeg.StartPoint.X < currentRakeSeg.EndPoint.X ? currentRakeSeg.StartPoint : currentRakeSeg.EndPoint;
                }

                if (rightMostPoint.X < Math.Max(currentRakeSeg.StartPoint.X, currentRakeSeg.EndPoint.X))
                {
                    rightMostPoint = currentRakeSeg.StartPoint.X > currentRakeSeg.EndPoint.X ? currentRakeSeg.StartPoint : currentRakeSeg.EndPoint;
                }
            }
        }

        private void PopulateStudSegs()
        {
            // Ladder studs exist only for ladder templates. Otherwise these links have no
            // segments.
            if (ParentTemplate.IsLadder)
            {
                // The studs run vertically from the top of the bottom plate to the bottom of the
                // top plate at their stored X.
                LineSeg leftLadderStud = new LineSeg(new FPoint(properties.ButtedWallLeftStudStartingLocation, properties.BottomPlateWidth), new FPoint(properties.ButtedWallLeftStudStartingLocation, properties.ButtedWallHeight - properties.TopPlateWidth));
                LineSeg rightLadderStud = new LineSeg(new FPoint(properties.ButtedWallRightStudStartingLocation, properties.BottomPlateWidth), new FPoint(properties.ButtedWallRightStudStartingLocation, properties.ButtedWallHeight - properties.TopPlateWidth));

                cachedLines.Add(JunctionCoreLinks.ButtedWall_LeftLadderStud, leftLadderStud);
                cachedLines.Add(JunctionCoreLinks.ButtedWall_RightLadderStud, rightLadderStud);
            }
        }

        private void PopulateButtingWallSegs()
        {
            // The butting wall lines span the same height between the plates as the ladder studs.
            FPoint topLeftPoint = new FPoint(properties.ButtingWallLocation, properties.BottomPlateWidth);
            FPoint bottomLeftPoint = new FPoint(properties.ButtingWallLocation, properties.ButtedWallHeight - properties.TopPlateWidth);
            LineSeg leftStudSeg = new LineSeg(topLeftPoint, bottomLeftPoint);

            FPoint topRightPoint = new FPoint(properties.ButtingWallLocation + properties.ButtingWallWidth, properties.BottomPlateWidth);
            FPoint bottomRightPoint = new FPoint(properties.ButtingWallLocation + properties.ButtingWallWidth, properties.ButtedWallHeight - properties.TopPlateWidth);
            LineSeg rightStudSeg = new LineSeg(topRightPoint, bottomRightPoint);

            // The centre of the butting wall sits half its width to the side of the left line. For
            // example, a location of 40 with a width of 4 puts it at 42.
            LineSeg centerSeg = leftStudSeg.ParallelDis(properties.ButtingWallWidth / 2.0f);

            // In some cases we skip the rendering of the outer limits of the "aligned" location and provide that
            // sides must have nailing placement to be "above" the area
            if (ParentTemplate.IsFloating)
            {
                // In a floating junction only this line is cached, offset from the centre by the
                // nailing tolerance. The early return means the Left, Right and CenterVertical
                // keys are never present, and HighlightSegments branches on IsFloating in the same
                // way.
                LineSeg floatingLine = centerSeg.ParallelDis(-properties.ButtedWallNailingTolerance);
                cachedLines.Add(JunctionCoreLinks.ButtingWall_FloatingLine, floatingLine);
                return;
            }

            cachedLines.Add(JunctionCoreLinks.ButtingWall_Left, leftStudSeg);
            cachedLines.Add(JunctionCoreLinks.ButtingWall_Right, rightStudSeg);
            cachedLines.Add(JunctionCoreLinks.ButtingWall_CenterVertical, centerSeg);
        }

        private PolyLine GetSelectionHandlePolyLine()
        {
            // Now, fetch the topmost location of a stud (this gives us our hit detection size)
            FPoint rightMostPointOfPlate = new FPoint(float.MinValue, float.MinValue);

            foreach (LineSeg plateSeg in CachedLines.GetValues(JunctionCoreLinks.ButtedWall_TopOfBottomPlate))
            {
                FPoint currentRightMostPointComparison = plateSeg.StartPoint.X > plateSeg.EndPoint.X ? plateSeg.StartPoint : plateSeg.EndPoint;
                rightMostPointOfPlate = currentRightMostPointComparison.X > rightMostPointOfPlate.X ? currentRightMostPointComparison : rightMostPointOfPlate;
            }

            float hitX1 = rightMostPointOfPlate.X;
            // The selection handle is a small square two tolerance units wide. It starts at the
            // rightmost end of the top-of-bottom-plate segments and extends right and down. If
            // there are no such segments, the start point stays at float.MinValue.
            float hitX2 = hitX1 + Units.TolInchToInternal * 2;

            float hitY1 = rightMostPointOfPlate.Y;
            float hitY2 = hitY1 - Units.TolInchToInternal * 2;

            // Hit testing compares ClosestTypeMask against this mask, so this square is the only
            // part of the background that can be picked. The background lines never match it.
            PolyLine lastPolyLine = new PolyLine(Types.MaskDetail(WallLineExtID.InsideBot_InsideTop), true);
            lastPolyLine.Points = new PointF[] { new PointF(hitX1, hitY1), new PointF(hitX2, hitY1), new PointF(hitX2, hitY2), new PointF(hitX1, hitY2) };
            lastPolyLine.ColorMask = lastPolyLine.FillMask = Types.MaskDetail(WallLineExtID.InsideBot_InsideTop);
            lastPolyLine.SnapTypes = Primitive.SnapType.None;

            return lastPolyLine;
        }

        #endregion Helper Methods

        #region Display Handling

        public DisplayPropertiesBase DisplayProperties
        {
            get
            {
                // Always show ourself in an enabled state
                DisplayJunctionSimulatorBackgroundProperties displayProperties = new DisplayJunctionSimulatorBackgroundProperties(properties, ParentTemplate.IsFloating == false, ParentTemplate.IsLadder);

                // The template's display properties travel inside the composite, so the setter
                // below can route them back to the parent.
                displayProperties.CompositeProperties.Add(ParentTemplate.DisplayProperties);

                return displayProperties;
            }
            set
            {
                DisplayJunctionSimulatorBackgroundProperties displayProperties = value as DisplayJunctionSimulatorBackgroundProperties;

                if (displayProperties != null)
                {
                    // Our member properties are always modified to become this type
                    properties = displayProperties.GetBaseProperties() as JunctionSimulatorBackgroundProperties;

                    // We must rebuild (as this could cause changes to these items)
                    cachedLines.Clear();
                    // The primitive buffer is dropped so that it is regenerated from the rebuilt
                    // lines on the next draw.
                    backgroundBuffer = null;

                    // We will only accept what are basically the same properties
                    foreach (DisplayPropertiesBase current in displayProperties.CompositeProperties)
                    {
                        // Only template display properties are passed on to the parent. Any other
                        // composite entries are ignored.
                        if (current is DisplayJunctionSimulatorTemplateProperties)
                        {
                            ParentTemplate.DisplayProperties = current as DisplayJunctionSimulatorTemplateProperties;
                        }
                    }
                }
            }
        }

        [NonSerialized]
        private PrimitiveBuffer backgroundBuffer;

        /// <summary>
        /// Retrieves a set of primitives associated with rendering the background of the simulator.
        /// </summary>
        private PrimitiveBuffer BackgroundPrimitives
        {
            get
            {
                // The buffer is built once from the cached lines and reused until the display
                // properties change.
                if (backgroundBuffer == null)
                {
                    // This is a background image -- we want to render all segments in the given context of the object
                    backgroundBuffer = new PrimitiveBuffer();

                    // We seek out all of the available line segments
                    foreach (JunctionCoreLinks currentLink in CachedLines.Keys)
                    {
                        foreach (LineSeg currentSeg in CachedLines.GetValues(currentLink))
                        {
                            // Each segment is drawn with the line style of its link, so all
                            // segments of one link share a colour and dash.
                            backgroundBuffer.Add(CreateLinePrimitive(currentSeg, GetLineID(currentLink)));
                        }
                    }
                }

                return backgroundBuffer;
            }
        }

        private Line CreateLinePrimitive(LineSeg segToDisplay, Enum displayEnum)
        {
            // Background lines are never drawn in the selected style. Selection is shown through
            // the handle instead.
            return new Line(Types.MaskDetail(FamilyType.Simulator, displayEnum), segToDisplay.StartPoint, segToDisplay.EndPoint) { NeverDrawnSelected = true };
        } 

        #endregion Display Handling

        #region Simulator Support

        private List<HighlightInSimulator> GetHighlightSegment(JunctionCoreLinks currentLink)
        {
            List<HighlightInSimulator> highlightBuffer = new List<HighlightInSimulator>();

            foreach (LineSeg hightlightSeg in CachedLines.GetValues(currentLink))
            {
                // Each segment of a link becomes its own highlight, tied back to this template and
                // link.
                HighlightInSimulator highlightSegment = new HighlightInSimulator(hightlightSeg, new SimulatorLink(ParentTemplate, currentLink), true);

                // Add the existing connected segs (for environment rendering)
                foreach (LineSeg connectedSegment in CachedLines.GetValues(currentLink))
                {
                    // Comparing references excludes the highlighted segment itself, so only the
                    // other segments of the same link are listed as connected.
                    if (hightlightSeg != connectedSegment)
                    {
                        highlightSegment.ConnectedLineSegs.Add(connectedSegment);
                    }
                }

                highlightBuffer.Add(highlightSegment);
            }

            return highlightBuffer;
        }

        internal List<HighlightInSimulator> HighlightSegments
        {
            get
            {
                List<HighlightInSimulator> highlightBuffer = new List<HighlightInSimulator>();

                // Always add the outline
                highlightBuffer.AddRange(GetHighlightSegment(JunctionCoreLinks.ButtedWall_AbsoluteBottom));
                highlightBuffer.AddRange(GetHighlightSegment(JunctionCoreLinks.ButtedWall_AbsoluteTop));

                // Inner Outline
                highlightBuffer.AddRange(GetHighlightSegment(JunctionCoreLinks.ButtedWall_BottomOfTopPlate));
                highlightBuffer.AddRange(GetHighlightSegment(JunctionCoreLinks.ButtedWall_TopOfBottomPlate));
                highlightBuffer.AddRange(GetHighlightSegment(JunctionCoreLinks.ButtedWall_HorizontalCenter));

                // These highlights mirror the links that were populated, following the same
                // IsLadder and IsFloating branches.
                if (ParentTemplate.IsLadder)
                {
                    highlightBuffer.AddRange(GetHighlightSegment(JunctionCoreLinks.ButtedWall_LeftLadderStud));
                    highlightBuffer.AddRange(GetHighlightSegment(JunctionCoreLinks.ButtedWall_RightLadderStud));
                }

                // Whether floating or aligned, we need to support wall boundaries
                if (ParentTemplate.IsFloating)
                {
                    highlightBuffer.AddRange(GetHighlightSegment(JunctionCoreLinks.ButtingWall_FloatingLine));
                }
                else
                {
                    highlightBuffer.AddRange(GetHighlightSegment(JunctionCoreLinks.ButtingWall_Left));
                    highlightBuffer.AddRange(GetHighlightSegment(JunctionCoreLinks.ButtingWall_CenterVertical));
                    highlightBuffer.AddRange(GetHighlightSegment(JunctionCoreLinks.ButtingWall_Right));
                }

                return highlightBuffer;
            }
        }

        #endregion Simulator Support

        #region Entity Overrides
        public override bool RegisterLocalMaskEnums()
        {
            // Provide an example for using these items -- we register locally to initialize our local colors and masks first
            Types.RegisterEntityEnum(FamilyType.Simulator, typeof(BuilderLineID));

            // We provide abstract types for using the Layer-centric colors
            Types.RegisterDefaultColorStyle(FamilyType.Simulator, BuilderLineID.LadderStud, Color.Black, new float[] { 0.05f, 0.05f });
            Types.RegisterDefaultColorStyle(FamilyType.Simulator, BuilderLineID.ButtingWallLines, Color.Goldenrod, new float[] { 0.05f, 0.05f });
            Types.RegisterDefaultColorStyle(FamilyType.Simulator, BuilderLineID.WallExtents, Color.DarkGoldenrod, new float[] { 0.05f, 0.05f });
            // The transparent colour keeps the centre lines out of the drawing while they remain
            // in the buffer.
            Types.RegisterDefaultColorStyle(FamilyType.Simulator, BuilderLineID.HiddenLines, Color.Transparent, new float[] { 0.05f, 0.05f });
            Types.RegisterDefaultColorStyle(FamilyType.Simulator, BuilderLineID.InnerPlateLines, Color.DarkGoldenrod, new float[] { 0.05f, 0.05f });

            return true;
        }

        #endregion Entity Overrides

        #region Base Class Overrides

        public float HitTest(ref HitTestDetail detail)
        {
            float result = detail.ClosestDistance;
            float distance = float.MaxValue;
            // We only test the bounding box
            if (detail.ViewType == ViewType.DrawingView)
            {
                float distanceBoundingBox = HitTestLastDrawnPrimitiveBuffer(ref detail);
                // A hit counts only when the closest primitive is the selection handle and it is
                // nearer than the distance already recorded in detail. Otherwise float.MaxValue is
                // returned, which reports no hit.
                if (detail.ClosestTypeMask == Types.MaskDetail(WallLineExtID.InsideBot_InsideTop) && distanceBoundingBox < result)
                {
                    distance = distanceBoundingBox;
                }
            }

            return distance;
        }

        public HitTestConstraintType HitTestConstraint
        {
            get { return HitTestConstraintType.None; }
        }

        /// <summary>
        /// HitTestLine - From IHittable interface. It hit test the selectRectangle against this entity and 
        /// produces a list of LineSegs that intersects this entity.
        /// </summary>
        public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            bool lineHitOccurred = false;
            //  We only hit the bounding box

            if (Parent != null && detail.ViewType == ViewType.DrawingView && LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment))
            {
                if (detail.ClosestTypeMask == Types.MaskDetail(WallLineExtID.InsideBot_InsideTop))
                {
                    lineHitOccurred = true;
                }
            }

            return lineHitOccurred;
        }

        ///
        /// Hit test the rectangle and return true if this entity intersects it
        /// 
        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            bool didHitRectangle = false;

            // Rectangle hits follow the same rule: only the selection handle counts.
            if (Parent != null && detail.ViewType == ViewType.DrawingView && RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside))
            {
                if (detail.ClosestTypeMask == Types.MaskDetail(WallLineExtID.InsideBot_InsideTop))
                {
                    didHitRectangle = true;
                }
            }

            return didHitRectangle;
        }

        public LineSeg3D LineSegment(EntitySegment entitySegment)
        {
            PolyLine handlePolyLine = GetSelectionHandlePolyLine();
            PointF[] polyLinePoints = handlePolyLine.Points;

            // Points 0 and 1 are the handle's top edge, from (hitX1, hitY1) to (hitX2, hitY1),
            // returned at Z 0.
            return new LineSeg3D(new Point3D(polyLinePoints[0], 0f), new Point3D(polyLinePoints[1], 0f));
        }

        #endregion Base Class Overrides

        #region IDraw

        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            // We only support the standard drawing view
            DrawingBuffer toReturn = new DrawingBuffer();
            // Other view types get an empty buffer.
            if (viewType == ViewType.DrawingView)
            {
               // The group carries this entity's ID, so picking the handle selects this
               // background, and layer visibility hides everything together.
               GroupPrimitive groupId = new GroupPrimitive(EntityName, ID, Primitive.VisibilityCheckType.Mask);
                // The handle is added before the lines so that it is part of the last drawn buffer
                // used by hit testing.
                groupId.Primitives.Add(GetSelectionHandlePolyLine());
                groupId.Primitives.AddRange(BackgroundPrimitives);

                toReturn.Add(groupId);
            }

            return toReturn;
        }
        #endregion IDraw

        #region ISerializable

        /// <overloads>
        /// Serialize data out of this instance.
        /// </overloads>
        /// <summary>
        /// Serialize data out of this instance into the supplied SerializationInfo.
        /// </summary>
        /// <param name="info">
        /// The SerializationInfo to which to add data.
        /// </param>
        /// <param name="context">
        /// The preferred serialization stream for this operation.
        /// </param>
        public void GetObjectData(SerializationInfo info,
                                  StreamingContext context)
        {
            // Only non-NonSerialized state is written. The cached lines and the buffer are rebuilt
            // after loading.
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Serialization Constructor.
        /// </summary>
        /// <param name="info">
        /// The SerializationInfo from which to restore data.
        /// </param>
        /// <param name="context">
        /// The preferred deserialization stream for this operation.
        /// </param>
        private JunctionSimulatorBackground(SerializationInfo info,
                 StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion ISerializable
    }
}
