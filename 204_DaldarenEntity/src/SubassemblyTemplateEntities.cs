using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using Units = Daldaren.Shared.Units;

namespace Daldaren.Entity
{
    /// <summary>
    /// What the entities of a subassembly template share (SubassemblyTemplate holds them in its own
    /// coordinates): their settings as shown, and the rebuild from their defining geometry.
    /// Written from their callers (the template, its entity factory and the subassembly).
    /// </summary>
    [Serializable]
    public abstract class SubassemblyTemplateEntityBase : EntityBase, ISubassemblyTemplateEntity
    {
        private DisplayPropertiesBase entityDisplayProperties;

        protected SubassemblyTemplateEntityBase()
        {
        }

        public DisplayPropertiesBase EntityDisplayProperties
        {
            get { return entityDisplayProperties; }
            set { entityDisplayProperties = value; }
        }

        /// <summary>Sets the reference segment again from the geometry that defines the entity.</summary>
        public virtual void AdjustReferenceSegment()
        {
        }

        /// <summary>Rebuilds the entity's outline from its reference geometry.</summary>
        public virtual void ReCreate()
        {
            AdjustReferenceSegment();
        }

        public override string EntityName => EntityTypeName;

        protected static PolygonN Rectangle(FPoint a, FPoint b, FPoint direction, float depth)
        {
            // The side from a to b and its copy moved by depth along the given direction.
            FPoint offset = new FPoint(direction.X * depth, direction.Y * depth);
            return new PolygonN(a, b, new FPoint(b.X + offset.X, b.Y + offset.Y), new FPoint(a.X + offset.X, a.Y + offset.Y));
        }

        protected static LineSeg Transform(ITransform transform, LineSeg segment)
        {
            return new LineSeg(transform.TransformPoint(segment.StartPoint), transform.TransformPoint(segment.EndPoint));
        }

        protected static LineSeg TrimToLines(LineEq line, LineEq startLine, LineEq endLine)
        {
            return new LineSeg(line.Intersect(startLine), line.Intersect(endLine));
        }

        /// <summary>The line of the array that meets the reference line nearest the given point (null for none).</summary>
        protected static LineEq NearestIntersecting(LineEq line, LineEqArray lines, FPoint near)
        {
            LineEq nearest = null;
            float nearestDistance = float.MaxValue;
            if (lines == null)
            {
                return null;
            }
            for (int i = 0; i < lines.Count; i++)
            {
                FPoint point;
                if (lines[i] != null && line.Intersect(lines[i], out point) && point.Distance(near) < nearestDistance)
                {
                    nearestDistance = point.Distance(near);
                    nearest = lines[i];
                }
            }
            return nearest;
        }
    }

    /// <summary>
    /// A member of a subassembly template: a member lying along its reference segment (the
    /// template's members carry no material of their own, so the member is its segment: its left
    /// and right sides are the segment itself). Made from a segment, or from a line cut by the
    /// first of its start lines and the last of its end lines it meets.
    /// </summary>
    [Serializable]
    public class SubassemblyTemplateMember : SubassemblyTemplateEntityBase, ISubassemblyTemplateMember, ISubassemblyTemplateLinearMemberStretch
    {
        private SubassemblyTemplateMemberProperties properties;
        private LineSeg refSegment;
        private LineEq refLine;
        private LineEqArray startLines;
        private LineEqArray endLines;

        public SubassemblyTemplateMember(SubassemblyTemplateMemberProperties props, LineEq refLine, LineEqArray startLines, LineEqArray endLines)
        {
            this.properties = props ?? new SubassemblyTemplateMemberProperties();
            this.refLine = refLine;
            this.startLines = startLines == null ? new LineEqArray() : new LineEqArray(startLines);
            this.endLines = endLines == null ? new LineEqArray() : new LineEqArray(endLines);
            AdjustReferenceSegment();
        }

        public SubassemblyTemplateMember(SubassemblyTemplateMemberProperties props, LineSeg refSeg)
        {
            this.properties = props ?? new SubassemblyTemplateMemberProperties();
            this.refSegment = refSeg;
            this.refLine = refSeg == null ? null : new LineEq(refSeg);
            this.startLines = new LineEqArray();
            this.endLines = new LineEqArray();
        }

        public SubassemblyTemplateMember(SubassemblyTemplateMember source)
            : this(new SubassemblyTemplateMemberProperties(source.properties), source.refSegment == null ? null : new LineSeg(source.refSegment.StartPoint, source.refSegment.EndPoint))
        {
            startLines = new LineEqArray(source.startLines);
            endLines = new LineEqArray(source.endLines);
            EntityDisplayProperties = source.EntityDisplayProperties;
        }

