/*
 * Lets a user create, edit and delete member text styles in a dialog, working on clones of the
 * styles in the settings. The constructor copies those styles and records the ids that diagram
 * styles refer to through their "MemberTextStyle" property; that set blocks deletion. The new and
 * edit commands open a modal window whose view model calls back into SaveLiveChanges, which writes
 * the whole list to the settings and asks the parent updater to refresh. _editedStyleIndex ties
 * the open dialog to the list slot that its live saves overwrite, so it is set before each dialog
 * is shown.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

using LormeNix.Reporting.Controls;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.FrameImage;

#endregion

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    public class MemberTextStylesViewModel : BaseViewModel, ILiveUpdater
    {
        private ObservableCollection<MemberTextStyle> _styles;
        /// <summary>
        /// Built once in the constructor from the diagram styles, so later changes to diagram
        /// styles are not reflected here.
        /// </summary>
        private HashSet<Guid> _stylesInUse;
        private FrameSettings _database;
        private ILiveUpdater _parentUpdater;
        private bool _hasAppliedUpdates;
        /// <summary>
        /// List slot the open dialog writes into. A value of -1 means a new style has not been
        /// added yet.
        /// </summary>
        private int _editedStyleIndex;


        public ICollection<MemberTextStyle> Styles { get { return _styles; } }
        public bool CanParentUpdate { get { return true; } }
        public bool HasAppliedUpdates { get { return _hasAppliedUpdates; } }
        public DiagramStyle PreviewedStyle { get { return _parentUpdater.PreviewedStyle; } }

        public string CancelButtonText
        {
            // The label becomes Close once a live update has been written to the settings.
            get { return _hasAppliedUpdates ? ReportingResourceHelper.GetResourceString("FrameImage_LiveUpdate_Close") : ReportingResourceHelper.GetResourceString("FrameImage_LiveUpdate_Cancel"); }
        }

        public DelegateCommand NewMemberTextStyleCommand { get; private set; }
        public DelegateCommand EditMemberTextStyleCommand { get; private set; }
        public DelegateCommand DeleteMemberTextStyleCommand { get; private set; }
        public DelegateCommand OkCommand { get; private set; }

        public MemberTextStylesViewModel(FrameSettings settingDatabase, ILiveUpdater parentUpdater)
        {
            _database = settingDatabase;
            _parentUpdater = parentUpdater;
            _styles = new ObservableCollection<MemberTextStyle>();
            foreach (MemberTextStyle s in _database.MemberTextStyles)
            {
                // Working on clones keeps the settings' own entries unchanged until
                // UpdateMemberTextStyles is called.
                MemberTextStyle clone = s.Clone() as MemberTextStyle;
                _styles.Add(clone);
            }

            _stylesInUse = new HashSet<Guid>();
            foreach (DiagramStyle style in _database.DiagramStyles)
            {
                // A null result means this diagram style refers to no member text style, so
                // nothing is recorded.
                Guid? textStyle = style.StyleProperties.GetEntityPropertyValue("MemberTextStyle");
                if (textStyle.HasValue)
                {
                    _stylesInUse.Add(textStyle.Value);
                }
            }

            this.NewMemberTextStyleCommand = new DelegateCommand(this.OnNewMemberTextStyle);
            // Edit and delete are enabled only when a non-null item, the selected style, is passed
            // as the parameter.
            this.EditMemberTextStyleCommand = new DelegateCommand(this.OnEditMemberTextStyle, this.IsMemberTextStyleSelected);
            this.DeleteMemberTextStyleCommand = new DelegateCommand(this.OnDeleteMemberTextStyle, this.IsMemberTextStyleSelected);
            this.OkCommand = new DelegateCommand(this.CommitChanges);
        }

        private bool IsMemberTextStyleSelected(object parameter)
        {
            return parameter != null;
        }


        private void OnNewMemberTextStyle(object parameter)
        {
            MemberTextStyleViewModel viewModel = new MemberTextStyleViewModel(this, new MemberTextStyle(_database), true);
            MemberTextStyleWindow modalWindow = new MemberTextStyleWindow();
            modalWindow.DataContext = viewModel;

            // If the dialog performs a live Create, SaveLiveChanges appends the style and stores
            // its index here. OK then replaces that entry instead of adding it a second time. For
            // example, with 3 styles a Create sets the index to 3 and appends, and OK assigns
            // _styles[3].
            _editedStyleIndex = -1;

            if (modalWindow.ShowDialog() == true)
            {
                if (_editedStyleIndex < 0)
                {
                    _styles.Add(viewModel.EditedMemberTextStyle);
                }
                else
                {
                    _styles[_editedStyleIndex] = viewModel.EditedMemberTextStyle;
                }

                // Without live updates the new style stays only in the local list.
                if (viewModel.HasAppliedUpdates)
                {
                    // update the database
                    _database.UpdateMemberTextStyles(_styles);

                    // make sure the plot frame is refreshed
                    _parentUpdater.SaveLiveChanges(null, LiveUpdateAction.Save);
                }
            }
        }


        private void OnEditMemberTextStyle(object parameter)
        {
            MemberTextStyle f = parameter as MemberTextStyle;
            if (f != null)
            {
                // A result of -1 means the parameter is not in the list, and no dialog opens.
                _editedStyleIndex = _styles.IndexOf(f);
                Guid editedStyleId = f.Id;
                if (_editedStyleIndex >= 0)
                {
                    MemberTextStyleViewModel viewModel = new MemberTextStyleViewModel(this, f, false);
                    MemberTextStyleWindow modalWindow = new MemberTextStyleWindow();
                    modalWindow.DataContext = viewModel;

                    if (modalWindow.ShowDialog() == true)
                    {
                        MemberTextStyle editedStyle = viewModel.EditedMemberTextStyle;
                        // A different Id means a different style came back from the dialog. It is
                        // appended, and the original entry is left in place.
                        if (editedStyle.Id == editedStyleId)
                        {
                            _styles[_editedStyleIndex] = editedStyle;
                        }
                        else
                        {
                            _styles.Add(editedStyle);
                        }

                        if (viewModel.HasAppliedUpdates)
                        {
                            // update the database
                            _database.UpdateMemberTextStyles(_styles);

                            // make sure the plot frame is refreshed
                            _parentUpdater.SaveLiveChanges(null, LiveUpdateAction.Save);
                        }
                    }
                }
            }
        }

        private void OnDeleteMemberTextStyle(object parameter)
        {
            MemberTextStyle f = parameter as MemberTextStyle;
            if (f != null)
            {
                // Any style referenced by a diagram style when this view model was built cannot be
                // removed. A warning naming it is shown instead.
                if (_stylesInUse.Contains(f.Id))
                {
                    // we can't delete this style as we have style(s) that reference it - display message to user
                    string messageBoxTitle = ReportingResourceHelper.GetResourceString("FrameImage_Settings_MessageBoxTitle");
                    string messageBoxMessage = String.Format(ReportingResourceHelper.GetResourceString("FrameImage_MemberTextStyle_InUse"), f.DisplayName);
                    MessageBox.Show(WindowHelper.GetActiveWindow(), messageBoxMessage, messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // Removal changes only the local list. No settings write happens here.
                int index = _styles.IndexOf(f);
                if (index >= 0)
                {
                    _styles.RemoveAt(index);
                }
            }
        }

        private void CommitChanges(object parameter)
        {
            // Nothing is written to the settings here. Only live updates and dialog results that
            // applied updates reach them.
            Close(true);
        }

        /// <summary>
        /// Called back by the child dialog's view model, which received this instance as its
        /// updater. Create appends a clone and records its index. Save overwrites the slot at
        /// _editedStyleIndex. Any other action only rewrites the list. Then the full list is stored
        /// and the parent refreshes.
        /// </summary>
        public void SaveLiveChanges(SettingEntity entity, LiveUpdateAction action)
        {
            if (action == LiveUpdateAction.Create)
            {
                MemberTextStyle m = (MemberTextStyle)entity.Clone();
                _editedStyleIndex = _styles.Count;
                _styles.Add(m);
            }
            else if (action == LiveUpdateAction.Save)
            {
                MemberTextStyle m = (MemberTextStyle)entity.Clone();
                // Requires _editedStyleIndex to point at an existing slot, set by the opening
                // command or by an earlier Create.
                _styles[_editedStyleIndex] = m;
            }

            _database.UpdateMemberTextStyles(_styles);
            _parentUpdater.SaveLiveChanges(null, LiveUpdateAction.Save); // this will have the style refresh the preview

            _hasAppliedUpdates = true;
            OnNonEntityPropertyChanged("HasAppliedUpdates");
            OnNonEntityPropertyChanged("CancelButtonText");
        }

        public System.Collections.ICollection GetAllEntities(Type entityType)
        {
            if (entityType == typeof(MemberTextStyle))
            {
                // After live updates the local list holds the current state. Before that, the
                // settings' own list is returned. Any other entity type gets an empty list.
                if (_hasAppliedUpdates)
                {
                    return _styles;
                }
                return _database.GetAllEntities(entityType);
            }
            return new List<SettingEntity>();
        }
    }
}
