/*
 * Represents a text mark on a numbered face of a member, spanning LocationX to EndLocationX, with
 * flags describing the member it attaches to. The main constructor sets those flags to false, the
 * type to an empty string and the alignment to Width. The copy constructor copies every property
 * one by one. ShiftHorizontal, FlipHorizontalPosition and FlipHorizontalHalfStudMarks all change
 * the mark in place rather than returning a new one.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;

namespace LormeNix.Production.Output
{
    public class LayoutPrintMark
    {

        /// <summary>
        /// Constructor that helps to populate all the properties
        /// </summary>
        /// <param name="face"></param>
        /// <param name="locationX"></param>
        /// <param name="endLocationX"></param>
        /// <param name="text"></param>
        /// <param name="wallMemberAttachment"></param>
        public LayoutPrintMark(int face, double locationX, double endLocationX, string text, OutputMarkCategory wallMemberAttachment)
        {
            Face = face;
            LocationX = locationX;
            Text = text;
            EndLocationX = endLocationX;
            AttachedMemberIsPost = false;
            AttachedMemberIsFlat = false;
            MarkAttachedMemberExtents = false;
            AttachedMemberIsRaked = false;
            AttachedMemberType = String.Empty;
            AttachedMemberAlignment = PieceFeatureAlignment.Width;
            MarkCategory = wallMemberAttachment;
            AttachedMemberIsStaggered = false;
        }

        public int Face { get; set; }

        public double LocationX { get; set; }

        public double EndLocationX { get; set; }

        public String Text { get; set; }

        public bool AttachedMemberIsPost { get; set; }

        public bool AttachedMemberIsFlat { get; set; }

        public bool MarkAttachedMemberExtents { get; set; }

        public bool AttachedMemberIsRaked { get; set; }

        public String AttachedMemberType { get; set; }

        public PieceFeatureAlignment AttachedMemberAlignment { get; set; }

        public bool AttachedMemberIsStaggered { get; set; }

        public OutputMarkCategory MarkCategory { get; set; }

        /// <summary>
        /// Adjusts the horizontal spacing marks by the distance specified in the parameters.
        /// </summary>
        /// <param name="positionDelta">Distance in inches to shift the start and end position of the print mark.</param>
        internal void ShiftHorizontal(double positionDelta)
        {
            // Both ends move by the same delta, so the span length EndLocationX - LocationX stays
            // the same.
            LocationX += positionDelta;
            EndLocationX += positionDelta;
        }

        internal void FlipHorizontalPosition(double markedMemberLength)
        {
            // Mirroring about the member length swaps which end is which. For length 96, a mark
            // from 10 to 13.5 becomes 96 - 13.5 = 82.5 to 96 - 10 = 86, so the new start comes
            // from the old end.
            var newStart = markedMemberLength - EndLocationX;
            var newEnd = markedMemberLength - LocationX;

            // Arrow characters are only swapped in text that contains '='. Any other text keeps
            // its characters and only takes the mirrored span.
            if (Text.Contains("="))
            {
                // Only one direction is replaced per call, with '<' checked first. Text holding
                // both characters therefore ends up with only '>'.
                if (Text.Contains("<"))
                {
                    Text = Text.Replace("<", ">");
                }
                else if (Text.Contains(">"))
                {
                    Text = Text.Replace(">", "<");
                }

                // For a mark whose text now has '<', the start is moved to 5.5 before the new end,
                // since newStart + (newEnd - newStart - 5.5) reduces to newEnd - 5.5. With the
                // numbers above, 86 - 5.5 gives a start of 80.5 whatever the original span was.
                if (Text.Contains("<"))
                {
                    newStart += (newEnd - newStart - 5.5);
                }
            }

            LocationX = newStart;
            EndLocationX = newEnd;
        }

        internal void FlipHorizontalHalfStudMarks()
        {
            // Brackets are swapped one direction at a time, with '[' checked first, so text
            // holding both ends up with only ']'. The position is not touched here, only the text.
            if (Text.Contains("["))
            {
                Text = Text.Replace("[", "]");
            }
            else if(Text.Contains("]"))
            {
                Text = Text.Replace("]", "[");
            }
        }

        /// <summary>
        /// Performs a deep copy of the other LayoutPrintMark
        /// </summary>
        /// <param name="other">The LayoutPrintMark to perform the copy from.</param>
        public LayoutPrintMark(LayoutPrintMark other)
        {
            Face = other.Face;
            LocationX = other.LocationX;
            Text = other.Text;
            EndLocationX = other.EndLocationX;

            AttachedMemberIsPost = other.AttachedMemberIsPost;
            AttachedMemberIsFlat = other.AttachedMemberIsFlat;
            MarkAttachedMemberExtents = other.MarkAttachedMemberExtents;
            AttachedMemberIsRaked = other.AttachedMemberIsRaked;
            AttachedMemberType = other.AttachedMemberType;
            AttachedMemberAlignment = other.AttachedMemberAlignment;
            MarkCategory = other.MarkCategory;
            AttachedMemberIsStaggered = other.AttachedMemberIsStaggered;
        }
    }
}
