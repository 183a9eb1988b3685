using System;

// The view settings part 020's drawing views read: the pick aperture, when a job closes with its
// views, and how hovered entities are shown (written from part 020's callers; no part declares
// them).
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// When closing a view closes its job: never, with its last view, or with its preferred view.
    /// </summary>
    public enum CloseJobActionType
    {
        DoNotClose,
        CloseWithLastView,
        CloseWithPreferredView
    }

    /// <summary>
    /// When a hovered entity's pop-ups are shown: never, while it is being edited, or always.
    /// </summary>
    public enum HoverOverDisplays
    {
        Off,
        OnWhenEdit,
        OnAlways
    }
}

namespace LormeNix.DisplayProperties
{
    using Daldaren.Shared.DisplayProperties;

    public partial class ViewProperties
    {
        private int apertureSize = 10;

        /// <summary>
        /// The pick aperture, in pixels round the cursor (10 by default).
        /// </summary>
        public int ApertureSize
        {
            get { return apertureSize; }
            set { apertureSize = System.Math.Max(1, value); }
        }

        /// <summary>
        /// When closing a view closes its job.
        /// </summary>
        public CloseJobActionType CloseJobAction { get; set; } = CloseJobActionType.CloseWithLastView;

        /// <summary>
        /// Whether the primitives of the hovered entity are highlighted as a selection preview.
        /// </summary>
        public bool HoverOverHighlightSelectionPreview { get; set; } = true;

        /// <summary>
        /// When a hovered entity's pop-ups are shown.
        /// </summary>
        public HoverOverDisplays HoverOverDisplay { get; set; } = HoverOverDisplays.OnWhenEdit;
    }
}
