// Stand-in for ActiproSoftware.Shared.Wpf's AnimatedProgressBar: a WPF progress bar, named in XAML
// through Actipro's shared schema URI.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/shared", "ActiproSoftware.Windows.Controls")]

namespace ActiproSoftware.Windows.Controls
{
    public class AnimatedProgressBar : ProgressBar
    {
    }
}
