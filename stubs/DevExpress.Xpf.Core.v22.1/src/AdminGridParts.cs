// Stand-in for the DevExpress.Xpf.Core.v22.1 parts that the admin matrix grid (part 135) uses: the
// text editor settings of a column (copied onto the text editor it makes) and the panel that stacks
// the column headers in their visible order.
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors.Settings
{
    public enum EditSettingsHorizontalAlignment
    {
        Default,
        Left,
        Right,
        Center,
        Stretch,
    }

    public class TextEditSettings : BaseEditSettings
    {
        public EditSettingsHorizontalAlignment HorizontalContentAlignment { get; set; }

        public bool MaskUseAsDisplayFormat { get; set; }

        public CultureInfo MaskCulture { get; set; }

        public bool AllowNullInput { get; set; }

        protected override void AssignToEditCore(IBaseEdit edit)
        {
            if (edit is TextEdit textEdit)
            {
                textEdit.MaskUseAsDisplayFormat = MaskUseAsDisplayFormat;
                textEdit.AllowNullInput = AllowNullInput;
                if (HorizontalContentAlignment != EditSettingsHorizontalAlignment.Default)
                {
                    textEdit.HorizontalContentAlignment = (HorizontalAlignment)System.Enum.Parse(typeof(HorizontalAlignment), HorizontalContentAlignment.ToString());
                }
            }
        }
    }
}

namespace DevExpress.Xpf.Core
{
    /// <summary>A stack panel whose children stand in their visible index order (the column headers).</summary>
    public class StackVisibleIndexPanel : StackPanel
    {
    }
}

namespace DevExpress.Xpf.Core.Native
{
    public static partial class LayoutHelper
    {
        /// <summary>The first element, the root or below it in the visual tree, that has the name; null where none has.</summary>
        public static FrameworkElement FindElementByName(DependencyObject root, string name)
        {
            return FindElement(root, element => element.Name == name);
        }

        /// <summary>The first element, the root or below it in the visual tree (depth first), that matches; null where none does.</summary>
        public static FrameworkElement FindElement(DependencyObject root, System.Predicate<FrameworkElement> predicate)
        {
            if (root == null)
            {
                return null;
            }
            if (root is FrameworkElement element && predicate(element))
            {
                return element;
            }
            int count = root is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetChildrenCount(root) : 0;
            for (int i = 0; i < count; i++)
            {
                var found = FindElement(System.Windows.Media.VisualTreeHelper.GetChild(root, i), predicate);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
