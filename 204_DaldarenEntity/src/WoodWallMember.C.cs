using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// What the wall's interference resolution, its refabrication after a change of face and the
    /// member factory ask of a wood wall member: moving it by a transformation of the wall's
    /// elevation, making its outline anew from its settings, and taking another member's settings
    /// and outline.
    /// </summary>
    public partial class WoodWallMember
    {
        /// <summary>
        /// Moves the member's outline and the segment through its middle by the transformation (in
        /// the wall's elevation frame); a mirroring one turns the outline's winding back. False for
        /// a member with no outline.
        /// </summary>
        public bool GeometricTransform(ITransform transform)
        {
            if (transform == null || Poly == null)
            {
                return false;
            }
            PolygonN moved = transform.TransformPolygon(Poly);
            if (transform is Transform matrix && matrix.IsMirrored())
            {
                moved.Reverse();
            }
            Poly = moved;
            if (CenterSegment != null)
            {
                CenterSegment = new LineSeg(transform.TransformPoint(CenterSegment.StartPoint), transform.TransformPoint(CenterSegment.EndPoint));
            }
            return true;
        }

        /// <summary>
        /// Makes the member's outline anew from its settings (after its settings changed: its face,
        /// its rebate): along the line through its middle, its width the settings' width, cut by its
        /// end lines as they are. False when it can't be made so; the member then stays as it was.
        /// </summary>
        public override bool Refabricate()
        {
            if (Poly == null || CenterSegment == null || Properties == null)
            {
                return false;
            }
            return Create(new LineEq(CenterSegment), StartLine1, EndLine1, Properties);
        }

        /// <summary>
        /// Takes the other member's settings, outline and middle segment (copies of them), and its
        /// assembly group; the member keeps its own parent and id.
        /// </summary>
        public void CopyAttributesFrom(IWoodWallMember original)
        {
            CommonWallMember source = original as CommonWallMember;
            if (source == null)
            {
                return;
            }
            Properties = source.Properties;
            Poly = source.Poly == null ? null : new PolygonN(source.Poly);
            CenterSegment = source.CenterSegment == null ? null : new LineSeg(source.CenterSegment);
            if (source is WoodWallMember wood)
            {
                AssemblyGroupID = wood.AssemblyGroupID;
            }
        }
    }
}
