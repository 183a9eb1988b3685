namespace LormeNix.Foundation.UI.Transitions
{
    /// <summary>
    /// Enums with the possible slide transitions (direction for bottom-type sliders).
    /// </summary>
    public enum SlideDirection
    {
        /// <summary>
        /// Used to indicate a slide transition from left to right
        /// </summary>
        LeftToRight = 0,

        /// <summary>
        /// Used to indicate a slide transition from right to left
        /// </summary>
        RightToLeft = 1,

        /// <summary>
        /// Used to indicate a slide transition from top to bottom
        /// </summary>
        TopToBottom = 2,

        /// <summary>
        /// Used to indicate a slide transition from bottom to top
        /// </summary>
        BottomToTop = 3,
    }
}
