/*
 * Extends the decimal edit box so that it commits on every change and on focus loss, and reports
 * whether the raw text parses to the Value binding's validation while the user types. A
 * TextChanged handler on the template's text box runs EditBoxHelper.UpdateValidationState, and a
 * Validation.Error handler passes binding errors to EditBoxHelper.ProcessValidationError. Two
 * flags stop each handler from reacting to what the other just caused.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Editors;
using ActiproSoftware.Windows.Controls.Editors.Primitives;

namespace LormeNix.Reporting.Controls
{
    /// <summary>Custom DoubleEditBox for editing positive or negative decimal values.</summary>
    public partial class DoubleValueEditBox : DoubleEditBox
    {
        /// <summary>
        /// Stores the text shown while no value has been entered.
        /// </summary>
        private static readonly DependencyProperty HintTextProperty = DependencyProperty.Register(nameof(HintText), typeof(string), typeof(DoubleValueEditBox));
        private TextBox _textBox;
        private bool _validationExceptionCaught;
        private bool _processingTextChange;

        /// <summary>
        /// Gets or sets the hint text to display if no value has been entered.
        /// </summary>
        public string HintText
        {
            get
            {
                return GetValue(DoubleValueEditBox.HintTextProperty) as string;
            }
            set
            {
                SetValue(DoubleValueEditBox.HintTextProperty, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LormeNix.Reporting.Controls.DoubleValueEditBox" /> class.
        /// </summary>
        public DoubleValueEditBox()
        {
            this.InitializeComponent();
            this.CommitTriggers = PartEditBoxCommitTriggers.Immediate | PartEditBoxCommitTriggers.LostKeyboardFocus;
            Validation.AddErrorHandler(this, new System.EventHandler<ValidationErrorEventArgs>(this.OnValidationError));
        }

        /// <summary>
        /// Applies the template and watches the text changes of its text box part.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Detaches from the previous template's text box so that reapplying a template does
            // not subscribe twice.
            if (_textBox != null)
            {
                this._textBox.TextChanged -= OnTextBoxTextChanged;
            }

            // The cast yields null when the template has no TextBox named PART_TextBox.
            this._textBox = GetTemplateChild("PART_TextBox") as TextBox;
            this._textBox.TextChanged += OnTextBoxTextChanged;
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // A change that follows a processed validation error is skipped once, and the flag is
            // reset for the next change.
            if (this._validationExceptionCaught)
            {
                this._validationExceptionCaught = false;
            }
            else
            {
                if (!(sender is TextBox textBox))
                    return;
                this._processingTextChange = true;
                // Non-empty text is judged with double.TryParse under the current culture, so
                // "-2.5" counts as valid in en-US and "abc" never does. Empty text is always
                // reported as invalid.
                BindingExpression be = this.GetBindingExpression(PartEditBoxBase<double?>.ValueProperty);
                if ((textBox.Text?.Length ?? 0) > 0)
                    EditBoxHelper.UpdateValidationState(be, double.TryParse(textBox.Text, out double _), textBox.Text);
                else
                    EditBoxHelper.UpdateValidationState(be, false, null);
                this._processingTextChange = false;
            }
        }

        private void OnValidationError(object sender, ValidationErrorEventArgs e)
        {
            // Errors raised while UpdateValidationState runs are ignored, so the text-change path
            // and this handler do not process the same error twice.
            if (this._processingTextChange)
                return;
            this._validationExceptionCaught = true;
            EditBoxHelper.ProcessValidationError(this, PartEditBoxBase<double?>.ValueProperty, e);
        }
    }
}
