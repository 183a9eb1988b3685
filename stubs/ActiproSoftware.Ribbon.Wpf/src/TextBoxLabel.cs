// Stand-in for ActiproSoftware.Ribbon.Wpf: the label of the ribbon's text box (part 135's material
// search box sets it).
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public partial class TextBox
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(TextBox), new PropertyMetadata(string.Empty));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    }
}
