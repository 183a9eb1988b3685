// Stand-in for DevExpress.Xpf.Core.Native.LayoutHelper: walks up the visual (else logical) tree.
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.Native
{
    public static partial class LayoutHelper
    {
        public static T FindParentObject<T>(DependencyObject child) where T : class
        {
            while (child != null)
            {
                if (child is T found)
                {
                    return found;
                }
                child = child is Visual || child is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(child)
                    : LogicalTreeHelper.GetParent(child);
            }
            return null;
        }
    }
}
