// Stand-in for DevExpress.XtraEditors.PopupBaseEdit (DevExpress.XtraEditors.v22.1): an editor with a drop-down.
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
    public class PopupBaseEdit : ButtonEdit
    {
        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPopupBase();

        public bool IsPopupOpen { get; private set; }

        public virtual void ShowPopup()
        {
            // QueryPopUp comes before the popup opens; a handler may cancel it.
            if (!Properties.RaiseQueryPopUp(this))
                return;
            IsPopupOpen = true;
            Properties.RaisePopup(this);
        }

        public virtual void ClosePopup()
        {
            if (!IsPopupOpen)
                return;
            IsPopupOpen = false;
            Properties.RaiseClosed(this, PopupCloseMode.Normal);
        }
    }
}
