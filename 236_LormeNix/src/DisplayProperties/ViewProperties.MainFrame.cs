// The view settings part 020's main frame reads: the grids' tool bar, one 3D or elevation view per
// job, the UCS icon, the absolute mouse position in the status bar, and the views a job opens with
// (written from part 020's callers; no part declares them).
namespace LormeNix.DisplayProperties
{
    public partial class ViewProperties
    {
        /// <summary>
        /// Whether the property grids show their tool bar.
        /// </summary>
        public bool DisplayPropertyGridToolBar { get; set; } = true;

        /// <summary>
        /// Whether a job shows a single 3D view: a new 3D view of the same renderer reuses the one
        /// open (docked in its container).
        /// </summary>
        public bool AllowOnlyOne3dView { get; set; } = true;

        /// <summary>
        /// Whether a job shows a single elevation view, reused for each elevation opened.
        /// </summary>
        public bool AllowOnlyOneElevationView { get; set; } = true;

        /// <summary>
        /// Whether the drawing views draw the UCS (axes) icon.
        /// </summary>
        public bool DrawUCSIcon { get; set; } = true;

        /// <summary>
        /// Whether the status bar shows the mouse position in world coordinates beside the
        /// position relative to the cursor's start point.
        /// </summary>
        public bool DisplayAbsoluteMousePosition { get; set; }

        /// <summary>
        /// Whether opening a job opens its plan with a 3D view (and the layout sheets), rather than
        /// only the view the job was opened for.
        /// </summary>
        public bool OpenViewsOnJobLoad { get; set; } = true;
    }
}
