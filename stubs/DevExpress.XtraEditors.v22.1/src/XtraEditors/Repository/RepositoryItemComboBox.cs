// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemComboBox (DevExpress.XtraEditors.v22.1): the settings of a combo box editor: its items, context buttons and drop-down.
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
    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public RepositoryItemComboBox()
        {
            Items = CreateItemCollection();
        }

        public ComboBoxItemCollection Items { get; }

        protected virtual ComboBoxItemCollection CreateItemCollection() => new ComboBoxItemCollection();

        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();

        public bool CycleOnDblClick { get; set; }

        public bool ImmediatePopup { get; set; }

        public bool PopupSizeable { get; set; }

        public bool UseCtrlScroll { get; set; }

        public int DropDownRows { get; set; } = 7;

        public ContextItemCollection ContextButtons { get; } = new ContextItemCollection();

        public new ComboBoxEdit OwnerEdit => (ComboBoxEdit)base.OwnerEdit;

        public event EventHandler SelectedIndexChanged;

        internal void RaiseSelectedIndexChanged(BaseEdit editor) => SelectedIndexChanged?.Invoke(editor, EventArgs.Empty);

        protected override EditorClassInfo EditorClassInfo => new EditorClassInfo(nameof(ComboBoxEdit), typeof(ComboBoxEdit), GetType(), null, new ObjectPainter(), true, null, null);
    }
}
