using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.Utilities.MathHelper;
using String = System.String;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Specify the alignment of the text at top right or bottom left corner
    /// </summary>
    internal static class TextAlignment
    {
        /// <summary>
        /// Update Current Position
        /// </summary>
        public const uint UpdateCP = 1;

        // Horizontal
        
        /// <summary>
        /// Align to the left of the bounding rectangle
        /// </summary>
        public const uint Left = 0;

        ///<summary>
        /// Align the text with the right of bounding rectangle
        /// </summary>
        public const uint Right = 2;

        /// <summary>
        /// Align the text with the center of the bounding rectangle
        /// </summary>
        public const uint Center = 6;

        // Vertical

        /// <summary>
        /// Align the text top of the bounding rectangle
        /// </summary>
        public const uint Top = 0;

        /// <summary>
        /// Align the text at the bottom of the bounding rectangle
        /// </summary>
        public const uint Bottom = 8;

        /// <summary>
        /// Align the text at the baseline of the bounding rectangle
        /// </summary>
        public const uint BaseLine = 24;

        /// <summary>
        /// An horizontal mask
        /// </summary>
        public const uint HorizontalMask = 0xFFFFFFF8;

        /// <summary>
        /// A vertical mask
        /// </summary>
        public const uint VerticalMask = 0xFFFFFFE7;

        /// <summary>
        /// Align the text with the vertical middle of the bounding rectangle (the bit that tells
        /// BaseLine from Bottom).
        /// </summary>
        public const uint Middle = 16;

        // The same alignments under the names that the drawing code also uses.
        public const uint TextCenter = Center;
        public const uint TextTop = Top;
        public const uint TextBottom = Bottom;
        public const uint HorizontalLeft = Left;
        public const uint HorizontalRight = Right;
        public const uint HorizontalCenter = Center;
        public const uint VerticalCenter = Middle;

        /// <summary>
        /// Center (6) covers both horizontal bits, so Left 0, Right 2 and Center 6 are told apart
        /// by masking with it.
        /// </summary>
        public static bool IsHorzontalSet(uint alignment, uint position)
        {
            // Because Left is 0, passing Left is true only when neither horizontal bit is set.
            return ((alignment & TextAlignment.Center) == position);
        }

        /// <summary>
        /// BaseLine (24) covers both vertical bits, so Top 0, Bottom 8 and BaseLine 24 are
        /// distinguished. Bottom alone matches only when bit 16 is clear.
        /// </summary>
        public static bool IsVerticalSet(uint alignment, uint position)
        {
            return ((alignment & TextAlignment.BaseLine) == position);
        }

        
    }

    /// <summary>
    /// Holds the vertical measurements of a font.
    /// </summary>
    internal class TextMetrics
    {
        private double _ascent;
        private double _internalLeading;
        private double _height;

        public double Ascent
        {
            get { return _ascent; }
            set { _ascent = value; }
        }

        public double InternalLeading
        {
            get { return _internalLeading; }
            set { _internalLeading = value; }
        }

        public double Height
        {
            get { return _height; }
            set { _height = value; }
        }
    }

}
