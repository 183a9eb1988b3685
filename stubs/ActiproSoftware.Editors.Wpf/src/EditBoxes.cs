// Stand-in for ActiproSoftware.Editors.Wpf's part edit boxes, as the reporting controls (part 022)
// derive from them: a box whose text is split into parts, converted to a typed Value when a commit
// trigger fires, and spun up or down through its spinnable parts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Editors.Primitives
{
    /// <summary>One part of an edit box's text.</summary>
    public interface IPart
    {
        bool IsEditable { get; }

        bool IsLiteral { get; }

        bool IsOptional { get; }

        int Length { get; set; }

        int StartOffset { get; set; }

        string StringValue { get; set; }

        bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset);
    }

    /// <summary>A part whose value can be spun.</summary>
    public interface ISpinnablePart<T> : IPart
    {
        bool ApplyIncrementalChange(IncrementalChangeRequest<T> request);
    }

    public enum IncrementalChangeRequestKind
    {
        SpinUp,
        SpinDown,
        PageUp,
        PageDown,
    }

    /// <summary>A request to change a value by a step; a part that applies it sets Value.</summary>
    public class IncrementalChangeRequest<T>
    {
        public IncrementalChangeRequestKind Kind { get; set; }

        public T Value { get; set; }
    }

    /// <summary>When an edit box turns its text into its Value.</summary>
    [Flags]
    public enum PartEditBoxCommitTriggers
    {
        None = 0,
        Immediate = 1,
        LostKeyboardFocus = 2,
        Unfocused = 4,
        CommitOnLostFocus = 8,
        CommitOnEnterKeyPressed = 16,
        DropDownClosed = 32,
    }

    /// <summary>
    /// An edit box of a typed value: Text shows ConvertToString(Value); a commit parses Text with
    /// TryConvertFromString and, where IsValidValue agrees, sets Value. Up/Down and PageUp/PageDown
    /// spin the value through the spinnable parts that GenerateParts gives.
    /// </summary>
    public abstract class PartEditBoxBase<T> : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(T), typeof(PartEditBoxBase<T>), new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, OnCoerceValue));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(PartEditBoxBase<T>), new PropertyMetadata(null, OnTextChanged));

        public static readonly DependencyProperty IsPopupOpenProperty =
            DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(PartEditBoxBase<T>), new PropertyMetadata(false, OnIsPopupOpenChanged));

        public static readonly DependencyProperty SpinnerVisibilityProperty =
            DependencyProperty.Register("SpinnerVisibility", typeof(Editors.SpinnerVisibility), typeof(PartEditBoxBase<T>), new PropertyMetadata(Editors.SpinnerVisibility.Visible));

        private bool _settingText;

        protected PartEditBoxBase()
        {
            IsEditable = true;
            IsNullAllowed = true;
        }

        public event EventHandler ValueChanged;

        public T Value
        {
            get { return (T)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>The value the text holds before it is committed.</summary>
        public T IntermediateValue
        {
            get { return TryConvertFromString(Text, false, out T value) ? value : Value; }
        }

        public PartEditBoxCommitTriggers CommitTriggers { get; set; }

        public bool IsEditable { get; set; }

        public bool IsNullAllowed { get; set; }

        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        public Editors.SpinnerVisibility SpinnerVisibility
        {
            get { return (Editors.SpinnerVisibility)GetValue(SpinnerVisibilityProperty); }
            set { SetValue(SpinnerVisibilityProperty, value); }
        }

        public bool IsSpinnerVisible
        {
            get { return SpinnerVisibility == Editors.SpinnerVisibility.Visible; }
        }

        /// <summary>Parses the text into Value; false where it does not convert to a valid value.</summary>
        public bool Commit()
        {
            string text = Text;
            if (string.IsNullOrEmpty(text) && IsNullAllowed && default(T) == null)
            {
                Value = default(T);
                return true;
            }

            if (!TryConvertFromString(text, true, out T value) || !IsValidValue(value))
            {
                return false;
            }

            Value = value;
            return true;
        }

        /// <summary>Spins the value through the first spinnable part that applies the change.</summary>
        public bool Spin(IncrementalChangeRequestKind kind)
        {
            IncrementalChangeRequest<T> request = CreateIncrementalChangeRequest(kind);
            if (request == null)
            {
                return false;
            }

            foreach (IPart part in GenerateParts())
            {
                if (part is ISpinnablePart<T> spinnable && spinnable.ApplyIncrementalChange(request))
                {
                    Value = request.Value;
                    return true;
                }
            }

            return false;
        }

        protected abstract string ConvertToString(T valueToConvert);

        protected abstract IncrementalChangeRequest<T> CreateIncrementalChangeRequest(IncrementalChangeRequestKind kind);

        protected abstract IList<IPart> GenerateParts();

        protected abstract bool IsValidValue(T value);

        protected abstract bool TryConvertFromString(string textToConvert, bool canCoerce, out T value);

        protected virtual void RaiseValueChangedEvent()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void ResetValue()
        {
            Value = default(T);
        }

        protected virtual T CoerceValidValue(T value)
        {
            return value;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Up: e.Handled = Spin(IncrementalChangeRequestKind.SpinUp); break;
                case Key.Down: e.Handled = Spin(IncrementalChangeRequestKind.SpinDown); break;
                case Key.PageUp: e.Handled = Spin(IncrementalChangeRequestKind.PageUp); break;
                case Key.PageDown: e.Handled = Spin(IncrementalChangeRequestKind.PageDown); break;
                case Key.Enter:
                    if ((CommitTriggers & PartEditBoxCommitTriggers.CommitOnEnterKeyPressed) != 0) e.Handled = Commit();
                    break;
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if ((CommitTriggers & (PartEditBoxCommitTriggers.LostKeyboardFocus | PartEditBoxCommitTriggers.Unfocused | PartEditBoxCommitTriggers.CommitOnLostFocus)) != 0)
            {
                Commit();
            }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (PartEditBoxBase<T>)d;
            box._settingText = true;
            box.Text = e.NewValue == null ? null : box.ConvertToString((T)e.NewValue);
            box._settingText = false;
            box.RaiseValueChangedEvent();
        }

        private static object OnCoerceValue(DependencyObject d, object baseValue)
        {
            return ((PartEditBoxBase<T>)d).CoerceValidValue((T)baseValue);
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (PartEditBoxBase<T>)d;
            if (!box._settingText && (box.CommitTriggers & PartEditBoxCommitTriggers.Immediate) != 0)
            {
                box.Commit();
            }
        }

        private static void OnIsPopupOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (PartEditBoxBase<T>)d;
            if (!(bool)e.NewValue && (box.CommitTriggers & PartEditBoxCommitTriggers.DropDownClosed) != 0)
            {
                box.Commit();
            }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Editors
{
    public enum SpinnerVisibility
    {
        Visible,
        Hidden,
    }

    /// <summary>An edit box of a nullable double, in the current culture's number format.</summary>
    public class DoubleEditBox : Primitives.PartEditBoxBase<double?>
    {
        protected override string ConvertToString(double? valueToConvert)
        {
            return valueToConvert?.ToString(CultureInfo.CurrentCulture);
        }

        protected override Primitives.IncrementalChangeRequest<double?> CreateIncrementalChangeRequest(Primitives.IncrementalChangeRequestKind kind)
        {
            return null;
        }

        protected override IList<Primitives.IPart> GenerateParts()
        {
            return new Primitives.IPart[0];
        }

        protected override bool IsValidValue(double? value)
        {
            return value == null || !double.IsNaN(value.Value);
        }

        protected override bool TryConvertFromString(string textToConvert, bool canCoerce, out double? value)
        {
            value = null;
            if (!double.TryParse(textToConvert, NumberStyles.Float, CultureInfo.CurrentCulture, out double parsed)) return false;
            value = parsed;
            return true;
        }
    }

    /// <summary>An edit box of a nullable Int32, valid between Minimum and Maximum.</summary>
    public class Int32EditBox : Primitives.PartEditBoxBase<int?>
    {
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(int), typeof(Int32EditBox), new PropertyMetadata(int.MinValue));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(int), typeof(Int32EditBox), new PropertyMetadata(int.MaxValue));

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        protected override string ConvertToString(int? valueToConvert)
        {
            return valueToConvert?.ToString(CultureInfo.CurrentCulture);
        }

        protected override Primitives.IncrementalChangeRequest<int?> CreateIncrementalChangeRequest(Primitives.IncrementalChangeRequestKind kind)
        {
            return null;
        }

        protected override IList<Primitives.IPart> GenerateParts()
        {
            return new Primitives.IPart[0];
        }

        protected override bool IsValidValue(int? value)
        {
            return value == null || (value >= Minimum && value <= Maximum);
        }

        protected override bool TryConvertFromString(string textToConvert, bool canCoerce, out int? value)
        {
            value = null;
            if (!int.TryParse(textToConvert, NumberStyles.Integer, CultureInfo.CurrentCulture, out int parsed)) return false;
            value = parsed;
            return true;
        }
    }

    /// <summary>An edit box of a nullable date.</summary>
    public class DateEditBox : Primitives.PartEditBoxBase<DateTime?>
    {
        protected override string ConvertToString(DateTime? valueToConvert)
        {
            return valueToConvert?.ToString("d", CultureInfo.CurrentCulture);
        }

        protected override Primitives.IncrementalChangeRequest<DateTime?> CreateIncrementalChangeRequest(Primitives.IncrementalChangeRequestKind kind)
        {
            return null;
        }

        protected override IList<Primitives.IPart> GenerateParts()
        {
            return new Primitives.IPart[0];
        }

        protected override bool IsValidValue(DateTime? value)
        {
            return true;
        }

        protected override bool TryConvertFromString(string textToConvert, bool canCoerce, out DateTime? value)
        {
            value = null;
            if (!DateTime.TryParse(textToConvert, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime parsed)) return false;
            value = parsed;
            return true;
        }
    }
}
