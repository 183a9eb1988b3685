using System;
using Daldaren.Member;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What part 204's wall members read of their settings beside WallMemberProperties.cs: how the
    /// member's material lies (turned flat or standing as made), whether it is let into the
    /// members it crosses, and the fixed sides and cut of a member thinned to new sizes.
    /// </summary>
    public partial class WallMemberProperties
    {
        /// <summary>
        /// How the member lies as its orientation turns its material: flat when turned a quarter
        /// (its width across the wall), else standing (its depth across the wall).
        /// </summary>
        public MemberOrientation ActualOrientation
        {
            get { return IsTurned(MbrOrientationModification) ? MemberOrientation.Flat : MemberOrientation.Vertical; }
        }

        /// <summary>
        /// How the member's material lies in the wall's elevation: on its side (horizontal) when
        /// the orientation turns it, else upright (vertical).
        /// </summary>
        public MemberOrientation MaterialOrientation
        {
            get { return IsTurned(MbrOrientationModification) ? MemberOrientation.Horizontal : MemberOrientation.Vertical; }
        }

        /// <summary>
        /// True when the member is let into (notches) the members it crosses: a let-in brace.
        /// </summary>
        public bool Notch
        {
            get { return MaterialMemberType == MemberType.LBrace; }
        }

        /// <summary>
        /// The fixed sides and cut of the member thinned to the given sizes: a size smaller than
        /// the material's (as turned) keeps the side it was thinned from, a full size has none;
        /// a member smaller in either size is cut Thinned, else it keeps its cut (a Thinned cut
        /// no longer applies).
        /// </summary>
        public void UpdatePropertiesForThinnedMembers(float newDepth, float newWidth,
            ThinWidthFixedSideType widthFixedSide, ThinDepthFixedSideType depthFixedSide,
            out ThinDepthFixedSideType newDepthFixedSide, out ThinWidthFixedSideType newWidthFixedSide,
            out MemberReduction newMemberReduction)
        {
            float materialDepth, materialWidth;
            CalculateThinnedDimensions(MaterialPicker, MbrOrientationModification, out materialDepth, out materialWidth);
            bool depthThinned = newDepth < materialDepth - Units.ToleranceDistance;
            bool widthThinned = newWidth < materialWidth - Units.ToleranceDistance;

            newDepthFixedSide = depthThinned ? depthFixedSide : ThinDepthFixedSideType.None;
            newWidthFixedSide = widthThinned ? widthFixedSide : ThinWidthFixedSideType.None;
            if (depthThinned || widthThinned)
                newMemberReduction = MemberReduction.Thinned;
            else
                newMemberReduction = Reductions == MemberReduction.Thinned ? MemberReduction.None : Reductions;
        }
    }
}
