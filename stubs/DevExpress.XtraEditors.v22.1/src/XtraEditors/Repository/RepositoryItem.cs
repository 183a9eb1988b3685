// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItem (DevExpress.XtraEditors.v22.1): the settings and events of an editor kind, which creates its editors and shares itself with them.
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
    public class RepositoryItem : Component, ISupportInitialize
    {
        private int _updating;

        public string Name { get; set; } = string.Empty;

        public bool AutoHeight { get; set; } = true;

        public DefaultBoolean AllowNullInput { get; set; }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public bool ReadOnly { get; set; }

        public object Tag { get; set; }

        public string NullText { get; set; } = string.Empty;

        /// <summary>The editor that currently shows these settings, if any.</summary>
        public BaseEdit OwnerEdit { get; internal set; }

        public event EventHandler EditValueChanged;

        public event EventHandler Enter;

        public event EventHandler DoubleClick;

        protected virtual EditorClassInfo EditorClassInfo => new EditorClassInfo(nameof(BaseEdit), typeof(BaseEdit), GetType(), null, new ObjectPainter(), true, null, null);

        /// <summary>A new editor of this kind, showing these settings.</summary>
        public virtual BaseEdit CreateEditor()
        {
            var editor = (BaseEdit)Activator.CreateInstance(EditorClassInfo.EditorType);
            editor.SetProperties(this);
            return editor;
        }

        /// <summary>Raised when the value of an editor made from these settings changes.</summary>
        internal void RaiseEditValueChanged(Control editor) => EditValueChanged?.Invoke(editor, EventArgs.Empty);

        internal void RaiseEnter(BaseEdit editor) => Enter?.Invoke(editor, EventArgs.Empty);

        internal void RaiseDoubleClick(BaseEdit editor) => DoubleClick?.Invoke(editor, EventArgs.Empty);

        /// <summary>The text an edit value is shown as; FormatEditValue handlers of derived items may change the value first.</summary>
        public virtual string GetDisplayText(object editValue) => editValue?.ToString() ?? NullText;

        public void BeginUpdate() => _updating++;

        public void EndUpdate()
        {
            if (_updating > 0)
                _updating--;
        }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }
}
