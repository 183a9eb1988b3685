/*
 * Dialog window that keeps the help context key passed at construction in a readonly field and
 * exposes it through the read-only HelpContext property, so the key cannot change after creation.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
    public partial class EditMultiValueListWindow : BaseWindow
    {
        private readonly HelpContextKey _helpContext;

        public enum HelpContextKey
        {
            EditMultipleValues,
            EditAllowedColumnTypes
        }

        /// <summary>
        /// The parameterless form chains to the keyed constructor, defaulting the key to
        /// EditMultipleValues.
        /// </summary>
        public EditMultiValueListWindow() : this( HelpContextKey.EditMultipleValues )
        {
        }

        public EditMultiValueListWindow( HelpContextKey helpContext )
        {
            _helpContext = helpContext;
            InitializeComponent();
            WindowHelper.MakeDialogWindow( this );
        }

        public HelpContextKey HelpContext
        {
            get
            {
                return _helpContext;
            }
        }
    }

}
