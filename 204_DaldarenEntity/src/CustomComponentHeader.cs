/*
 * Represents a header inside a custom component and keeps its state in a
 * ComponentTemplateHeaderMember, whose properties supply the name, header style and materials and
 * whose fabricated polygons supply its geometry. In elevation it draws and hit-tests those
 * polygons as blobs, and it places its plan and elevation labels from them. FabricateMembers
 * clears the child entities and rebuilds wall members from the header style's cross sections for
 * each fabricated polygon, mirroring the link lines when the parent wall starts at its right end.
 * The IContainHeaderInfo members report on the header-type children and the properties. Property
 * edits made through display properties replace the template's properties and are passed to the
 * parent CustomComponent. ParentWoodWall is looked up with FindParent on every access rather than
 * being stored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces.Interfaces;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Engineering;

using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplaySimulator;
using Daldaren.Shared.DrawingPrimitives;

using Daldaren.Materials;

using Daldaren.MaterialManagement.Interfaces;
using Daldaren.MaterialManagement.Entities;
using Daldaren.Woodwall.Utilities;

using Daldaren.Defaults.Shared;

using Daldaren.LocalizedStrings;

using Lormenix.Design;
using LormeNix.DisplayProperties;

using System.Linq;
using LormeNix.Settings;

namespace Daldaren.Entity
{
	[Serializable()]
	public class CustomComponentHeader : WoodWallHeader, IContainHeaderInfo, ICustomComponentElevationBlob
	{
		/// <summary>
		/// The wood wall the header's custom component stands in (none while it stands in none).
		/// </summary>
		private IWoodWall ParentWoodWall => FindParent<IWoodWall>();

		/// <summary>
		/// Template that owns this header's properties and fabricated polygons; the copy
		/// constructor clones it, so a copy does not share it with the original.
		/// </summary>
		ComponentTemplateHeaderMember templateBeingBuilt;

		/// <summary>
		/// Read through TemplateBeingBuilt, so this throws NullReferenceException while the
		/// template is null, which is the case after the private parameterless constructor.
		/// </summary>
		public string MemberName
        {
            get
            {
                return TemplateBeingBuilt.ComponentProperties.ComponentName;
            }
        }

        public ComponentTemplateHeaderMember TemplateBeingBuilt
        {
            get { return templateBeingBuilt; }
            set { templateBeingBuilt = value; }
        }

        /// <summary>
        /// The getter casts with 'as', so it returns null when the template holds properties of
        /// another type, and most members below dereference it without a check.
        /// </summary>
        public CustomComponentHeaderProperties Properties
        {
            get
            {
                return templateBeingBuilt.ComponentProperties as CustomComponentHeaderProperties;
            }
            set
            {
                templateBeingBuilt.ComponentProperties = value;
            }
        }

        /// <summary>
        /// Not written by serialization; FabricateMembers and BuildOnPrimary set it, and AddMembers
        /// passes it to every member it creates through BuildOnPrimary.
        /// </summary>
        [NonSerialized]
        bool fabricateOnPrimary = true;

        /// <summary>
        /// Keeps the given template by reference, so later changes to it show through this header.
        /// </summary>
        public CustomComponentHeader(ComponentTemplateHeaderMember memberBeingBuilt)
            : base()
        {
            templateBeingBuilt = memberBeingBuilt;
        }

        public CustomComponentHeader(CustomComponentHeader customComponent) 
            : base(customComponent)
        {
            // CloneMember gives the copy its own template; because of the 'as' cast, the field
            // becomes null if the clone is not a ComponentTemplateHeaderMember.
            templateBeingBuilt = customComponent.templateBeingBuilt.CloneMember() as ComponentTemplateHeaderMember;
        }

        private CustomComponentHeader() 
            : base()
        { }

        public override string EntityName
        {
            get
            {
                return Properties.ComponentName;
            }
        }

        public override string EntityTypeName
        {
            get
            {
                return Strings.Text(Strings.ID.CCA_ComponentHeaders);
            }
        }

		#region Rendering

        /// <summary>
        /// Registers the BuilderLineID enum for the CustomComponentHeader family and a default
        /// style for HeaderAssembly, with black lines and an orange fill at alpha 85 of 255, about
        /// one third opaque.
        /// </summary>
        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.CustomComponentHeader, typeof(BuilderLineID));
            Color headerMaskColor = Color.FromArgb(85, Color.Orange);
            Types.RegisterDefaultColorStyle(FamilyType.CustomComponentHeader, BuilderLineID.HeaderAssembly, Color.Black, headerMaskColor, null);
            return true;
        }

        /// <summary>
        /// Elevation only: after the base primitives, each fabricated simulator polygon becomes a
        /// polyline whose main mask is ElevationBlobs, which HitTest checks for, while its colour
        /// and fill masks come from the template's ColorLineID.
        /// </summary>
        protected override void AddMemberPrimitives(ref GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args)
        {
            base.AddMemberPrimitives(ref gp, viewType, args);

            if (viewType == ViewType.Elevation)
            {
                foreach (Polygon4 poly in this.TemplateBeingBuilt.FabricatedSimulatorPolys)
                {
                    PolygonN polyN = new PolygonN(poly);
                    PolyLine shapePolyLine = new PolyLine(Types.MaskDetail(FamilyType.CustomComponentHeader, BuilderLineID.ElevationBlobs), polyN);
                    shapePolyLine.ColorMask = shapePolyLine.FillMask = Types.MaskDetail(FamilyType.CustomComponentHeader, this.TemplateBeingBuilt.ColorLineID);
                    shapePolyLine.DrawOrderHint = Primitive.DrawingOrderHint.Normal;

                    gp.Primitives.Add(shapePolyLine);
                }
            }             
        }
		#endregion

		#region Editing
		/// <summary>
		/// In elevation the result stays float.MaxValue unless the last drawn buffer gives a hit
		/// closer than the distance already in detail. A blob hit is accepted as it is. Any other
		/// hit is accepted only when wall members exist, and then detail also gets the
		/// ElevationPoly side nearest the selected segment's midpoint and the nearer end of the
		/// reference segment. Other views use the base test.
		/// </summary>
		public override float HitTest(ref HitTestDetail detail)
		{
            if (detail.ViewType == ViewType.Elevation)
            {
                float bestResult = float.MaxValue;
                // Read before the buffer test because that call receives detail by reference.
                float closestDistance = detail.ClosestDistance;
                float hitTestResult = base.HitTestLastDrawnPrimitiveBuffer(ref detail);
                if (hitTestResult < closestDistance)
                {
                    if (detail.ClosestTypeMask == Types.MaskDetail(BuilderLineID.ElevationBlobs))
                    {
                        if (hitTestResult < closestDistance)
                        {
                            bestResult = hitTestResult;
                        }
                    }
                    else if (InternalEntities.Contains(typeof(IWoodWallMember)))
                    {
                        bestResult = hitTestResult;

                        FPoint testPoint = detail.RequestedSelectionPoint;
                        LineSeg refSeg = ReferenceSegment;

                        // The pick point is mirrored through the parent wall's elevation before it
                        // is compared with the reference segment's ends.
                        if (ParentWoodWall != null && ParentWoodWall.StartsAtRightEnd)
                        {
                            testPoint = ParentWoodWall.MirrorElevation(testPoint);
                        }

                        int poly;
                        ElevationPoly.ClosestSideToPoint(detail.ClosestSelectedSegment.MidPoint.Point2D(), out poly);
                        detail.ClosestEntitySegment = new EntitySegment(this, Types.LocalMask(detail.ClosestTypeMask), poly, detail.ViewType);

                        // Squared distances are enough to pick the nearer end. For a segment from
                        // (0,0) to (100,0) and a point (30,5), 925 is less than 4925, so the end
                        // is Start.
                        if (refSeg[0].DistanceSq(testPoint) < refSeg[1].DistanceSq(testPoint))
                        {
                            detail.ClosestEnd = HitTestDetail.End.Start;
                        }
                        else
                        {
                            detail.ClosestEnd = HitTestDetail.End.End;
                        }
                    }
                }
                return bestResult;
            }
            return base.HitTest(ref detail);
		}
		#endregion

        /// <summary>
        /// entitySegment is not read. All corners of all simulator polygons go into one bounding
        /// box, and a zero-length segment at its centre with z = -1 is returned. Polygons spanning
        /// x 0..40 and 60..100 with y 0..12 give the point (50,6). With no polygons, a default
        /// LineSeg3D is returned.
        /// </summary>
        public override LineSeg3D LineSegment(EntitySegment entitySegment)
        {
            if (TemplateBeingBuilt.FabricatedSimulatorPolys != null && TemplateBeingBuilt.FabricatedSimulatorPolys.Count > 0)
            {
                PolygonN pn = new PolygonN();
                foreach (Polygon4 poly in TemplateBeingBuilt.FabricatedSimulatorPolys)
                {
                    pn.AddPoint(poly.TopLeft());
                    pn.AddPoint(poly.TopRight());
                    pn.AddPoint(poly.BottomRight());
                    pn.AddPoint(poly.BottomLeft());
                }
                PolygonN pnBox = pn.BoundingBox();
                
                Polygon4 poly4 = new Polygon4(pnBox[0], pnBox[1], pnBox[2], pnBox[3]);
                Polygon4 polyRect = new Polygon4(poly4.TopLeft(), poly4.TopRight(), poly4.BottomRight(), poly4.BottomLeft());
                FPoint center = polyRect.Centre();
                return new LineSeg3D(new Point3D(center, -1f), new Point3D(center, -1f));
            }
            return new LineSeg3D();
        }

		#region Constructors
		private CustomComponentHeader(SerializationInfo info, StreamingContext context)
            : base(info, context, typeof(CustomComponentHeader))
		{
		}

        #endregion

        #region ICustomComponentElevationBlob Members

        public List<PolygonN> BlobPolys
        {
            get 
            {
                // A new list is built on each call, so callers can add to it or remove from it
                // without changing the template's collection.
                List<PolygonN> polyList = new List<PolygonN>();
                foreach (Polygon4 poly in TemplateBeingBuilt.FabricatedSimulatorPolys)
                {
                    PolygonN polyN = new PolygonN(poly);
                    polyList.Add(polyN);
                }
                return polyList; 
            }
        }

        /// <summary>
        /// Get the "used regions" for this blob.
        /// </summary>
        public Region2DCollection UsedRegions
        {
            // Each blob becomes its own region collection and is mirrored first when the wall
            // starts at its right end. ParentWoodWall is dereferenced without a check, so this
            // needs the header to sit in a wood wall.
            get
            {
                Region2DCollection retRegions = new Region2DCollection();
                foreach (PolygonN polyN in BlobPolys)
                {
                    PolygonN flippedPoly = polyN;
                    if (ParentWoodWall.StartsAtRightEnd)
                    {
                        flippedPoly = ParentWoodWall.MirrorElevation(flippedPoly);
                    }
                    retRegions.Add(new Region2DCollection(flippedPoly));
                }
                return retRegions;
            }
        }

        public LormeNix.DisplayProperties.DisplayPropertiesBase BlobDisplayProperties
        {
            get
            {
                return GetDisplayProps();
            }
            set
            {
                // The template is changed and the parent CustomComponent notified only when the
                // new properties differ, so reapplying equal properties triggers nothing. The
                // parent must be a CustomComponent or the 'as' result is null.
                CustomComponentHeaderProperties modifiedProps = value.GetBaseProperties() as CustomComponentHeaderProperties;
                if (!TemplateBeingBuilt.ComponentProperties.EquivalentProperties(modifiedProps))
                {
                    TemplateBeingBuilt.ComponentProperties = modifiedProps;
                    (Parent as CustomComponent).PropertiesChanged(modifiedProps);
                }
            }
        }

        public bool EquivalentProperties(PropertiesBase propsToCompare)
        {
            bool equivalent = false;
            // 'is' is false for null and for any other properties type, so such input gives false
            // without comparing.
            if (propsToCompare is CustomComponentHeaderProperties)
            {
                equivalent = Properties.EquivalentProperties(propsToCompare as ICustomComponentMemberProperties);
            }
            return equivalent;
        }

        /// <summary>
        /// Only with build information. The plan label is placed parallel to the wall's primary
        /// side, at the midpoint of the plan-top constraint segment, or at its own current location
        /// if there is no segment. The elevation label is centred on the bounding box of
        /// FabricatedPolys with angle 0 and centred justification. Any other label gets a default
        /// LocationLabel.
        /// </summary>
        public override LocationLabel GetDefaultLabelLocation(ILabel labelArg)
        {
            if (TemplateBeingBuilt.HasBuildInformation)
            {
                if (labelArg == Label)
                {
                    LineSeg constrainSeg = GetLabelConstrainSeg(ParentWoodWall, ViewType.PlanTop);
                    if (constrainSeg != null)
                    {
                        return ParentWoodWall.SetLabelParallelPositionProperties(CommonWallProperties.WallSide.Primary, constrainSeg.MidPoint, Label);
                    }
                    else
                    {
                        return ParentWoodWall.SetLabelParallelPositionProperties(CommonWallProperties.WallSide.Primary, new PointF(Label.Location.X, Label.Location.Y), Label);
                    }                    
                }
                else if (labelArg == HeaderElevationLabel)
                {
                    // Sentinel extents so the first polygon sets them. Polygons covering x 0..36
                    // and y 80..92 centre the label at (18,86).
                    float left = float.MaxValue;
                    float right = float.MinValue;
                    float bottom = float.MaxValue;
                    float top = float.MinValue;
                    foreach (Polygon4 poly in TemplateBeingBuilt.FabricatedPolys)
                    {
                        left = Math.Min(poly.Left(), left);
                        right = Math.Max(poly.Right(), right);
                        bottom = Math.Min(poly.Bottom(), bottom);
                        top = Math.Max(poly.Top(), top);
                    }
                    FPoint labelMidPoint = new FPoint((right + left) / 2, (top + bottom) / 2);

                    float labelAngle = 0;
                    LabelProperties.HJustification horizontalJustification = LabelProperties.HJustification.Center;
                    LabelProperties.VJustification verticalJustification = LabelProperties.VJustification.Center;

                    return new LocationLabel(labelMidPoint, labelAngle, horizontalJustification, verticalJustification);
                }
            }
            return new LocationLabel();
        }

        /// <summary>
        /// Only the first simulator polygon is used. In elevation the segment runs horizontally
        /// through its vertical centre from left to right. In other views the left and right x
        /// values are mirrored if needed, moved into plan at y = 0 by the wall's
        /// PlanViewTransformer, and projected onto its primary line. Returns null without build
        /// information, or without a parent wall outside elevation.
        /// </summary>
        public LineSeg GetLabelConstrainSeg(IWoodWall parentWall, ViewType viewIn)
        {
            if (TemplateBeingBuilt.HasBuildInformation)
            {
                Polygon4 poly = TemplateBeingBuilt.FabricatedSimulatorPolys[0];
                if (viewIn == ViewType.Elevation)
                {
                    return new LineSeg(new FPoint(poly.Left(), poly.Centre().Y), new FPoint(poly.Right(), poly.Centre().Y));
                }
                else if (parentWall != null && poly != null)
                {
                    float left = poly.Left();
                    float right = poly.Right();
                    if (parentWall.StartsAtRightEnd)
                    {
                        left = parentWall.MirrorElevation(left);
                        right = parentWall.MirrorElevation(right);
                    }
                    FPoint leftPoint = (FPoint)parentWall.PlanViewTransformer.Move(new FPoint(left, 0));
                    FPoint rightPoint = (FPoint)parentWall.PlanViewTransformer.Move(new FPoint(right, 0));

                    LineEq primaryLine = parentWall.PrimaryLine;
                    return new LineSeg(primaryLine.Project(leftPoint), primaryLine.Project(rightPoint));
                }
            }
            return null;
        }
        #endregion

        #region Code-Designed Headers

        public bool FabricateMembers(bool fabricateOnPrimary)
        {
            // Existing children are removed first, so repeated calls do not pile up members. This
            // happens even when the method then returns false because the style properties are not
            // HeaderStyleProperties.
            Clear();
            HeaderStyleProperties headerStyle = Properties.HeaderStyleProps as HeaderStyleProperties;
            if (headerStyle == null)
            {
                return false;
            }
            this.fabricateOnPrimary = fabricateOnPrimary;
            float wallThickness = ParentWoodWall.Thickness;

            LineEq referenceLine;
            LineEq startLine;
            LineEq endLine;
            // One set of members is built per fabricated polygon, each between that polygon's
            // start and end link lines.
            for (int polyIndex = 0; polyIndex < TemplateBeingBuilt.FabricatedPolys.Count; polyIndex++)
            {
                TemplateBeingBuilt.GetLinkLocations(TemplateBeingBuilt.FabricatedPolys[polyIndex], out referenceLine, out startLine, out endLine);
                if (ParentWoodWall.StartsAtRightEnd)
                {
                    // Mirroring moves the start line to the other end, so the two mirrored lines
                    // are swapped to keep start and end ordered along the wall.
                    startLine = new LineEq(ParentWoodWall.MirrorElevation(startLine.GetASegment()));
                    endLine = new LineEq(ParentWoodWall.MirrorElevation(endLine.GetASegment()));
                    LineEq swapLine = startLine;
                    startLine = endLine;
                    endLine = swapLine;
                    referenceLine = new LineEq(ParentWoodWall.MirrorElevation(referenceLine.GetASegment()));
                }

                // Keys are the style's member properties and values are their cross-section
                // rectangles across the wall thickness. The call uses the same arguments on every
                // pass of the loop.
                Hashtable crossSections = headerStyle.GetMemberCrossSections(wallThickness, Properties.HeaderMaterial, Properties.HeaderFillerMaterial, Properties.HeaderBackerMaterial, Properties.HeaderCapMaterial, Properties.HeaderSillMaterial, FacilityAccessor.FacilityID);

                // Sentinels; if no cross section is of header type, headerBottom and headerTop
                // keep these values.
                float styleBottom = float.MaxValue;
                float headerBottom = float.MaxValue;
                float styleTop = float.MinValue;
                float headerTop = float.MinValue;
                foreach (HeaderStyleMemberProperties memberProps in crossSections.Keys)
                {
                    FRect rect = crossSections[memberProps] as FRect;
                    if (memberProps.HeaderMemberType == MemberType.Header)
                    {
                        headerBottom = Math.Min(Math.Min(rect.BottomLeft.Y, rect.BottomRight.Y), headerBottom);
                        headerTop = Math.Max(Math.Max(rect.TopLeft.Y, rect.TopRight.Y), headerTop);
                    }
                    styleBottom = Math.Min(Math.Min(rect.BottomLeft.Y, rect.BottomRight.Y), styleBottom);
                    styleTop = Math.Max(Math.Max(rect.TopLeft.Y, rect.TopRight.Y), styleTop);
                }

                // For a style spanning y 0..14 with the header at 2..12, Top justification shifts
                // the line by (0 - 14) + (14 - 12) = -12 in total, and other justifications shift
                // it by 2 - 0 = 2.
                if (Properties.Justification == HeaderJustification.Top)
                {
                    referenceLine = referenceLine.ParallelDis(styleBottom - styleTop);
                    referenceLine = referenceLine.ParallelDis(styleTop - headerTop);
                }
                else
                {
                    referenceLine = referenceLine.ParallelDis(headerBottom - styleBottom);
                }

                // The reference segment is the shifted line cut by the start and end link lines,
                // and every cross section is placed relative to it.
                LineSeg referenceSegment = new LineSeg(startLine.Intersect(referenceLine), endLine.Intersect(referenceLine));
                foreach (HeaderStyleMemberProperties memberProps in crossSections.Keys)
                {
                    FRect rect = crossSections[memberProps] as FRect;
                    AddMembers(memberProps, rect, referenceSegment, startLine, endLine);
                }
            }
            return true;
        }

        /// <summary>
        /// Filler is never on edge, and members not on edge are laid flat. On-edge plies stack
        /// across the height at 0.5, 1.5, 2.5 ply heights below rect.Bottom; with a height of 1.5
        /// that gives -0.75, -2.25 and -3.75. Flat plies all use half a ply height but step the
        /// offset by plyWidth, so two plies of width 1.5 get offsets rect.Left and rect.Left + 1.5.
        /// </summary>
        private void AddMembers(HeaderStyleMemberProperties memProps, FRect rect, LineSeg referenceSegment, LineEq startLine, LineEq endLine)
        {
            float offset = rect.Left;
            MaterialSelectionBase material = memProps.Material;
            bool onEdge = memProps.Type != HeaderStyleMemberType.Filler && memProps.OnEdgeMember;
            OrientationModification orientation = onEdge ? OrientationModification.None : OrientationModification.Flat;
            int plyCount = material.SelectedMaterialPly;

            float plyHeight;
            float plyWidth;
            WallMemberProperties.CalculateThinnedDimensions(material, orientation, out plyWidth, out plyHeight);
            if (memProps.Type == HeaderStyleMemberType.Filler)
            {
                // Filler height is capped at the rectangle's height, so a filler never reaches
                // past its cross section.
                plyHeight = Math.Min(rect.Top - rect.Bottom, plyHeight);
            }

            for (int ply = 0; ply < plyCount; ply++)
            {
                float plyFactor = onEdge ? ply + 0.5f : 0.5f;
                LineSeg memberSegment = referenceSegment.ParallelVectorDis(-rect.Bottom - plyFactor * plyHeight);
                // The direct cast throws InvalidCastException if Parent is not a CustomComponent.
                WallMemberProductionStyle productionStyle = ((CustomComponent)Parent).GetWallMemberProductionStyle(memProps.HeaderMemberType);
                IWoodWallMember member = WoodWallMemberFactory.NewIMemberInstance(this, memberSegment, CommonWallProperties.WallReferenceLine.Center, startLine, endLine,
                    WallMemberProperties.NewInstance(material, memProps.HeaderMemberType, MemberReduction.None, BuildOnPrimary, offset, orientation, plyWidth, plyHeight, productionStyle));
                // The factory may return null, and such plies are skipped, although the offset
                // still advances for flat plies.
                if (member != null)
                {
                    AddEntity(member);
                }
                if (!onEdge)
                {
                    offset += plyWidth;
                }
            }
        }

        /// <summary>
        /// The first pass takes the first segment that sideEq actually crosses. If there is none,
        /// each segment is extended to a full line and the one whose intersection lies nearest the
        /// segment, by squared distance, is kept. Segments whose lines give no intersection are
        /// skipped, and the result tells whether any line was found.
        /// </summary>
        private bool FindEqIntersect(IEnumerable<LineSeg> segs, LineEq sideEq, out LineEq intersectEq)
        {
            intersectEq = null;
            FPoint intersection = null;
            foreach (LineSeg seg in segs)
            {
                if (sideEq.Intersect(seg, out intersection))
                {
                    intersectEq = new LineEq(seg);
                    break;
                }
            }

            if (intersectEq == null)
            {
                float closestDistance = float.MaxValue;
                foreach (LineSeg seg in segs)
                {
                    if (sideEq.Intersect(new LineEq(seg), out intersection))
                    {
                        float distance = seg.DistanceSq(intersection);
                        if (distance < closestDistance)
                        {
                            intersectEq = new LineEq(seg);
                            closestDistance = distance;
                        }
                    }
                }
            }
            return intersectEq != null;
        }
        
		#endregion
		
		#region Labeling
        public override LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            // The label argument is ignored, so both labels share the constraint rules of
            // GetLabelConstrainSeg.
            return GetLabelConstrainSeg(ParentWoodWall, vt);
        }

        public override void LabelPropertyChanged(ILabel oldLabel, ILabelProperties newLabelProperties)
        {
            // Only this header's two labels are handled. The change goes to the template first,
            // and then the parent wall is told its properties changed.
            if (oldLabel == Label || oldLabel == HeaderElevationLabel)
            {
                TemplateBeingBuilt.LabelPropertyChanged(oldLabel, newLabelProperties);
                ParentWall.EntityChanged(oldLabel, EntityChangeType.Properties);
            }
        }
        #endregion

        public override IEntity CreateCopy()
        {
            // Uses the copy constructor, so the copy gets its own cloned template.
            CustomComponentHeader result = new CustomComponentHeader(this);
            return result;
        }

        public override float LongestLength
        {
            get
            {
                return base.LongestLength;
            }
        }

        #region HeaderInformationContainer
        #region IContainHeaderInfo Members

        /// <summary>
        /// The base class reads header information through this object's own IContainHeaderInfo
        /// implementation.
        /// </summary>
        protected override IContainHeaderInfo HeaderInformation
        {
            get { return this; }
        }

        UsageCategory IContainHeaderInfo.UsageCategory
        {
            get
            {
                return UsageCategory.DefaultCategory;
            }
        }

        /// <summary>
        /// The same flag FabricateMembers stores; setting it here affects members created by later
        /// fabrication.
        /// </summary>
        public bool BuildOnPrimary
        {
            get { return fabricateOnPrimary; }
            set { fabricateOnPrimary = value; }
        }

        DesignMaterialSelection IContainHeaderInfo.DesignMaterialForHeader
        {
            get
            {
                return Properties.HeaderMaterial;
            }
            set
            {
                Properties.HeaderMaterial = value;
            }
        }

        IDisplayHeaderProperties IContainHeaderInfo.GetHeaderDisplayProperties()
        {
            return GetDisplayProps();
        }

        HeaderProperties IContainHeaderInfo.HeaderProperties
        {
            get
            {
                return Properties;
            }
        }

        private DisplayCustomComponentHeaderProperties GetDisplayProps()
        {
            DisplayCustomComponentHeaderProperties dispProps = new DisplayCustomComponentHeaderProperties(Properties);

            // '&&' binds tighter than '||', so this reads as (wall present and locked) or (wall
            // component present and user-modified), and either case makes the display properties
            // read-only.
            if (this.ParentWoodWall != null && this.ParentWoodWall.IsLocked || (this.ParentWallComponent != null && this.ParentWallComponent.UserModified))
            {
                dispProps.ReadOnly = true;
            }
            return dispProps;
        }

        string[] IContainHeaderInfo.GetHeaderReportMessages()
        {
            // No report messages are given; callers receive null.
            return null;
        }

        IHeader IContainHeaderInfo.Header
        {
            get
            {
                return this;
            }
        }

        Polygon4 IContainHeaderInfo.HeaderCenter2DPoly
        {
            get
            {
                // Needs exactly four corners from HeaderPoly and otherwise returns null.
                FPoint[] headerPoints = HeaderPoly;
                if (headerPoints != null && headerPoints.Length == 4)
                {
                    Polygon4 headerPoly = new Polygon4(headerPoints);
                    // The order is made counter-clockwise, then rotated to start at the corner
                    // nearest the bounding box's bottom-left and translated by it. A rectangle
                    // spanning x 10..40 and y 5..15 starts at (0,0), and its other corners lie at
                    // (30,0), (30,10) and (0,10).
                    if (headerPoly.IsClockwise())
                    {
                        headerPoly.Reverse();
                    }
                    FPoint origin = headerPoly.BottomLeft();
                    int startIndex = headerPoly.IndexOfClosestPoint(origin);
                    Polygon4 centeredPoly = new Polygon4();
                    for (int i = startIndex; i < startIndex + 4; i++)
                    {
                        // Wraps the index, so a start index of 2 reads corners 2, 3, 0, 1.
                        int index = i < 4 ? i : i - 4;
                        centeredPoly[i - startIndex] = headerPoly[index] - origin;
                    }
                    return centeredPoly;
                }
                return null;
            }
        }

        FPoint[] IContainHeaderInfo.HeaderPoly
        {
            get
            {
                // Uses the first header-type member whose first elevation polygon has four points,
                // and returns null when there is none.
                foreach (IWoodWallMember member in Entities.Filter(false, typeof(IWoodWallMember)))
                {
                    if (member.Type == MemberType.Header)
                    {
                        ArrayList polys = member.GetElevationPolys(false);
                        if (polys != null && polys.Count > 0 && (polys[0] as PolygonN).NumPoints == 4)
                        {
                            PolygonN poly = polys[0] as PolygonN;
                            // The polygon is made clockwise, possibly reversing the member's own
                            // polygon in place.
                            if (!poly.IsClockwise()) poly.Reverse();

                           
                            float xCentre = poly.Centre().X;
                            int index = 0;
                            for (int i = 0; i < 4; i++)
                            {
                                // Finds a vertex that, together with the next one, lies left of
                                // the centre x, so the result starts on the left edge; for x 0..20
                                // both left vertices have x 0 < 10. If none qualifies, index 0 is
                                // kept.
                                if (poly[i].X < xCentre && xCentre > poly[(i + 1) % 4].X)
                                {
                                    index = i;
                                    break;
                                }
                            }
                            return new FPoint[] { poly[index], poly[(index + 1) % 4], poly[(index + 2) % 4], poly[(index + 3) % 4] };
                        }
                    }
                }
                return null;
            }
        }

        float IContainHeaderInfo.HeaderWidth
        {
            get
            {
                // Width is taken from the first header-type member's x extents; with no such
                // member it is 0.
                foreach (IWoodWallMember member in Entities.Filter(false, typeof(IWoodWallMember)))
                {
                    if (member.Type == MemberType.Header)
                    {
                        float xLeft;
                        float xRight;
                        member.XExtents(out xLeft, out xRight);
                        return xRight - xLeft;
                    }
                }

                return 0;
            }
        }

        MemberProblemType IContainHeaderInfo.HeaderProblemType
        {
            get
            {
                // Solid header styles report SolidHeader; every other style reports
                // MultipleMembers.
                if (Properties.HeaderStyleProps.IsSolidHeaderStyle)
                {
                    return MemberProblemType.SolidHeader;
                }
                return MemberProblemType.MultipleMembers;
            }
        }

        void IContainHeaderInfo.SetHeaderDisplayProperties(IDisplayHeaderProperties modifiedProps, EntityChangeType changeType, out bool refabricateWall)
        {
            // Works like the BlobDisplayProperties setter but also tells the caller to refabricate
            // the wall, which happens only when the properties actually changed.
            CustomComponentHeaderProperties newMemberProps = ((LormeNix.DisplayProperties.DisplayPropertiesBase)modifiedProps).GetBaseProperties() as CustomComponentHeaderProperties;
            if (!TemplateBeingBuilt.ComponentProperties.EquivalentProperties(newMemberProps))
            {
                TemplateBeingBuilt.ComponentProperties = newMemberProps;
                (Parent as CustomComponent).PropertiesChanged(newMemberProps);
                refabricateWall = true;
                return;
            }

            refabricateWall = false;
        }

        void IContainHeaderInfo.SetHeaderLabelMask(ILabel label)
        {
            // Label masks depend on the parent wall's load-bearing and field-framed flags; without
            // a parent wall the label is left unchanged.
            if (ParentWoodWall != null)
            {
                bool isLoadBearing = ParentWoodWall.IsLoadBearing;
                bool hasWestFramed = ParentWoodWall.IsFieldFramed;
                label.Mask = DrawingMaskCache.HeaderLabels(isLoadBearing, hasWestFramed);
                label.DesignTagMask = DrawingMaskCache.HeaderDesignTags(isLoadBearing, hasWestFramed);
            }
        }

        /// <summary>
        /// Fixed at Nail whatever the properties hold.
        /// </summary>
        public Lormenix.Design.PreferredFastener Fastener
        {
            get
            {
                return PreferredFastener.Nail;
            }
        }

        /// <summary>
        /// Fixed at MATCH whatever the properties hold.
        /// </summary>
        public Lormenix.Design.PreferredManufacturer FastenerManufacturer
        {
            get
            {
                return PreferredManufacturer.MATCH;
            }
        }

        public string HeaderStyle
        {
            get
            {
                // Throws NullReferenceException when Properties or its header style properties are
                // null.
                return Properties.HeaderStyleProps.Name;
            }
        }

        #endregion
        #endregion
    }
}
