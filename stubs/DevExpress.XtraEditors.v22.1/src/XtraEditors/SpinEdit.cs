// Stand-in for DevExpress.XtraEditors.SpinEdit (DevExpress.XtraEditors.v22.1): a numeric up-down whose range and step come from its settings, with ErrorText shown beside it while it is set.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SpinEdit : NumericUpDown
    {
        private static readonly ErrorProvider _errors = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

        public SpinEdit()
        {
            Maximum = decimal.MaxValue;
            Minimum = decimal.MinValue;
            Properties = new SpinEditProperties(this);
        }

        public SpinEditProperties Properties { get; }

        public object EditValue
        {
            get => Value;
            set
            {
                ApplyProperties();
                Value = Math.Max(Minimum, Math.Min(Maximum, Convert.ToDecimal(value)));
            }
        }

        public string ErrorText
        {
            get => _errors.GetError(this);
            set => _errors.SetError(this, value ?? string.Empty);
        }

        internal void ApplyProperties()
        {
            if (Properties == null)
                return;
            if (Properties.MaxValue != 0 || Properties.MinValue != 0)
            {
                Maximum = Properties.MaxValue;
                Minimum = Properties.MinValue;
            }
            Increment = Properties.Increment;
            DecimalPlaces = Properties.IsFloatValue ? 2 : 0;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            ApplyProperties();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ApplyProperties();
        }
    }
}
