// Stand-in for more of ActiproSoftware.Shared.Wpf, as the report viewer, designer and composer
// windows (part 100) use it: the popup button's menu and offsets, an expander, an image, a list of radio
// buttons and the spectrum colour picker, each derived from the nearest WPF control, and the
// namespaces that the windows import and of which they call no type.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls
{
    public partial class PopupButton
    {
        public static readonly DependencyProperty PopupMenuProperty =
            DependencyProperty.Register("PopupMenu", typeof(ContextMenu), typeof(PopupButton), new PropertyMetadata(null));

        /// <summary>How far right of the button's left edge the popup opens.</summary>
        public double PopupHorizontalOffset { get; set; }

        /// <summary>How far below the button's bottom edge the popup opens.</summary>
        public double PopupVerticalOffset { get; set; }

        /// <summary>The menu the button opens where it has no popup content.</summary>
        public ContextMenu PopupMenu
        {
            get { return (ContextMenu)GetValue(PopupMenuProperty); }
            set { SetValue(PopupMenuProperty, value); }
        }
    }

    public class AnimatedExpander : Expander
    {
    }

    public class DynamicImage : Image
    {
    }

    /// <summary>A list whose items show as radio buttons: one of them is selected.</summary>
    public class RadioButtonList : ListBox
    {
        public RadioButtonList()
        {
            SelectionMode = SelectionMode.Single;
        }
    }
}

namespace ActiproSoftware.Windows.Controls.ColorSelection
{
    /// <summary>A colour picker over the colour spectrum: SelectedColor is the colour picked.</summary>
    public class SpectrumColorPicker : Control
    {
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(SpectrumColorPicker), new FrameworkPropertyMetadata(Colors.White, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.ControlAssist
{
    /// <summary>The report comparison backstage (part 100) imports this namespace and calls none of its types; this holder only makes the namespace exist.</summary>
    public static class NamespaceDoc
    {
    }
}

namespace ActiproSoftware.Windows.Media.Imaging
{
    /// <summary>The attachment selection window (part 100) imports this namespace and calls none of its types; this holder only makes the namespace exist.</summary>
    public static class NamespaceDoc
    {
    }
}
