/*
 * Lets the user add, edit and delete member diagram styles on the object returned by Clone, which
 * EditedSettings then exposes. The styles are also held in an observable collection, shown through
 * a view sorted by display name. Each add, edit or delete goes through a modal style window. A
 * confirmed change is applied both to the settings object and to the collection, and sets the
 * modified flag. The output units picked in one style dialog are handed to the next, and
 * committing closes the window with the modified flag as its result.
 */
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.MemberImage;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.MemberImage
{
    public class MemberImageConfigurationViewModel : BaseViewModel
    {
        private IMemberPreviewRenderer _previewRenderer;
        private MemberSettings _settings;
        private ObservableCollection<MemberDiagramStyle> _diagramStyles;
        /// <summary>
        /// Sorted ascending by DisplayName, so the on-screen order can differ from _diagramStyles;
        /// edit and delete look up indexes in _diagramStyles, not in this view.
        /// </summary>
        private ListCollectionView _diagramStylesView;
        /// <summary>
        /// Null until the first style dialog closes, after which it carries that dialog's unit
        /// selection into the next dialog.
        /// </summary>
        private ReportingUnitSet _selectedOutputUnits;
        private bool _isLormeNixUser;
        /// <summary>
        /// Set by every confirmed add, edit or delete and never cleared, so undoing a change by
        /// hand still counts as modified.
        /// </summary>
        private bool _isModified;

        public bool IsLormeNixUser
        {
            get { return _isLormeNixUser; }
        }

        public bool IsModified
        {
            get { return _isModified; }
        }

        public MemberSettings EditedSettings
        {
            get { return _settings; }
        }

        public ListCollectionView MemberDiagramStyles
        {
            get { return _diagramStylesView; }
        }

        public ICommand NewMemberStyleCommand
        {
            get;
            private set;
        }

        public ICommand EditMemberStyleCommand
        {
            get;
            private set;
        }

        public ICommand DeleteMemberStyleCommand
        {
            get;
            private set;
        }

        public ICommand CommitChangesCommand
        {
            get;
            private set;
        }

        public MemberImageConfigurationViewModel(MemberSettings settingsToEdit, IMemberPreviewRenderer previewRenderer)
        {
            _settings = (MemberSettings)settingsToEdit.Clone();
            // The collection is a separate list from _settings.DiagramStyles, so every change
            // below must be applied to both to keep them in step.
            _diagramStyles = new ObservableCollection<MemberDiagramStyle>(_settings.DiagramStyles);
            _diagramStylesView = new ListCollectionView(_diagramStyles);
            _diagramStylesView.SortDescriptions.Add(new SortDescription(nameof(MemberDiagramStyle.DisplayName), ListSortDirection.Ascending));
            _previewRenderer = previewRenderer;
            _selectedOutputUnits = null;
            // Read once here; the delete rules use this value for the life of the view model.
            _isLormeNixUser = SecurityContext.Instance.IsLormeNixUser;

            NewMemberStyleCommand = new DelegateCommand(OnNewStyle);
            EditMemberStyleCommand = new DelegateCommand(OnEditStyle, CanExecuteEditStyle);
            DeleteMemberStyleCommand = new DelegateCommand(OnDeleteStyle, CanExecuteDeleteStyle);
            CommitChangesCommand = new DelegateCommand(OnCommitChanges);
        }

        private void OnNewStyle(object parameter)
        {
            MemberDiagramStyleWindow window = new MemberDiagramStyleWindow();

            // A new style has no existing style to start from, so the dialog is given the settings
            // object cast to ISettingsDatabase.
            MemberDiagramStyleViewModel viewModel = new MemberDiagramStyleViewModel((ISettingsDatabase)_settings, _previewRenderer);
            if (_selectedOutputUnits != null)
            {
                viewModel.SelectedOutputUnits = _selectedOutputUnits;
            }
            window.DataContext = viewModel;

            // ShowDialog returns a nullable bool, and only an explicit true counts, so Cancel or
            // closing the window leaves settings and collection untouched.
            if (window.ShowDialog() == true)
            {
                MemberDiagramStyle editedStyle = viewModel.EditedStyle;
                _settings.InsertEntity(editedStyle);
                _diagramStyles.Add(editedStyle);
                _isModified = true;
            }
            // Stored even when the dialog was cancelled, so the last unit choice is kept either
            // way.
            _selectedOutputUnits = viewModel.SelectedOutputUnits;
        }

        /// <summary>
        /// Enables Edit only when the command parameter is a style; null or any other object
        /// disables it.
        /// </summary>
        private bool CanExecuteEditStyle(object parameter)
        {
            return parameter is MemberDiagramStyle;
        }

        private void OnEditStyle(object parameter)
        {
            MemberDiagramStyle targetStyle = parameter as MemberDiagramStyle;
            if (targetStyle != null)
            {
                // A style that is not in the collection gets -1 here, and the method then does
                // nothing.
                int index = _diagramStyles.IndexOf(targetStyle);
                if (index >= 0)
                {
                    MemberDiagramStyleWindow window = new MemberDiagramStyleWindow();

                    MemberDiagramStyleViewModel viewModel = new MemberDiagramStyleViewModel(targetStyle, _previewRenderer);
                    if (_selectedOutputUnits != null)
                    {
                        viewModel.SelectedOutputUnits = _selectedOutputUnits;
                    }
                    window.DataContext = viewModel;

                    if (window.ShowDialog() == true)
                    {
                        MemberDiagramStyle editedStyle = viewModel.EditedStyle;
                        // When the dialog returns a style with a different Id, it is added as a
                        // new entry and the original style stays in place; when the Id matches, it
                        // replaces the original at the same index.
                        if (editedStyle.Id == targetStyle.Id)
                        {
                            _settings.UpdateEntity(editedStyle);
                            _diagramStyles[index] = editedStyle;
                        }
                        else
                        {
                            _settings.InsertEntity(editedStyle);
                            _diagramStyles.Add(editedStyle);
                        }
                        _isModified = true;
                    }
                    _selectedOutputUnits = viewModel.SelectedOutputUnits;
                }
            }
        }

        private bool CanExecuteDeleteStyle(object parameter)
        {
            return parameter is MemberDiagramStyle;
        }

        private void OnDeleteStyle(object parameter)
        {
            MemberDiagramStyle targetStyle = parameter as MemberDiagramStyle;
            if (targetStyle != null)
            {
                int index = _diagramStyles.IndexOf(targetStyle);
                if (index >= 0)
                {
                    // User-defined styles can be deleted by anyone; other styles only when
                    // IsLormeNixUser was true at construction, otherwise the user gets a warning
                    // instead.
                    if (targetStyle.IsUserDefined || _isLormeNixUser)
                    {
                        string confirmation = string.Format(ReportingResourceHelper.GetResourceString("MemberImage_StyleDelete_Confirmation"), targetStyle.DisplayName);
                        if (MessageBox.Show(WindowHelper.GetActiveWindow(), confirmation, ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                        {
                            // Removal happens only after the user answers Yes; any other answer
                            // leaves both lists as they were.
                            _diagramStyles.RemoveAt(index);
                            _settings.DeleteEntity(targetStyle);
                            _isModified = true;
                        }
                    }
                    else
                    {
                        string message = string.Format(System.Globalization.CultureInfo.CurrentUICulture, ReportingResourceHelper.GetResourceString("MemberImage_Error_CannotDeleteLormeNixOwned"), targetStyle.DisplayName);
                        string title = ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title");
                        MessageBox.Show(WindowHelper.GetActiveWindow(), message, title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
        }

        private void OnCommitChanges(object parameter)
        {
            // Passes the modified flag as the close result, so committing with no changes closes
            // with false.
            this.Close(_isModified);
        }

        /// <summary>
        /// A true close result is always allowed; false falls through to the base check, which also
        /// covers a commit made without changes.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            if(closeResult)
            {
                return true;
            }

            return base.CanClose(closeResult);
        }
    }
}
