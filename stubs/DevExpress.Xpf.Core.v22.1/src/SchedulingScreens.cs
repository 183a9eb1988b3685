// Stand-in for the DevExpress.Xpf.Core editor members that the scheduling screens (part 183) use:
// the selected item of a look-up editor (and its value by ValueMember), and a grid column's date
// editor settings with their display format.
using System.ComponentModel;
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public partial class LookUpEditBase
    {
        /// <summary>The item the editor has selected; selecting one sets the edit value to its value.</summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(LookUpEditBase),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        /// <summary>The value (by ValueMember) of the selected item.</summary>
        public static readonly DependencyProperty SelectedItemValueProperty =
            DependencyProperty.Register("SelectedItemValue", typeof(object), typeof(LookUpEditBase), new PropertyMetadata(null));

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public object SelectedItemValue
        {
            get { return GetValue(SelectedItemValueProperty); }
            set { SetValue(SelectedItemValueProperty, value); }
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (LookUpEditBase)d;
            object item = e.NewValue;
            object value = item == null || string.IsNullOrEmpty(edit.ValueMember)
                ? item
                : TypeDescriptor.GetProperties(item)[edit.ValueMember]?.GetValue(item);
            edit.SelectedItemValue = value;
            edit.EditValue = value;
        }
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    /// <summary>A column's date editor settings: the format its dates are shown in.</summary>
    public class DateEditSettings : PopupBaseEditSettings
    {
        /// <summary>A .NET format of a date ("d"), or a composite format ("{0:d}").</summary>
        public string DisplayFormat { get; set; }

        protected override void AssignToEditCore(IBaseEdit edit)
        {
            if (edit is BaseEdit baseEdit && !string.IsNullOrEmpty(DisplayFormat))
            {
                baseEdit.DisplayFormatString = DisplayFormat.Contains("{") ? DisplayFormat : "{0:" + DisplayFormat + "}";
            }
        }
    }
}
