// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemTextEdit (DevExpress.XtraEditors.v22.1): the settings of a text editor: its mask and the conversions between text and edit value.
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

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : RepositoryItem
    {
        public event ConvertEditValueEventHandler ParseEditValue;

        public event ConvertEditValueEventHandler FormatEditValue;

        public DevExpress.XtraEditors.Mask.MaskProperties Mask { get; } = new DevExpress.XtraEditors.Mask.MaskProperties();

        public TextEditStyles TextEditStyle { get; set; }

        public int MaxLength { get; set; }

        public bool ValidateOnEnterKey { get; set; }

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public FormatInfo EditFormat { get; } = new FormatInfo();

        protected override EditorClassInfo EditorClassInfo => new EditorClassInfo(nameof(TextEdit), typeof(TextEdit), GetType(), null, new ObjectPainter(), true, null, null);

        /// <summary>Typed text as an edit value: the ParseEditValue handlers may convert it.</summary>
        public virtual ConvertEditValueEventArgs DoParseEditValue(object value)
        {
            var e = new ConvertEditValueEventArgs(value);
            ParseEditValue?.Invoke(OwnerEdit ?? (object)this, e);
            return e;
        }

        /// <summary>An edit value as it is shown: the FormatEditValue handlers may convert it.</summary>
        public virtual ConvertEditValueEventArgs DoFormatEditValue(object value)
        {
            var e = new ConvertEditValueEventArgs(value);
            FormatEditValue?.Invoke(OwnerEdit ?? (object)this, e);
            return e;
        }

        public override string GetDisplayText(object editValue)
        {
            object value = DoFormatEditValue(editValue).Value;
            return value == null ? NullText : DisplayFormat.GetDisplayText(value);
        }
    }
}
