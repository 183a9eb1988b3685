// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit (DevExpress.XtraEditors.v22.1): the settings of a text editor with buttons.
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
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit()
        {
            Buttons.Add(new EditorButton());
        }

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        public event ButtonPressedEventHandler ButtonClick;

        protected override EditorClassInfo EditorClassInfo => new EditorClassInfo(nameof(ButtonEdit), typeof(ButtonEdit), GetType(), null, new ObjectPainter(), true, null, null);

        /// <summary>Raises ButtonClick for a button, as pressing it does.</summary>
        public void RaiseButtonClick(EditorButton button) => ButtonClick?.Invoke(OwnerEdit ?? (object)this, new ButtonPressedEventArgs(button));
    }
}
