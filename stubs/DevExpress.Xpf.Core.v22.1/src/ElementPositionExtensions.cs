// Stand-in for the DevExpress core's element position helper: where an element's top left corner
// lies in another element's coordinates.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class ElementPositionExtensions
    {
        public static Point GetPosition(this UIElement element, UIElement relativeTo)
        {
            return element.TranslatePoint(new Point(0, 0), relativeTo);
        }
    }
}
