/*
 * Models a cripple member of a component template. It keeps cripple properties and four links
 * (Top, Bottom, Left, Right) to other simulator entities, and from them fabricates one or more
 * quadrilaterals into FabricatedSimulatorPolys. FabricateSimulatorMember builds only when no build
 * information exists yet and the member can be resolved; FabricateCripple then splits the zone
 * between the left and right lines at pitch breaks and at interior endpoints of multi-segment top
 * or bottom links. Once built, ResolveLink, PossibleHighlight and RedefineCenterPoints read the
 * first fabricated polygon to offer its edges and center lines as link targets. The shoulder
 * helpers follow the left or right link to a linked shoulder member to report trimmer ply, widths
 * and reference lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Drawing;

using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.Utilities;
using LormeNix.BuildingCode;

using Daldaren.LocalizedStrings;

namespace Daldaren.Entity
{
    [Serializable]
    public class ComponentTemplateCrippleMember : ComponentTemplateBaseMember
    {
        /// <summary>
        /// The cripple-specific properties. Both constructors store a copy, while ApplyProperties
        /// and the DisplayProperties setter store the object they are given.
        /// </summary>
        private CustomComponentCrippleProperties properties;
        public override ICustomComponentMemberProperties ComponentProperties 
        { 
            get 
            { 
                return properties; 
            } 
            internal set
            {
                // A value of any other properties type is ignored without error, and the current
                // properties stay in place.
                if (value is CustomComponentCrippleProperties)
                {
                    properties = value as CustomComponentCrippleProperties;
                }
            }
        }

        public override BuilderLineID ColorLineID
        {
            get
            {
                // Fixed line ID; RegisterLocalMaskEnums registers the default color style under
                // this same ID.
                return BuilderLineID.CrippleAssembly;
            }
        }

        public override Dictionary<Enum, FPoint> RedefineCenterPoints
        {
            get
            {
                // Before fabrication the dictionary is returned empty, so callers get no points
                // rather than an exception.
                Dictionary<Enum, FPoint> ret = new Dictionary<Enum, FPoint>();
                if (HasBuildInformation)
                {
                    // Only the first fabricated polygon is read, even when FabricateCripple
                    // produced several pieces.
                    Polygon4 curPoly = FabricatedSimulatorPolys[0];
                    LineSeg leftSeg = curPoly.GetSideSegment(Polygon4.SideType.Left);
                    LineSeg rightSeg = curPoly.GetSideSegment(Polygon4.SideType.Right);
                    LineSeg topSeg = curPoly.GetSideSegment(Polygon4.SideType.Left);
                    LineSeg bottomSeg = curPoly.GetSideSegment(Polygon4.SideType.Right);
                    ret.Add(ComponentTemplateLink.Left, leftSeg.MidPoint);
                    ret.Add(ComponentTemplateLink.Right, rightSeg.MidPoint);
                    ret.Add(ComponentTemplateLink.Top, topSeg.MidPoint);
                    ret.Add(ComponentTemplateLink.Bottom, bottomSeg.MidPoint);
                }
                return ret;
            }
        }

        internal List<Polygon4> FabricatedPolys
        {
            get
            {
                // Returns a new list, so callers cannot add or remove entries in
                // FabricatedSimulatorPolys through it. The polygons in it are the same objects.
                return new List<Polygon4>(FabricatedSimulatorPolys);
            }
        }

        /// <summary>
        /// Copy constructor. Properties and each of the four links are wrapped in new objects, and
        /// the properties ID is carried over unchanged.
        /// </summary>
        public ComponentTemplateCrippleMember(ComponentTemplateCrippleMember memToCopy)
        {
            this.properties = new CustomComponentCrippleProperties(memToCopy.properties);
            Links.Add(ComponentTemplateLink.Top, new SimulatorLink(memToCopy.Links[ComponentTemplateLink.Top]));
            Links.Add(ComponentTemplateLink.Bottom, new SimulatorLink(memToCopy.Links[ComponentTemplateLink.Bottom]));
            Links.Add(ComponentTemplateLink.Left, new SimulatorLink(memToCopy.Links[ComponentTemplateLink.Left]));
            Links.Add(ComponentTemplateLink.Right, new SimulatorLink(memToCopy.Links[ComponentTemplateLink.Right]));
        }

        public ComponentTemplateCrippleMember(CustomComponentCrippleProperties propsToUse, 
            SimulatorLink bottomLink, SimulatorLink topLink, SimulatorLink leftLink, SimulatorLink rightLink)
        {
            this.properties = new CustomComponentCrippleProperties(propsToUse);
            // A fresh Guid gives the new member its own identity instead of the ID that came with
            // propsToUse.
            this.properties.ID = Guid.NewGuid();
            // The parameters arrive bottom, top, left, right, but each one is stored under its own
            // key, so their order does not matter.
            Links.Add(ComponentTemplateLink.Top, new SimulatorLink(topLink));
            Links.Add(ComponentTemplateLink.Bottom, new SimulatorLink(bottomLink));
            Links.Add(ComponentTemplateLink.Left, new SimulatorLink(leftLink));
            Links.Add(ComponentTemplateLink.Right, new SimulatorLink(rightLink));
        }

        public override string EntityName
        {
            get 
            {
                return properties.ComponentName;
            }
        }

        public override string EntityTypeName
        {
            get
            {
                return Strings.Text(Strings.ID.ComponentTemplateCrippleMember);
            }
        }

        /// <summary>
        /// Registers the BuilderLineID enum for components and gives CrippleAssembly a black line
        /// with a translucent purple fill.
        /// </summary>
        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.Component, typeof(BuilderLineID));
            // An alpha of 85 out of 255 gives the purple roughly one-third opacity.
            Color crippleCol = Color.FromArgb(85, Color.Purple);
            Types.RegisterDefaultColorStyle(FamilyType.Component, BuilderLineID.CrippleAssembly, Color.Black, crippleCol);
            return true;
        }

        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writing is delegated to SerializeHelper. The private constructor below is the
            // matching read path that the formatter uses.
            SerializeHelper.DataOut(this, info, context);
        }

        private ComponentTemplateCrippleMember(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override bool FabricateSimulatorMember(bool inWall, IFacilityAccessor facilityAccessor)
        {
            // An already-built member reports success without rebuilding. RedefineLine and the
            // DisplayProperties setter call ResetMember after they change the inputs.
            bool built = HasBuildInformation;
            if (!built && CanMemberBeResolved())
            {
                built = FabricateCripple();
            }
            return built;
        }

        public override IDisplayInSimulatorMember CloneMember()
        {
            return new ComponentTemplateCrippleMember(this);
        }

        public override DisplayPropertiesBase DisplayProperties
        {
            get
            {
                // Each get builds a new display wrapper and hooks its name-change events to the
                // parent template's uniqueness checks.
                DisplayCustomComponentCrippleProperties dispCrippleProps = new DisplayCustomComponentCrippleProperties(properties, true);
                dispCrippleProps.MemberNameChanged += new NameChangedEventHandler(ParentTemplate.CheckUniqueMemberName);
                dispCrippleProps.MemberMirroredNameChanged += new MirroredNameChangedEventHandler(ParentTemplate.CheckUniqueMemberMirroredName);
                return dispCrippleProps;
            }
            set
            {
                // The as-cast yields null when the base properties are of another type.
                // ResetMember follows so the member is rebuilt from the new properties.
                properties = value.GetBaseProperties() as CustomComponentCrippleProperties;
                ResetMember();
            }
        }

        public bool InterferesWith(IDisplayInSimulatorMember memToCheck, out List<PolygonN> interferencePoly)
        {
            interferencePoly = new List<PolygonN>();
            return false;
        }

        public override List<LineSeg> ResolveLink(Enum linkType)
        {
            List<LineSeg> ret = new List<LineSeg>();
            // Any link type other than CrippleLinkLines, or an unbuilt member, gives an empty
            // list.
            if (HasBuildInformation && linkType is CrippleLinkLines)
            {
                CrippleLinkLines crippleLinkLine = (CrippleLinkLines)linkType;
                Polygon4 curPoly = FabricatedSimulatorPolys[0];
                switch (crippleLinkLine)
                {
                case CrippleLinkLines.Horizontal_Bottom:
                    ret.Add(new LineSeg(curPoly.BottomLeft(), curPoly.BottomRight()));
                    break;
                case CrippleLinkLines.Horizontal_Top:
                    ret.Add(new LineSeg(curPoly.TopLeft(), curPoly.TopRight()));
                    break;
                case CrippleLinkLines.Horizontal_Center:
                    // The center line joins the vertical midpoints of the left and right sides.
                    // For example, a bottom-left Y of 0 and a top-left Y of 96 give leftY_Center =
                    // 0 + 96/2 = 48.
                    float leftY_Center = curPoly.BottomLeft().Y + (curPoly.TopLeft().Y - curPoly.BottomLeft().Y) / 2.0F;
                    float rightY_Center = curPoly.BottomRight().Y + (curPoly.TopRight().Y - curPoly.BottomRight().Y) / 2.0F;
                    ret.Add(new LineSeg(new FPoint(curPoly.BottomLeft().X, leftY_Center), new FPoint(curPoly.BottomRight().X, rightY_Center)));
                    break;
                case CrippleLinkLines.Vertical_Left:
                    ret.Add(new LineSeg(curPoly.BottomLeft(), curPoly.TopLeft()));
                    break;
                case CrippleLinkLines.Vertical_Right:
                    ret.Add(new LineSeg(curPoly.BottomRight(), curPoly.TopRight()));
                    break;
                case CrippleLinkLines.Vertical_Center:
                    // The center line joins the horizontal midpoints of the bottom and top edges.
                    // For example, bottom X values of 0 and 14.5 give bottomX_Center = 7.25.
                    float bottomX_Center = curPoly.BottomLeft().X + (curPoly.BottomRight().X - curPoly.BottomLeft().X) / 2.0F;
                    float topX_Center = curPoly.TopLeft().X + (curPoly.TopRight().X - curPoly.TopLeft().X) / 2.0F;
                    ret.Add(new LineSeg(new FPoint(bottomX_Center, curPoly.BottomLeft().Y), new FPoint(topX_Center, curPoly.TopLeft().Y)));
                    break;
                }
            }
            return ret;
        }

        public override bool HorizontalMirroredLink(Enum originalLink, out Enum newLink)
        {
            // Only the vertical link lines have a counterpart: Left swaps with Right, and Center
            // maps to itself. The horizontal cases fall through, returning false with newLink
            // null.
            newLink = null;
            bool ret = false;
            if (originalLink is CrippleLinkLines)
            {
                switch ((CrippleLinkLines)originalLink)
                {
                case CrippleLinkLines.Vertical_Left:
                    newLink = CrippleLinkLines.Vertical_Right;
                    ret = true;
                    break;
                case CrippleLinkLines.Vertical_Right:
                    newLink = CrippleLinkLines.Vertical_Left;
                    ret = true;
                    break;
                case CrippleLinkLines.Vertical_Center:
                    newLink = CrippleLinkLines.Vertical_Center;
                    ret = true;
                    break;
                }
            }

            return ret;
        }

        public override List<HighlightInSimulator> PossibleHighlight
        {
            get
            {
                // Builds six highlight candidates. Each pairs a line with a SimulatorLink to this
                // member, tagged with the matching CrippleLinkLines value, and uses the polygon as
                // its outline. The lines are the same ones ResolveLink returns for those values.
                List<HighlightInSimulator> ret = new List<HighlightInSimulator>();
                if (HasBuildInformation)
                {
                    Polygon4 curPoly = FabricatedSimulatorPolys[0];
                    float leftY_Center = curPoly.BottomLeft().Y + (curPoly.TopLeft().Y - curPoly.BottomLeft().Y) / 2.0F;
                    float rightY_Center = curPoly.BottomRight().Y + (curPoly.TopRight().Y - curPoly.BottomRight().Y) / 2.0F;
                    LineSeg hCenterHighlight = new LineSeg(new FPoint(curPoly.BottomLeft().X, leftY_Center), new FPoint(curPoly.BottomRight().X, rightY_Center));
                    
                    float bottomX_Center = curPoly.BottomLeft().X + (curPoly.BottomRight().X - curPoly.BottomLeft().X) / 2.0F;
                    float topX_Center = curPoly.TopLeft().X + (curPoly.TopRight().X - curPoly.TopLeft().X) / 2.0F;
                    LineSeg vCenterHighlight = new LineSeg(new FPoint(bottomX_Center, curPoly.BottomLeft().Y), new FPoint(topX_Center, curPoly.TopLeft().Y));
                    
                    ret.Add(new HighlightInSimulator(new LineSeg(curPoly.BottomLeft(), curPoly.BottomRight()),
                        new SimulatorLink(this, CrippleLinkLines.Horizontal_Bottom), new PolygonN(curPoly)));
                    
                    ret.Add(new HighlightInSimulator(new LineSeg(curPoly.TopLeft(), curPoly.TopRight()),
                        new SimulatorLink(this, CrippleLinkLines.Horizontal_Top), new PolygonN(curPoly)));
                    
                    ret.Add(new HighlightInSimulator(hCenterHighlight,
                        new SimulatorLink(this, CrippleLinkLines.Horizontal_Center), new PolygonN(curPoly)));
                    
                    ret.Add(new HighlightInSimulator(new LineSeg(curPoly.BottomLeft(), curPoly.TopLeft()),
                        new SimulatorLink(this, CrippleLinkLines.Vertical_Left), new PolygonN(curPoly)));
                    
                    ret.Add(new HighlightInSimulator(new LineSeg(curPoly.BottomRight(), curPoly.TopRight()),
                        new SimulatorLink(this, CrippleLinkLines.Vertical_Right), new PolygonN(curPoly)));
                    
                    ret.Add(new HighlightInSimulator(vCenterHighlight,
                        new SimulatorLink(this, CrippleLinkLines.Vertical_Center), new PolygonN(curPoly)));
                }
                return ret;
            }
        }

        public override bool SwitchOffsetDirection(Enum linkType)
        {
            // Returns false for every link type.
            return false;
        }

        internal override bool ApplyProperties(ICustomComponentMemberProperties props)
        {
            // Accepts only cripple properties whose ComponentName matches the current one. The
            // passed object is stored itself, not a copy.
            if (props is CustomComponentCrippleProperties && props.ComponentName == this.properties.ComponentName)
            {
                properties = props as CustomComponentCrippleProperties;
                return true;
            }
            return false;
        }

        protected override bool EquivalentProperties(ComponentTemplateBaseMember memToCheck)
        {
            // Any other member type is not equivalent. For a cripple member, the comparison is
            // delegated to the properties.
            return memToCheck is ComponentTemplateCrippleMember && properties.EquivalentProperties((memToCheck as ComponentTemplateCrippleMember).properties);
        }

        public override bool RedefineLine(Enum linkToDefine, SimulatorLink newLine)
        {
            // Only the Top, Left, Right and Bottom keys are handled. Any other value returns false
            // and changes nothing.
            if (linkToDefine is ComponentTemplateLink)
            {
                ComponentTemplateLink curLink = (ComponentTemplateLink)linkToDefine;
                bool redef = false;
                switch (curLink)
                {
                case ComponentTemplateLink.Top:
                    // The existing entry is removed before the new one is added under the same
                    // key.
                    Links.Remove(ComponentTemplateLink.Top);
                    Links.Add(ComponentTemplateLink.Top, newLine);
                    redef = true;
                    break;
                case ComponentTemplateLink.Left:
                    Links.Remove(ComponentTemplateLink.Left);
                    Links.Add(ComponentTemplateLink.Left, newLine);
                    redef = true;
                    break;
                case ComponentTemplateLink.Right:
                    Links.Remove(ComponentTemplateLink.Right);
                    Links.Add(ComponentTemplateLink.Right, newLine);
                    redef = true;
                    break;
                case ComponentTemplateLink.Bottom:
                    Links.Remove(ComponentTemplateLink.Bottom);
                    Links.Add(ComponentTemplateLink.Bottom, newLine);
                    redef = true;
                    break;
                }
                if (redef)
                {
                    // After a link is replaced, drawing is re-enabled and the member is reset, so
                    // the next fabrication uses the new link.
                    PreventDrawing = false;
                    ResetMember();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the stored link through it. Any other link
        /// value gives null.
        /// </summary>
        public override SimulatorLink GetCurrentLink(Enum linkToGet)
        {
            if (linkToGet is ComponentTemplateLink)
            {
                ComponentTemplateLink curLink = (ComponentTemplateLink)linkToGet;
                switch (curLink)
                {
                case ComponentTemplateLink.Top:
                    return new SimulatorLink(Links[ComponentTemplateLink.Top]);
                case ComponentTemplateLink.Left:
                    return new SimulatorLink(Links[ComponentTemplateLink.Left]);
                case ComponentTemplateLink.Right:
                    return new SimulatorLink(Links[ComponentTemplateLink.Right]);
                case ComponentTemplateLink.Bottom:
                    return new SimulatorLink(Links[ComponentTemplateLink.Bottom]);
                }
            }
            return null;
        }

        public override List<SimulatorLink> GetUnlinkableLines(Enum linkGetting)
        {
            // For a given side, returns copies of the other three links. A value that is not a
            // ComponentTemplateLink gives an empty list.
            List<SimulatorLink> ret = new List<SimulatorLink>();
            if (linkGetting is ComponentTemplateLink)
            {
                ComponentTemplateLink curLink = (ComponentTemplateLink)linkGetting;
                switch(curLink)
                {
                    case ComponentTemplateLink.Top:
                        ret.Add(new SimulatorLink(Links[ComponentTemplateLink.Left]));
                        ret.Add(new SimulatorLink(Links[ComponentTemplateLink.Right]));
                        ret.Add(new SimulatorLink(Links[ComponentTemplateLink.Bottom]));
                        break;
                    case ComponentTemplateLink.Left:
                        ret.Add(new SimulatorLink(Links[ComponentTemplateLink.Top]));
                        ret.Add(new SimulatorLink(Links[ComponentTemplateLink.Right]));
                        ret.Add(new SimulatorLink(Links[ComponentTemplateLink.Bottom]));
                        break;
                    case ComponentTemplateLink.Right:
                        ret.Add(new SimulatorLink(Links[ComponentTemplateLink.Top]));
                        ret.Add(new SimulatorLink(Links[ComponentTemplateLink.Left]));
                        ret.Add(new SimulatorLink(Links[ComponentTemplateLink.Bottom]));
                        break;
                    case ComponentTemplateLink.Bottom:
                        ret.Add(new SimulatorLink(Links[ComponentTemplateLink.Top]));
                        ret.Add(new SimulatorLink(Links[ComponentTemplateLink.Left]));
                        ret.Add(new SimulatorLink(Links[ComponentTemplateLink.Right]));
                        break;
                }
            }
            return ret;
        }

        private bool FabricateCripple()
        {
            // All four links must resolve. Otherwise nothing is added to FabricatedSimulatorPolys
            // and the result is false.
            if (Links[ComponentTemplateLink.Bottom].CanLinkBeResolved
                && Links[ComponentTemplateLink.Top].CanLinkBeResolved
                && Links[ComponentTemplateLink.Left].CanLinkBeResolved
                && Links[ComponentTemplateLink.Right].CanLinkBeResolved)
            {
                // The left and right bounds come from the first line of each link only.
                LineEq leftEq = new LineEq(Links[ComponentTemplateLink.Left].GetLinkLines()[0]);
                LineEq rightEq = new LineEq(Links[ComponentTemplateLink.Right].GetLinkLines()[0]);
                List<LineEq> boundingLines = new List<LineEq>();
                // boundingLines collects the left line, any vertical split lines, and finally the
                // right line. After sorting, each consecutive pair bounds one piece of the
                // cripple.
                boundingLines.Add(leftEq);

                // The top counts as sitting on the plate when its offset is within tolerance and
                // its core link type is Off or AbsoluteTop. bottomOfPlate applies the same test
                // using TopOfBottomPlate or AbsoluteBottom.
                bool topOfPlate = Math.Abs(Links[ComponentTemplateLink.Top].Offset) < Daldaren.Shared.Units.ToleranceDistance
                    && Links[ComponentTemplateLink.Top].LinkType is CustomComponentCoreLinks
                    && ((CustomComponentCoreLinks)Links[ComponentTemplateLink.Top].LinkType == CustomComponentCoreLinks.Off
                    || (CustomComponentCoreLinks)Links[ComponentTemplateLink.Top].LinkType == CustomComponentCoreLinks.AbsoluteTop);
                bool bottomOfPlate = Math.Abs(Links[ComponentTemplateLink.Bottom].Offset) < Daldaren.Shared.Units.ToleranceDistance
                    && Links[ComponentTemplateLink.Bottom].LinkType is CustomComponentCoreLinks
                    && ((CustomComponentCoreLinks)Links[ComponentTemplateLink.Bottom].LinkType == CustomComponentCoreLinks.TopOfBottomPlate
                    || (CustomComponentCoreLinks)Links[ComponentTemplateLink.Bottom].LinkType == CustomComponentCoreLinks.AbsoluteBottom);
                // Pitch breaks split the zone only when at least one edge sits on a plate.
                if (topOfPlate || bottomOfPlate)
                {
                    foreach (ComponentTemplateBackground.PitchBreakInfo curPitch in ParentTemplate.PitchBreakLocations)
                    {
                        // The point at the break's X on y = 0 must be strictly on the positive
                        // side of the left line and the negative side of the right line. Breaks
                        // outside that band are ignored.
                        if (leftEq.Fsign(new FPoint(curPitch.Location, 0.0F)) > 0.0F && rightEq.Fsign(new FPoint(curPitch.Location, 0.0F)) < 0.0F)
                        {
                            // inner stops a break located at Both from adding its vertical line
                            // twice when both edges sit on plates.
                            bool inner = false;
                            if (topOfPlate)
                            {
                                if (curPitch.PitchLocation == PitchBreakLocation.Top || curPitch.PitchLocation == PitchBreakLocation.Both)
                                {
                                    boundingLines.Add(new FPoint(curPitch.Location, 0.0F).VerticalLine());
                                    inner = true;
                                }
                            }
                            if (!inner && bottomOfPlate)
                            {
                                if (curPitch.PitchLocation == PitchBreakLocation.Bottom || curPitch.PitchLocation == PitchBreakLocation.Both)
                                {
                                    boundingLines.Add(new FPoint(curPitch.Location, 0.0F).VerticalLine());
                                }
                            }
                        }
                    }
                }
                //Check for interior cohorts
                List<float> xVals = new List<float>();
                // When the top edge is not on a plate and has more than one segment, each segment
                // endpoint lying strictly between the left and right lines becomes a split
                // position. The bottom edge is handled the same way below.
                if (!topOfPlate && Links[ComponentTemplateLink.Top].GetLinkLines().Count > 1)
                {
                    foreach (LineSeg curSeg in Links[ComponentTemplateLink.Top].GetLinkLines())
                    {
                        if (leftEq.Fsign(curSeg.StartPoint) > 0 && rightEq.Fsign(curSeg.StartPoint) < 0)
                        {
                            xVals.Add(curSeg.StartPoint.X);
                        }
                        if (leftEq.Fsign(curSeg.EndPoint) > 0 && rightEq.Fsign(curSeg.EndPoint) < 0)
                        {
                            xVals.Add(curSeg.EndPoint.X);
                        }
                    }
                }
                if (!bottomOfPlate && Links[ComponentTemplateLink.Bottom].GetLinkLines().Count > 1)
                {
                    foreach (LineSeg curSeg in Links[ComponentTemplateLink.Bottom].GetLinkLines())
                    {
                        if (leftEq.Fsign(curSeg.StartPoint) > 0 && rightEq.Fsign(curSeg.StartPoint) < 0)
                        {
                            xVals.Add(curSeg.StartPoint.X);
                        }
                        if (leftEq.Fsign(curSeg.EndPoint) > 0 && rightEq.Fsign(curSeg.EndPoint) < 0)
                        {
                            xVals.Add(curSeg.EndPoint.X);
                        }
                    }
                }
                // Removes X values within tolerance of an earlier one. For example, [10, 10.0001,
                // 20] becomes [10, 20] when the tolerance exceeds 0.0001. The j-- rechecks the
                // element that shifted into slot j.
                for (int i = 0; i < xVals.Count; i++)
                {
                    float firstX = xVals[i];
                    for (int j = i + 1; j < xVals.Count; j++)
                    {
                        if (Math.Abs(xVals[j] - firstX) < Daldaren.Shared.Units.ToleranceDistance)
                        {
                            xVals.RemoveAt(j);
                            j--;
                        }
                    }
                }
                foreach (float curPX in xVals)
                {
                    boundingLines.Add(new FPoint(curPX, 0.0F).VerticalLine());
                }
                boundingLines.Add(rightEq);
                // The sorter orders vertical lines by X and places any vertical line before a
                // non-vertical one.
                boundingLines.Sort(new BoundingLineSorter());
                FPoint tmp;
                LineSeg topDePolyTop, topDePolyBottom, bottomDePolyTop, bottomDePolyBottom;
                bool built = false;
                // adjust is -1 or +1 depending on which end the parent wall starts from. Each left
                // bound is shifted by adjust and each right bound by -adjust, so the edge search
                // looks just inside the piece.
                int adjust = ParentTemplate.ParentWallStartsAtRightEnd ? -1 : 1;
                // Each consecutive pair of bounds makes one piece. For example, left, one pitch
                // break and right give three lines and up to two polygons.
                for (int i = 0; i <= boundingLines.Count - 2; i++)
                {
                    // All four segment searches must succeed. Otherwise this piece is skipped,
                    // while the other pieces may still be built.
                    if (FindEqIntersect(Links[ComponentTemplateLink.Top].GetLinkLines(), boundingLines[i].ParallelDis((float)adjust), out topDePolyTop, out tmp)
                        && FindEqIntersect(Links[ComponentTemplateLink.Top].GetLinkLines(), boundingLines[i + 1].ParallelDis((float)-adjust), out topDePolyBottom, out tmp)
                        && FindEqIntersect(Links[ComponentTemplateLink.Bottom].GetLinkLines(), boundingLines[i].ParallelDis((float)adjust), out bottomDePolyTop, out tmp)
                        && FindEqIntersect(Links[ComponentTemplateLink.Bottom].GetLinkLines(), boundingLines[i + 1].ParallelDis((float)-adjust), out bottomDePolyBottom, out tmp))
                    {

                        // The corners lie where the found top and bottom segments cross the
                        // unshifted bounds. a and b are top corners and c and d are bottom
                        // corners, so a, b, d, c goes around the outline.
                        FPoint a = new LineEq(topDePolyTop).Intersect(boundingLines[i]);
                        FPoint b = new LineEq(topDePolyBottom).Intersect(boundingLines[i + 1]);
                        FPoint c = new LineEq(bottomDePolyTop).Intersect(boundingLines[i]);
                        FPoint d = new LineEq(bottomDePolyBottom).Intersect(boundingLines[i + 1]);

                        FabricatedSimulatorPolys.Add(new Polygon4(a, b, d, c));
                        built = true;
                    }
                }
                // True when at least one piece was built.
                return built;
            }
            return false;
        }

        internal bool ValidCrippleZone()
        {
            if (Links[ComponentTemplateLink.Top].CanLinkBeResolved
                && Links[ComponentTemplateLink.Bottom].CanLinkBeResolved
                && Links[ComponentTemplateLink.Left].CanLinkBeResolved
                && Links[ComponentTemplateLink.Right].CanLinkBeResolved)
            {
                // Checks that the top edge lies above the bottom edge where both cross the left
                // line and again where both cross the right line.
                LineEq leftEq = new LineEq(Links[ComponentTemplateLink.Left].GetLinkLines()[0]);
                LineEq rightEq = new LineEq(Links[ComponentTemplateLink.Right].GetLinkLines()[0]);
                LineSeg topSeg, bottomSeg;
                FPoint topLeft, topRight, bottomLeft, bottomRight;
                if (FindEqIntersect(Links[ComponentTemplateLink.Top].GetLinkLines(), leftEq, out topSeg, out topLeft)
                    && FindEqIntersect(Links[ComponentTemplateLink.Top].GetLinkLines(), rightEq, out topSeg, out topRight)
                    && FindEqIntersect(Links[ComponentTemplateLink.Bottom].GetLinkLines(), leftEq, out bottomSeg, out bottomLeft)
                    && FindEqIntersect(Links[ComponentTemplateLink.Bottom].GetLinkLines(), rightEq, out bottomSeg, out bottomRight))
                {
                    // The top must be strictly higher on both sides. Equal or crossing heights
                    // make the zone invalid.
                    if (topLeft.Y > bottomLeft.Y && topRight.Y > bottomRight.Y)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the line equation of the start inside of the member
        /// </summary>
        internal LineEq GetLayoutStartLine()
        {
            // A DefinitionLink takes priority. If it cannot be resolved a default LineEq is
            // returned, and if it is absent the left side of the fabricated polygons is used.
            if (Links.ContainsKey(ComponentTemplateLink.DefinitionLink))
            {
                SimulatorLink curLink = Links[ComponentTemplateLink.DefinitionLink];
                if (curLink.CanLinkBeResolved)
                {
                    return new LineEq(curLink.GetLinkLines()[0]);
                }
                else
                {
                    return new LineEq();
                }
            }
            return GetSideLine(true);
        }

        internal int GetTrimmerPlyAndReference(bool start, out LineEq innerLine)
        {
            // start selects the Left link, otherwise the Right link.
            SimulatorLink curLink = start ? Links[ComponentTemplateLink.Left] : Links[ComponentTemplateLink.Right];
            innerLine = null;
            // The linked entity may be the shoulder itself or an entity whose Parent is a
            // shoulder.
            if (curLink.LinkedEntity is ComponentTemplateShoulderMember
                || curLink.LinkedEntity != null && curLink.LinkedEntity.Parent is ComponentTemplateShoulderMember)
            {
                ComponentTemplateShoulderMember linkedShoulder = curLink.LinkedEntity is ComponentTemplateShoulderMember
                    ? curLink.LinkedEntity as ComponentTemplateShoulderMember : curLink.LinkedEntity.Parent as ComponentTemplateShoulderMember;
                CustomComponentStudAssemblyProperties trimmerProp = (linkedShoulder.ComponentProperties as CustomComponentShoulderProperties)
                    .GetContainedProperties(ComponentStudAssemblyType.Trimmer);
                if (trimmerProp != null)
                {
                    innerLine = linkedShoulder.GetInnerReferenceLine();
                    // With a trimmer, returns its ply and sets the shoulder's inner reference
                    // line. Without one, returns 1 and innerLine stays null.
                    return trimmerProp.Ply;
                }
            }
            return 1;
        }

        internal float GetShoulderWidth(PolygonN polyToIntersect, bool start, 
            ComponentStudAssemblyType typeToGet, bool all)
        {
            // The region is grown by the tolerance before the shoulder lookup. Reassigning the
            // parameter leaves the caller's variable untouched.
            polyToIntersect.Expand(Daldaren.Shared.Units.ToleranceDistance, out polyToIntersect);
            float ret;
            int ply;
            if (GetShoulderInfo(polyToIntersect, start, typeToGet, all, out ret, out ply))
            {
                return ret;
            }
            // Returns 0 when no shoulder is linked on that side.
            return 0.0F;
        }

        internal bool GetShoulderInfo(bool start,  ComponentStudAssemblyType typeToGet,
            bool all, out float width, out int ply)
        {
            // Gathers the corners of every fabricated polygon into the bounding box, which is then
            // grown by the tolerance and used as the intersection region.
            PolygonN total = new PolygonN();
            foreach (Polygon4 curPoly in FabricatedPolys)
            {
                total.AddPoint(curPoly.TopLeft());
                total.AddPoint(curPoly.TopRight());
                total.AddPoint(curPoly.BottomRight());
                total.AddPoint(curPoly.BottomLeft());
            }
            PolygonN curPolyToIntersect = total.BoundingBox();
            curPolyToIntersect.Expand(Daldaren.Shared.Units.ToleranceDistance, out curPolyToIntersect);
            return GetShoulderInfo(curPolyToIntersect, start, typeToGet, all, out width, out ply);
        }

        private bool GetShoulderInfo(PolygonN curPoly, bool start, ComponentStudAssemblyType typeToGet, bool all, out float width, out int ply)
        {
            width = 0.0F;
            // width and ply stay 0 and the result is false when no shoulder is linked on that
            // side.
            ply = 0;
            SimulatorLink curLink = start ? Links[ComponentTemplateLink.Left] : Links[ComponentTemplateLink.Right];
            if (curLink.LinkedEntity is ComponentTemplateShoulderMember
                || curLink.LinkedEntity != null && curLink.LinkedEntity.Parent is ComponentTemplateShoulderMember)
            {
                ComponentTemplateShoulderMember linkedShoulder = curLink.LinkedEntity is ComponentTemplateShoulderMember
                    ? curLink.LinkedEntity as ComponentTemplateShoulderMember : curLink.LinkedEntity.Parent as ComponentTemplateShoulderMember;
                // The shoulder fills width and ply for the region and entity. true is returned
                // whenever a shoulder was found, whatever values it gives.
                linkedShoulder.LinkedToTypeAndWidth(curPoly, curLink.LinkedEntity as IDisplayInSimulatorMember, typeToGet, all, out width, out ply);
                return true;
            }
            return false;
        }

        internal LineEq GetSideLine(Polygon4 poly, bool start)
        {
            // start maps to the left side, otherwise the right side.
            Polygon4.SideType check = start ? Polygon4.SideType.Left : Polygon4.SideType.Right;
            return GetLinkedLineEq(poly, check);
        }

        internal LineEq GetSideLine(bool start)
        {
            Polygon4.SideType check = start ? Polygon4.SideType.Left : Polygon4.SideType.Right;
            return GetLinkedLineEq(check);
        }

        internal LineEq GetExtentLine(Polygon4 poly, bool top)
        {
            Polygon4.SideType check = top ? Polygon4.SideType.Left : Polygon4.SideType.Right;
            return GetLinkedLineEq(poly, check);
        }

        internal List<LineSeg> GetExtentLines(bool top)
        {
            // Returns the top or bottom link's lines only after fabrication, otherwise an empty
            // list.
            if(HasBuildInformation)
            {
                ComponentTemplateLink curLink = (top ? ComponentTemplateLink.Top : ComponentTemplateLink.Bottom);
                return Links[curLink].GetLinkLines();
            }
            return new List<LineSeg>();
        }

        private LineEq GetLinkedLineEq(Polygon4 poly, Polygon4.SideType sideToGet)
        {
            // A null polygon gives a default LineEq.
            if (poly != null)
            {
                return new LineEq(poly.GetSideSegment(sideToGet));
            }
            return new LineEq();
        }

        private LineEq GetLinkedLineEq(Polygon4.SideType sideToGet)
        {
            LineEq ret = new LineEq();
            // Finds the outermost polygon: the smallest Left() for the left side, the largest
            // Right() for the right side. For example, pieces with Left() values of 0 and 14 give
            // the left side of the piece at 0. With no polygons, the default LineEq is returned.
            float farSide = (sideToGet == Polygon4.SideType.Left ? float.MaxValue : float.MinValue);
            foreach (Polygon4 curPoly in FabricatedSimulatorPolys)
            {
                LineEq curEq = GetLinkedLineEq(curPoly, sideToGet);
                if (sideToGet == Polygon4.SideType.Left && curPoly.Left() < farSide)
                {
                    ret = curEq;
                    farSide = curPoly.Left();
                }
                else if (sideToGet == Polygon4.SideType.Right && curPoly.Right() > farSide)
                {
                    ret = curEq;
                    farSide = curPoly.Right();
                }
            }
            return ret;
        }

        internal bool SharesLink(SimulatorLink link, ComponentTemplateLink linkType)
        {
            // Compares the given link with the one stored under linkType.
            return link.EquivalentLink(Links[linkType]);
        }

        /**************************************** Inner Classes ****************************************/
        #region Inner Class : BoundingLineSorter
        private class BoundingLineSorter : IComparer<LineEq>
        {
            /// <summary>
            /// Equivalent lines compare as 0. Two vertical lines are ordered by the X of a segment
            /// start, treating values within tolerance as equal, so x = 5 against x = 12 gives -1.
            /// Two non-vertical lines compare as 0, and a vertical line sorts before a non-vertical
            /// one.
            /// </summary>
            public int Compare(LineEq x, LineEq y)
            {
                if (x.EquivalentLine(y, Daldaren.Shared.Units.ToleranceDistance))
                {
                    return 0;
                }
                bool xVertical = x.IsVertical();
                bool yVertical = y.IsVertical();
                if (xVertical && yVertical)
                {
                    LineSeg curSegX = x.GetASegment();
                    LineSeg curSegY = y.GetASegment();
                    float xPos = curSegX.StartPoint.X;
                    float yPos = curSegY.StartPoint.X;
                    if (Math.Abs(xPos - yPos) < Daldaren.Shared.Units.ToleranceDistance)
                    {
                        return 0;
                    }
                    else if (xPos < yPos)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else if (!xVertical && !yVertical)
                {
                    return 0;
                }
                else if (xVertical)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }
        #endregion
        /**************************************** End Inner Classes ****************************************/


    }
}
