/*
 * A dialog for editing page size that records, at construction, whether it was opened from the
 * Composer or the Designer context. It exposes that key read-only through HelpContext.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    public partial class EditPageSizeWindow : BaseWindow
    {
        public EditPageSizeWindow(HelpContextKey helpContext)
        {
            // The key is stored before InitializeComponent, so it is already set while the markup
            // loads.
            this._helpContext = helpContext;
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }

        public enum HelpContextKey
        {
            Composer = 0,
            Designer = 1
        }

        #region Properties
        public HelpContextKey HelpContext
        {
            get { return this._helpContext; }
        }
        #endregion

        #region Declarations
        private HelpContextKey _helpContext;
        #endregion
    }
}
