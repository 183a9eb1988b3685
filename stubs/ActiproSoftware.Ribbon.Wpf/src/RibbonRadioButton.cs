// Stand-in for ActiproSoftware.Ribbon.Wpf's radio button: a labelled WPF radio button of a ribbon group.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public class RadioButton : System.Windows.Controls.RadioButton
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(RadioButton), new PropertyMetadata(string.Empty));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    }
}
