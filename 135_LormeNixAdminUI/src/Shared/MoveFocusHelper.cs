using System.Windows;
using System.Windows.Input;

namespace LormeNix.Admin.UI.Shared
{
    /// <summary>
    /// Moves keyboard focus out of a control to the next element in tab order, or the previous
    /// one (as Shift+Tab does).
    /// </summary>
    internal static class MoveFocusHelper
    {
        public static bool MoveFocus(UIElement element, bool backwards)
        {
            return element != null
                && element.MoveFocus(new TraversalRequest(backwards ? FocusNavigationDirection.Previous : FocusNavigationDirection.Next));
        }
    }
}
