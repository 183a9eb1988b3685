using System;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a wood wall lays out its common studs: spacing, ply, where the layout starts and which
    /// way it runs, and what it aligns to. The settings do not change once made; each New gives a
    /// copy with one setting replaced (part 204's walls and part 320's factory set them so).
    /// </summary>
    [Serializable]
    public sealed class CommonStudProperties
    {
        /// <summary>The setting a New call replaces.</summary>
        public enum Property
        {
            StudSpacing,
            MatTallStuds,
            StudLayout,
            StudLayoutDirection,
            Alignment,
            AlignmentEntityID,
            StudPly,
            FirstStudLocation,
        }

        public enum StudLayout
        {
            Single16,
            Single19_2,
            TwoXFour,
            Staggered92Mils,
            Staggered150Mils,
            SingleDiagonalMember,
            Outside,
            Secondary,
            MaximumCommonStudSpacing
        }

        public enum StudLayoutDirection
        {
            LeftToRight,
            RightToLeft,
            Left,
            Right,
            Center,
            Centers,
            BothEnds,
            EvenStudCount,
            TowardsFirstStud,
            AwayFromFirstStud,
            LongEdgeDown,
        }

        public enum StudAlignment
        {
            Independant,
            Aligned,
            StartAtLeftRightEnd
        }

        /// <summary>Where a run of studs starts across the wall.</summary>
        public enum WallSide
        {
            AtPad,
            Left,
            Right
        }

        /// <summary>Where the layout starts again after an opening.</summary>
        public enum RestudAfterOpening
        {
            RoughOpeningArea,
            TrimStudLocation
        }

        /// <summary>Where the layout starts again after a junction.</summary>
        public enum RestudAfterJunction
        {
            NotSpecified,
            FrameAround,
            FrameAroundPrimaryWall,
            FrameAroundSecondaryWall
        }

        /// <summary>The plies of alternating studs.</summary>
        public enum AlternatingPly
        {
            One,
            Two,
            Three
        }

        public CommonStudProperties()
        {
            StudPly = 1;
        }

        private CommonStudProperties(CommonStudProperties source)
        {
            StudSpacing = source.StudSpacing;
            MatTallStuds = source.MatTallStuds;
            Layout = source.Layout;
            LayoutDirection = source.LayoutDirection;
            Alignment = source.Alignment;
            AlignmentEntityID = source.AlignmentEntityID;
            StudPly = source.StudPly;
            FirstStudLocation = source.FirstStudLocation;
            AlternatePly = source.AlternatePly;
        }

        public float StudSpacing { get; private set; }

        /// <summary>The material of the studs taller than the common ones.</summary>
        public NonDesignMaterialSelection MatTallStuds { get; private set; }

        public StudLayout Layout { get; private set; }

        public StudLayoutDirection LayoutDirection { get; private set; }

        public StudAlignment Alignment { get; private set; }

        /// <summary>The wall whose studs this wall's line up with (empty when none).</summary>
        public Guid AlignmentEntityID { get; private set; }

        public int StudPly { get; private set; }

        /// <summary>The plies of every other stud where studs alternate (One: they do not differ).</summary>
        public AlternatingPly AlternatePly { get; private set; }

        /// <summary>The distance along the wall of the first common stud.</summary>
        public float FirstStudLocation { get; private set; }

        /// <summary>True when the studs are laid out staggered (either staggered layout).</summary>
        public bool IsStaggered => Layout == StudLayout.Staggered92Mils || Layout == StudLayout.Staggered150Mils;

        /// <summary>A copy of the settings with one setting replaced; a value of the wrong type
        /// throws.</summary>
        public static CommonStudProperties New(CommonStudProperties source, Property property, object value)
        {
            var result = new CommonStudProperties(source ?? new CommonStudProperties());
            switch (property)
            {
                case Property.StudSpacing:
                    result.StudSpacing = Convert.ToSingle(value);
                    break;
                case Property.MatTallStuds:
                    result.MatTallStuds = (NonDesignMaterialSelection)value;
                    break;
                case Property.StudLayout:
                    result.Layout = (StudLayout)value;
                    break;
                case Property.StudLayoutDirection:
                    result.LayoutDirection = (StudLayoutDirection)value;
                    break;
                case Property.Alignment:
                    result.Alignment = (StudAlignment)value;
                    break;
                case Property.AlignmentEntityID:
                    result.AlignmentEntityID = (Guid)value;
                    break;
                case Property.StudPly:
                    result.StudPly = Convert.ToInt32(value);
                    break;
                case Property.FirstStudLocation:
                    result.FirstStudLocation = Convert.ToSingle(value);
                    break;
            }
            return result;
        }

        /// <summary>A copy for the wall seen from its other end: a layout that runs from or
        /// towards one side runs from or towards the other.</summary>
        public static CommonStudProperties New_MirrorLRProps(CommonStudProperties source)
        {
            var result = new CommonStudProperties(source);
            switch (source.LayoutDirection)
            {
                case StudLayoutDirection.LeftToRight:
                    result.LayoutDirection = StudLayoutDirection.RightToLeft;
                    break;
                case StudLayoutDirection.RightToLeft:
                    result.LayoutDirection = StudLayoutDirection.LeftToRight;
                    break;
                case StudLayoutDirection.Left:
                    result.LayoutDirection = StudLayoutDirection.Right;
                    break;
                case StudLayoutDirection.Right:
                    result.LayoutDirection = StudLayoutDirection.Left;
                    break;
            }
            return result;
        }
    }
}
