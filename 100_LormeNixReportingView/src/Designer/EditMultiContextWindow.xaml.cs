/*
 * Code-behind for a dialog window that holds a help context key chosen when it is built; the key
 * is stored before the XAML loads and exposed read-only, so callers can tell which context the
 * dialog serves.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Designer
{
    public partial class EditMultiContextWindow : BaseWindow
    {
        #region public enum HelpContextKey

        /// <summary>
        /// Composer is pinned to 0 and each later member counts up by one, so CollationFlow is 6.
        /// </summary>
        public enum HelpContextKey
        {
            Composer = 0,
            DesignReport,
            DesignBlock,
            NewBlock,
            NewReport,
            ReportSaveAs,
            CollationFlow
        }

        #endregion
        #region private Fields

        private HelpContextKey _helpContext = HelpContextKey.Composer;
        
        #endregion


        #region public Properties

        public HelpContextKey HelpContext
        {
            get { return _helpContext; }
        }

        #endregion


        public EditMultiContextWindow(HelpContextKey helpContext)
        {
            _helpContext = helpContext;

            InitializeComponent();
            Helper.WindowHelper.MakeDialogWindow(this);
        }
    }
}
