using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The distance calculator of the output plug-ins' dialogs (parts 103 and 171): a picker that
    /// an editor service (their PropertyEditorForm) drops down. It shows the value given in display
    /// units; the user types a value or an expression in display units (as the suite's unit fields
    /// take them, e.g. 8'-0" + 3 1/2"), and OK gives it in internal units as <see cref="Value"/>,
    /// with <see cref="Form.DialogResult"/> OK, and closes the drop-down. A text that does not read
    /// as a value, or a value outside the calculator value's limits, keeps the picker open. Cancel
    /// (or Escape) closes it with DialogResult Cancel and the value given.
    /// </summary>
    public class CalculatorPickerForm : Form
    {
        private readonly IWindowsFormsEditorService _editorService;
        private readonly Units _units;
        private readonly ICalculatorValue _calculatorValue;
        private readonly TextBox _entry;
        private readonly Button _okButton;
        private readonly Button _cancelButton;

        /// <summary>
        /// A picker for <paramref name="calculatorValue"/>'s kind of value (its limits, and whether
        /// it is a distance), starting at <paramref name="value"/> (internal units).
        /// </summary>
        public CalculatorPickerForm(IWindowsFormsEditorService editorService, Units units, ICalculatorValue calculatorValue, float value)
        {
            _editorService = editorService;
            _units = units ?? UnitsFactory.DefaultInstance;
            _calculatorValue = calculatorValue;
            Value = value;

            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(248, 32);

            _entry = new TextBox
            {
                Location = new Point(4, 6),
                Size = new Size(122, 20),
                Text = ToDisplay(value)
            };
            _okButton = new Button
            {
                Location = new Point(130, 4),
                Size = new Size(55, 24),
                Text = "OK"
            };
            _cancelButton = new Button
            {
                Location = new Point(189, 4),
                Size = new Size(55, 24),
                Text = "Cancel"
            };
            _okButton.Click += OnOk;
            _cancelButton.Click += OnCancel;

            Controls.Add(_entry);
            Controls.Add(_okButton);
            Controls.Add(_cancelButton);
            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            DialogResult = DialogResult.None;
        }

        /// <summary>
        /// The value picked (internal units); the value given until OK takes a valid one.
        /// </summary>
        public float Value { get; private set; }

        /// <summary>
        /// The text the user typed (display units).
        /// </summary>
        public string EntryText
        {
            get { return _entry.Text; }
            set { _entry.Text = value; }
        }

        /// <summary>
        /// Reads <paramref name="text"/> as a value of the picker's kind, in internal units: a
        /// distance (or an expression of distances) in the display units, any other value as a
        /// plain number. False where it does not read, or lies outside the value's limits.
        /// </summary>
        public bool TryRead(string text, out float value)
        {
            value = 0f;
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }
            text = text.Trim();
            bool success;
            if (_calculatorValue == null || _calculatorValue.IsADistanceValue)
            {
                value = _units.DisplayStringToInternal(text, Units.Type.Distance, out success);
            }
            else
            {
                success = float.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
            }
            if (!success || float.IsNaN(value) || float.IsInfinity(value))
            {
                return false;
            }
            if (_calculatorValue is DisplayPropertiesTypeBase limited && (value < limited.MinValue || value > limited.MaxValue))
            {
                return false;
            }
            return true;
        }

        private string ToDisplay(float value)
        {
            if (_calculatorValue == null || _calculatorValue.IsADistanceValue)
            {
                return _units.InternalToDisplayString(value, Units.Type.Distance, true);
            }
            return value.ToString(CultureInfo.CurrentCulture);
        }

        private void OnOk(object sender, EventArgs e)
        {
            if (!TryRead(_entry.Text, out float value))
            {
                System.Media.SystemSounds.Beep.Play();
                _entry.Focus();
                _entry.SelectAll();
                return;
            }
            Value = value;
            DialogResult = DialogResult.OK;
            _editorService?.CloseDropDown();
        }

        private void OnCancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            _editorService?.CloseDropDown();
        }
    }
}
