using LormeNix.DisplayProperties;
using LormeNix.Geometry;
using LormeNix.Geometry.Interfaces;
using LormeNix.Persistence.Utilities;
using LormeNix.Shared;
using Daldaren.LocalizedStrings;

namespace Daldaren.Entity
{
    /// <summary>
    /// Declares the symbol for Section cut label symbol representation
    /// </summary>
    public enum SectionCutLabelSymbol
    {
        /// <summary>
        /// Rectangle
        /// </summary>
        [LocDisplayName(Strings.ID.Rectangle)]
        Rectangle,
        /// <summary>
        /// Circle
        /// </summary>
        [LocDisplayName(Strings.ID.Circle)]
        Circle,
        /// <summary>
        /// Triangle
        /// </summary>
        [LocDisplayName(Strings.ID.Triangle)]
        Triangle,
        /// <summary>
        /// Pentagon
        /// </summary>
        [LocDisplayName(Strings.ID.Pentagon)]
        Pentagon,
        /// <summary>
        /// Hexagon
        /// </summary>
        [LocDisplayName(Strings.ID.Hexagon)]
        Hexagon,
        /// <summary>
        /// None
        /// </summary>
        [LocDisplayName(Strings.ID.None)]
        None,
        /// <summary>
        /// Draws a triangle together with a circle. Its implicit value follows None, so it and the
        /// entries below it keep their numbers only while earlier members stay in place; add new
        /// shapes at the end.
        /// </summary>
        [LocDisplayName(Strings.ID.TriangleAndCircle)]
        TriangleAndCircle,
        /// <summary>
        /// Draws a triangle together with a circle that is split.
        /// </summary>
        [LocDisplayName(Strings.ID.TriangleAndSplitCircle)]
        TriangleAndSplitCircle,
        /// <summary>
        /// Draws a filled arrow.
        /// </summary>
        [LocDisplayName(Strings.ID.FilledArrow)]
        FilledArrow
    }
}
