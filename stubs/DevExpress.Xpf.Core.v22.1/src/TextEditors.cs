// Stand-in for more of DevExpress.Xpf.Editors (DevExpress.Xpf.Core.v22.1): the editors' display and
// null settings, the text editor with its mask, the check, spin and button editors, the change
// events of an edit value and a combo box's selection, and the date navigator.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    public enum MaskType
    {
        None,
        Numeric,
        DateTime,
        DateTimeAdvancingCaret,
        RegEx,
        Simple,
    }

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public partial class BaseEdit
    {
        public static readonly DependencyProperty AllowNullInputProperty =
            DependencyProperty.Register("AllowNullInput", typeof(bool), typeof(BaseEdit), new PropertyMetadata(false));

        public static readonly DependencyProperty DisplayFormatStringProperty =
            DependencyProperty.Register("DisplayFormatString", typeof(string), typeof(BaseEdit), new PropertyMetadata(null));

        public static readonly DependencyProperty DisplayTextConverterProperty =
            DependencyProperty.Register("DisplayTextConverter", typeof(IValueConverter), typeof(BaseEdit), new PropertyMetadata(null));

        public static readonly DependencyProperty NullValueProperty =
            DependencyProperty.Register("NullValue", typeof(object), typeof(BaseEdit), new PropertyMetadata(null));

        public static readonly DependencyProperty ShowBorderProperty =
            DependencyProperty.Register("ShowBorder", typeof(bool), typeof(BaseEdit), new PropertyMetadata(true));

        private static readonly DependencyProperty OwnerEditProperty =
            DependencyProperty.RegisterAttached("OwnerEdit", typeof(BaseEdit), typeof(BaseEdit), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public bool AllowNullInput
        {
            get { return (bool)GetValue(AllowNullInputProperty); }
            set { SetValue(AllowNullInputProperty, value); }
        }

        public string DisplayFormatString
        {
            get { return (string)GetValue(DisplayFormatStringProperty); }
            set { SetValue(DisplayFormatStringProperty, value); }
        }

        public IValueConverter DisplayTextConverter
        {
            get { return (IValueConverter)GetValue(DisplayTextConverterProperty); }
            set { SetValue(DisplayTextConverterProperty, value); }
        }

        public object NullValue
        {
            get { return GetValue(NullValueProperty); }
            set { SetValue(NullValueProperty, value); }
        }

        public bool ShowBorder
        {
            get { return (bool)GetValue(ShowBorderProperty); }
            set { SetValue(ShowBorderProperty, value); }
        }

        /// <summary>Raised after the edit value changed.</summary>
        public event EditValueChangedEventHandler EditValueChanged;

        /// <summary>The editor an element belongs to (the element itself, or the editor whose template holds it).</summary>
        public static BaseEdit GetOwnerEdit(DependencyObject element)
        {
            for (var current = element; current != null; current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current))
            {
                if (current is BaseEdit edit)
                {
                    return edit;
                }
            }

            return element?.GetValue(OwnerEditProperty) as BaseEdit;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == EditValueProperty)
            {
                EditValueChanged?.Invoke(this, new EditValueChangedEventArgs(e.OldValue, e.NewValue));
            }
        }

        /// <summary>The edit value as the editor shows it: through its display converter or format.</summary>
        public string GetDisplayText()
        {
            var value = EditValue ?? NullValue;
            if (DisplayTextConverter != null)
            {
                return Convert.ToString(DisplayTextConverter.Convert(value, typeof(string), null, CultureInfo.CurrentCulture), CultureInfo.CurrentCulture);
            }

            return string.IsNullOrEmpty(DisplayFormatString) ? Convert.ToString(value, CultureInfo.CurrentCulture) : string.Format(CultureInfo.CurrentCulture, DisplayFormatString, value);
        }
    }

    /// <summary>An editor of text.</summary>
    public partial class TextEditBase : BaseEdit
    {
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register("MaxLength", typeof(int), typeof(TextEditBase), new PropertyMetadata(0));

        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(TextEditBase), new PropertyMetadata(TextWrapping.NoWrap));

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        /// <summary>The text shown: the edit value as text.</summary>
        public string Text
        {
            get { return Convert.ToString(EditValue, CultureInfo.CurrentCulture); }
            set { EditValue = value; }
        }
    }

    /// <summary>A text editor whose input follows a mask (a number or date format, a pattern).</summary>
    public class TextEdit : TextEditBase
    {
        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register("Mask", typeof(string), typeof(TextEdit), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty MaskTypeProperty =
            DependencyProperty.Register("MaskType", typeof(MaskType), typeof(TextEdit), new PropertyMetadata(MaskType.None));

        public static readonly DependencyProperty MaskUseAsDisplayFormatProperty =
            DependencyProperty.Register("MaskUseAsDisplayFormat", typeof(bool), typeof(TextEdit), new PropertyMetadata(false));

        public static readonly DependencyProperty TextDecorationsProperty =
            DependencyProperty.Register("TextDecorations", typeof(TextDecorationCollection), typeof(TextEdit), new PropertyMetadata(null));

        public new static readonly DependencyProperty MaxLengthProperty = TextEditBase.MaxLengthProperty;

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        public MaskType MaskType
        {
            get { return (MaskType)GetValue(MaskTypeProperty); }
            set { SetValue(MaskTypeProperty, value); }
        }

        public bool MaskUseAsDisplayFormat
        {
            get { return (bool)GetValue(MaskUseAsDisplayFormatProperty); }
            set { SetValue(MaskUseAsDisplayFormatProperty, value); }
        }

        public TextDecorationCollection TextDecorations
        {
            get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
            set { SetValue(TextDecorationsProperty, value); }
        }

        /// <summary>A numeric or date mask formats the shown value where it is used as the display format.</summary>
        public override string DisplayText
        {
            get
            {
                if (MaskUseAsDisplayFormat && !string.IsNullOrEmpty(Mask) && EditValue is IFormattable formattable
                    && (MaskType == MaskType.Numeric || MaskType == MaskType.DateTime || MaskType == MaskType.DateTimeAdvancingCaret))
                {
                    return formattable.ToString(Mask, CultureInfo.CurrentCulture);
                }

                return GetDisplayText();
            }
        }
    }

    /// <summary>A check box editor whose edit value is its checked state.</summary>
    public class CheckEdit : BaseEdit
    {
        public static readonly DependencyProperty ClickModeProperty =
            DependencyProperty.Register("ClickMode", typeof(System.Windows.Controls.ClickMode), typeof(CheckEdit), new PropertyMetadata(System.Windows.Controls.ClickMode.Release));

        public System.Windows.Controls.ClickMode ClickMode
        {
            get { return (System.Windows.Controls.ClickMode)GetValue(ClickModeProperty); }
            set { SetValue(ClickModeProperty, value); }
        }

        /// <summary>The checked state as a property to bind; setting it sets the edit value.</summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(CheckEdit),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((CheckEdit)d).EditValue = e.NewValue));

        public bool? IsChecked
        {
            get { return EditValue as bool?; }
            set { EditValue = value; }
        }
    }

    /// <summary>A text editor with buttons (a default one that opens its popup).</summary>
    public class ButtonEdit : TextEdit
    {
        public static readonly DependencyProperty AllowDefaultButtonProperty =
            DependencyProperty.Register("AllowDefaultButton", typeof(bool), typeof(ButtonEdit), new PropertyMetadata(true));

        public bool AllowDefaultButton
        {
            get { return (bool)GetValue(AllowDefaultButtonProperty); }
            set { SetValue(AllowDefaultButtonProperty, value); }
        }
    }

    /// <summary>A numeric editor kept between its minimum and maximum.</summary>
    public class SpinEdit : TextEdit
    {
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(decimal?), typeof(SpinEdit), new PropertyMetadata(null));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(decimal?), typeof(SpinEdit), new PropertyMetadata(null));

        public decimal? MinValue
        {
            get { return (decimal?)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public decimal? MaxValue
        {
            get { return (decimal?)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public decimal Value
        {
            get { return EditValue == null ? 0m : Convert.ToDecimal(EditValue, CultureInfo.CurrentCulture); }
            set { EditValue = Math.Min(MaxValue ?? value, Math.Max(MinValue ?? value, value)); }
        }
    }

    public partial class PopupBaseEdit
    {
        public static readonly DependencyProperty PopupContentTemplateProperty =
            DependencyProperty.Register("PopupContentTemplate", typeof(ControlTemplate), typeof(PopupBaseEdit), new PropertyMetadata(null));

        public static readonly DependencyProperty IsTextEditableProperty =
            DependencyProperty.Register("IsTextEditable", typeof(bool), typeof(PopupBaseEdit), new PropertyMetadata(true));

        public ControlTemplate PopupContentTemplate
        {
            get { return (ControlTemplate)GetValue(PopupContentTemplateProperty); }
            set { SetValue(PopupContentTemplateProperty, value); }
        }

        public bool IsTextEditable
        {
            get { return (bool)GetValue(IsTextEditableProperty); }
            set { SetValue(IsTextEditableProperty, value); }
        }

        /// <summary>Raised once the popup has opened.</summary>
        public event RoutedEventHandler PopupOpened;
    }

    public partial class LookUpEditBase
    {
        public static readonly DependencyProperty AssignNullValueOnClearingEditTextProperty =
            DependencyProperty.Register("AssignNullValueOnClearingEditText", typeof(bool), typeof(LookUpEditBase), new PropertyMetadata(false));

        public static readonly DependencyProperty DisplayMemberProperty =
            DependencyProperty.Register("DisplayMember", typeof(string), typeof(LookUpEditBase), new PropertyMetadata(string.Empty));

        public bool AssignNullValueOnClearingEditText
        {
            get { return (bool)GetValue(AssignNullValueOnClearingEditTextProperty); }
            set { SetValue(AssignNullValueOnClearingEditTextProperty, value); }
        }

        public string DisplayMember
        {
            get { return (string)GetValue(DisplayMemberProperty); }
            set { SetValue(DisplayMemberProperty, value); }
        }

        /// <summary>Raised when the edit value moves to another item.</summary>
        public event RoutedEventHandler SelectedIndexChanged;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == EditValueProperty)
            {
                SelectedIndexChanged?.Invoke(this, new RoutedEventArgs());
            }
        }
    }
}

