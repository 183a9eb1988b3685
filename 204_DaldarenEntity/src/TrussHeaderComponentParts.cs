using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Shared.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.TrussDesignEngine.Commands;
using LormeNix.Truss;
using ITrussMemberMaterial = LormeNix.ModeledTruss.ITrussMemberMaterial;
using MemberType = Daldaren.Member.MemberType;

namespace Daldaren.Entity
{
    /// <summary>
    /// The wall a truss header stands in when it is made as a header component on its own (the
    /// component case of WoodWallTrussHeader): the header's size and place, the members of the
    /// opening it takes in, and where its trimmers bear. The component editor that opens a header
    /// component hands this wall in (a wall of the suite, so an IWall the header finds as its
    /// parent wall); no part of the suite here makes one.
    /// </summary>
    public abstract class ComponentOpeningWall
    {
        /// <summary>The header's length and height.</summary>
        public abstract void GetHeaderParameters(out float length, out float height);

        public abstract float HeaderWidth { get; }

        /// <summary>Where the header's bottom start corner lies in the wall's elevation.</summary>
        public abstract FPoint HeaderOrigin { get; }

        /// <summary>Which of the opening's members the header component takes in.</summary>
        public abstract HeaderComponentFabricationType MembersToInclude { get; }

        public abstract IEnumerable<SimpleWallMember> WallMembers();

        /// <summary>The tops of the trimmers (studs, short studs, headers) the header bears on.</summary>
        public abstract IEnumerable<LineSeg> GetTrimmerBearingSegments();
    }

    /// <summary>
    /// A member of a header component's wall: its line through the middle in the wall's
    /// elevation, its depth across that line, its kind and its material.
    /// </summary>
    public class SimpleWallMember
    {
        public SimpleWallMember(LineSeg centerline, float depth, EntityTypeMember memberType, MaterialSelectionBase material)
        {
            Centerline = centerline;
            Depth = depth;
            MemberType = memberType;
            Material = material;
        }

        public LineSeg Centerline { get; }

        public float Depth { get; }

        public EntityTypeMember MemberType { get; }

        public MaterialSelectionBase Material { get; }

        /// <summary>The member's sides: its centre line moved half its depth to each side.</summary>
        public LineSeg LeftSegment => Centerline.ParallelDis(Depth / 2f);

        public LineSeg RightSegment => Centerline.ParallelDis(-Depth / 2f);
    }

    /// <summary>
    /// The material of a wall member kept in a truss header component, with the member's sides,
    /// depth and kind, which the header reads back to find where it bears.
    /// </summary>
    public class TrussMemberMaterial : StructureTrussMemberMaterial
    {
        public TrussMemberMaterial(MaterialSelectionBase material, EntityTypeMember entityMember, MemberType type,
            LineSeg leftSegment, LineSeg rightSegment, float fabricationDepth)
        {
            DefaultEntityTypeMember = entityMember;
            if (material?.SelectedInventoryMaterial != null)
                DefaultMaterial = Daldaren.SuiteHelpers.Materials.GetOrCreateMaterial(material.SelectedInventoryMaterial);
            IsOnFlat = material != null && material.SelectedMaterialIsFlat;
            Type = type;
            LeftSegment = leftSegment;
            RightSegment = rightSegment;
            FabricationDepth = fabricationDepth;
        }

        public MemberType Type { get; }

        public LineSeg LeftSegment { get; }

        public LineSeg RightSegment { get; }

        public float FabricationDepth { get; }
    }

    /// <summary>
    /// A wall member handed to the truss design engine as a member of a header component: its
    /// centre line from start to end, its material and the plating group it is plated in.
    /// </summary>
    public class PointToPointMemberParameters : IPointToPointMemberInputParameters
    {
        private readonly LormeNix.Geometry.LineSeg2D centerline;

        /// <summary>A member of a component opening wall.</summary>
        public PointToPointMemberParameters(SimpleWallMember member, LormeNix.Geometry.LineSeg2D centerline, int platingGroup)
        {
            this.centerline = centerline;
            PlatingGroup = platingGroup;
            MemberType type = member.MemberType == EntityTypeMember.Header ? Daldaren.Member.MemberType.Header : Daldaren.Member.MemberType.Header_TrimmerOrPostOrColumn;
            TrussMemberMaterial = new TrussMemberMaterial(member.Material, member.MemberType, type, member.LeftSegment, member.RightSegment, member.Depth);
        }

        /// <summary>A member of the opening the header stands over.</summary>
        public PointToPointMemberParameters(WoodWallMember member, LormeNix.Geometry.LineSeg2D centerline, int platingGroup)
        {
            this.centerline = centerline;
            PlatingGroup = platingGroup;
            PolygonN poly = member.Poly;
            LineSeg left = new LineSeg(new FPoint(poly.Left(), poly.Bottom()), new FPoint(poly.Left(), poly.Top()));
            LineSeg right = new LineSeg(new FPoint(poly.Right(), poly.Bottom()), new FPoint(poly.Right(), poly.Top()));
            TrussMemberMaterial = new TrussMemberMaterial(member.Properties.MaterialPicker, OpeningMemberKind(member), member.Type, left, right, member.FabricationDepth);
        }

        public TrussMemberMaterial TrussMemberMaterial { get; }

        // The truss kind of an opening's member: its header, an upright beside the opening (a
        // trimmer), or another wall member.
        private static EntityTypeMember OpeningMemberKind(WoodWallMember member)
        {
            if (member.Type == MemberType.Header)
                return EntityTypeMember.Header;
            return member.IsVertical ? EntityTypeMember.TrimStud : EntityTypeMember.WallMember;
        }

        public LormeNix.Geometry.Point2D Start => centerline.Start;

        public LormeNix.Geometry.Point2D End => centerline.End;

        public LineLocn Location => LineLocn.Center;

        public int PlatingGroup { get; }

        public ITrussMemberMaterial Material => TrussMemberMaterial;

        /// <summary>Every member of a header component carries load.</summary>
        public bool Structural => true;
    }
}
