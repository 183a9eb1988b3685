/*
 * Common UserControl base type that ActiveViewDetector looks for when resolving views.
 */
using System.Windows.Controls;

namespace LormeNix.Reporting.View
{
    public class BaseUserControl : UserControl
    {
        public BaseUserControl()
            : base()
        {
        }
    }
}
