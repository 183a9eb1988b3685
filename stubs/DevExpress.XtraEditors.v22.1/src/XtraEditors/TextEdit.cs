// Stand-in for DevExpress.XtraEditors.TextEdit (DevExpress.XtraEditors.v22.1): a text editor: a text box whose text is parsed into the edit value and shown from it, with ErrorText shown beside it while it is set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors
{
    public class TextEdit : BaseEdit
    {
        private static readonly ErrorProvider _errors = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        private bool _updating;

        public TextEdit()
        {
            MaskBox = new TextBoxMaskBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.FixedSingle };
            MaskBox.TextChanged += (s, e) =>
            {
                if (!_updating)
                    base.EditValue = ParseText(MaskBox.Text);
            };
            Controls.Add(MaskBox);
            Height = MaskBox.PreferredHeight;
        }

        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();

        public TextBoxMaskBox MaskBox { get; }

        public event ConvertEditValueEventHandler ParseEditValue
        {
            add => Properties.ParseEditValue += value;
            remove => Properties.ParseEditValue -= value;
        }

        public event ConvertEditValueEventHandler FormatEditValue
        {
            add => Properties.FormatEditValue += value;
            remove => Properties.FormatEditValue -= value;
        }

        /// <summary>Typed text as an edit value: what the handlers make of it, or the text itself.</summary>
        protected virtual object ParseText(string text) => Properties.DoParseEditValue(text).Value;

        public override object EditValue
        {
            get => base.EditValue;
            set
            {
                base.EditValue = value;
                _updating = true;
                try
                {
                    MaskBox.Text = Properties.GetDisplayText(value);
                }
                finally
                {
                    _updating = false;
                }
            }
        }

        public override string Text
        {
            get => MaskBox.Text;
            set => MaskBox.Text = value;
        }

        public int SelectionStart
        {
            get => MaskBox.SelectionStart;
            set => MaskBox.SelectionStart = value;
        }

        public int SelectionLength
        {
            get => MaskBox.SelectionLength;
            set => MaskBox.SelectionLength = value;
        }

        public void ScrollToCaret() => MaskBox.ScrollToCaret();

        public void SelectAll() => MaskBox.SelectAll();

        public void DeselectAll() => MaskBox.DeselectAll();

        public string ErrorText
        {
            get => _errors.GetError(this);
            set => _errors.SetError(this, value ?? string.Empty);
        }
    }
}
