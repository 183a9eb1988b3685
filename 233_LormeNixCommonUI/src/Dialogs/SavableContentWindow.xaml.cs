/*
 * Wraps any view whose DataContext is a SavableBaseViewModel in a window with save and cancel
 * handling. It routes the buttons and window closing to that view model. The view model becomes
 * the window's DataContext before InitializeComponent so the XAML bindings find it. Closing is
 * cancelled whenever CancelChanges returns true.
 */
using System.ComponentModel;
using System.Windows;
using LormeNix.Common.UI.Utility;
using LormeNix.Common.UI.ViewModel;

namespace LormeNix.Common.UI.Dialogs
{
    public partial class SavableContentWindow
    {
        #region private properties

        private readonly SavableBaseViewModel _saveableViewModel;

        private readonly bool _showApplyButton;

        #endregion 

        #region constructors

        public SavableContentWindow(FrameworkElement saveableView, bool showApplyButton = false, bool hideCategorySelection = false)
        {
            // The view's DataContext must be a SavableBaseViewModel. Otherwise as yields null and
            // every handler fails.
            _saveableViewModel = saveableView.DataContext as SavableBaseViewModel;
            _showApplyButton = showApplyButton;

            DataContext = _saveableViewModel;

            InitializeComponent();

            // _saveableContent comes from the XAML, so it exists only after InitializeComponent.
            _saveableContent.Content = saveableView;
            if(hideCategorySelection)
                this.Width = 450;

            var changeDetector = new ChangeDetector();
            changeDetector.Initialize(this, false);                                   
        }
        #endregion
        #region public properties

        public bool ApplyButtonVisible
        {
            get { return _showApplyButton; }
        }

        #endregion

        #region event handlers

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            if (_saveableViewModel.CanSave())
            {
                _saveableViewModel.Save();
                // The window closes after a save only when the apply button was requested.
                // Otherwise it stays open.
                if(_showApplyButton)
                    Close();
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // A false result closes the window, and OnClosing then calls CancelChanges a second
            // time.
            if (!_saveableViewModel.CancelChanges())
                Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // True keeps the window open.
            e.Cancel = _saveableViewModel.CancelChanges();
        }

        #endregion
    }

}
