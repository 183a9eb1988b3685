using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// The look of the main program's ribbon, menus and tabs (ViewProperties.UIStyle; part 020's
    /// status bar draws its gradient only in the standard look, LormeNix.UI.UIStyle picks the
    /// DotNetBar styles from it).
    /// </summary>
    public enum LormeNixUIStyle
    {
        Standard,
        Metro
    }

    public partial class ViewProperties
    {
        /// <summary>
        /// Whether a command's tooltip shows its longer online description, and stays up a little
        /// after the mouse leaves (part 020).
        /// </summary>
        public bool UseExpandedHoverOver { get; set; } = true;

        /// <summary>
        /// The look of the main program (part 020).
        /// </summary>
        public LormeNixUIStyle UIStyle { get; set; } = LormeNixUIStyle.Standard;
    }
}
