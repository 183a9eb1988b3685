// Stand-in for the DevExpress.Xpf.Core.v22.1 members that part 135's matrix view uses: the tab
// control (its tab header template and its own selection event) and the theme name a control
// is given in XAML.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class TabControlSelectionChangedEventArgs : System.EventArgs
    {
    }

    public delegate void TabControlSelectionChangedEventHandler(object sender, TabControlSelectionChangedEventArgs e);

    /// <summary>A tab control whose tab headers are drawn by ItemHeaderTemplate.</summary>
    public class DXTabControl : TabControl
    {
        public static readonly DependencyProperty ItemHeaderTemplateProperty =
            DependencyProperty.Register("ItemHeaderTemplate", typeof(DataTemplate), typeof(DXTabControl),
                new PropertyMetadata(null, (d, e) => ((DXTabControl)d).ItemTemplate = (DataTemplate)e.NewValue));

        public DataTemplate ItemHeaderTemplate
        {
            get { return (DataTemplate)GetValue(ItemHeaderTemplateProperty); }
            set { SetValue(ItemHeaderTemplateProperty, value); }
        }

        /// <summary>Raised when another tab is selected.</summary>
        public new event TabControlSelectionChangedEventHandler SelectionChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectionChanged?.Invoke(this, new TabControlSelectionChangedEventArgs());
        }
    }

    public static class ThemeManager
    {
        public static readonly DependencyProperty ThemeNameProperty =
            DependencyProperty.RegisterAttached("ThemeName", typeof(string), typeof(ThemeManager),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static string GetThemeName(DependencyObject element)
        {
            return (string)element.GetValue(ThemeNameProperty);
        }

        public static void SetThemeName(DependencyObject element, string value)
        {
            element.SetValue(ThemeNameProperty, value);
        }
    }
}
