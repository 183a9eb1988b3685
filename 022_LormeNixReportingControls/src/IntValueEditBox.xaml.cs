/*
 * Extends the integer edit box so that it commits on every change and on focus loss, and reports
 * whether the raw text parses to the Value binding's validation while the user types. The text
 * box's TextChanged handler runs EditBoxHelper.UpdateValidationState, and the Validation.Error
 * handler runs EditBoxHelper.ProcessValidationError. Two flags stop each path from reacting to the
 * other. Unlike the decimal box, empty text is valid when IsNullAllowed is true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Editors;
using ActiproSoftware.Windows.Controls.Editors.Primitives;

namespace LormeNix.Reporting.Controls
{
    /// <summary>Custom IntEditBox for editing integer values.</summary>
    public partial class IntValueEditBox : Int32EditBox
    {
        /// <summary>
        /// Stores the text shown while no value has been entered.
        /// </summary>
        private static readonly DependencyProperty HintTextProperty = DependencyProperty.Register(nameof(HintText), typeof(string), typeof(IntValueEditBox));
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
                return GetValue(IntValueEditBox.HintTextProperty) as string;
            }
            set
            {
                SetValue(IntValueEditBox.HintTextProperty, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LormeNix.Reporting.Controls.IntValueEditBox" /> class.
        /// </summary>
        public IntValueEditBox()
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
                BindingExpression be = this.GetBindingExpression(PartEditBoxBase<int?>.ValueProperty);
                // int.TryParse accepts "12" but rejects "1.5" and "3000000000", the latter because
                // it is outside the Int32 range. For empty text, validity follows IsNullAllowed.
                if ((textBox.Text?.Length ?? 0) > 0)
                    EditBoxHelper.UpdateValidationState(be, int.TryParse(textBox.Text, out _), textBox.Text);
                else
                    EditBoxHelper.UpdateValidationState(be, this.IsNullAllowed, null);
                this._processingTextChange = false;
            }
        }

        private void OnValidationError(object sender, ValidationErrorEventArgs e)
        {
            // Errors raised while UpdateValidationState runs are ignored, so the same error is not
            // processed by both handlers.
            if (this._processingTextChange)
                return;
            this._validationExceptionCaught = true;
            EditBoxHelper.ProcessValidationError(this, PartEditBoxBase<int?>.ValueProperty, e);
        }
    }
}
