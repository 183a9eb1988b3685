namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum ImageAlignment
    {
        /// <summary>
        /// TopLeft is the first member, so an unset alignment reads as TopLeft.
        /// </summary>
        TopLeft,
        TopCentre,
        TopRight,
        MiddleLeft,
        Centre,
        MiddleRight,
        BottomLeft,
        BottomCentre,
        BottomRight,
        Inherited,
        /// <summary>
        /// Tiled over the whole area rather than placed once.
        /// </summary>
        Repeat
    }
}
