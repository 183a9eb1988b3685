namespace LormeNix.Reporting.View.Designer {
    ///<summary>
    /// Logic for ReportComparisonFindUC.xaml
    ///</summary>
    public partial class ReportComparisonFindUC
    {
        ///<summary>
        /// Constructor for the class.
        ///</summary>
        public ReportComparisonFindUC()
        {
            InitializeComponent();

            _findTextBox.IsVisibleChanged += OnFindTextBoxVisibleChanged;
            _findTextBox.PreviewKeyDown += OnFindTextBoxPreviewKeyDown;
            // Despite the method's comment, scrolling follows selection changes, not items being
            // added to the list.
            _resultsListBox.SelectionChanged += OnResultListBoxSelectionChanged;
        }

        ///<summary>
        /// This method handles the showing of the search user control.
        /// By default, it selects the text box so the user can start typing in search string.
        ///</summary>
        ///<param name="sender">Reference to the Object.</param>
        ///<param name="e">Arguments representing the event.</param>
        private void OnFindTextBoxVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e )
        {
            if( _findTextBox.Visibility == System.Windows.Visibility.Visible )
            {
                // Sets logical focus within the control's focus scope as well as keyboard focus,
                // so the text box keeps focus when the scope regains it.
                System.Windows.Input.FocusManager.SetFocusedElement( System.Windows.Input.FocusManager.GetFocusScope( this ), _findTextBox );
                System.Windows.Input.Keyboard.Focus( _findTextBox );
            }
        }

        ///<summary>
        /// This method handles when the user selects a specific key.
        ///</summary>
        ///<param name="sender">Reference to the Object.</param>
        ///<param name="e">Arguments representing the event.</param>
        private void OnFindTextBoxPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if( e.Key == System.Windows.Input.Key.Return )
            {
                // Return pushes the typed text to the bound source at once, which matters when the
                // binding updates only on lost focus.
                System.Windows.Data.BindingExpression bindingExpression = _findTextBox.GetBindingExpression( System.Windows.Controls.TextBox.TextProperty );

                // Without a binding on Text there is nothing to push, and the key is still
                // consumed.
                if( bindingExpression != null )
                {
                    bindingExpression.UpdateSource();
                }

                // Marking Return handled keeps it from reaching the ribbon or a default button of
                // the hosting window.
                e.Handled = true;
            }
        }

        ///<summary>
        /// This method scrolls the result list so the new item is displated when an item is added.
        ///</summary>
        ///<param name="sender">Reference to the Object.</param>
        ///<param name="e">Arguments representing the event.</param>
        private void OnResultListBoxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Only the first added item is scrolled into view; a selection that only removes items
            // leaves the scroll position as it is.
            if( ( e.AddedItems != null ) &&
                ( e.AddedItems.Count > 0) )
            {
                _resultsListBox.ScrollIntoView( e.AddedItems[0] );
            }
        }
    }
}
