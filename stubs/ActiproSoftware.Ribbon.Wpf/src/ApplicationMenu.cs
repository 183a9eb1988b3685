// Stand-in for ActiproSoftware.Ribbon.Wpf's application menu: the menu of buttons that a ribbon
// holds in its ApplicationMenu property.
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    public partial class Ribbon
    {
        public static readonly DependencyProperty ApplicationMenuProperty =
            DependencyProperty.Register("ApplicationMenu", typeof(Control), typeof(Ribbon), new PropertyMetadata(null));

        public Control ApplicationMenu
        {
            get { return (Control)GetValue(ApplicationMenuProperty); }
            set { SetValue(ApplicationMenuProperty, value); }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>The ribbon's application menu: a list of buttons.</summary>
    public class ApplicationMenu : ItemsControl
    {
    }
}
