/*
 * Scroll viewer whose class-wide binding for ScrollBar.ScrollToHorizontalOffsetCommand treats the
 * command parameter as a relative step rather than an absolute position.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// Replacement for the normal ScrollViewer.
    /// </summary>
    public class ItemScrollViewer : ScrollViewer
    {
        #region Constructor
        static ItemScrollViewer()
        {
            AddCommandBinding();
        }
        #endregion

        #region Private Methods
        private static void AddCommandBinding()
        {
            CommandManager.RegisterClassCommandBinding(typeof(ItemScrollViewer),
                new CommandBinding(ScrollBar.ScrollToHorizontalOffsetCommand, OnScrollCommand));
        }

        /// <summary>
        /// The parameter is parsed from its string form and added to the current offset, so at
        /// offset 100 a parameter of "-20" scrolls to 80; a parameter that does not parse does
        /// nothing.
        /// </summary>
        private static void OnScrollCommand(object target, ExecutedRoutedEventArgs args)
        {
            ScrollViewer scrollViewer = target as ScrollViewer;
            double offset;

            if (double.TryParse(args.Parameter.ToString(), out offset) && scrollViewer != null)
            {
                scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset + offset);
            }
        }

        #endregion

    }
}
