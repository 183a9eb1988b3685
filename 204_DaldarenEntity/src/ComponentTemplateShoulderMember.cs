using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// The sides of a shoulder's stud assembly that other template members link to: the side
    /// facing the opening, the side away from it, its top and its bottom.
    /// </summary>
    public enum ShoulderLinkLines
    {
        Vertical_Inner,
        Vertical_Outer,
        Horizontal_Top,
        Horizontal_Bottom
    }

    /// <summary>
    /// The shoulder of a custom component template: the trimmers standing against the opening's
    /// side (its definition link, the opening's vertical line) up to the opening's top, and the
    /// king studs beside them away from the opening up to the shoulder's top link, both from its
    /// bottom link. The studs take their width from their settings' material and plies (the
    /// trimmers are the shoulder's end studs, the kings its start studs). Each assembly is a child
    /// member that the header and cripples link to. Written from its callers (part 204's custom
    /// component, its shoulder piece, and the header and cripple template members).
    /// </summary>
    [Serializable]
    public class ComponentTemplateShoulderMember : ComponentTemplateBaseMember, IEntityParent
    {
        private CustomComponentShoulderProperties properties;

        private ComponentShoulderJustification justification;

        private EntityCollection studAssemblies = new EntityCollection();

        /// <param name="propsToUse">The shoulder's settings (copied, with a new id).</param>
        /// <param name="justification">The side of the opening the shoulder stands on.</param>
        /// <param name="definitionLink">The opening's vertical line the trimmers stand against.</param>
        /// <param name="bottomLink">The line the studs stand on.</param>
        /// <param name="topLink">The line the king studs reach.</param>
        public ComponentTemplateShoulderMember(CustomComponentShoulderProperties propsToUse, ComponentShoulderJustification justification,
            SimulatorLink definitionLink, SimulatorLink bottomLink, SimulatorLink topLink)
        {
            properties = new CustomComponentShoulderProperties(propsToUse);
            properties.ID = Guid.NewGuid();
            this.justification = justification;
            Links.Add(ComponentTemplateLink.DefinitionLink, new SimulatorLink(definitionLink));
            Links.Add(ComponentTemplateLink.Bottom, new SimulatorLink(bottomLink));
            Links.Add(ComponentTemplateLink.Top, new SimulatorLink(topLink));
            AddStudAssemblies();
        }

        /// <summary>A copy with the same settings (and id), side and links.</summary>
        public ComponentTemplateShoulderMember(ComponentTemplateShoulderMember memToCopy)
        {
            properties = new CustomComponentShoulderProperties(memToCopy.properties);
            justification = memToCopy.justification;
            foreach (KeyValuePair<Enum, SimulatorLink> link in memToCopy.Links)
            {
                Links.Add(link.Key, new SimulatorLink(link.Value));
            }
            AddStudAssemblies();
        }

        private void AddStudAssemblies()
        {
            foreach (ComponentStudAssemblyType type in new[] { ComponentStudAssemblyType.Trimmer, ComponentStudAssemblyType.KingStud })
            {
                ComponentTemplateShoulderStudAssembly assembly = new ComponentTemplateShoulderStudAssembly(type);
                assembly.Parent = this;
                StudAssemblies.Add(assembly);
            }
        }

        #region Settings and children

        public override ICustomComponentMemberProperties ComponentProperties
        {
            get { return properties; }
            internal set
            {
                if (value is CustomComponentShoulderProperties)
                {
                    properties = value as CustomComponentShoulderProperties;
                    ResetMember();
                }
            }
        }

        public ComponentShoulderJustification Justification
        {
            get { return justification; }
        }

        /// <summary>The way from the opening: +1 along the wall when the shoulder is right of it.</summary>
        private int Sign
        {
            get { return justification == ComponentShoulderJustification.Right ? 1 : -1; }
        }

        private EntityCollection StudAssemblies
        {
            get { return studAssemblies ?? (studAssemblies = new EntityCollection()); }
        }

        /// <summary>The shoulder's stud assemblies (its trimmers and its king studs).</summary>
        public override IEnumerable<IEntity> Entities
        {
            get { return StudAssemblies; }
        }

        private ComponentTemplateShoulderStudAssembly GetAssembly(ComponentStudAssemblyType type)
        {
            ComponentStudAssemblyType kind = Canonical(type);
            foreach (ComponentTemplateShoulderStudAssembly assembly in StudAssemblies)
            {
                if (assembly.AssemblyType == kind)
                {
                    return assembly;
                }
            }
            return null;
        }

        /// <summary>The shoulder's start studs are its king studs, its end studs its trimmers.</summary>
        private static ComponentStudAssemblyType Canonical(ComponentStudAssemblyType type)
        {
            switch (type)
            {
                case ComponentStudAssemblyType.Start:
                    return ComponentStudAssemblyType.KingStud;
                case ComponentStudAssemblyType.End:
                    return ComponentStudAssemblyType.Trimmer;
                default:
                    return type;
            }
        }

        /// <summary>The width of the assembly's studs: one stud's width of its material times its plies (0 without a material).</summary>
        internal float AssemblyWidth(ComponentStudAssemblyType type)
        {
            CustomComponentStudAssemblyProperties studs = properties.GetContainedProperties(Canonical(type));
            if (studs == null || studs.Material == null || studs.Material.SelectedInstanceMaterial == null)
            {
                return 0f;
            }
            return studs.Material.SelectedInstanceMaterial.ActualWidth * studs.Ply;
        }

        internal int AssemblyPly(ComponentStudAssemblyType type)
        {
            CustomComponentStudAssemblyProperties studs = properties.GetContainedProperties(Canonical(type));
            return studs == null ? 0 : studs.Ply;
        }

        public override string EntityName
        {
            get { return properties.ComponentName; }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.Custom_Component_Shoulder_Entity); }
        }

        public override BuilderLineID ColorLineID
        {
            get { return BuilderLineID.KingStuds; }
        }

        protected override BuilderLineID MaskLineID
        {
            get { return BuilderLineID.ShoulderSwitch; }
        }

        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.Component, typeof(BuilderLineID));
            Types.RegisterDefaultColorStyle(FamilyType.Component, BuilderLineID.KingStuds, Color.Black, Color.FromArgb(85, Color.Black));
            Types.RegisterDefaultColorStyle(FamilyType.Component, BuilderLineID.TrimmerStuds, Color.Black, Color.FromArgb(85, Color.Yellow));
            return true;
        }

        #endregion

        #region Lines

        private LineEq LinkLineEq(ComponentTemplateLink linkType)
        {
            SimulatorLink link;
            if (!Links.TryGetValue(linkType, out link) || link == null)
            {
                return null;
            }
            List<LineSeg> lines = link.GetLinkLines();
            return lines.Count == 0 ? null : new LineEq(lines[0]);
        }

        private List<LineSeg> LinkLines(ComponentTemplateLink linkType)
        {
            SimulatorLink link;
            return Links.TryGetValue(linkType, out link) && link != null ? link.GetLinkLines() : new List<LineSeg>();
        }

        /// <summary>The opening's side the trimmers stand against (null when its link leads to no line).</summary>
        internal LineEq GetInnerReferenceLine()
        {
            return LinkLineEq(ComponentTemplateLink.DefinitionLink);
        }

        /// <summary>The top of the opening's side: where the trimmers end.</summary>
        private List<LineSeg> TrimmerTopLines()
        {
            List<LineSeg> tops = new List<LineSeg>();
            List<LineSeg> sides = LinkLines(ComponentTemplateLink.DefinitionLink);
            if (sides.Count > 0)
            {
                FPoint top = sides[0][0].Y > sides[0][1].Y ? sides[0][0] : sides[0][1];
                tops.Add(new LineSeg(new FPoint(top.X - 1f, top.Y), new FPoint(top.X + 1f, top.Y)));
            }
            return tops;
        }

        /// <summary>
        /// The line a stud assembly is laid out from (the trimmers from the opening's side, the
        /// king studs from the trimmers' outer side), the lines its studs end at above and below,
        /// and the way its plies go (away from the opening). Where cripples of the assembly's kind
        /// are linked to the shoulder, the studs end under them. False when the shoulder's lines
        /// are not to be had.
        /// </summary>
        public bool GetLinkInformation(ComponentStudAssemblyType type, List<CustomComponentCripple> cripples, out LineEq refLine, out List<LineSeg> topLines, out List<LineSeg> bottomLines, out int sign)
        {
            sign = Sign;
            ComponentStudAssemblyType kind = Canonical(type);
            LineEq inner = GetInnerReferenceLine();
            bottomLines = LinkLines(ComponentTemplateLink.Bottom);
            topLines = kind == ComponentStudAssemblyType.Trimmer ? TrimmerTopLines() : LinkLines(ComponentTemplateLink.Top);
            if (inner == null)
            {
                refLine = null;
                return false;
            }
            refLine = kind == ComponentStudAssemblyType.Trimmer ? inner : inner.ParallelDis(Offset(inner, sign * AssemblyWidth(ComponentStudAssemblyType.Trimmer)));
            if (cripples != null)
            {
                List<LineSeg> crippleBottoms = new List<LineSeg>();
                foreach (CustomComponentCripple cripple in cripples)
                {
                    ComponentTemplateCrippleMember crippleMember = cripple.TemplateMember;
                    if (crippleMember != null && DependedOnBy(crippleMember))
                    {
                        crippleBottoms.AddRange(crippleMember.GetExtentLines(false));
                    }
                }
                if (crippleBottoms.Count > 0)
                {
                    topLines = crippleBottoms;
                }
            }
            return bottomLines.Count > 0 && topLines.Count > 0;
        }

        /// <summary>
        /// The distance ParallelDis takes to move a vertical line by dx along the wall (its normal
        /// may point either way).
        /// </summary>
        private static float Offset(LineEq line, float dx)
        {
            LineEq moved = line.ParallelDis(1f);
            FPoint origin = line.Project(new FPoint(0f, 0f));
            FPoint shifted = moved.Project(origin);
            return shifted.X >= origin.X ? dx : -dx;
        }

        /// <summary>Whether a link of the member is to this shoulder or one of its stud assemblies.</summary>
        private bool DependedOnBy(ComponentTemplateBaseMember member)
        {
            if (member.DependsOn(this))
            {
                return true;
            }
            foreach (IEntity assembly in StudAssemblies)
            {
                if (member.DependsOn(assembly))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The width of the opening the shoulder stands against (0 when it is not built).</summary>
        public float LinkedWindowWidth()
        {
            SimulatorLink definition;
            if (Links.TryGetValue(ComponentTemplateLink.DefinitionLink, out definition) && definition != null)
            {
                ComponentTemplateBaseMember opening = definition.LinkedEntity as ComponentTemplateBaseMember;
                if (opening != null && opening.FabricatedSimulatorPolys.Count > 0)
                {
                    Polygon4 poly = opening.FabricatedSimulatorPolys[0];
                    return poly.Right() - poly.Left();
                }
            }
            return 0f;
        }

        /// <summary>Whether a link to the line is to a top (a header may link only there).</summary>
        public bool IsTopLink(Enum link)
        {
            return link is ShoulderLinkLines && (ShoulderLinkLines)link == ShoulderLinkLines.Horizontal_Top;
        }

        /// <summary>
        /// The width and plies of the shoulder's assembly of the kind that meets the polygon (of all
        /// its assemblies that meet it, when all), or of the linked assembly itself when a member
        /// links to one.
        /// </summary>
        public void LinkedToTypeAndWidth(PolygonN poly, IDisplayInSimulatorMember linkedEntity, ComponentStudAssemblyType typeToGet, bool all, out float width, out int ply)
        {
            width = 0f;
            ply = 0;
            foreach (ComponentTemplateShoulderStudAssembly assembly in StudAssemblies)
            {
                bool wanted = all || assembly.AssemblyType == Canonical(typeToGet) || assembly == linkedEntity;
                if (wanted && assembly.Meets(poly))
                {
                    width += AssemblyWidth(assembly.AssemblyType);
                    ply += AssemblyPly(assembly.AssemblyType);
                }
            }
        }

        #endregion

        #region Building

        public override bool FabricateSimulatorMember(bool inWall, IFacilityAccessor facilityAccessor)
        {
            bool built = HasBuildInformation;
            if (!built && CanMemberBeResolved())
            {
                built = FabricateShoulder();
            }
            return built;
        }

        /// <summary>
        /// Builds the trimmers and the king studs, each a polygon from its layout line over its
        /// width, cut by the lines it ends at; the shoulder's polygons are both.
        /// </summary>
        private bool FabricateShoulder()
        {
            ResetMember();
            foreach (ComponentStudAssemblyType kind in new[] { ComponentStudAssemblyType.Trimmer, ComponentStudAssemblyType.KingStud })
            {
                ComponentTemplateShoulderStudAssembly assembly = GetAssembly(kind);
                LineEq refLine;
                List<LineSeg> tops, bottoms;
                int sign;
                float width = AssemblyWidth(kind);
                if (assembly == null || width <= 0f || !GetLinkInformation(kind, null, out refLine, out tops, out bottoms, out sign))
                {
                    continue;
                }
                LineEq outer = refLine.ParallelDis(Offset(refLine, sign * width));
                LineSeg topSeg, bottomSeg;
                FPoint innerTop, innerBottom, outerTop, outerBottom;
                if (!FindEqIntersect(tops, refLine, out topSeg, out innerTop) || !FindEqIntersect(bottoms, refLine, out bottomSeg, out innerBottom)
                    || !new LineEq(topSeg).Intersect(outer, out outerTop) || !new LineEq(bottomSeg).Intersect(outer, out outerBottom))
                {
                    continue;
                }
                Polygon4 poly = sign > 0
                    ? new Polygon4(innerBottom, outerBottom, outerTop, innerTop)
                    : new Polygon4(outerBottom, innerBottom, innerTop, outerTop);
                assembly.FabricatedSimulatorPolys.Add(poly);
                FabricatedSimulatorPolys.Add(poly);
            }
            return HasBuildInformation;
        }

        public override void MirrorMember()
        {
            justification = justification == ComponentShoulderJustification.Left ? ComponentShoulderJustification.Right : ComponentShoulderJustification.Left;
            base.MirrorMember();
            foreach (ComponentTemplateShoulderStudAssembly assembly in StudAssemblies)
            {
                assembly.ResetMember();
            }
        }

        public override IDisplayInSimulatorMember CloneMember()
        {
            return new ComponentTemplateShoulderMember(this);
        }

        public override DisplayPropertiesBase DisplayProperties
        {
            get { return new DisplayCustomComponentShoulderProperties(properties, true); }
            set
            {
                CustomComponentShoulderProperties newProperties = value == null ? null : value.GetBaseProperties() as CustomComponentShoulderProperties;
                if (newProperties != null)
                {
                    properties = newProperties;
                    ResetMember();
                }
            }
        }

        internal override bool ApplyProperties(ICustomComponentMemberProperties props)
        {
            CustomComponentShoulderProperties newProperties = props as CustomComponentShoulderProperties;
            if (newProperties == null || properties.EquivalentProperties(newProperties))
            {
                return false;
            }
            properties = new CustomComponentShoulderProperties(newProperties);
            ResetMember();
            return true;
        }

        internal bool ApplyShoulderProperties(ICustomComponentMemberProperties props)
        {
            return ApplyProperties(props);
        }

        protected override bool EquivalentProperties(ComponentTemplateBaseMember memToCheck)
        {
            ComponentTemplateShoulderMember other = memToCheck as ComponentTemplateShoulderMember;
            return other != null && other.justification == justification && properties.EquivalentProperties(other.properties);
        }

        #endregion

        #region Links

        /// <summary>The shoulder's outline sides (both assemblies taken together).</summary>
        public override List<LineSeg> ResolveLink(Enum linkType)
        {
            List<LineSeg> lines = new List<LineSeg>();
            if (!(linkType is ShoulderLinkLines) || !HasBuildInformation)
            {
                return lines;
            }
            PolygonN outline = new PolygonN();
            foreach (Polygon4 poly in FabricatedSimulatorPolys)
            {
                outline.AddPoint(poly.TopLeft());
                outline.AddPoint(poly.TopRight());
                outline.AddPoint(poly.BottomRight());
                outline.AddPoint(poly.BottomLeft());
            }
            PolygonN box = outline.BoundingBox();
            Polygon4 bounds = new Polygon4(box[0], box[1], box[2], box[3]);
            lines.Add(ComponentTemplateShoulderStudAssembly.Side(bounds, (ShoulderLinkLines)linkType, Sign));
            return lines;
        }

        public override bool HorizontalMirroredLink(Enum originalLink, out Enum newLink)
        {
            newLink = null;
            if (originalLink is ShoulderLinkLines)
            {
                ShoulderLinkLines line = (ShoulderLinkLines)originalLink;
                if (line == ShoulderLinkLines.Vertical_Inner || line == ShoulderLinkLines.Vertical_Outer)
                {
                    // The inner side stays the inner side: the shoulder turns with the opening.
                    newLink = line;
                    return true;
                }
            }
            return false;
        }

        public override Dictionary<Enum, FPoint> RedefineCenterPoints
        {
            get
            {
                Dictionary<Enum, FPoint> points = new Dictionary<Enum, FPoint>();
                foreach (ComponentTemplateLink link in new[] { ComponentTemplateLink.DefinitionLink, ComponentTemplateLink.Bottom, ComponentTemplateLink.Top })
                {
                    ShoulderLinkLines side = link == ComponentTemplateLink.DefinitionLink ? ShoulderLinkLines.Vertical_Inner
                        : link == ComponentTemplateLink.Bottom ? ShoulderLinkLines.Horizontal_Bottom : ShoulderLinkLines.Horizontal_Top;
                    List<LineSeg> lines = ResolveLink(side);
                    if (lines.Count > 0)
                    {
                        points.Add(link, lines[0].MidPoint);
                    }
                }
                return points;
            }
        }

        public override List<HighlightInSimulator> PossibleHighlight
        {
            get
            {
                List<HighlightInSimulator> possible = new List<HighlightInSimulator>();
                foreach (ComponentTemplateShoulderStudAssembly assembly in StudAssemblies)
                {
                    possible.AddRange(assembly.PossibleHighlight);
                }
                return possible;
            }
        }

        /// <summary>The definition line is the opening's side: the studs always go away from it.</summary>
        public override bool SwitchOffsetDirection(Enum linkType)
        {
            return false;
        }

        public override bool LineConstraintIsVertical(Enum linkChecking)
        {
            return linkChecking is ComponentTemplateLink && (ComponentTemplateLink)linkChecking == ComponentTemplateLink.DefinitionLink;
        }

        /// <summary>Links the line to the new line; false for a line the shoulder is not placed by.</summary>
        public override bool RedefineLine(Enum linkToDefine, SimulatorLink newLine)
        {
            if (!(linkToDefine is ComponentTemplateLink) || !Links.ContainsKey(linkToDefine) || newLine == null)
            {
                return false;
            }
            Links[linkToDefine] = new SimulatorLink(newLine);
            ResetMember();
            return true;
        }

        public override SimulatorLink GetCurrentLink(Enum linkToGet)
        {
            SimulatorLink link;
            return linkToGet != null && Links.TryGetValue(linkToGet, out link) ? new SimulatorLink(link) : null;
        }

        /// <summary>A line of the shoulder may not be linked to the shoulder itself or its studs.</summary>
        public override List<SimulatorLink> GetUnlinkableLines(Enum linkGetting)
        {
            List<SimulatorLink> unlinkable = new List<SimulatorLink>();
            foreach (ShoulderLinkLines side in Enum.GetValues(typeof(ShoulderLinkLines)))
            {
                unlinkable.Add(new SimulatorLink(this, side));
                foreach (IEntity assembly in StudAssemblies)
                {
                    unlinkable.Add(new SimulatorLink(assembly, side));
                }
            }
            return unlinkable;
        }

        #endregion

        #region ISerializable

        protected ComponentTemplateShoulderMember(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }

    /// <summary>
    /// One stud assembly of a custom component template's shoulder (its trimmers or its king
    /// studs): the polygon its shoulder built for it, whose sides the header and cripples link to.
    /// </summary>
    [Serializable]
    public class ComponentTemplateShoulderStudAssembly : ComponentTemplateBaseMember
    {
        private readonly ComponentStudAssemblyType assemblyType;

        public ComponentTemplateShoulderStudAssembly(ComponentStudAssemblyType assemblyType)
        {
            this.assemblyType = assemblyType;
        }

        public ComponentStudAssemblyType AssemblyType
        {
            get { return assemblyType; }
        }

        private ComponentTemplateShoulderMember Shoulder
        {
            get { return Parent as ComponentTemplateShoulderMember; }
        }

        private int Sign
        {
            get { return Shoulder != null && Shoulder.Justification == ComponentShoulderJustification.Right ? 1 : -1; }
        }

        public override ICustomComponentMemberProperties ComponentProperties
        {
            get { return Shoulder == null ? null : Shoulder.ComponentProperties; }
            internal set { }
        }

        public override string EntityName
        {
            get { return Shoulder == null ? assemblyType.ToString() : Shoulder.EntityName + " " + assemblyType; }
        }

        public override string EntityTypeName
        {
            get { return assemblyType.ToString(); }
        }

        public override BuilderLineID ColorLineID
        {
            get { return assemblyType == ComponentStudAssemblyType.Trimmer ? BuilderLineID.TrimmerStuds : BuilderLineID.KingStuds; }
        }

        /// <summary>Whether the assembly's polygon overlaps the polygon along the wall.</summary>
        internal bool Meets(PolygonN poly)
        {
            if (poly == null)
            {
                return false;
            }
            PolygonN box = poly.BoundingBox();
            float left = Math.Min(box[0].X, box[2].X), right = Math.Max(box[0].X, box[2].X);
            foreach (Polygon4 mine in FabricatedSimulatorPolys)
            {
                if (mine.Left() <= right + Units.ToleranceDistance && mine.Right() >= left - Units.ToleranceDistance)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The side of the polygon: inner faces the opening (the shoulder's sign points away from it).</summary>
        internal static LineSeg Side(Polygon4 poly, ShoulderLinkLines side, int sign)
        {
            switch (side)
            {
                case ShoulderLinkLines.Horizontal_Top:
                    return new LineSeg(poly.TopLeft(), poly.TopRight());
                case ShoulderLinkLines.Horizontal_Bottom:
                    return new LineSeg(poly.BottomLeft(), poly.BottomRight());
                case ShoulderLinkLines.Vertical_Inner:
                    return sign > 0 ? new LineSeg(poly.BottomLeft(), poly.TopLeft()) : new LineSeg(poly.BottomRight(), poly.TopRight());
                default:
                    return sign > 0 ? new LineSeg(poly.BottomRight(), poly.TopRight()) : new LineSeg(poly.BottomLeft(), poly.TopLeft());
            }
        }

        /// <summary>Built by its shoulder: true once the shoulder built it.</summary>
        public override bool FabricateSimulatorMember(bool inWall, IFacilityAccessor facilityAccessor)
        {
            if (!HasBuildInformation && Shoulder != null)
            {
                Shoulder.FabricateSimulatorMember(inWall, facilityAccessor);
            }
            return HasBuildInformation;
        }

        public override IDisplayInSimulatorMember CloneMember()
        {
            return new ComponentTemplateShoulderStudAssembly(assemblyType);
        }

        public override DisplayPropertiesBase DisplayProperties
        {
            get { return Shoulder == null ? null : Shoulder.DisplayProperties; }
            set
            {
                if (Shoulder != null)
                {
                    Shoulder.DisplayProperties = value;
                }
            }
        }

        public override List<LineSeg> ResolveLink(Enum linkType)
        {
            List<LineSeg> lines = new List<LineSeg>();
            if (linkType is ShoulderLinkLines)
            {
                foreach (Polygon4 poly in FabricatedSimulatorPolys)
                {
                    lines.Add(Side(poly, (ShoulderLinkLines)linkType, Sign));
                }
            }
            return lines;
        }

        public override bool HorizontalMirroredLink(Enum originalLink, out Enum newLink)
        {
            newLink = originalLink is ShoulderLinkLines ? originalLink : null;
            return newLink != null;
        }

        public override Dictionary<Enum, FPoint> RedefineCenterPoints
        {
            get { return new Dictionary<Enum, FPoint>(); }
        }

        public override List<HighlightInSimulator> PossibleHighlight
        {
            get
            {
                List<HighlightInSimulator> possible = new List<HighlightInSimulator>();
                foreach (Polygon4 poly in FabricatedSimulatorPolys)
                {
                    foreach (ShoulderLinkLines side in Enum.GetValues(typeof(ShoulderLinkLines)))
                    {
                        possible.Add(new HighlightInSimulator(Side(poly, side, Sign), new SimulatorLink(this, side), new PolygonN(poly)));
                    }
                }
                return possible;
            }
        }

        public override bool SwitchOffsetDirection(Enum linkType)
        {
            return false;
        }

        /// <summary>The assembly's settings are its shoulder's: they are applied to the shoulder.</summary>
        internal override bool ApplyProperties(ICustomComponentMemberProperties props)
        {
            return Shoulder != null && Shoulder.ApplyShoulderProperties(props);
        }

        protected override bool EquivalentProperties(ComponentTemplateBaseMember memToCheck)
        {
            ComponentTemplateShoulderStudAssembly other = memToCheck as ComponentTemplateShoulderStudAssembly;
            return other != null && other.assemblyType == assemblyType;
        }

        /// <summary>The assembly is placed by its shoulder; its own lines are not redefined.</summary>
        public override bool RedefineLine(Enum linkToDefine, SimulatorLink newLine)
        {
            return false;
        }

        public override SimulatorLink GetCurrentLink(Enum linkToGet)
        {
            return Shoulder == null ? null : Shoulder.GetCurrentLink(linkToGet);
        }

        public override List<SimulatorLink> GetUnlinkableLines(Enum linkGetting)
        {
            return Shoulder == null ? new List<SimulatorLink>() : Shoulder.GetUnlinkableLines(linkGetting);
        }

        protected ComponentTemplateShoulderStudAssembly(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
