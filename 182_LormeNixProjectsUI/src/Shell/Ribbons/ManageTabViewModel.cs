/*
 * Backs the ribbon's manage tab: it exposes commands for adding structure files, editing
 * variables, configuring and running user shortcuts and updating file paths, plus a bindable
 * collection of the user's shortcuts. The shortcuts are loaded and sorted for the logged-in user
 * when the view model is built and reloaded after the configure dialog call returns. The
 * controller's SelectedObjectChanged event re-queries the three commands whose enabled state
 * depends on the current project, order transaction or selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.ModelFileManagement;
using LormeNix.Common.Resources;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.BusinessEntities.Helpers;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ModelFileManagement;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shortcuts;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Shortcuts;
using LormeNix.Projects.UI.Services;
using Prism.Commands;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    public sealed class ManageTabViewModel : EmptyViewModel
    {
        private readonly IProjectsController _controller;
        private readonly VariablesService _variablesService;
        private readonly ShortcutsService _shortcutsService;
        private readonly StructureService _structureService;
        /// <summary>
        /// One collection instance for the view model's lifetime; ResetUserShortcuts clears and
        /// refills it in place, so bindings to UserShortcuts get change notifications instead of a
        /// new reference.
        /// </summary>
        private readonly ObservableCollection<ShortcutEntity> _userShortcuts = new ObservableCollection<ShortcutEntity>();

        private readonly DelegateCommand _editVariablesCommand;
        private readonly DelegateCommand _configureShortcutsCommand;
        private readonly DelegateCommand _selectStructureFilesCommand;
        private readonly DelegateCommand<ObjectValueCommandParameter> _executeShortcutCommand;
        private readonly DelegateCommand _updatePathsCommand;

        public ManageTabViewModel(
            IProjectsController controller,
            VariablesService variablesService,
            ShortcutsService shortcutsService,
            StructureService structureService)
        {
            _controller = controller;
            _variablesService = variablesService;
            _shortcutsService = shortcutsService;
            _structureService = structureService;

            _selectStructureFilesCommand = new DelegateCommand(
                _structureService.ShowAddStructureFilesDialog,
                _structureService.CanAddStructureFiles);

            _configureShortcutsCommand = new DelegateCommand(ConfigureShortcuts);
            // Neither shortcut command has a predicate, so both are always executable and
            // UpdateCommands leaves them alone.
            _executeShortcutCommand = new DelegateCommand<ObjectValueCommandParameter>(ExecuteShortcut);

            _updatePathsCommand = new DelegateCommand(UpdateFilePaths, CanUpdateFilePaths);

            // Both lambdas read the cached project and selection at call time, so they follow the
            // current selection; a selection that is not a BaseEntity is passed as null.
            _editVariablesCommand = new DelegateCommand(
                () => _variablesService.EditVariables(_controller.CachedCurrentProject, _controller.CachedSelectedObject as BaseEntity),
                () => _variablesService.CanEditVariables(_controller.CachedCurrentProject, _controller.CachedSelectedObject as BaseEntity));

            // Loads the shortcuts once at construction; the selection subscription below only
            // refreshes commands and never reloads them.
            ResetUserShortcuts();

            _controller.SelectedObjectChanged += UpdateCommands;
        }

        public ICommand SelectStructureFilesCommand => _selectStructureFilesCommand;

        public ICommand ConfigureShortcutsCommand => _configureShortcutsCommand;

        public ICommand EditVariablesCommand => _editVariablesCommand;

        public ICommand ExecuteShortcutCommand => _executeShortcutCommand;

        public ICommand UpdatePathsCommand => _updatePathsCommand;

        public ObservableCollection<ShortcutEntity> UserShortcuts => _userShortcuts;

        /// <summary>
        /// Passes the controller's own unlock command through unwrapped, so its enabled state is
        /// handled by the controller.
        /// </summary>
        public ICommand UnlockCommand => _controller.UnlockCommand;

        private void ConfigureShortcuts()
        {
            // The list is rebuilt after the dialog call returns, so changes made in the dialog
            // appear in UserShortcuts.
            _shortcutsService.ShowConfigureShortcutsDialog(_controller.ShellId);
            ResetUserShortcuts();
        }

        private void ResetUserShortcuts()
        {
            // Clearing first means a reload replaces the whole list rather than appending
            // duplicates.
            _userShortcuts.Clear();

            // get the select list from the api
            IEnumerable<ShortcutEntity> selectedShortcuts =
                ManagerBCMapper.Instance.GetManagerBC<ShortcutEntityManagerBC, ShortcutEntity>()
                    .GetSelectedShortcuts(LogonAPI.Instance.CurrentlyLoggedInUserId);

            // sort them
            selectedShortcuts = selectedShortcuts.OrderBy(x => x.UserShortcutOrder.Order);

            // OrderBy is deferred, so the sort runs as this loop enumerates; shortcuts with equal
            // Order values keep the order the manager returned.
            foreach (var shortcut in selectedShortcuts)
            {
                _userShortcuts.Add(shortcut);
            }
        }

        /// <summary>
        /// A parameter value that is not a ShortcutEntity reaches the service as null.
        /// </summary>
        private void ExecuteShortcut(ObjectValueCommandParameter parameter)
        {
            // Get Shortcut, since that's what I want
            _shortcutsService.ExecuteShortcut(parameter.Value as ShortcutEntity, _controller);
        }

        /// <summary>
        /// Only these three commands have predicates that depend on the project, transaction or
        /// selection.
        /// </summary>
        private void UpdateCommands(object sender, EventArgs e)
        {
            _selectStructureFilesCommand.RaiseCanExecuteChanged();
            _editVariablesCommand.RaiseCanExecuteChanged();
            _updatePathsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Example: with no order transaction both null-conditional comparisons become null ==
        /// false, which is false, so the command is disabled; an unarchived, unpurged transaction
        /// enables it only when the selected object implements IFileAttachable.
        /// </summary>
        private bool CanUpdateFilePaths()
        {
            var orderTransaction = _controller.CachedCurrentOrderTransaction;
            bool canComplete = orderTransaction?.IsArchived == false &&
                               orderTransaction?.IsPurged == false;

            if (!canComplete)
                return false;

            bool isAttachable = _controller.CachedSelectedObject is IFileAttachable;

            return isAttachable;
        }

        /// <summary>
        /// Delegates entirely to the structure service; the enabled state comes from
        /// CanUpdateFilePaths, and this method checks nothing itself.
        /// </summary>
        private void UpdateFilePaths()
        {
            _structureService.UpdateFilePaths();
        }
    }
}
