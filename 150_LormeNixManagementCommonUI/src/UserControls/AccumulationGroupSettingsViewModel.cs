/*
 * Lets a user sort application categories into accumulation groups in a dialog and turns the
 * result back into accumulation group settings. The constructor wraps the incoming settings and
 * category tuples in display objects and links them. The commands then move categories between a
 * sorted, filtered list of unassigned categories and the groups, and add, delete and renumber
 * groups. After each change the list view is refreshed, the group tree is re-announced and command
 * availability is re-evaluated. OK copies the display groups into EditedAccumulationGroupSettings
 * before requesting the dialog close.
 */
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI.DisplayModels;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace LormeNix.Management.Common.UI.UserControls
{
	public class AccumulationGroupSettingsViewModel :
        Foundation.UI.ViewModel.EmptyViewModel
	{
		#region Constants and Fields

        private readonly DelegateCommand<IList> _addAppCatsCommand;
        private readonly DelegateCommand<DisplayAccumulationGroupNode> _removeAppCatCommand;
        private readonly DelegateCommand<IList> _selectedAppCatsChangedCommand;
        private readonly DelegateCommand<DisplayAccumulationGroupNode> _selectedGroupNodeChangedCommand;
        private readonly DelegateCommand _newGroupCommand;
        private readonly DelegateCommand<DisplayAccumulationGroupNode> _deleteGroupCommand;
        private readonly DelegateCommand _configureReportGroupsCommand;
        private readonly DelegateCommand _okCommand;
        /// <summary>
        /// Output of the dialog; stays empty until OK is executed, and each OK rebuilds it.
        /// </summary>
        private readonly List<AccumulationGroupSetting> _editedAccumulationGroupSettings;

        private readonly bool _isReportGroupsAvailable;
        /// <summary>
        /// Index 0 holds the first group, which the tree never shows (see AccumulationGroupNodes);
        /// groups from index 1 on are the user-visible separate groups.
        /// </summary>
        private readonly List<DisplayAccumulationGroupSetting> _accumulationGroups;
        private readonly EntityCollection<DisplayAccumulationGroupAppCat> _allAppCats;
        private readonly ListCollectionView _appCatsView;
        private bool _useSeparateGroups;
        private DisplayAccumulationGroupSetting _selectedAccumulationGroup;
        #endregion

        #region Constructor
        /// <summary>
        /// accumulationGroupSettings must be non-null because Any() is called on it; allAppCats may
        /// be null, which yields an empty category list.
        /// </summary>
        public AccumulationGroupSettingsViewModel(List<AccumulationGroupSetting> accumulationGroupSettings, List<(Guid AppCatId, string Name)> allAppCats, bool isReportGroupsAvailable)
		{
            _editedAccumulationGroupSettings = new List<AccumulationGroupSetting>();

            _allAppCats = new EntityCollection<DisplayAccumulationGroupAppCat>();
            if(allAppCats != null)
            {
                foreach (var appCat in allAppCats)
                {
                    _allAppCats.Add(new DisplayAccumulationGroupAppCat(appCat.AppCatId, appCat.Name));
                }
            }
            _appCatsView = new ListCollectionView(_allAppCats);
            _appCatsView.SortDescriptions.Add(new SortDescription("Name",ListSortDirection.Ascending));
            // The filter keeps only categories with no ParentGroup, so the left-hand list shows
            // exactly the unassigned ones.
            _appCatsView.Filter = IsAppCatNotInAGroup;

            _accumulationGroups = new List<DisplayAccumulationGroupSetting>();
            // With no incoming settings, a default first group is created so that index 0 always
            // exists and new groups start at index 1.
            if (!accumulationGroupSettings.Any())
            {
                _accumulationGroups.Add(new DisplayAccumulationGroupSetting(Fusion.Resources.Resource.ImportPattern_ContainerNode_AccumulationGroupUngroupedName));
            }

            foreach (var accumulationGroupSetting in accumulationGroupSettings)
            {
                var displayAccumulationGroupSetting = new DisplayAccumulationGroupSetting(accumulationGroupSetting.Name)
                {
                    ReportGroupId = accumulationGroupSetting.ReportGroupId,
                    ReportGroupItemSettingsId = accumulationGroupSetting.ReportGroupItemSettingsId
                };

                foreach (var appCatId in accumulationGroupSetting.ApplicationCategoryIds)
                {
                    // Category ids with no matching entry in allAppCats are dropped silently, so
                    // they are absent from the settings produced by OK.
                    var displayAppCat = _allAppCats.FirstOrDefault(ac => ac.AppCatId == appCatId);
                    if (displayAppCat != null)
                    {
                        displayAccumulationGroupSetting.AddApplicationCategory(displayAppCat);
                    }
                }

                _accumulationGroups.Add(displayAccumulationGroupSetting);
            }

            // More than one group means at least one visible separate group; for example, three
            // incoming settings give true, and a single one gives false.
            _useSeparateGroups = _accumulationGroups.Count > 1;
            _isReportGroupsAvailable = isReportGroupsAvailable;

            // Needed because the filter ran when the view was built, before AddApplicationCategory
            // set ParentGroup on the assigned categories.
            _appCatsView.Refresh();

            _addAppCatsCommand = new DelegateCommand<IList>(OnAddAppCats, CanAddAppCats);
            _removeAppCatCommand = new DelegateCommand<DisplayAccumulationGroupNode>(OnRemoveAppCat, CanRemoveAppCat);
            _selectedAppCatsChangedCommand = new DelegateCommand<IList>(OnSelectedAppCatsChanged);
            _selectedGroupNodeChangedCommand = new DelegateCommand<DisplayAccumulationGroupNode>(OnSelectedGroupNodeChanged);
            _newGroupCommand = new DelegateCommand(OnNewGroup);
            _deleteGroupCommand = new DelegateCommand<DisplayAccumulationGroupNode>(OnDeleteGroup, CanDeleteGroup);
            _configureReportGroupsCommand = new DelegateCommand(OnConfigureReportGroupsCommand);
            _okCommand = new DelegateCommand(OnOK);
        }
        #endregion

        #region Public Properties

        public ICommand OkCommand => _okCommand;
        public ICommand AddAppCatsCommand => _addAppCatsCommand;
        public ICommand RemoveAppCatCommand => _removeAppCatCommand;
        public ICommand SelectedAppCatsChangedCommand => _selectedAppCatsChangedCommand;
        public ICommand SelectedGroupNodeChangedCommand => _selectedGroupNodeChangedCommand;
        public ICommand NewGroupCommand => _newGroupCommand;
        public ICommand DeleteGroupCommand => _deleteGroupCommand;
        public ICommand ConfigureReportGroupsCommand => _configureReportGroupsCommand;

        public bool UseSeparateGroups 
        { 
            get => _useSeparateGroups; 
            set => Set(ref _useSeparateGroups, value); 
        }

        public ListCollectionView AppCatsView => _appCatsView;
        /// <summary>
        /// Skip(1) hides the first group, so the tree lists only groups created beyond it.
        /// </summary>
        public IEnumerable<DisplayAccumulationGroupNode> AccumulationGroupNodes => _accumulationGroups.Cast<DisplayAccumulationGroupNode>().Skip(1);

        public DisplayAccumulationGroupSetting SelectedAccumulationGroup
        {
            get => _selectedAccumulationGroup;

            // Keeps the IsSelected flag on exactly one group: the previous group is cleared before
            // the new one is flagged.
            private set
            {
                if(_selectedAccumulationGroup != null)
                {
                    _selectedAccumulationGroup.IsSelected = false;
                }

                Set(ref _selectedAccumulationGroup, value);

                if (_selectedAccumulationGroup != null)
                {
                    _selectedAccumulationGroup.IsSelected = true;
                }
            }
        }

        public bool IsReportGroupsAvailable => _isReportGroupsAvailable;
        public List<AccumulationGroupSetting> EditedAccumulationGroupSettings => _editedAccumulationGroupSettings;
        #endregion

        #region Private Methods

        private bool IsAppCatNotInAGroup(object appCatToCheck)
        {
            if (appCatToCheck is DisplayAccumulationGroupAppCat appCat)
            {
                return appCat.ParentGroup == null;
            }

            return false;
        }

        /// <summary>
        /// Adding needs both a target group and at least one selected category; the selection is
        /// cleared whenever a category node, not a group, is picked in the tree.
        /// </summary>
        private bool CanAddAppCats(IList selectedAppCats)
        {
            if (_selectedAccumulationGroup != null && selectedAppCats != null)
            {
                return selectedAppCats.Cast<DisplayAccumulationGroupAppCat>().Any();
            }

            return false;
        }

        /// <summary>
        /// Each change is followed by the same three steps: refresh the filtered view so the moved
        /// categories leave it, re-announce the tree, then re-evaluate the commands.
        /// </summary>
        private void OnAddAppCats(IList selectedAppCats)
        {
            if (_selectedAccumulationGroup != null && selectedAppCats != null)
            {
                foreach (var appCat in selectedAppCats.Cast<DisplayAccumulationGroupAppCat>())
                {
                    _selectedAccumulationGroup.AddApplicationCategory(appCat);
                }

                _appCatsView.Refresh();
                OnPropertyChanged(() => AccumulationGroupNodes);
                UpdateCommands();
            }
        }

        private bool CanRemoveAppCat(DisplayAccumulationGroupNode selectedNode)
        {
            if(selectedNode is DisplayAccumulationGroupAppCat appCat)
            {
                return appCat.ParentGroup != null;
            }

            return false;
        }

        private void OnRemoveAppCat(DisplayAccumulationGroupNode selectedNode)
        {
            if (selectedNode is DisplayAccumulationGroupAppCat appCat && appCat.ParentGroup != null)
            {
                var parentGroup = appCat.ParentGroup;
                parentGroup.RemoveApplicationCategory(appCat);
                // When the last category leaves a group, that group becomes the selected target,
                // so categories can be added back to it directly.
                if(!parentGroup.ApplicationCategories.Any())
                {
                    SelectedAccumulationGroup = parentGroup;
                }

                _appCatsView.Refresh();
                OnPropertyChanged(() => AccumulationGroupNodes);
                UpdateCommands();
            }
        }

        private void OnSelectedAppCatsChanged(IList selectedAppCats)
        {
            UpdateCommands();
        }

        /// <summary>
        /// Picking a category node clears the target group, which disables AddAppCats; re-picking
        /// the already selected group does nothing, which avoids a needless command refresh.
        /// </summary>
        private void OnSelectedGroupNodeChanged(DisplayAccumulationGroupNode selectedNode)
        {
            bool updateCommands = false;
            if (selectedNode is DisplayAccumulationGroupAppCat appCat)
            {
                SelectedAccumulationGroup = null;
                updateCommands = true;
            }
            else if (selectedNode is DisplayAccumulationGroupSetting group)
            {
                if (SelectedAccumulationGroup != group)
                {
                    SelectedAccumulationGroup = group;
                    updateCommands = true;
                }
            }

            if (updateCommands)
            {
                UpdateCommands();
            }
        }

        private void UpdateCommands()
        {
            // Queued at ApplicationIdle on the current dispatcher, so CanExecute is re-evaluated
            // only after pending higher-priority work such as binding and selection updates has
            // run.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                _addAppCatsCommand.RaiseCanExecuteChanged();
                _removeAppCatCommand.RaiseCanExecuteChanged();
                _deleteGroupCommand.RaiseCanExecuteChanged();

            }), DispatcherPriority.ApplicationIdle);
        }

        private void OnNewGroup()
        {
            // The group number equals the index the group will take; for example, with groups at
            // indices 0, 1 and 2 the new group is formatted with 3 and added at index 3.
            var newGroup = new DisplayAccumulationGroupSetting(string.Format(Fusion.Resources.Resource.ImportPattern_ContainerNode_AccumulationGroupName, _accumulationGroups.Count));

            _accumulationGroups.Add(newGroup);
            // Clears category selection in every group so a stale selection doesn't carry over to
            // the newly selected group.
            _accumulationGroups.ForEach(ag => ag.UnselectAllApplicationCategories());

            SelectedAccumulationGroup = newGroup;
            OnPropertyChanged(() => AccumulationGroupNodes);

            UpdateCommands();
        }

        private bool CanDeleteGroup(DisplayAccumulationGroupNode selectedNode)
        {
            return selectedNode is DisplayAccumulationGroupSetting;
        }

        private void OnDeleteGroup(DisplayAccumulationGroupNode selectedNode)
        {
            if (selectedNode is DisplayAccumulationGroupSetting group)
            {
                var index = _accumulationGroups.IndexOf(group);
                if (index != -1)
                {
                    // Categories are detached first so their ParentGroup becomes null and the
                    // refresh below returns them to the unassigned list.
                    group.RemoveAllApplicationCategories();
                    _accumulationGroups.RemoveAt(index);
                    // Renumbers the groups that moved down so each name matches its index again;
                    // for example, deleting index 2 of indices 0 to 3 renames the former group 3
                    // with 2.
                    for (int i = index; i < _accumulationGroups.Count; i++)
                    {
                        _accumulationGroups[i].Name = string.Format(Fusion.Resources.Resource.ImportPattern_ContainerNode_AccumulationGroupName, i);
                    }

                    // If the deleted group was the target, the next group takes its place,
                    // otherwise the last one. For example, deleting index 2 of indices 0 to 2
                    // selects index 1. If only the hidden first group remains, nothing is
                    // selected.
                    if (_selectedAccumulationGroup == group)
                    {
                        if (index < _accumulationGroups.Count)
                        {
                            SelectedAccumulationGroup = _accumulationGroups[index];
                        }
                        else if(_accumulationGroups.Count > 1)
                        {
                            SelectedAccumulationGroup = _accumulationGroups[_accumulationGroups.Count - 1];
                        }
                        else
                        {
                            SelectedAccumulationGroup = null;
                        }
                    }

                    _appCatsView.Refresh();
                    OnPropertyChanged(() => AccumulationGroupNodes);
                    UpdateCommands();
                }
            }
        }

        /// <summary>
        /// Every group is written out, including the first one at index 0, in list order with its
        /// report group ids and its category ids.
        /// </summary>
        private void OnOK()
        {
            _editedAccumulationGroupSettings.Clear();

            foreach (var accumulationGroup in _accumulationGroups)
            {
                var accumulationGroupSetting = new AccumulationGroupSetting(accumulationGroup.Name)
                {
                    ReportGroupId = accumulationGroup.ReportGroupId,
                    ReportGroupItemSettingsId = accumulationGroup.ReportGroupItemSettingsId
                };
                foreach (var appCat in accumulationGroup.ApplicationCategories)
                {
                    accumulationGroupSetting.ApplicationCategoryIds.Add(appCat.AppCatId);
                }
                _editedAccumulationGroupSettings.Add(accumulationGroupSetting);
            }

            // Signals a positive close; a caller reads EditedAccumulationGroupSettings only after
            // this.
            OnRequestClose(true);
        }

        private void OnConfigureReportGroupsCommand()
        {
            // Opens the report group editor on the group list owned by this view model, owned by
            // the currently active window.
            var window = new AccumulationGroupReportGroupSettingsWindow()
            {
                ViewModel = new AccumulationGroupReportGroupSettingsViewModel(_accumulationGroups),
                Owner = Foundation.UI.WindowHelper.GetActiveWindow()
            };

            // Modal: this call blocks until the report group window is closed.
            window.ShowDialog();
        }

        #endregion
    }
}