        public override string EntityTypeName => "SubassemblyTemplateMember";

        public IEntity CreateCopy()
        {
            return new SubassemblyTemplateMember(this);
        }

        public SubassemblyTemplateMemberProperties Properties => properties;

        public LineSeg RefSegment => refSegment;

        /// <summary>The reference line cut by the start and end lines nearest its origin (its segment unchanged without both).</summary>
        public override void AdjustReferenceSegment()
        {
            if (refLine == null)
            {
                return;
            }
            FPoint origin = refSegment != null ? refSegment.StartPoint : new FPoint(0f, 0f);
            LineEq start = NearestIntersecting(refLine, startLines, origin);
            LineEq end = NearestIntersecting(refLine, endLines, refSegment != null ? refSegment.EndPoint : origin);
            if (start != null && end != null)
            {
                refSegment = TrimToLines(refLine, start, end);
            }
        }

        public Polygon4 Poly => refSegment == null ? null : new Polygon4(refSegment.StartPoint, refSegment.EndPoint, refSegment.EndPoint, refSegment.StartPoint);

        public LineSeg LeftSegment => refSegment;

        public LineSeg RightSegment => refSegment;

        public float LowestY => refSegment == null ? 0f : Math.Min(refSegment.StartPoint.Y, refSegment.EndPoint.Y);

        public float LeftMostX()
        {
            return refSegment == null ? 0f : Math.Min(refSegment.StartPoint.X, refSegment.EndPoint.X);
        }

        public float RightMostX()
        {
            return refSegment == null ? 0f : Math.Max(refSegment.StartPoint.X, refSegment.EndPoint.X);
        }

        public LineEq GetBottomLineEquation()
        {
            return refSegment == null ? null : new LineEq(refSegment);
        }

        /// <summary>The member's line in the template's cut list: one piece its segment long.</summary>
        public MaterialListItem MaterialListEntry
        {
            get
            {
                MaterialListItem item = new MaterialListItem(ID);
                item.length = refSegment == null ? 0f : refSegment.Length();
                item.labelLineSegment = refSegment;
                return item;
            }
        }

        /// <summary>Moves the given end (0 start, 1 end) along the member by distance (outward when positive).</summary>
        public void ExtendLinearMember(int end, float distance, ITransform transform)
        {
            if (refSegment == null)
            {
                return;
            }
            LineSeg segment = transform == null ? refSegment : Transform(transform, refSegment);
            float length = segment.Length();
            if (length <= Units.ToleranceDistance)
            {
                return;
            }
            FPoint direction = new FPoint((segment.EndPoint.X - segment.StartPoint.X) / length, (segment.EndPoint.Y - segment.StartPoint.Y) / length);
            if (end == 0)
            {
                refSegment = new LineSeg(new FPoint(segment.StartPoint.X - direction.X * distance, segment.StartPoint.Y - direction.Y * distance), segment.EndPoint);
            }
            else
            {
                refSegment = new LineSeg(segment.StartPoint, new FPoint(segment.EndPoint.X + direction.X * distance, segment.EndPoint.Y + direction.Y * distance));
            }
            refLine = new LineEq(refSegment);
        }

        public bool GeometricTransform(ITransform transform)
        {
            if (refSegment == null || transform == null)
            {
                return false;
            }
            refSegment = Transform(transform, refSegment);
            refLine = new LineEq(refSegment);
            startLines = new LineEqArray();
            endLines = new LineEqArray();
            return true;
        }
    }

    /// <summary>
    /// A header assembly of a subassembly template (made from a wall's header,
    /// WoodWallHeader.CreateSubassemblyTemplateHeaderAssembly): its top line cut between its left
    /// and right lines (its reference segment), and below it the header of its material, as deep
    /// as the material. Its material is the one of the facility it was made in.
    /// </summary>
    [Serializable]
    public class SubassemblyTemplateHeaderAssembly : SubassemblyTemplateEntityBase, ISubassemblyTemplateHeaderAssembly, ISubassemblyTemplateLinearMemberStretch
    {
        private SubassemblyTemplateHeaderAssemblyProperties properties;
        private LineSeg refSegment;
        private LineEq refLine;
        private LineEq startLine;
        private LineEq endLine;
        private Guid facilityId;

        public SubassemblyTemplateHeaderAssembly(SubassemblyTemplateHeaderAssemblyProperties props, LineSeg refSeg)
        {
            this.properties = props ?? new SubassemblyTemplateHeaderAssemblyProperties();
            this.refSegment = refSeg;
            this.refLine = refSeg == null ? null : new LineEq(refSeg);
        }

