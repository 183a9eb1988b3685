/*
 * Hosts the add/edit shortcut dialog. It takes its view model through Unity property injection and
 * hands the view model's preview document to the preview box once loaded. It also reports the
 * command-line caret position back to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for AddEditShortcutView.xaml
    /// </summary>
    public partial class AddEditShortcutView : Window
    {
        public AddEditShortcutView()
        {
            this.InitializeComponent();

            this.Loaded += this.AddEditShortcutView_Loaded;
        }

        #region Public Properties

        /// <summary>
        /// Unity fills this after construction. The setter stores the model as DataContext, so
        /// every XAML binding resolves against it.
        /// </summary>
        [Dependency]
        public AddEditShortcutViewModel ViewModel
        {
            get { return (AddEditShortcutViewModel)this.DataContext; }
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }

        #endregion

        #region Private Methods

        private void AddEditShortcutView_Loaded(object sender, RoutedEventArgs e)
        {
            // RichTextBox.Document is not a dependency property, so the view model's FlowDocument
            // is attached in code. Preview then refills this same instance.
            _commandLinePreviewTextBox.Document = ViewModel.PreviewCommandLine;

            // Initial Focus after all the logic that sets the selected index has run
            _nameTextBox.Focus();
        }

        /// <summary>
        /// The caret is copied only while the box has focus, so it reflects the user's own
        /// position. Selection changes while another control has focus leave the value that
        /// InsertStringAtCaret advanced untouched.
        /// </summary>
        private void CommandLineTextBoxSelectionChanged(object sender, RoutedEventArgs e)
        {
            if (_commandLineTextBox.IsFocused)
            {
                ViewModel.CommandLineCaretPosition = _commandLineTextBox.CaretIndex;
            }
        }

        #endregion
    }
}
