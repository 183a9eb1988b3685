// Part of the DevExpress.XtraEditors stand-in: the settings of a check edit (DevExpress's CheckEdit.Properties), which it applies as they are set.
using System;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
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
}
