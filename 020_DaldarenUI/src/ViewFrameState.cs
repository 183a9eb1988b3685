using System;
using Daldaren.Shared;

// The saved state of a peripheral view window (a second frame showing one kind of view) kept in the
// UI settings (written from the application frame's calls; no part declares it).
namespace Daldaren.UI
{
    [Serializable]
    public class ViewFrameState
    {
        public ViewFrameState()
        {
        }

        /// <summary>
        /// A copy of the state.
        /// </summary>
        public ViewFrameState(ViewFrameState source)
        {
            if (source == null)
                return;
            Name = source.Name;
            ViewType = source.ViewType;
            Visible = source.Visible;
            MinimizeRibbon = source.MinimizeRibbon;
            SearchRibbonVisible = source.SearchRibbonVisible;
            SearchRibbonDropdownVisible = source.SearchRibbonDropdownVisible;
            TabStripDockedBottom = source.TabStripDockedBottom;
        }

        public string Name { get; set; }

        /// <summary>
        /// The kind of view the window shows (one window state per kind).
        /// </summary>
        public ViewType ViewType { get; set; }

        /// <summary>
        /// False for a window closed by the user (not opened again at start).
        /// </summary>
        public bool Visible { get; set; }

        public bool MinimizeRibbon { get; set; }

        public bool SearchRibbonVisible { get; set; }

        public bool SearchRibbonDropdownVisible { get; set; }

        public bool TabStripDockedBottom { get; set; }
    }
}