        public SubassemblyTemplateHeaderAssembly(SubassemblyTemplateHeaderAssemblyProperties props, LineEq refLine, LineEq startLine, LineEq endLine, Guid facilityId)
        {
            this.properties = props ?? new SubassemblyTemplateHeaderAssemblyProperties();
            this.refLine = refLine;
            this.startLine = startLine;
            this.endLine = endLine;
            this.facilityId = facilityId;
            AdjustReferenceSegment();
        }

        public SubassemblyTemplateHeaderAssembly(SubassemblyTemplateHeaderAssembly source)
            : this(source.properties, source.refSegment == null ? null : new LineSeg(source.refSegment.StartPoint, source.refSegment.EndPoint))
        {
            startLine = source.startLine;
            endLine = source.endLine;
            facilityId = source.facilityId;
            EntityDisplayProperties = source.EntityDisplayProperties;
        }

        public override string EntityTypeName => "SubassemblyTemplateHeaderAssembly";

        public IEntity CreateCopy()
        {
            return new SubassemblyTemplateHeaderAssembly(this);
        }

        public SubassemblyTemplateHeaderAssemblyProperties Properties => properties;

        /// <summary>The facility whose material the header is of.</summary>
        public Guid FacilityID => facilityId;

        public LineSeg RefSegment => refSegment;

        public override void AdjustReferenceSegment()
        {
            if (refLine != null && startLine != null && endLine != null)
            {
                refSegment = TrimToLines(refLine, startLine, endLine);
            }
        }

        private Daldaren.Materials.IMaterial Material => properties.HeaderMaterialPicker == null ? null : properties.HeaderMaterialPicker.SelectedInstanceMaterial as Daldaren.Materials.IMaterial;

        /// <summary>The header's depth below its top line (its material's; none without one).</summary>
        private float Depth => Material == null ? 0f : Material.ActualDepth;

        /// <summary>The header: its top side on the reference segment, its depth below.</summary>
        public Polygon4 Poly
        {
            get
            {
                if (refSegment == null)
                {
                    return null;
                }
                PolygonN poly = Rectangle(refSegment.StartPoint, refSegment.EndPoint, new FPoint(0f, -1f), Depth);
                return new Polygon4(poly.Points[0], poly.Points[1], poly.Points[2], poly.Points[3]);
            }
        }

        public LineSeg LeftSegment => refSegment == null ? null : new LineSeg(refSegment.StartPoint, new FPoint(refSegment.StartPoint.X, refSegment.StartPoint.Y - Depth));

        public LineSeg RightSegment => refSegment == null ? null : new LineSeg(refSegment.EndPoint, new FPoint(refSegment.EndPoint.X, refSegment.EndPoint.Y - Depth));

        public float LowestY => refSegment == null ? 0f : Math.Min(refSegment.StartPoint.Y, refSegment.EndPoint.Y) - Depth;

        public float LeftMostX()
        {
            return refSegment == null ? 0f : Math.Min(refSegment.StartPoint.X, refSegment.EndPoint.X);
        }

        public float RightMostX()
        {
            return refSegment == null ? 0f : Math.Max(refSegment.StartPoint.X, refSegment.EndPoint.X);
        }

        /// <summary>The line of the header's bottom (its top line moved down by its depth).</summary>
        public LineEq GetBottomLineEquation()
        {
            if (refSegment == null)
            {
                return null;
            }
            return new LineEq(new FPoint(refSegment.StartPoint.X, refSegment.StartPoint.Y - Depth), new FPoint(refSegment.EndPoint.X, refSegment.EndPoint.Y - Depth));
        }

        /// <summary>The header's line in the template's cut list: one piece of its material, its span long.</summary>
        public IList<MaterialListItem> MaterialListEntries
        {
            get
            {
                List<MaterialListItem> items = new List<MaterialListItem>();
                if (refSegment == null)
                {
                    return items;
                }
                MaterialListItem item = new MaterialListItem(ID);
                item.material = properties.HeaderMaterialPicker == null ? string.Empty : properties.HeaderMaterialPicker.SelectedMaterialName;
                item.length = refSegment.Length();
                item.width = Material == null ? 0f : Material.ActualWidth;
                item.depth = Depth;
                item.type = MemberType.Header;
                item.labelLineSegment = refSegment;
                items.Add(item);
                return items;
            }
        }

