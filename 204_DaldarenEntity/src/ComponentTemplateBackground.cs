/*
 * Builds and draws the reference lines of a component template in elevation view: the outer top
 * and bottom wall lines, the inner faces of the top and bottom plates, a horizontal center line
 * and a vertical first-placement line. The geometry comes from the parent wall's rake segments
 * offset by its plate widths, or, with no wall, from the length, height and plate thicknesses in
 * the properties. The lines are cached in a multimap keyed by link type, and a primitive buffer is
 * built from that cache. Both are built lazily and are dropped when new display properties are
 * assigned. Drawing adds a small square selection handle. Hit tests report a hit only when the
 * closest primitive carries that handle's mask.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Diagnostics;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Collections;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ModeledWall.Interface;
using Daldaren.Properties.ComplexProperties;
using Daldaren.Serialization;

using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ElevationBaseWall.Interface;

namespace Daldaren.Entity
{
    [Serializable]
    public class ComponentTemplateBackground : EntityBase, ISelectable, IDraw
    {
        /// <summary>
        /// Created on first read by the Properties getter, so callers never see null. Its value is
        /// replaced wholesale when display properties are set.
        /// </summary>
        private CustomComponentBackgroundProperties properties;

        public CustomComponentBackgroundProperties Properties
        {
            get
            {
                if (properties == null)
                {
                    properties = new CustomComponentBackgroundProperties();
                }
                return properties;
            }
        }
        /// <summary>
        /// Not serialized, so after deserialization this is null. The CachedLines getter treats
        /// null like empty and rebuilds.
        /// </summary>
        [NonSerialized]
        private MultiMap<CustomComponentCoreLinks, LineSeg> cachedLines = new MultiMap<CustomComponentCoreLinks, LineSeg>();
        public MultiMap<CustomComponentCoreLinks, LineSeg> CachedLines
        {
            get
            {
                // An empty map counts as stale too, so clearing it (as the DisplayProperties
                // setter does) is enough to force a rebuild on the next read. The map is replaced
                // before populating because PopulateButtedWallOutlineSegs only appends.
                if( cachedLines == null || cachedLines.Count == 0 )
                {
                    cachedLines = new MultiMap<CustomComponentCoreLinks, LineSeg>();
                    PopulateButtedWallOutlineSegs();
                }
                return cachedLines;
            }
        }
        /// <summary>
        /// When set, the wall's rake segments and plates drive all geometry. When null, the
        /// properties' dimensions are used instead.
        /// </summary>
        private readonly IWoodWall parentWall;
        private ComponentTemplate ParentTemplate
        {
            get { return Parent as ComponentTemplate; }
        }
        /// <summary>
        /// X coordinate for the first-placement line. When null, the line is centered on the wall
        /// width.
        /// </summary>
        private float? firstPlacementLocation = null;

        [NonSerialized]
        private PrimitiveBuffer backgroundBuffer;
        /// <summary>
        /// Built once from every cached segment, each turned into a primitive styled by the line ID
        /// of its link. Setting DisplayProperties nulls the buffer so it is rebuilt against fresh
        /// lines.
        /// </summary>
        private PrimitiveBuffer BackgroundPrimitives
        {
            get
            {
                if (backgroundBuffer == null)
                {
                    backgroundBuffer = new PrimitiveBuffer();
                    foreach (var key in CachedLines.Keys)
                    {
                        foreach (var cachedline in CachedLines.GetValues(key))
                        {
                            backgroundBuffer.Add(CreateLinePrimitive(cachedline, GetLineID(key)));
                        }
                    }
                }
                return backgroundBuffer;
            }
        }

        /// <summary>
        /// Immutable pair of a pitch break's position along the wall and its location type.
        /// </summary>
        internal class PitchBreakInfo
        {
            readonly private float location;
            public float Location { get { return location; } }
            readonly private PitchBreakLocation pitchLocation;
            public PitchBreakLocation PitchLocation { get { return pitchLocation; } }

            public PitchBreakInfo(float location, PitchBreakLocation pitchLocation)
            {
                this.location = location;
                this.pitchLocation = pitchLocation;
            }
        }

        /// <summary>
        /// Yields one entry per PitchBreak among the parent wall's direct entities, lazily on
        /// enumeration. It yields nothing without a wall. Positions are mirrored for walls that
        /// start at the right end, matching the mirroring done to the outline segments.
        /// </summary>
        internal IEnumerable<PitchBreakInfo> PitchBreakLocations
        {
            get
            {
                if (parentWall != null)
                {
                    foreach (PitchBreak pitchBreak in EntityEnumerableUtilities.Filter(parentWall.Entities, false, new Type[] { typeof(PitchBreak) }))
                    {
                        float location = pitchBreak.PitchLocation;
                        if (parentWall.StartsAtRightEnd)
                        {
                            location = ((ISimpleWall)parentWall).MirrorElevation(location);
                        }
                        PitchBreakInfo pitchBreakInfo = new PitchBreakInfo(location, pitchBreak.LocationType);
                        yield return pitchBreakInfo;
                    }
                }
            }
        }
        internal bool StartsAtRightEnd
        {
            // Without a parent wall the template is treated as starting at the left.
            get { return (parentWall != null ? parentWall.StartsAtRightEnd : false); }
        }
        internal float WallThickness
        {
            get
            {
                if (parentWall != null)
                {
                    return parentWall.Thickness;
                }
                // Fallback used only when there is no parent wall: three inches plus half an inch
                // in internal units.
                return Units.TolThreeInchToInternal + Units.TolHalfInchToInternal;//3.5 inches;
            }
        }
        public DisplayPropertiesBase DisplayProperties
        {
            get
            {
                // Combines this background's properties with the parent template's display
                // properties as a composite, so both are edited together. ParentTemplate must be
                // non-null here.
                DisplayCustomComponentBackgroundProperties displayPropertiesToReturn = new DisplayCustomComponentBackgroundProperties(Properties);
                displayPropertiesToReturn.CompositeProperties.Add(ParentTemplate.DisplayProperties);
                return displayPropertiesToReturn;
            }

            set
            {
                DisplayCustomComponentBackgroundProperties displayDoorProperties = value as DisplayCustomComponentBackgroundProperties;
                if (displayDoorProperties != null)
                {
                    // The comparison must happen before properties is overwritten on the next
                    // line, since afterwards the old height is gone. Differences within
                    // Units.ToleranceDistance count as unchanged.
                    bool wallRoughOpeningHeightChanged = Math.Abs(Properties.WallRoughOpeningHeight - ((displayDoorProperties.GetBaseProperties()) as CustomComponentBackgroundProperties).WallRoughOpeningHeight) > Daldaren.Shared.Units.ToleranceDistance;
                    properties = (displayDoorProperties.GetBaseProperties()) as CustomComponentBackgroundProperties;
                    // Clearing the cache and dropping the buffer makes the next draw rebuild every
                    // line from the new properties.
                    cachedLines.Clear();
                    backgroundBuffer = null;
                    foreach (DisplayPropertiesBase dispProps in displayDoorProperties.CompositeProperties)
                    {
                        if (dispProps is DisplayJunctionSimulatorTemplateProperties)
                        {
                            // The parent template's properties are pushed back first. Then every
                            // rough opening member of the template takes the new wall rough
                            // opening height.
                            ParentTemplate.DisplayProperties = dispProps;
                            if (wallRoughOpeningHeightChanged)
                            {
                                foreach (IEntity ent in EntityEnumerableUtilities.Filter(ParentTemplate.Entities, false, new Type[]{typeof(ComponentTemplateRoughOpeningMember)}))
                                {
                                    CustomComponentRoughOpeningProperties OpeningProperties = ((ComponentTemplateRoughOpeningMember)ent).ComponentProperties as CustomComponentRoughOpeningProperties;
                                    (OpeningProperties as RoughOpeningProperties).SetHeight(properties.WallRoughOpeningHeight); 
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Template without a parent wall: lines come from the given properties' dimensions.
        /// </summary>
        public ComponentTemplateBackground(CustomComponentBackgroundProperties props)
        {
            properties = props;
        }

		/// <summary>
		/// Wall-hosted background. Properties start null and are created lazily by the Properties
		/// getter.
		/// </summary>
		public ComponentTemplateBackground(IWoodWall wall, float? placementLocation)
        {
            parentWall = wall;
            firstPlacementLocation = placementLocation;
        }

		public ComponentTemplateBackground(ComponentTemplateBackground originalBackground)
        {
            // The properties get their own copy through the copy constructor, so edits to the copy
            // do not reach the source. The wall reference is shared. Cached lines are not copied
            // and are rebuilt on demand.
            properties = originalBackground.properties == null ? null : new CustomComponentBackgroundProperties(originalBackground.properties);
			parentWall = originalBackground.parentWall;
            firstPlacementLocation = originalBackground.firstPlacementLocation;
        }

        public override string EntityName
        {
            get { return Strings.Text(Strings.ID.IDS_COMPONENTTEMPLATEBACKGROUND_NAME); }
        }
        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.IDS_COMPONENTTEMPLATEBACKGROUND_NAME); }
        }
        /// <summary>
        /// Registers the line ID enum for the component template family, then gives each of the
        /// three line IDs a default color and style array. Hidden lines default to transparent, so
        /// the center and first-placement lines are not visible unless a style overrides this.
        /// </summary>
        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.COMPONENTTEMPLATE, typeof(BuilderLineID));

            Types.RegisterDefaultColorStyle(FamilyType.COMPONENTTEMPLATE, BuilderLineID.WallExtents,
                   Color.DarkGoldenrod, new float[] { .05f, .05f });
            Types.RegisterDefaultColorStyle(FamilyType.COMPONENTTEMPLATE, BuilderLineID.HiddenLines,
                   Color.Transparent, new float[] { .05f, .05f });
            Types.RegisterDefaultColorStyle(FamilyType.COMPONENTTEMPLATE, BuilderLineID.InnerPlateLines,
                   Color.DarkGoldenrod, new float[] { .05f, .05f });
            return true;
        }

        /// <summary>
        /// Outer extents map to WallExtents, plate inner faces to InnerPlateLines, and the center
        /// and first-placement lines to HiddenLines. Any other link asserts in debug builds and
        /// falls back to WallExtents.
        /// </summary>
        private BuilderLineID GetLineID(CustomComponentCoreLinks linkToUse)
        {
            switch (linkToUse)
            {
                case CustomComponentCoreLinks.AbsoluteBottom:
                case CustomComponentCoreLinks.AbsoluteTop:
                    {
                        return BuilderLineID.WallExtents;
                    }
                case CustomComponentCoreLinks.TopOfBottomPlate:
                case CustomComponentCoreLinks.BottomOfTopPlate:
                    {
                        return BuilderLineID.InnerPlateLines;
                    }
                case CustomComponentCoreLinks.HorizontalCenter:
                case CustomComponentCoreLinks.FirstPlacementLine:
                    {
                        return BuilderLineID.HiddenLines;
                    }
                default:
                    {
                        Debug.Assert(false, "Returning default wall extent line Id");
                        return BuilderLineID.WallExtents;
                    }
            }
        }

        /// <summary>
        /// Hidden lines become a Line primitive from start to end point. All other lines become a
        /// LineEquation primitive. Both kinds are flagged so they never draw in the selected style.
        /// </summary>
        private Primitive CreateLinePrimitive(LineSeg segToDisplay, Enum displayEnum)
        {
            if (displayEnum is BuilderLineID && (BuilderLineID)displayEnum == BuilderLineID.HiddenLines)
            {
                return new Line(Types.MaskDetail(FamilyType.COMPONENTTEMPLATE, displayEnum), segToDisplay.StartPoint, segToDisplay.EndPoint)
                {
                    NeverDrawnSelected = true
                };
            }
            return new LineEquation(Types.MaskDetail(FamilyType.COMPONENTTEMPLATE, displayEnum), segToDisplay.StartPoint, segToDisplay.EndPoint)
            {
                NeverDrawnSelected = true
            };
        }

        private void PopulateFirstPlacementSeg()
        {
        }

        /// <summary>
        /// Fills cachedLines for every link type and must run on an emptied map, because it only
        /// adds entries. The four corner points it gathers set the horizontal center and
        /// first-placement lines at the end.
        /// </summary>
        private void PopulateButtedWallOutlineSegs()
        {
            FPoint topLeftCorner = null, topRightCorner = null, bottomLeftCorner = null, bottomRightCorner = null;
            if (parentWall != null)
            {
                ArrayList topSegments = new ArrayList();
                ArrayList topActualSegments = new ArrayList();
                // Each top rake segment is offset downward by the total top plate width to get the
                // bottom of the top plate. Bottom segments are offset upward by the bottom plate
                // width further on.
                float totalTopPlateHeight = parentWall.GetPlateComponent(true).TotalPlateWidth;
                foreach (LineSeg topSeg in parentWall.TopRakeSegments)
                {
                    LineSeg wallSeg = topSeg;
                    // Segments are mirrored for walls starting at the right end, so all lines
                    // share the template's orientation.
                    if (parentWall.StartsAtRightEnd)
                        wallSeg = parentWall.MirrorElevation(wallSeg);
                    topActualSegments.Add(wallSeg);
                    topSegments.Add(wallSeg.ParallelDis(-totalTopPlateHeight));
                }

                ArrayList bottomSegments = new ArrayList();
                ArrayList bottomActualSegments = new ArrayList();
                float totalBottomPlateHeight = parentWall.GetPlateComponent(false).TotalPlateWidth;
                foreach (LineSeg bottomSeg in parentWall.BottomRakeSegments)
                {
                    LineSeg wallSeg = bottomSeg;
                    if (parentWall.StartsAtRightEnd)
                        wallSeg = parentWall.MirrorElevation(wallSeg);
                    bottomActualSegments.Add(wallSeg);
                    bottomSegments.Add(wallSeg.ParallelDis(totalBottomPlateHeight));
                }

                CreateAddTopBottomWallSegs(CustomComponentCoreLinks.BottomOfTopPlate, topSegments, out topLeftCorner, out topRightCorner);
                // The corners from the BottomOfTopPlate call are overwritten here, so the outer
                // (actual) segments define the top corners. The same happens on the bottom with
                // AbsoluteBottom.
                CreateAddTopBottomWallSegs(CustomComponentCoreLinks.AbsoluteTop, topActualSegments, out topLeftCorner, out topRightCorner);
                CreateAddTopBottomWallSegs(CustomComponentCoreLinks.TopOfBottomPlate, bottomSegments, out bottomLeftCorner, out bottomRightCorner);
                CreateAddTopBottomWallSegs(CustomComponentCoreLinks.AbsoluteBottom, bottomActualSegments, out bottomLeftCorner, out bottomRightCorner);
            }
            else
            {
                // Rectangular fallback: the bottom edge lies on y = 0 and the top edge at
                // WallHeight, spanning x from 0 to WallLength.
                topLeftCorner = new FPoint(0f, properties.WallHeight);
                topRightCorner = new FPoint(properties.WallLength, properties.WallHeight);
                LineSeg topWallExtent = new LineSeg(topLeftCorner, topRightCorner);
                cachedLines.Add(CustomComponentCoreLinks.AbsoluteTop, topWallExtent);
                cachedLines.Add(CustomComponentCoreLinks.BottomOfTopPlate, topWallExtent.ParallelDis(-properties.WallTopPlateThickness));

                bottomLeftCorner = new FPoint(0f, 0f);
                bottomRightCorner = new FPoint(properties.WallLength, 0f);
                LineSeg bottomWallExtent = new LineSeg(bottomLeftCorner, bottomRightCorner);
                cachedLines.Add(CustomComponentCoreLinks.AbsoluteBottom, bottomWallExtent);
                cachedLines.Add(CustomComponentCoreLinks.TopOfBottomPlate, bottomWallExtent.ParallelDis(properties.WallBottomPlateThickness));
            }
            var zeroPointOfHorizontalLineX = bottomLeftCorner.X;
            // Y is halfway between the bottom and top corners at each end. For example, a left
            // bottom at 0 and a left top at 96 gives 48, so a sloped top gives a sloped center
            // line.
            var zeroPointOfHorizontalLineY = (topLeftCorner.Y - bottomLeftCorner.Y) / 2 + bottomLeftCorner.Y;
            var farthestPointOfHorizontalLineX = bottomRightCorner.X;
            var midPointOfHorizontalLineY = (topRightCorner.Y - bottomRightCorner.Y) / 2 + bottomRightCorner.Y;
            cachedLines.Add(CustomComponentCoreLinks.HorizontalCenter, new LineSeg(new FPoint(zeroPointOfHorizontalLineX, zeroPointOfHorizontalLineY), new FPoint(farthestPointOfHorizontalLineX, midPointOfHorizontalLineY)));

            var middlePointOfHorizontalLineX = (bottomRightCorner.X - bottomLeftCorner.X)/2;
            // Spans from the lower of the two bottom corners up to the larger of the top-left and
            // bottom-left Y values.
            var lowerPointOfHorizontalLineY = Math.Min(bottomLeftCorner.Y, bottomRightCorner.Y);
            var upperPointOfHorizontalLineY = Math.Max(topLeftCorner.Y, bottomLeftCorner.Y);
            if (firstPlacementLocation != null)
                cachedLines.Add(CustomComponentCoreLinks.FirstPlacementLine, new FPoint((float)firstPlacementLocation, lowerPointOfHorizontalLineY).VerticalLine().GetASegment());
            else
                cachedLines.Add(CustomComponentCoreLinks.FirstPlacementLine, new LineSeg(new FPoint(middlePointOfHorizontalLineX, lowerPointOfHorizontalLineY), new FPoint(middlePointOfHorizontalLineX, upperPointOfHorizontalLineY)));
        }

        /// <summary>
        /// Adds every segment under the given link and returns the endpoints with the smallest and
        /// largest X. For example, segments (0,90)-(60,100) and (60,100)-(120,90) give left (0,90)
        /// and right (120,90). With no segments, the sentinels at float.MaxValue and float.MinValue
        /// X are returned unchanged.
        /// </summary>
        private void CreateAddTopBottomWallSegs(CustomComponentCoreLinks typeOfLink, ArrayList rakeCollection, out FPoint leftMostPoint, out FPoint rightMostPoint)
        {
            leftMostPoint = new FPoint(float.MaxValue, 0f);
            rightMostPoint = new FPoint(float.MinValue, 0f);
            foreach (LineSeg topSeg in rakeCollection)
            {
                cachedLines.Add(typeOfLink, topSeg);
                if (leftMostPoint.X > Math.Min(topSeg.StartPoint.X, topSeg.EndPoint.X))
                    leftMostPoint = topSeg.StartPoint.X < topSeg.EndPoint.X ? topSeg.StartPoint : topSeg.EndPoint;
                if (rightMostPoint.X < Math.Max(topSeg.StartPoint.X, topSeg.EndPoint.X))
                    rightMostPoint = topSeg.StartPoint.X > topSeg.EndPoint.X ? topSeg.StartPoint : topSeg.EndPoint;
            }
        }

        /// <summary>
        /// From each first-placement segment it takes the endpoint with the smaller Y and keeps the
        /// candidate with the larger X. From that point it builds a square two inches on a side,
        /// extending right and down. The square is filled, uses the Rough wall line mask and offers
        /// no snap points.
        /// </summary>
        private PolyLine GetSelectionHandlePolyLine()
        {
            FPoint topMostPoint = new FPoint(float.MinValue, float.MinValue);
            foreach (LineSeg verticalSeg in CachedLines.GetValues(CustomComponentCoreLinks.FirstPlacementLine))
            {
                FPoint topMostPointInSeg = verticalSeg.StartPoint.Y < verticalSeg.EndPoint.Y ? verticalSeg.StartPoint : verticalSeg.EndPoint;
                topMostPoint = topMostPointInSeg.X > topMostPoint.X ? topMostPointInSeg : topMostPoint;
            }
            float xStart = topMostPoint.X;
            float xEnd = xStart + (Units.TolInchToInternal * 2);
            float yStart = topMostPoint.Y;
            float yEnd = yStart - (Units.TolInchToInternal * 2);
            PolyLine polyToReturn = new PolyLine(Types.MaskDetail(WallLineExtID.Rough), true);
            polyToReturn.Points = new PointF[] { new PointF(xStart, yStart), new PointF(xEnd, yStart), new PointF(xEnd, yEnd), new PointF(xStart, yEnd) };
            polyToReturn.ColorMask = polyToReturn.FillMask = Types.MaskDetail(WallLineExtID.Rough);
            polyToReturn.SnapTypes = Primitive.SnapType.None;
            return polyToReturn;
        }

        /// <summary>
        /// Makes one highlight per segment of the link, tied to the parent template and that link.
        /// Each highlight lists the link's other segments as connected. For example, three top rake
        /// segments yield three highlights with two connected segments each.
        /// </summary>
        private List<HighlightInSimulator> GetHighlightSegment(CustomComponentCoreLinks currentLink)
        {
            List<HighlightInSimulator> segToReturn = new List<HighlightInSimulator>();
            foreach (LineSeg lineseg in CachedLines.GetValues(currentLink))
            {
                HighlightInSimulator linesegToHighligh = new HighlightInSimulator(lineseg, new SimulatorLink(ParentTemplate, currentLink), true);
                foreach(LineSeg lineSegToBeDrawn in CachedLines.GetValues(currentLink))
                {
                    if(lineseg != lineSegToBeDrawn)
                    {
                        linesegToHighligh.ConnectedLineSegs.Add(lineSegToBeDrawn);
                    }
                }
                segToReturn.Add(linesegToHighligh);
            }
            return segToReturn;
        }

        /// <summary>
        /// List of Highlight in simulator junction segments
        /// </summary>
        internal List<HighlightInSimulator> HighlightSegments
        {
            get
            {
                // Collects highlights for the outer top and bottom lines, the center line and both
                // plate faces. The first-placement line is not included.
                List<HighlightInSimulator> segToReturn = new List<HighlightInSimulator>();
                segToReturn.AddRange(GetHighlightSegment(CustomComponentCoreLinks.AbsoluteTop));
                segToReturn.AddRange(GetHighlightSegment(CustomComponentCoreLinks.AbsoluteBottom));
                segToReturn.AddRange(GetHighlightSegment(CustomComponentCoreLinks.HorizontalCenter));
                segToReturn.AddRange(GetHighlightSegment(CustomComponentCoreLinks.BottomOfTopPlate));
                segToReturn.AddRange(GetHighlightSegment(CustomComponentCoreLinks.TopOfBottomPlate));
                return segToReturn;
            }
        }

        /// <summary>
        /// Works only in elevation view. Returns the distance to the last drawn primitives when the
        /// closest hit carries the Rough mask used by the selection handle and is nearer than the
        /// current closest. Otherwise it returns float.MaxValue.
        /// </summary>
        public float HitTest(ref HitTestDetail detail)
        {
            float distance = detail.ClosestDistance;
            float thisdistance = float.MaxValue;
            if (detail.ViewType == ViewType.ElevationView)
            {
                float displayListDistance = HitTestLastDrawnPrimitiveBuffer(ref detail);
                if (detail.ClosestTypeMask == Types.MaskDetail(WallLineExtID.Rough) && (displayListDistance < distance))
                    thisdistance = displayListDistance;
            }
            return thisdistance;
        }

        public HitTestConstraintType HitTestConstraint
        {
            get { return HitTestConstraintType.None; }
        }

        /// <summary>
        /// Reports true only in elevation view, with a parent set, when the line test hits a
        /// primitive whose mask is the handle's Rough mask.
        /// </summary>
        public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            bool HitTest = false;

            if ((Parent != null) && (detail.ViewType == ViewType.ElevationView))
            {
                if (LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment))
                {
                    if (detail.ClosestTypeMask == Types.MaskDetail(WallLineExtID.Rough))
                        HitTest = true;
                }
            }

            return HitTest;
        }

        /// <summary>
        /// Same rule as HitTestLine, applied to a rectangle test on the last drawn primitives.
        /// </summary>
        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            bool result = false;

            if ((Parent != null) && (detail.ViewType == ViewType.ElevationView))
            {
                if (RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside))
                {
                    if (detail.ClosestTypeMask == Types.MaskDetail(WallLineExtID.Rough))
                        result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the handle square's first edge, from its start point to xEnd at the same Y,
        /// lifted to 3D with zero Z.
        /// </summary>
        public LineSeg3D LineSegment(EntitySegment entitySegment)
        {
            var Points = GetSelectionHandlePolyLine().Points;
            return new LineSeg3D(new Point3D((FPoint)Points[0], 0f), new Point3D((FPoint)Points[1], 0f));
        }

        /// <summary>
        /// Only elevation view produces output: one group holding the selection handle first, then
        /// the background line primitives. Every other view gets an empty buffer.
        /// </summary>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer retVal = new DrawingBuffer();

            switch (viewType)
            {
                case ViewType.ElevationView:
                    {
                        GroupPrimitive returnGroup = new GroupPrimitive(EntityName, ID, Primitive.VisibilityCheckType.InsideView);

                        returnGroup.Primitives.Add(GetSelectionHandlePolyLine());
                        returnGroup.Primitives.AddRange(BackgroundPrimitives);
                        retVal.Add(returnGroup);
                    }
                    break;
                default:
                    break;
            }

            return retVal;
        }

        #region serialization


        /// <summary>
        /// Implements ISerializable.GetObjectData
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Fields marked NonSerialized, the line cache and primitive buffer, are not written.
            // They are rebuilt lazily after loading.
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Constructor used for deserialization.
        /// Uses SerializeHelper for boilerplate code.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private ComponentTemplateBackground(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // cachedLines and backgroundBuffer remain unset after this constructor. The
            // CachedLines and BackgroundPrimitives getters rebuild them on first use.
            SerializeHelper.DataIn(this, info, context);
        }


        #endregion


        #region IAppearToDangle Members

        /// <summary>
        /// This background always reports that it is not dangling.
        /// </summary>
        public bool IsADanglingEntity
        {
            get { return false; }
        }

        #endregion
    }
}