namespace DevExpress.Xpf.Editors.DateNavigator
{
    /// <summary>A month calendar whose selected dates a user picks.</summary>
    public class DateNavigator : Control
    {
        public static readonly DependencyProperty FocusedDateProperty =
            DependencyProperty.Register("FocusedDate", typeof(DateTime), typeof(DateNavigator), new PropertyMetadata(DateTime.Today));

        private readonly List<DateTime> _selectedDates = new List<DateTime>();

        public DateTime FocusedDate
        {
            get { return (DateTime)GetValue(FocusedDateProperty); }
            set { SetValue(FocusedDateProperty, value); }
        }

        public IList<DateTime> SelectedDates => _selectedDates.AsReadOnly();

        public event EventHandler SelectedDatesChanged;

        /// <summary>Selects one date, focusing it.</summary>
        public void SelectDate(DateTime date)
        {
            _selectedDates.Clear();
            _selectedDates.Add(date.Date);
            FocusedDate = date.Date;
            SelectedDatesChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.Xpf.Editors.DateNavigator.Controls
{
    /// <summary>The button of one day in a date navigator's calendar.</summary>
    public class DateNavigatorCalendarCellButton : System.Windows.Controls.Primitives.ButtonBase
    {
    }

    /// <summary>The month a date navigator shows; its cells carry their dates.</summary>
    public class DateNavigatorCalendar : Control
    {
        public static readonly DependencyProperty DateTimeProperty =
            DependencyProperty.RegisterAttached("DateTime", typeof(DateTime), typeof(DateNavigatorCalendar), new PropertyMetadata(DateTime.MinValue));

        public static DateTime GetDateTime(DependencyObject cell) => (DateTime)cell.GetValue(DateTimeProperty);

        public static void SetDateTime(DependencyObject cell, DateTime value) => cell.SetValue(DateTimeProperty, value);
    }
}
