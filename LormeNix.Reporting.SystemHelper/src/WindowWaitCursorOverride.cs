using System.Windows;
using System.Windows.Input;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Shows the wait cursor over one window while it loads or works, and puts back the cursor the
    /// window had before.
    /// </summary>
    public class WindowWaitCursorOverride
    {
        private readonly FrameworkElement _window;
        private Cursor _originalCursor;
        private bool _applied;

        public WindowWaitCursorOverride(FrameworkElement window)
        {
            _window = window;
        }

        /// <summary>Shows the wait cursor; the cursor shown before is kept for the first call only.</summary>
        public void ApplyWaitCursor()
        {
            if (!_applied)
            {
                _originalCursor = _window.Cursor;
                _applied = true;
            }

            _window.Cursor = Cursors.Wait;
        }

        /// <summary>Puts back the cursor the window had before the wait cursor.</summary>
        public void RestoreOriginalCursor()
        {
            if (_applied)
            {
                _window.Cursor = _originalCursor;
                _applied = false;
            }
        }
    }
}
