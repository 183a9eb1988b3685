/*
 * Code-behind for a tab that shows user-defined fields in a grid, with a view model injected
 * through the Unity-attributed ViewModel property and held as the DataContext. Grid sort changes
 * are passed to the view model, which gets a callback that resyncs the grid with its data source.
 * The view model can also ask the view to pull focus onto the grid.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls;
using Unity;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.UI.Helpers;


namespace LormeNix.Admin.UI.FacilityConfig.Values
{
    /// <summary>
    /// Interaction logic for UserDefinedFieldsView.xaml
    /// </summary>
    [FusionInjection("FacilitySetValues", 1)]
    public partial class UserDefinedFieldsView : TabItem, IUserDefinedFieldsView
    {
        public UserDefinedFieldsView()
        {
            InitializeComponent();

            // Sort changes made in the grid reach the view model through OnEndSorting.
            _userDefinedFieldsListView.EndSorting += OnEndSorting;
        }

        #region IUserDefinedFieldsView Members

        /// <summary>
        /// Sets the focus on name text box
        /// </summary>
        public void SetFocusOnNameField()
        {
            // Background priority queues the focus call behind higher-priority dispatcher work
            // such as layout, so the text box is focused once that work has run.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => _textBoxUserDefinedFieldName.Focus()));
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        [Dependency]
        public UserDefinedFieldsViewModel ViewModel
        {
            get
            {
                return (UserDefinedFieldsViewModel)this.DataContext;
            }

            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;                                      

                    // Lets the view model request that focus leave the edit controls.
                    value.RequestClearFocus += ((s, e) => this.ClearFocus());
                }
            }
        }
        #endregion

        public void RefreshDataAfterMoveUpDown()
        {
            _userDefinedFieldsListView.ClearSorting();
        }

        private void OnEndSorting(object sender, RoutedEventArgs e)
        {
            // The handler is detached while syncing so that an EndSorting raised by the sync does
            // not re-enter it, then reattached.
            this._userDefinedFieldsListView.EndSorting -= OnEndSorting;
            this.ViewModel.SyncDisplayUdfSorting(() => DxGridHelper.SynchronizeDxGridDataWithDataSource(this._userDefinedFieldsListView));
            this._userDefinedFieldsListView.EndSorting += OnEndSorting;
        }

        private void Skills_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The remove command's availability depends on the skill selection, so its CanExecute
            // is re-queried on each change.
            this.ViewModel.RemoveSkillsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Moves the focus to the datagrid when the focused control lies in this view's focus scope
        /// </summary>
        private void ClearFocus()
        {
            DependencyObject focusedItem = Keyboard.FocusedElement as DependencyObject;

            // Focus moves only when the focused element shares this view's focus scope; focus
            // elsewhere is left as it is.
            if (focusedItem != null && FocusManager.GetFocusScope(focusedItem) == FocusManager.GetFocusScope(this))
            {
                _userDefinedFieldsListView.Focus();
            }
        }

    }
}
