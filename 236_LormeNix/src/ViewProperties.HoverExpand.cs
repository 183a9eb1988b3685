namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How fast a docked window or the minimized ribbon opens and closes again when the mouse
    /// hovers over it (part 020's CommandInterface turns it into the show and hide timeouts).
    /// </summary>
    public enum HoverExpandSpeed
    {
        Slow,
        Medium,
        Fast
    }
}

namespace LormeNix.DisplayProperties
{
    // The main window's hover settings (part 020's CommandInterface reads them; written from its
    // callers, no part declares them).
    public partial class ViewProperties
    {
        /// <summary>
        /// Whether an auto-hidden docked window opens when the mouse hovers over its tab (and closes
        /// when it loses the focus); on by default.
        /// </summary>
        public bool DockedWindowHoverExpand { get; set; } = true;

        /// <summary>
        /// How fast an auto-hidden docked window opens and closes on hover; medium by default.
        /// </summary>
        public Daldaren.Shared.DisplayProperties.HoverExpandSpeed DockedWindowExpandSpeed { get; set; } = Daldaren.Shared.DisplayProperties.HoverExpandSpeed.Medium;

        /// <summary>
        /// Whether the minimized ribbon opens when the mouse hovers over a tab; on by default.
        /// </summary>
        public bool RibbonHoverExpand { get; set; } = true;

        /// <summary>
        /// How fast the minimized ribbon opens and closes on hover; medium by default.
        /// </summary>
        public Daldaren.Shared.DisplayProperties.HoverExpandSpeed RibbonExpandSpeed { get; set; } = Daldaren.Shared.DisplayProperties.HoverExpandSpeed.Medium;

        /// <summary>
        /// Whether the mouse wheel over the ribbon steps through its tabs; on by default.
        /// </summary>
        public bool MouseWheelRibbonTabScrolling { get; set; } = true;
    }
}
