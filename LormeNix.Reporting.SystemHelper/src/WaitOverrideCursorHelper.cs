using System;
using System.Windows;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Shows the wait cursor over a window for the scope of a using block, and puts back the cursor
    /// it had before.
    /// </summary>
    public sealed class WaitOverrideCursorHelper : IDisposable
    {
        private readonly WindowWaitCursorOverride _override;

        public WaitOverrideCursorHelper(FrameworkElement window)
        {
            if (window != null)
            {
                _override = new WindowWaitCursorOverride(window);
                _override.ApplyWaitCursor();
            }
        }

        public void Dispose()
        {
            _override?.RestoreOriginalCursor();
        }
    }
}
