// Stand-in for DevExpress.XtraEditors.BaseEdit (DevExpress.XtraEditors.v22.1): an editor control: its edit value and its repository item, whose events it raises.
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
    public class BaseEdit : Control
    {
        private RepositoryItem _properties;
        private object _editValue;

        public BaseEdit()
        {
            SetProperties(CreateRepositoryItem());
        }

        /// <summary>The settings of this editor (its repository item).</summary>
        public RepositoryItem Properties => _properties;

        protected virtual RepositoryItem CreateRepositoryItem() => new RepositoryItem();

        internal void SetProperties(RepositoryItem properties)
        {
            if (_properties != null && _properties.OwnerEdit == this)
                _properties.OwnerEdit = null;
            _properties = properties;
            _properties.OwnerEdit = this;
            OnPropertiesChanged();
        }

        protected virtual void OnPropertiesChanged()
        {
        }

        public bool ReadOnly
        {
            get => Properties.ReadOnly;
            set => Properties.ReadOnly = value;
        }

        public virtual object EditValue
        {
            get => _editValue;
            set
            {
                if (Equals(_editValue, value))
                    return;
                _editValue = value;
                OnEditValueChanged();
            }
        }

        public event EventHandler EditValueChanged;

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            Properties.RaiseEnter(this);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            Properties.RaiseDoubleClick(this);
        }
    }
}