        public void ExtendLinearMember(int end, float distance, ITransform transform)
        {
            if (refSegment == null)
            {
                return;
            }
            LineSeg segment = transform == null ? refSegment : Transform(transform, refSegment);
            float length = segment.Length();
            if (length <= Units.ToleranceDistance)
            {
                return;
            }
            FPoint direction = new FPoint((segment.EndPoint.X - segment.StartPoint.X) / length, (segment.EndPoint.Y - segment.StartPoint.Y) / length);
            refSegment = end == 0
                ? new LineSeg(new FPoint(segment.StartPoint.X - direction.X * distance, segment.StartPoint.Y - direction.Y * distance), segment.EndPoint)
                : new LineSeg(segment.StartPoint, new FPoint(segment.EndPoint.X + direction.X * distance, segment.EndPoint.Y + direction.Y * distance));
            refLine = new LineEq(refSegment);
            startLine = null;
            endLine = null;
        }

        public bool GeometricTransform(ITransform transform)
        {
            if (refSegment == null || transform == null)
            {
                return false;
            }
            refSegment = Transform(transform, refSegment);
            refLine = new LineEq(refSegment);
            startLine = null;
            endLine = null;
            return true;
        }
    }

    /// <summary>
    /// A group of members of a subassembly template: the area (its outline) that the wall fills
    /// with common studs, with the member settings they take.
    /// </summary>
    [Serializable]
    public class SubassemblyTemplateMemberGroup : SubassemblyTemplateEntityBase, ISubassemblyTemplateMemberGroup, ISubassemblyTemplateAreaMemberStretch
    {
        private SubassemblyTemplateMemberProperties properties;
        private PolygonN poly;

        public SubassemblyTemplateMemberGroup(SubassemblyTemplateMemberProperties props, PolygonN poly)
        {
            this.properties = props ?? new SubassemblyTemplateMemberProperties();
            this.poly = poly;
        }

        public SubassemblyTemplateMemberGroup(SubassemblyTemplateMemberGroup source)
            : this(new SubassemblyTemplateMemberProperties(source.properties), source.poly == null ? null : new PolygonN(source.poly))
        {
            EntityDisplayProperties = source.EntityDisplayProperties;
        }

        public override string EntityTypeName => "SubassemblyTemplateMemberGroup";

        public IEntity CreateCopy()
        {
            return new SubassemblyTemplateMemberGroup(this);
        }

        public SubassemblyTemplateMemberProperties Properties => properties;

        public PolygonN Poly
        {
            get { return poly; }
            set { poly = value; }
        }

        public bool GeometricTransform(ITransform transform)
        {
            if (poly == null || transform == null)
            {
                return false;
            }
            poly = transform.TransformPolygon(poly);
            return true;
        }
    }

    /// <summary>
    /// A rough opening of a subassembly template: its outline, and the rough opening it was made
    /// from (whose settings it shows).
    /// </summary>
    [Serializable]
    public class SubassemblyRoughOpening : SubassemblyTemplateEntityBase, ISubassemblyRoughOpening, ISubassemblyTemplateAreaMemberStretch
    {
        private SubassemblyRoughOpeningProperties properties;
        private PolygonN poly;
        private ISubassemblyRoughOpening templateRoughOpening;

        public SubassemblyRoughOpening(SubassemblyRoughOpeningProperties props, PolygonN poly)
        {
            this.properties = props ?? new SubassemblyRoughOpeningProperties();
            this.poly = poly;
        }

        public SubassemblyRoughOpening(SubassemblyRoughOpening source)
            : this(source.properties, source.poly == null ? null : new PolygonN(source.poly))
        {
            templateRoughOpening = source.templateRoughOpening;
            EntityDisplayProperties = source.EntityDisplayProperties;
        }

        public override string EntityTypeName => "SubassemblyRoughOpening";

        public IEntity CreateCopy()
        {
            return new SubassemblyRoughOpening(this);
        }

        public SubassemblyRoughOpeningProperties Properties => properties;

        public PolygonN Poly
        {
            get { return poly; }
            set { poly = value; }
        }

        public ISubassemblyRoughOpening TemplateRoughOpening
        {
            get { return templateRoughOpening; }
            set { templateRoughOpening = value; }
        }

        /// <summary>Shows the new settings (false for none); the rough opening it was made from is told too.</summary>
        public bool UpdateEditableDisplayProps(DisplayPropertiesBase newProps)
        {
            if (newProps == null)
            {
                return false;
            }
            EntityDisplayProperties = newProps;
            if (templateRoughOpening != null && templateRoughOpening != this)
            {
                templateRoughOpening.EntityDisplayProperties = newProps;
            }
            return true;
        }

        public bool GeometricTransform(ITransform transform)
        {
            if (poly == null || transform == null)
            {
                return false;
            }
            poly = transform.TransformPolygon(poly);
            return true;
        }
    }
}
