using System.Windows;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Fusion.Resources;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for DeleteWarningDialog.xaml
    /// </summary>
    public partial class DeleteWarningDialog : Window
    {
        /// <summary>
        /// Stored for the caller only; this code does not bind them to the view.
        /// </summary>
        string _referenceOfEntityBeingDeleted;
        string _typeOfEntityBeingDeleted;
		MessageBoxEx.ResultValue _result;
		public DeleteWarningDialog()
        {
            InitializeComponent();
            // Default stays the result if the window is closed without either button.
            Result =  MessageBoxEx.ResultValue.None;
            this.Title = Resource.Application_Title;
        }

        /// <summary>
        /// Gets or sets the reference of entity being deleted.
        /// </summary>
        /// <value>
        /// The reference of entity being deleted.
        /// </value>
        public string ReferenceOfEntityBeingDeleted
        {
            get { return _referenceOfEntityBeingDeleted; }
            set
            {
                // Equality guard with no change notification; assigning the same value is a no-op.
                if (value != _referenceOfEntityBeingDeleted)
                {
                    _referenceOfEntityBeingDeleted = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the type of entity being deleted.
        /// </summary>
        /// <value>
        /// The type of entity being deleted.
        /// </value>
        public string TypeOfEntityBeingDeleted
        {
            get { return _typeOfEntityBeingDeleted; }
            set
            {
                if (value != _typeOfEntityBeingDeleted)
                {
                    _typeOfEntityBeingDeleted = value;
                }
            }
        }

        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <value>The result.</value>
        public MessageBoxEx.ResultValue Result
        {
            get { return _result; }
            private set
            {
                if (value != _result)
                {
                    _result = value;
                }
            }
        }

        private void _cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // The Cancel button is IsCancel in XAML, so Escape also ends here with No.
            Result = MessageBoxEx.ResultValue.No;
            Close();
        }

        private void _okButton_Click(object sender, RoutedEventArgs e)
        {
            // Yes is set whether or not the confirmation checkbox is ticked; this handler does not
            // read it.
            Result = MessageBoxEx.ResultValue.Yes;
            Close();
        }
    }
}
