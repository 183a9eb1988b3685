// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemPopupBase (DevExpress.XtraEditors.v22.1): the settings of an editor with a drop-down.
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
    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public RepositoryItemPopupBase()
        {
            Buttons[0].Kind = ButtonPredefines.Combo;
        }

        public ShowDropDown ShowDropDown { get; set; } = ShowDropDown.SingleClick;

        public bool ShowPopupCloseButton { get; set; } = true;

        public event CancelEventHandler QueryPopUp;

        public event EventHandler Popup;

        public event ClosedEventHandler Closed;

        internal bool RaiseQueryPopUp(BaseEdit editor)
        {
            var e = new CancelEventArgs();
            QueryPopUp?.Invoke(editor, e);
            return !e.Cancel;
        }

        internal void RaisePopup(BaseEdit editor) => Popup?.Invoke(editor, EventArgs.Empty);

        internal void RaiseClosed(BaseEdit editor, PopupCloseMode mode) => Closed?.Invoke(editor, new ClosedEventArgs(mode));
    }
}
