// Stand-in for DevExpress.XtraEditors (DevExpress's Windows Forms editors and containers), each on
// the nearest Windows Forms control: the form, buttons, labels, check, text and spin editors, the
// image combo box, group, panel and split containers, the popup container editor, the list box and
// the message box. An editor's settings are its Properties (a repository item); EditValue is the
// value it edits. Only the members the suite calls; no skins are drawn.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, MiddleCenter, MiddleLeft, MiddleRight }

    public class XtraForm : Form
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }

    /// <summary>Keeps the tool tip a control shows (through the shared tool tip, or a controller).</summary>
    internal static class ToolTips
    {
        private static readonly ToolTip _shared = new ToolTip();

        internal static void Show(Control control, ToolTipController controller, string title, string text)
        {
            if (controller != null)
                controller.SetToolTip(control, title, text);
            else
                _shared.SetToolTip(control, text);
        }
    }

    public class SimpleButton : Button
    {
        private string _toolTip;

        public ImageLocation ImageLocation
        {
            get => ImageAlign == ContentAlignment.MiddleCenter ? ImageLocation.MiddleCenter : ImageLocation.Default;
            set { if (value == ImageLocation.MiddleCenter) ImageAlign = ContentAlignment.MiddleCenter; }
        }

        public string ToolTip
        {
            get => _toolTip;
            set { _toolTip = value; ToolTips.Show(this, null, null, value); }
        }
    }

    public class LabelControl : Label
    {
        private string _toolTip;

        public string ToolTip
        {
            get => _toolTip;
            set { _toolTip = value; ToolTips.Show(this, null, null, value); }
        }
    }

    /// <summary>A three-state check box whose EditValue is the ValueChecked, ValueUnchecked or ValueGrayed of its settings.</summary>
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

    /// <summary>The settings of a check edit, which it applies as they are set.</summary>
    public class CheckEditProperties : RepositoryItemCheckEdit
    {
        private string _caption;
        private bool _autoWidth;
        private bool _allowGrayed;

        internal event EventHandler PropertyChanged;

        public new string Caption
        {
            get => _caption;
            set { _caption = value; PropertyChanged?.Invoke(this, EventArgs.Empty); }
        }

        public new bool AutoWidth
        {
            get => _autoWidth;
            set { _autoWidth = value; PropertyChanged?.Invoke(this, EventArgs.Empty); }
        }

        public new bool AllowGrayed
        {
            get => _allowGrayed;
            set { _allowGrayed = value; PropertyChanged?.Invoke(this, EventArgs.Empty); }
        }
    }

    /// <summary>A text box that shows ErrorText beside itself while it is set.</summary>
    public class TextEdit : TextBox
    {
        private static readonly ErrorProvider _errors = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();

        public string ErrorText
        {
            get => _errors.GetError(this);
            set => _errors.SetError(this, value ?? string.Empty);
        }

        public virtual object EditValue
        {
            get => Text;
            set => Text = value?.ToString() ?? string.Empty;
        }
    }

    /// <summary>A numeric up-down whose range and step come from its settings.</summary>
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

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            ApplyProperties();
        }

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

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ApplyProperties();
        }
    }

    public class SpinEditProperties : RepositoryItemSpinEdit
    {
        private readonly SpinEdit _owner;

        internal SpinEditProperties(SpinEdit owner)
        {
            _owner = owner;
        }

        public override void EndInit() => _owner.ApplyProperties();
    }

    public class ImageComboBoxEdit : ComboBox
    {
        public ImageComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties.Items.Changed += (s, e) => RefillItems();
        }

        public RepositoryItemImageComboBox Properties { get; } = new RepositoryItemImageComboBox();

        /// <summary>The Value of the selected item.</summary>
        public object EditValue
        {
            get => (SelectedItem as ImageComboBoxItem)?.Value;
            set
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Equals(((ImageComboBoxItem)Items[i]).Value, value))
                    {
                        SelectedIndex = i;
                        return;
                    }
                }
                SelectedIndex = -1;
            }
        }

        private void RefillItems()
        {
            Items.Clear();
            foreach (object item in Properties.Items)
                Items.Add(item);
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public bool AlwaysScrollActiveControlIntoView { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A side of a split container, with the caption DevExpress shows above it (not drawn here).</summary>
    public class SplitGroupPanel : Panel
    {
        public bool ShowCaption { get; set; }

        public new BorderStyles BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default;
            set => base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }
    }

    public class SplitContainerControl : SplitContainer
    {
        public SplitContainerControl()
        {
            base.Panel1.Controls.Add(Panel1);
            base.Panel2.Controls.Add(Panel2);
        }

        public new SplitGroupPanel Panel1 { get; } = new SplitGroupPanel { Dock = DockStyle.Fill };

        public new SplitGroupPanel Panel2 { get; } = new SplitGroupPanel { Dock = DockStyle.Fill };

        public int SplitterPosition
        {
            get => SplitterDistance;
            set { if (value > 0) SplitterDistance = value; }
        }
    }

    public class PopupContainerControl : Panel, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>An editor that drops down its PopupControl under itself, in a borderless form.</summary>
    public class PopupContainerEdit : TextEdit
    {
        private Form _popup;

        public new RepositoryItemPopupContainerEdit Properties { get; } = new RepositoryItemPopupContainerEdit();

        public bool ShowToolTips { get; set; } = true;

        public event CloseUpEventHandler CloseUp;

        public void ShowPopup()
        {
            var content = Properties.PopupControl;
            if (content == null || _popup != null)
                return;
            _popup = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, Size = content.Size };
            _popup.Location = PointToScreen(new Point(0, Height));
            content.Dock = DockStyle.Fill;
            _popup.Controls.Add(content);
            _popup.Show(FindForm());
        }

        public void ClosePopup() => Close(true);

        public void CancelPopup() => Close(false);

        private void Close(bool accept)
        {
            if (_popup == null)
                return;
            _popup.Controls.Clear();
            _popup.Dispose();
            _popup = null;
            CloseUp?.Invoke(this, new CloseUpEventArgs(accept));
        }
    }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public HotTrackSelectMode HotTrackSelectMode { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
