/*
 * Backs a ribbon actions tab whose commands turn the current selection into action contexts and
 * then either open a shell or publish Prism events for other parts of the application to handle.
 * The archive, purge and restore permissions are read once in the constructor, and the commands'
 * can-execute checks use them. Create production groups and go to full view both resolve a single
 * context to a Structure through the resolver factory, then call OpenShell, which closes one shell
 * and publishes OpenEntityEvent. Archive and restore take several contexts, check that they are
 * all order transactions, ask for confirmation and publish ArchiveRestoreJobsEvent.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.Common.UI;
using LormeNix.Configuration;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI.Dialogs;
using LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution;
using LormeNix.Management.Common.UI.Ribbons.Actions.Events;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using Prism.Commands;
using Prism.Events;

#endregion

namespace LormeNix.Management.Common.UI.Ribbons.Actions
{
    public class ActionsTabViewModel : EmptyViewModel
    {
        private readonly IActionContextProvider _contextProvider;
        private readonly IActionContextResolverFactory _actionContextResolverFactory;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// These permission flags are readonly and computed only in the constructor, so a change in
        /// the user's rights is not seen until a new view model is built.
        /// </summary>
        private readonly bool _userHasArchivePermission;

        private readonly bool _userHasPurgePermission;
        private readonly bool _userHasRestorePermission;
        private readonly bool _isSimpleProjectShellEnabled;

        /// <summary>
        /// Set to true in the constructor and never changed afterwards.
        /// </summary>
        private readonly bool _canReviewMaterials;

        public ActionsTabViewModel(IActionContextProvider contextProvider,
                                   IActionContextResolverFactory actionContextResolverFactory,
                                   IEventAggregator eventAggregator)
        {
            _contextProvider = contextProvider;
            _actionContextResolverFactory = actionContextResolverFactory;
            _eventAggregator = eventAggregator;

            CreateProductionGroupsCommand = new DelegateCommand(CreateProductionGroups);
            GoToFullViewCommand = new DelegateCommand(GoToFullShell);

            // Each flag is true when the privilege returned for its permission includes the RU
            // bit; HasFlag ignores any other bits the privilege carries.
            _userHasArchivePermission = LormeNix.Common.SecurityLogic.SecurityLogicAPI
                                                     .GetCurrentUserPrivilege(ProjectManagementPermission.ArchiveAndPurgeJobs, null)
                                                     .HasFlag(Privilege.RU);

            _userHasPurgePermission = LormeNix.Common.SecurityLogic.SecurityLogicAPI
                                                   .GetCurrentUserPrivilege(ProjectManagementPermission.PurgeJobs, null)
                                                   .HasFlag(Privilege.RU);

            _userHasRestorePermission = LormeNix.Common.SecurityLogic.SecurityLogicAPI
                                                     .GetCurrentUserPrivilege(ProjectManagementPermission.RestoreJobs, null)
                                                     .HasFlag(Privilege.RU);

            _canReviewMaterials = true;

            // The can-execute lambdas read the flags at query time. For example, a user with purge
            // permission but not archive permission gets ArchiveJobsCommand disabled and
            // SelectJobsToArchiveOrPurgeCommand enabled.
            ArchiveJobsCommand = new DelegateCommand(() => ArchiveOrRestoreJobs(true), () => _userHasArchivePermission);
            SelectJobsToArchiveOrPurgeCommand = new DelegateCommand(() => SelectJobsToArchiveOrPurge(), () => _userHasArchivePermission || _userHasPurgePermission);
            RestoreJobsCommand = new DelegateCommand(() => ArchiveOrRestoreJobs(false), () => _userHasRestorePermission);
            // This command does nothing when run; it only reports itself enabled when either of
            // the two archive commands above is enabled.
            ArchivePopupButtonCommand = new DelegateCommand(() => { }, CanExecuteAnyArchiveButtonCommand);
            ReviewMaterialsCommand = new DelegateCommand(ReviewMaterials, () => _canReviewMaterials);

            // Any non-blank value for this configuration key turns the simple project shell on; a
            // missing, empty or whitespace value leaves it off.
            _isSimpleProjectShellEnabled = !string.IsNullOrWhiteSpace(ConfigLibrary.GetCurrentConfigurationData("mgmt:SimpleProjectShell"));
        }

        public ICommand CreateProductionGroupsCommand { get; }

        public ICommand GoToFullViewCommand { get; }
        public ICommand ArchivePopupButtonCommand { get; }
        public ICommand ArchiveJobsCommand { get; }
        public ICommand SelectJobsToArchiveOrPurgeCommand { get; }
        public ICommand RestoreJobsCommand { get; }
        public ICommand ReviewMaterialsCommand { get; }

        public bool IsSimpleProjectShellEnabled => _isSimpleProjectShellEnabled;

        private void CreateProductionGroups()
        {
            // First throws if the Structure resolver yields no contexts at all.
            var orderManagementContext = _contextProvider.GetSingleContext();

            var resolvedContext = _actionContextResolverFactory.Create(ActionContextType.Structure)
                                                               .Resolve(orderManagementContext)
                                                               .First();

            // If resolution ends on any other context type, nothing is opened and no event is
            // published.
            if (resolvedContext.Type == ActionContextType.Structure)
            {
                // Closes the full project shell and asks for the entity to open in the simple
                // shell (true). The production group window event is published only after that
                // open request has gone out.
                OpenShell(resolvedContext, ShellNames.ProjectShell, true);
                _eventAggregator.GetEvent<OpenProductionGroupWindowEvent>().Publish(EventArgs.Empty);
            }
        }

        private void GoToFullShell()
        {
            var orderManagementContext = _contextProvider.GetSingleContext();
            var resolvedContext = _actionContextResolverFactory.Create(ActionContextType.Structure)
                                                               .Resolve(orderManagementContext)
                                                               .First();
            if (resolvedContext.Type == ActionContextType.Structure)
            {
                // The reverse of CreateProductionGroups: closes the simple shell and opens the
                // entity with openSimpleProjectShell set to false, with no production group event.
                OpenShell(resolvedContext, ShellNames.ProjectSimpleShell, false);
            }
        }

        private void OpenShell(ActionContext context, string shellNameToClose, bool openSimpleProjectShell)
        {
            // The entity name sent with the open request is the context type's enum name, for
            // example "Structure".
            var eventArgs = CreateOpenEntityEventArgs(context.Keys.ToKeyValuePair(),
                                                      context.Type.ToString(),
                                                      openSimpleProjectShell);
            
            // When the application has exactly one window, a ProjectShellBridgingWindow is shown
            // before the named shell is closed. That window is not closed here, so at least one
            // window stays open.
            if (Application.Current.Windows.Count == 1)
            {
                var projectBridgingWindow = new ProjectShellBridgingWindow();
                projectBridgingWindow.Show();
            }

            CloseShell(shellNameToClose);
            _eventAggregator.GetEvent<LormeNix.Common.UI.Events.OpenEntityEvent>().Publish(eventArgs);
        }

        private void CloseShell(string shellName)
        {
            // When no shell has this name, GetShell's result is null and the null-conditional call
            // skips Close.
            var productionShell = ShellManager.GetShell(shellName);
            productionShell?.Close();
        }

        private LormeNix.Common.UI.Events.OpenEntityEventArgs CreateOpenEntityEventArgs(KeyValuePair<Guid, long> data, string entityName, bool openSimpleProjectShell)
        {
            // Guid.Empty and null are always passed for the third and fourth arguments.
            return new LormeNix.Common.UI.Events.OpenEntityEventArgs(data, entityName, Guid.Empty, null, openSimpleProjectShell);
        }

        private void ArchiveOrRestoreJobs(bool isArchiving)
        {
            var contexts = _contextProvider.GetMultipleContexts();
            ProcessSelectedArchiveRestoreContexts(isArchiving, contexts);
        }

        /// <summary>
        /// Used as the can-execute of ArchivePopupButtonCommand.
        /// </summary>
        private bool CanExecuteAnyArchiveButtonCommand()
        {
            return ArchiveJobsCommand.CanExecute(null) || SelectJobsToArchiveOrPurgeCommand.CanExecute(null);
        }

        private void SelectJobsToArchiveOrPurge()
        {
            // Carries no data; the subscribers of PurgeJobsEvent decide how jobs are then chosen.
            _eventAggregator.GetEvent<PurgeJobsEvent>().Publish(EventArgs.Empty);
        }
        
        /// <summary>
        /// The checks run in order, and the first one that fails shows its message and ends the
        /// method. For example, a restore with two transactions selected passes the first three
        /// checks and stops at the one-transaction error. An archive whose first context is a
        /// Structure stops at the second check.
        /// </summary>
        private void ProcessSelectedArchiveRestoreContexts(bool isArchiving, IEnumerable<ActionContext> currentContexts)
        {
            var firstContext = currentContexts.FirstOrDefault();
            if (firstContext.Type == ActionContextType.None)
            {
                MessageBoxEx.ShowInformationMessage(isArchiving
                                                        ? Properties.Resources.ArchiveRestore_NothingSelectedForArchive
                                                        : Properties.Resources.ArchiveRestore_NothingSelectedForRestore);
            }
            else if (firstContext.Type != ActionContextType.OrderTransaction)
            {
                MessageBoxEx.ShowInformationMessage(isArchiving
                                                        ? Properties.Resources.ArchiveRestore_MustSelectTransactionsForArchive
                                                        : Properties.Resources.ArchiveRestore_MustSelectTransactionForRestore);
            }
            else if (!currentContexts.All(c => c.Type == ActionContextType.OrderTransaction))
            {
                MessageBoxEx.ShowErrorMessage(isArchiving
                                                  ? Properties.Resources.ArchiveRestore_MustOnlySelectTransactionsForArchive
                                                  : Properties.Resources.ArchiveRestore_MustOnlySelectTransactionForRestore);
            }
            else if (!isArchiving && currentContexts.Count() > 1)
            {
                MessageBoxEx.ShowErrorMessage(Properties.Resources.ArchiveRestore_MustOnlySelectOneTransactionForRestore);
            }
            else if (MessageBoxEx.ShowConfirmationMessage(isArchiving
                                                              ? Properties.Resources.ArchiveRestore_ArchiveTransactionConfirmation
                                                              : Properties.Resources.ArchiveRestore_RestoreTransactionConfirmation)
                     == MessageBoxEx.ResultValue.Yes)
            {
                var contextIds = new List<KeyValuePair<Guid, long>>();

                // An archive sends one key pair per selected context. A restore sends only the
                // first context's pair, which after the check above is the only one.
                if (isArchiving)
                {
                    contextIds.AddRange(currentContexts.Select(c => c.Keys.ToKeyValuePair()));
                }
                else
                {
                    contextIds.Add(firstContext.Keys.ToKeyValuePair());
                }

                // Because every context passed the checks, the entity name is always the
                // OrderTransaction enum name here.
                _eventAggregator.GetEvent<ArchiveRestoreJobsEvent>().Publish(new ArchiveRestoreJobsEventArgs(contextIds, firstContext.Type.ToString(), isArchiving));
            }
        }

        private void ReviewMaterials()
        {
        }
    }
}
