/*
 * Edits a size as free text in a one-part editor. Its spinnable part steps the numeric portion up
 * or down by SmallChange or LargeChange within Minimum and Maximum through RSize helpers. Each
 * text conversion recomputes spinner visibility, and spin requests are created only while the
 * spinner is visible, so spinning works only after text with a numeric portion has been parsed.
 * Coercion normalizes to invariant format and bounds the value, but expressions skip it when the
 * button is an expression editor. Changing Minimum or Maximum re-coerces Value, and Alt+Plus runs
 * the button command for dialog launchers.
 */
using ActiproSoftware.Windows.Controls.Editors.Primitives;
using LormeNix.Reporting.ReportEngine.Core;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// Value, intermediate value and text are all strings, so the size is kept as text throughout
    /// and RSize turns it into a number only when needed.
    /// </summary>
    public class RSizeEditBox : PartEditBoxBase<string>, IPropertyGridCellProxy
    {
        #region RSizePart Class
        /// <summary>
        /// Represents an editable part in a masked editor part collection.
        /// </summary>
        internal class RSizePart : ISpinnablePart<string>
        {
            #region Private Fields

            /// <summary>
            /// Length and StartOffset are stored for the part-editing infrastructure, and nothing
            /// in this class reads them.
            /// </summary>
            private int _length;
            private int _startOffset;
            private string _stringValue;
            private RSizeEditBox _hostControl;

            #endregion

            #region Constructors

            /// <summary>
            /// The host supplies the step sizes and bounds used when spinning.
            /// </summary>
            public RSizePart(RSizeEditBox hostControl)
            {
                _hostControl = hostControl;
            }
            #endregion

            #region Public Properties

            /// <summary>
            /// The single part is always editable, never literal and never optional, so the whole
            /// text is one free-form field.
            /// </summary>
            public bool IsEditable
            {
                get { return true; }
            }

            public bool IsLiteral
            {
                get { return false; }
            }

            public bool IsOptional
            {
                get { return false; }
            }

            public int Length
            {
                get { return _length; }
                set { _length = value; }
            }

            public int StartOffset
            {
                get { return _startOffset; }
                set { _startOffset = value; }
            }

            public string StringValue
            {
                get { return _stringValue; }
                set { _stringValue = value; }
            }

            private RSizeEditBox Host { get { return _hostControl; } }

            #endregion

            #region Public Methods

            public bool ApplyIncrementalChange(IncrementalChangeRequest<string> request)
            {
                // The value comes from the host's IntermediateValue, which
                // CreateIncrementalChangeRequest copies into the request.
                string inputText=request.Value;

                // Blank text is accepted here so spinning can start from nothing. Any other text
                // must parse as a size; if it does not, the method returns false and the request
                // is left unchanged.
                if (string.IsNullOrWhiteSpace(inputText) || RSize.IsValidSize(inputText, out _))
                {
                    string invariantText = RSize.ConvertSizeToInvariantFormat(inputText);
                    string valueString;
                    bool convertSuccess;
                    switch (request.Kind)
                    {
                        case IncrementalChangeRequestKind.SpinDown:
                            // Spinning down passes a negated SmallChange. With the defaults,
                            // SpinDown steps by -1 and PageDown by -10, inside the Minimum/Maximum
                            // range.
                            convertSuccess=RSize.TryChangeSizeValue(invariantText, -Host.SmallChange, Host.Minimum, Host.Maximum, out valueString);
                            break;

                        case IncrementalChangeRequestKind.SpinUp:
                            convertSuccess=RSize.TryChangeSizeValue(invariantText, Host.SmallChange, Host.Minimum, Host.Maximum, out valueString);
                            break;

                        case IncrementalChangeRequestKind.PageDown:
                            convertSuccess=RSize.TryChangeSizeValue(invariantText, -Host.LargeChange, Host.Minimum, Host.Maximum, out valueString);
                            break;

                        case IncrementalChangeRequestKind.PageUp:
                            convertSuccess=RSize.TryChangeSizeValue(invariantText, Host.LargeChange, Host.Minimum, Host.Maximum, out valueString);
                            break;

                        // Other request kinds never change the value.
                        default:
                            valueString = null;
                            convertSuccess=false;
                            break;
                    }

                    // If RSize cannot produce a changed size, false is returned and request.Value
                    // keeps its original text.
                    if (convertSuccess)
                    {
                        request.Value = valueString;
                        // request.Value is replaced even when the result equals the input. The
                        // return value reports whether the text really changed, so a step that
                        // yields the same string returns false.
                        return inputText != valueString;
                    }
                }

                return false;
            }

            public bool TryParseText(IList<IPart> parts, string text, int startOffset, CultureInfo culture, out int offset)
            {
                // Always succeeds
                offset = text?.Length ?? 0;
                return true;
            }
            #endregion
        }
        #endregion

        #region Constants
        /// <summary>
        /// With these defaults, arrows step by 1, paging steps by 10, and the range runs from 0 up
        /// to double.MaxValue.
        /// </summary>
        private const double _defaultSmallChange = 1d;
        private const double _defaultLargeChange = 10d;
        private const double _defaultMinimum = 0d;
        private const double _defaultMaximum = double.MaxValue;
        #endregion

        /// <summary>
        /// Both bounds have change callbacks that re-coerce Value.
        /// </summary>
        private static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(RSizeEditBox), new PropertyMetadata(_defaultMinimum, OnMinimumPropertyValueChanged));
        private static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(RSizeEditBox), new PropertyMetadata(_defaultMaximum, OnMaximumPropertyValueChanged));
        public static readonly DependencyProperty SmallChangeProperty = DependencyProperty.Register(nameof(SmallChange), typeof(double), typeof(RSizeEditBox), new PropertyMetadata(_defaultSmallChange));
        public static readonly DependencyProperty LargeChangeProperty = DependencyProperty.Register(nameof(LargeChange), typeof(double), typeof(RSizeEditBox), new PropertyMetadata(_defaultLargeChange));
        public static readonly DependencyProperty HasButtonProperty = DependencyProperty.Register(nameof(HasButton), typeof(bool), typeof(RSizeEditBox), new PropertyMetadata(false));
        public static readonly DependencyProperty ButtonIntentProperty = DependencyProperty.Register(nameof(ButtonIntent), typeof(PropertyGridButtonIntent), typeof(RSizeEditBox), new PropertyMetadata(PropertyGridButtonIntent.ExpressionEditor));
        public static readonly DependencyProperty ButtonCommandProperty = DependencyProperty.Register(nameof(ButtonCommand), typeof(ICommand), typeof(RSizeEditBox));
        public static readonly DependencyProperty ButtonCommandParameterProperty = DependencyProperty.Register(nameof(ButtonCommandParameter), typeof(object), typeof(RSizeEditBox));
        public static readonly DependencyProperty ValueRequiredProperty = DependencyProperty.Register(nameof(ValueRequired), typeof(bool), typeof(RSizeEditBox), new PropertyMetadata(false));

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the RSizeEditBox class.
        /// </summary>
        public RSizeEditBox()
            : base()
        {
            // Makes the theme look up the style keyed by this type instead of the base editor's
            // style.
            this.DefaultStyleKey = typeof(RSizeEditBox);

            // The value is committed only on focus loss or Enter, not on each keystroke.
            this.CommitTriggers = PartEditBoxCommitTriggers.CommitOnLostFocus | PartEditBoxCommitTriggers.CommitOnEnterKeyPressed;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        /// <value>The minimum value.</value>
        public double Minimum
        {
            get { return (double)this.GetValue(MinimumProperty); }
            set { this.SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        /// <value>The maximum value.</value>
        public double Maximum
        {
            get { return (double)this.GetValue(MaximumProperty); }
            set { this.SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the amount the value changes by when the up or down arrow buttons are clicked.
        /// </summary>
        /// <value>The amount the value changes by when the up or down arrow buttons are clicked.</value>
        public double SmallChange
        {
            get { return (double)this.GetValue(SmallChangeProperty); }
            set { this.SetValue(SmallChangeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the amount the value changes by on a page up or page down.
        /// </summary>
        /// <value>The amount the value changes by on a page up or page down.</value>
        public double LargeChange
        {
            get { return (double)this.GetValue(LargeChangeProperty); }
            set { this.SetValue(LargeChangeProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the control has a button.
        /// </summary>
        public bool HasButton
        {
            get { return (bool)this.GetValue(HasButtonProperty); }
            set { this.SetValue(HasButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets the button intent.
        /// </summary>
        public PropertyGridButtonIntent ButtonIntent
        {
            get { return (PropertyGridButtonIntent)this.GetValue(ButtonIntentProperty); }
            set { this.SetValue(ButtonIntentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command associated with the button.
        /// </summary>
        public ICommand ButtonCommand
        {
            get { return (ICommand)this.GetValue(ButtonCommandProperty); }
            set { this.SetValue(ButtonCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the parameter of the command associated with the button.
        /// </summary>
        public object ButtonCommandParameter
        {
            get { return this.GetValue(ButtonCommandParameterProperty); }
            set { this.SetValue(ButtonCommandParameterProperty, value); }
        }

        public bool ValueRequired
        {
            get { return (bool)this.GetValue(ValueRequiredProperty); }
            set { this.SetValue(ValueRequiredProperty, value); }
        }

        #endregion

        #region Private Properties
        /// <summary>
        /// True only when a button is shown and its intent is the expression editor. Only in that
        /// case does CoerceValidValue let expressions through unchanged.
        /// </summary>
        private bool IsExpressionInput
        {
            get
            {
                return (this.HasButton && (this.ButtonIntent == PropertyGridButtonIntent.ExpressionEditor));
            }
        }
        #endregion

        #region Public Methods
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // While Alt is held, WPF reports the key as Key.System and puts the real key in
            // SystemKey, so Alt+Plus has to be matched through SystemKey.
            if ((ButtonIntent == PropertyGridButtonIntent.DialogLauncher) &&
                (e.Key == Key.System) && (e.SystemKey == Key.OemPlus) && (Keyboard.Modifiers == ModifierKeys.Alt))
            {
                if (ButtonCommand != null)
                {
                    object parameter = ButtonCommandParameter;
                    if (ButtonCommand.CanExecute(parameter))
                    {
                        ButtonCommand.Execute(parameter);
                    }
                }
                // The key is marked handled even when there is no command or it cannot run, so the
                // base editor never sees Alt+Plus in dialog-launcher mode.
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// The value is already a string, so it is shown as it is.
        /// </summary>
        protected override string ConvertToString(string valueToConvert)
        {
            return valueToConvert;
        }

        protected override IncrementalChangeRequest<string> CreateIncrementalChangeRequest(IncrementalChangeRequestKind kind)
        {
            // Without a visible spinner no request is made. Visibility is set in
            // TryConvertFromString, so text with no numeric portion cannot be spun.
            if (this.IsSpinnerVisible)
            {
                IncrementalChangeRequest<string> request = new IncrementalChangeRequest<string>();

                request.Kind = kind;
                request.Value = this.IntermediateValue;

                return request;
            }

            return null;
        }

        protected override IList<IPart> GenerateParts()
        {
            // The editor always has exactly one part, which covers the entire text.
            List<IPart> parts = new List<IPart>();
            parts.Add(new RSizePart(this));
            return new ReadOnlyCollection<IPart>(parts);
        }

        protected override bool IsValidValue(string value)
        {
            // Every value is accepted here; bounds are applied in CoerceValidValue instead.
            return true;
        }

        protected override void RaiseValueChangedEvent()
        {

        }

        protected override void ResetValue()
        {
            // Nothing
        }

        protected override bool TryConvertFromString(string textToConvert, bool canCoerce, out string value)
        {
            // With canCoerce the text goes through CoerceValidValue; otherwise it is kept exactly
            // as typed.
            if (canCoerce)
            {
                value = CoerceValidValue(textToConvert);
            }
            else
            {
                value = textToConvert;
            }

            // The non-short-circuit & evaluates both operands left to right, so hasNumericValue is
            // read only after the call has set it. The spinner shows only when parsing succeeds
            // and finds a numeric portion.
            if (RSize.TryGetSizeProperties(value, out _, out bool hasNumericValue, out _, out _)
                & hasNumericValue)
            {
                this.SpinnerVisibility = ActiproSoftware.Windows.Controls.Editors.SpinnerVisibility.Visible;
            }
            else
            {
                this.SpinnerVisibility = ActiproSoftware.Windows.Controls.Editors.SpinnerVisibility.Hidden;
            }
            // Conversion always reports success, so typed text is never rejected at this stage.
            return true;
        }

        protected override string CoerceValidValue(string value)
        {
            // In expression mode, null, empty or "="-prefixed text is returned untouched. That
            // means a null value in this mode returns null instead of reaching the base coercion.
            if (this.IsExpressionInput)
            {
                if (EditBoxHelper.IsValueAnExpression(value))
                {
                    return value;
                }
            }
            if (value != null)
            {
                // The text is converted to invariant format first, so the bounds check sees one
                // consistent form.
                string normalized = RSize.ConvertSizeToInvariantFormat(value);
                // If RSize cannot coerce the normalized text, the original caller text is
                // returned, not the normalized form.
                if (LormeNix.Reporting.ReportEngine.Core.RSize.CoerceSizeValue(normalized, this.Minimum, Maximum, out string coerced))
                {
                    value = coerced;
                }
                return value;
            }
            // Only null values reach the base coercion.
            return base.CoerceValidValue(value);
        }
        #endregion

        #region Private Methods
        private static void OnMinimumPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RSizeEditBox control = d as RSizeEditBox;
            if (control != null)
            {
                // Asks WPF to re-coerce the inherited Value property, so a value that was set
                // earlier is checked again against the new lower bound.
                control.CoerceValue(RSizeEditBox.ValueProperty);
            }
        }

        private static void OnMaximumPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RSizeEditBox control = d as RSizeEditBox;
            if (control != null)
            {
                // The same re-coercion is done for the upper bound, so lowering Maximum also
                // re-coerces the existing Value.
                control.CoerceValue(RSizeEditBox.ValueProperty);
            }
        }
        #endregion
    }
}
