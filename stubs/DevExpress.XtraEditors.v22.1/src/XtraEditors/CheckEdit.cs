// Stand-in for DevExpress.XtraEditors.CheckEdit (DevExpress.XtraEditors.v22.1): a three-state check box whose EditValue is the ValueChecked, ValueUnchecked or ValueGrayed of its settings.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : CheckBox
    {
        private string _toolTip;

        public CheckEdit()
        {
            Properties.PropertyChanged += (s, e) => ApplyProperties();
        }

        public CheckEditProperties Properties { get; } = new CheckEditProperties();

        public ToolTipController ToolTipController { get; set; }

        public string ToolTipTitle { get; set; }

        public string ToolTip
        {
            get => _toolTip;
            set { _toolTip = value; ToolTips.Show(this, ToolTipController, ToolTipTitle, value); }
        }

        public object EditValue
        {
            get
            {
                switch (CheckState)
                {
                    case CheckState.Checked: return Properties.ValueChecked;
                    case CheckState.Indeterminate: return Properties.ValueGrayed;
                    default: return Properties.ValueUnchecked;
                }
            }
            set
            {
                if (Equals(value, Properties.ValueChecked))
                    CheckState = CheckState.Checked;
                else if (Properties.AllowGrayed && Equals(value, Properties.ValueGrayed))
                    CheckState = CheckState.Indeterminate;
                else
                    CheckState = CheckState.Unchecked;
            }
        }

        /// <summary>The size the check box needs for its caption.</summary>
        public Size CalcBestSize() => GetPreferredSize(Size.Empty);

        protected override void OnCheckStateChanged(EventArgs e)
        {
            base.OnCheckStateChanged(e);
            Properties.RaiseEditValueChanged(this);
        }

        private void ApplyProperties()
        {
            Text = Properties.Caption;
            ThreeState = Properties.AllowGrayed;
            AutoSize = Properties.AutoWidth;
        }
    }
}
