using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;

// What part 215's repair scab entity (Entity/TrussDesignRepairScab.cs) reads of its design member:
// its reference line, its lines and end cuts in structure coordinates (moved by the truss's offset
// and its cap's, as its reference segment), and its solid's faces; and the colour the truss's entity
// type gives its members. Written from that caller; no part holds them.
namespace Daldaren.Entity
{
    public partial class TrussDesignMember
    {
        /// <summary>The member's reference line: its centre line, else its first line.</summary>
        public IMLine ReferenceMLine
        {
            get { return GetMLine(LineLocn.Center) ?? Member?.MLine?.FirstOrDefault(); }
        }

        /// <summary>Whether the line is one: it has an equation with a direction.</summary>
        public static bool IsDefinedIMLine(IMLine line)
        {
            return line?.Line != null && (line.Line.A != 0f || line.Line.B != 0f);
        }

        private FPoint StructureOffset
        {
            get { return ParentTrussProfile == null ? new FPoint(0, 0) : ParentTrussProfile.MessyOffset + ParentTrussProfile.CapOriginOffset; }
        }

        /// <summary>
        /// The member's line at the place in structure coordinates; null where it has none.
        /// </summary>
        public LineEq GetMLineEx(LineLocn lineLocn)
        {
            IMLine line = GetMLine(lineLocn);
            return IsDefinedIMLine(line) ? line.ToStructureLineEq(StructureOffset) : null;
        }

        /// <summary>
        /// The member's cut lines at its start and at its end (those with an equation), in structure
        /// coordinates, or in the truss's own where not asked for the structure's.
        /// </summary>
        public void GetCutLines(out List<LineEq> startCutLines, out List<LineEq> endCutLines, bool inStructure)
        {
            FPoint offset = inStructure ? StructureOffset : new FPoint(0, 0);
            startCutLines = (Member?.StartCutLines ?? Enumerable.Empty<IMLine>()).Where(IsDefinedIMLine).Select(line => line.ToStructureLineEq(offset)).ToList();
            endCutLines = (Member?.EndCutLines ?? Enumerable.Empty<IMLine>()).Where(IsDefinedIMLine).Select(line => line.ToStructureLineEq(offset)).ToList();
        }

        /// <summary>
        /// The faces of the member's solid: its outline (structure coordinates) at its front and at
        /// its back, as far apart as its material is thick (its depth when it lies flat), and a side
        /// along each edge; none without an outline.
        /// </summary>
        public ContactSurfaceCollection GetSurfaces()
        {
            var surfaces = new ContactSurfaceCollection();
            PolygonN outline = SimplePolygon;
            if (outline.NumPoints < 3)
            {
                return surfaces;
            }
            IMemberMaterial material = Member.Material as IMemberMaterial;
            float thickness = material == null ? 0f : (Member.IsOnFlat ? material.Depth : material.Width);
            surfaces.Add(new ContactSurface(outline, 0f, ContactFaceType.Front));
            surfaces.Add(new ContactSurface(outline, thickness, ContactFaceType.Back));
            for (int i = 0; i < outline.NumPoints; i++)
            {
                FPoint a = outline[i];
                FPoint b = outline[(i + 1) % outline.NumPoints];
                surfaces.Add(new ContactSurface(ContactFaceType.Side, new Point3D(a, 0f), new Point3D(b, 0f), new Point3D(b, thickness), new Point3D(a, thickness)));
            }
            return surfaces;
        }
    }

    public static class TrussProfileColorMasks
    {
        /// <summary>
        /// The colour mask the truss's entity type gives it and its members; -1 (none) where the
        /// truss has no entity type or its type keeps no colour.
        /// </summary>
        public static Mask EntityTypeColorMask(this ITrussProfile trussProfile)
        {
            if (trussProfile is IDynamicTypedEntity typed)
            {
                Mask mask = EntityTypeMasksCache.ColorMasks.GetMask(FamilyType.Truss, typed.EntityTypeID, false);
                if (mask != Mask.None)
                {
                    return mask;
                }
            }
            return new Mask(-1);
        }
    }
}
