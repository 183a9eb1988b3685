// Stand-in for the DevExpress.Xpf.Core.v22.1 members that the admin screens (part 135) place in
// XAML: the tab item of the core namespace, the check item of a bar or column menu, and the combo
// box and check box settings of a grid column's editor.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors.Settings")]

namespace DevExpress.Xpf.Core
{
    public class DXTabItem : TabItem
    {
    }
}

namespace DevExpress.Xpf.Bars
{
    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(BarCheckItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    /// <summary>A column editor that picks one of its items: the value by ValueMember, shown by DisplayMember.</summary>
    public class ComboBoxEditSettings : LookUpEditSettingsBase
    {
        public IEnumerable ItemsSource { get; set; }

        public string ValueMember { get; set; }

        public string DisplayMember { get; set; }

        public bool IsTextEditable { get; set; } = true;
    }

    /// <summary>A column editor of a check box.</summary>
    public class CheckEditSettings : BaseEditSettings
    {
        /// <summary>Where the check box stands in its cell (the management report provider's lists, part 044, center it).</summary>
        public EditSettingsHorizontalAlignment HorizontalContentAlignment { get; set; }
    }
}
