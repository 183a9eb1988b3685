// Stand-in for ActiproSoftware.Ribbon.Wpf's RibbonWindow: the window that hosts a ribbon; here a plain
// WPF window.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    public class RibbonWindow : Window
    {
    }
}
