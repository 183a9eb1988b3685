/*
 * Save-as dialog window. It takes its view model from Unity as the DataContext and, once loaded,
 * puts keyboard focus in the name box.
 */
using System.Windows;
using LormeNix.Infrastructure.Resources;
using Unity;

namespace LormeNix.Common.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for SaveAsDialog.xaml
    /// </summary>
    public partial class SaveAsDialog : Window
    {
        #region constructors

        public SaveAsDialog()
        {
            InitializeComponent();

            // Focus waits for Loaded, because WPF elements cannot take focus before the window is
            // shown.
            Loaded += (a,b) => SetInitialFocus();
        }

        #endregion

        #region public properties

        [Dependency]
        public SaveAsDialogViewModel ViewModel
        {
            get { return (SaveAsDialogViewModel)DataContext; }
            set { if (value != DataContext) DataContext = value; }
        }

        #endregion

        #region private methods

        private void SetInitialFocus()
        {
            _nameTextBox.Focus();
        }

        #endregion
    }
}
