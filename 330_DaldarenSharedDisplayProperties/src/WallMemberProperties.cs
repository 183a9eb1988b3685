using System;
using Daldaren.Materials;
using Daldaren.Member;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings a framing member of a wall is made from (part 204's wall members hold theirs as
    /// <see cref="WallMemberProperties"/>).
    /// </summary>
    public interface ICommonWallMemberProperties
    {
        MaterialSelectionBase MaterialPicker { get; }

        MemberType MaterialMemberType { get; }

        float ThinDepth { get; }

        float ThinWidth { get; }
    }

    /// <summary>
    /// The settings of a wood wall member (stud, plate, block, header ply, ...), made by part 204's
    /// components through the <c>NewInstance</c> forms and never changed afterwards (a change makes
    /// new settings from old ones): its material and member type, the cuts it is made with, the
    /// face of the wall it is fabricated from and its offset from that face, how its material is
    /// turned, how it is produced, and its thinned size: its depth across the wall and its width in
    /// the wall's elevation, each either given or (<see cref="CalculateThinning"/>) the material's
    /// as turned, with the side that stays in place when it is thinned.
    /// </summary>
    [Serializable]
    public partial class WallMemberProperties : ICommonWallMemberProperties
    {
        /// <summary>A thinned size to be taken from the material as turned, not given.</summary>
        public const float CalculateThinning = -1f;

        private float thinDepth = CalculateThinning;
        private float thinWidth = CalculateThinning;

        private WallMemberProperties()
        {
        }

        private WallMemberProperties(WallMemberProperties source)
        {
            MaterialPicker = source.MaterialPicker;
            MaterialMemberType = source.MaterialMemberType;
            Reductions = source.Reductions;
            FabricateFromPrimarySide = source.FabricateFromPrimarySide;
            OffsetFromFabricationSide = source.OffsetFromFabricationSide;
            MbrOrientationModification = source.MbrOrientationModification;
            ProductionStyle = source.ProductionStyle;
            thinDepth = source.thinDepth;
            thinWidth = source.thinWidth;
            ThinDepthFixedSide = source.ThinDepthFixedSide;
            ThinWidthFixedSide = source.ThinWidthFixedSide;
            ThinningAmount = source.ThinningAmount;
            SlopeAngle = source.SlopeAngle;
            Attachment = source.Attachment;
            Castellated = source.Castellated;
        }

        public MaterialSelectionBase MaterialPicker { get; private set; }

        public MemberType MaterialMemberType { get; private set; }

        public MemberReduction Reductions { get; private set; }

        /// <summary>True when the member is fabricated from the wall's primary face.</summary>
        public bool FabricateFromPrimarySide { get; private set; }

        /// <summary>How far in from the face it is fabricated from the member lies.</summary>
        public float OffsetFromFabricationSide { get; private set; }

        public OrientationModification MbrOrientationModification { get; private set; }

        public WallMemberProductionStyle ProductionStyle { get; private set; }

        /// <summary>The member's size across the wall: as given, or the material's as turned.</summary>
        public float ThinDepth
        {
            get { return thinDepth < 0f ? MaterialSize(true) : thinDepth; }
        }

        /// <summary>The member's size in the wall's elevation: as given, or the material's as turned.</summary>
        public float ThinWidth
        {
            get { return thinWidth < 0f ? MaterialSize(false) : thinWidth; }
        }

        /// <summary>True when a size is given that differs from the material's as turned.</summary>
        public bool IsThinned
        {
            get
            {
                return thinDepth >= 0f && Math.Abs(thinDepth - MaterialSize(true)) > Units.ToleranceDistance ||
                       thinWidth >= 0f && Math.Abs(thinWidth - MaterialSize(false)) > Units.ToleranceDistance;
            }
        }

        public ThinDepthFixedSideType ThinDepthFixedSide { get; private set; }

        public ThinWidthFixedSideType ThinWidthFixedSide { get; private set; }

        public float ThinningAmount { get; private set; }

        /// <summary>The angle of a sloped member (a sloped sill), in radians.</summary>
        public float SlopeAngle { get; private set; }

        public Attachment Attachment { get; private set; }

        public bool Castellated { get; private set; }

        /// <summary>
        /// True when the orientation turns the material a quarter: its width across the wall and
        /// its depth in the wall's elevation.
        /// </summary>
        public static bool IsTurned(OrientationModification orientation)
        {
            switch (orientation)
            {
                case OrientationModification.Flat:
                case OrientationModification.BuildEdgeUp:
                case OrientationModification.FlipRight:
                case OrientationModification.FaceRight:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A member's size across the wall and in the wall's elevation from its material as the
        /// orientation turns it (0 when no material is chosen).
        /// </summary>
        public static void CalculateThinnedDimensions(MaterialSelectionBase material, OrientationModification orientation, out float thinDepth, out float thinWidth)
        {
            IMaterial selected = material == null ? null : material.SelectedInstanceMaterial;
            float depth = selected == null ? 0f : selected.ActualDepth;
            float width = selected == null ? 0f : selected.ActualWidth;
            thinDepth = IsTurned(orientation) ? width : depth;
            thinWidth = IsTurned(orientation) ? depth : width;
        }

        private float MaterialSize(bool acrossWall)
        {
            float depth, width;
            CalculateThinnedDimensions(MaterialPicker, MbrOrientationModification, out depth, out width);
            return acrossWall ? depth : width;
        }

        public static WallMemberProperties NewInstance(MaterialSelectionBase material, MemberType type, MemberReduction reductions,
            bool useFabricationSide, float offset, OrientationModification orientation, WallMemberProductionStyle style,
            float thinDepth, float thinWidth, ThinDepthFixedSideType thinDepthFixedSide, ThinWidthFixedSideType thinWidthFixedSide,
            float thinningAmount, Attachment attachment, bool castellated)
        {
            return new WallMemberProperties
            {
                MaterialPicker = material,
                MaterialMemberType = type,
                Reductions = reductions,
                FabricateFromPrimarySide = useFabricationSide,
                OffsetFromFabricationSide = offset,
                MbrOrientationModification = orientation,
                ProductionStyle = style,
                thinDepth = thinDepth,
                thinWidth = thinWidth,
                ThinDepthFixedSide = thinDepthFixedSide,
                ThinWidthFixedSide = thinWidthFixedSide,
                ThinningAmount = thinningAmount,
                Attachment = attachment,
                Castellated = castellated
            };
        }

        public static WallMemberProperties NewInstance(MaterialSelectionBase material, MemberType type, MemberReduction reductions,
            bool useFabricationSide, float offset, OrientationModification orientation, float thinDepth, float thinWidth,
            float slopeAngle, WallMemberProductionStyle style)
        {
            WallMemberProperties props = NewInstance(material, type, reductions, useFabricationSide, offset, orientation, thinDepth, thinWidth, style);
            props.SlopeAngle = slopeAngle;
            return props;
        }

        public static WallMemberProperties NewInstance(MaterialSelectionBase material, MemberType type, MemberReduction reductions,
            bool useFabricationSide, float offset, OrientationModification orientation, WallMemberProductionStyle style,
            float thinDepth = CalculateThinning, float thinWidth = CalculateThinning)
        {
            return NewInstance(material, type, reductions, useFabricationSide, offset, orientation, style, thinDepth, thinWidth,
                ThinDepthFixedSideType.Default, ThinWidthFixedSideType.Default, 0f, default(Attachment), false);
        }

        public static WallMemberProperties NewInstance(MaterialSelectionBase material, MemberType type, MemberReduction reductions,
            bool useFabricationSide, float offset, OrientationModification orientation, float thinDepth, float thinWidth,
            WallMemberProductionStyle style = WallMemberProductionStyle.None)
        {
            return NewInstance(material, type, reductions, useFabricationSide, offset, orientation, style, thinDepth, thinWidth);
        }

        public static WallMemberProperties NewInstance(MaterialSelectionBase material, MemberType type, MemberReduction reductions,
            bool useFabricationSide, OrientationModification orientation, float slopeAngle, WallMemberProductionStyle style)
        {
            WallMemberProperties props = NewInstance(material, type, reductions, useFabricationSide, 0f, orientation, style);
            props.SlopeAngle = slopeAngle;
            return props;
        }

        public static WallMemberProperties NewInstance(MaterialSelectionBase material, MemberType type, MemberReduction reductions,
            bool useFabricationSide, OrientationModification orientation, WallMemberProductionStyle style)
        {
            return NewInstance(material, type, reductions, useFabricationSide, 0f, orientation, style);
        }

        public static WallMemberProperties NewInstance(MaterialSelectionBase material, MemberType type, MemberReduction reductions,
            bool useFabricationSide = true, float offset = 0f)
        {
            return NewInstance(material, type, reductions, useFabricationSide, offset, OrientationModification.None, WallMemberProductionStyle.None);
        }

        /// <summary>The same settings fabricated from the other given face.</summary>
        public static WallMemberProperties NewInstance(WallMemberProperties source, bool useFabricationSide)
        {
            return new WallMemberProperties(source) { FabricateFromPrimarySide = useFabricationSide };
        }

        /// <summary>The same settings set in from their face by the given thickness (the sheathing
        /// a strip brace's members are applied against).</summary>
        public static WallMemberProperties NewInstance(WallMemberProperties source, float offsetFromFabricationSide)
        {
            return new WallMemberProperties(source) { OffsetFromFabricationSide = offsetFromFabricationSide };
        }

        /// <summary>The same settings from the given face, set in from it by the rebate (the
        /// thickness of the sheet zone against it).</summary>
        public static WallMemberProperties NewInstance(WallMemberProperties source, bool useFabricationSide, float rebate)
        {
            return new WallMemberProperties(source) { FabricateFromPrimarySide = useFabricationSide, OffsetFromFabricationSide = rebate };
        }

        /// <summary>The same settings of another material; sizes not given follow it.</summary>
        public static WallMemberProperties NewInstance(WallMemberProperties source, MaterialSelectionBase material)
        {
            return new WallMemberProperties(source) { MaterialPicker = material };
        }

        /// <summary>The same settings of another material, turned as given (a member thinned to
        /// another material).</summary>
        public static WallMemberProperties NewInstance(WallMemberProperties source, MaterialSelectionBase material, OrientationModification orientation)
        {
            return new WallMemberProperties(source) { MaterialPicker = material, MbrOrientationModification = orientation };
        }

        /// <summary>The same settings for another member type.</summary>
        public static WallMemberProperties NewInstance(WallMemberProperties source, MemberType type)
        {
            return new WallMemberProperties(source) { MaterialMemberType = type };
        }

        /// <summary>The same settings thinned to the given sizes.</summary>
        public static WallMemberProperties NewInstance(WallMemberProperties source, float thinDepth, float thinWidth)
        {
            return new WallMemberProperties(source) { thinDepth = thinDepth, thinWidth = thinWidth };
        }

        /// <summary>The same settings thinned to the given sizes with the given cuts, each size
        /// thinned from the given side.</summary>
        public static WallMemberProperties NewInstance(WallMemberProperties source, MemberReduction reductions, float thinDepth, float thinWidth,
            ThinDepthFixedSideType thinDepthFixedSide, ThinWidthFixedSideType thinWidthFixedSide)
        {
            return new WallMemberProperties(source)
            {
                Reductions = reductions,
                thinDepth = thinDepth,
                thinWidth = thinWidth,
                ThinDepthFixedSide = thinDepthFixedSide,
                ThinWidthFixedSide = thinWidthFixedSide
            };
        }

        /// <summary>
        /// A block whose sizes no longer match its material's (an infill block cut short to the
        /// space left, a thin blocking piece): it keeps its left end and is cut at its right, as
        /// the blocks are laid from the left.
        /// </summary>
        public static WallMemberProperties UpdateThinWidthAndDepthFixedSideType(WallMemberProperties source)
        {
            if (!source.IsThinned)
                return source;
            return new WallMemberProperties(source) { ThinWidthFixedSide = ThinWidthFixedSideType.Left };
        }
    }
}
