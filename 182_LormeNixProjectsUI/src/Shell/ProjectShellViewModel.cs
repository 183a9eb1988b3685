/*
 * Keeps the project shell's document name and lock or archive state in step with the projects
 * controller. The constructor subscribes two handlers to the controller's selection change and one
 * to the archive, purge or restore event, and each handler raises change notifications for derived
 * properties. Apart from the stored document name, these properties read the controller's cached
 * project, transaction and lock directly. Cleanup detaches all three subscriptions and cleans up
 * the controller.
 */
using System;
using LormeNix.Administration.BusinessEntities.Transactions;
using LormeNix.Administration.BusinessLogic;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.SecurityLogic.FactoryGenerated;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.UI;
using LormeNix.Management.Common.UI.ApplicationMenu;
using LormeNix.Management.Common.UI.Services;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Projects.UI.Events;
using Prism.Events;
using Prism.Mvvm;

namespace LormeNix.Projects.UI.Shell
{
    public class ProjectShellViewModel : ShellViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IProjectsController _controller;
        private readonly Guid _shellId;
        private readonly SubscriptionToken _entityArchivedPurgedOrRestoredToken;


        public ProjectShellViewModel(IEventAggregator eventAggregator, IShellView shellView, ShellService shellService, IProjectsController controller, Guid shellId)
            : base(shellView, shellService, eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _controller = controller;
            _shellId = shellId;

            _controller.SelectedObjectChanged += ChangeDocumentName;
            this.ManagementSectionName = LormeNix.ProjectManagement.Resources.Resource.Projects_Module_Open_Command;
            this.GettingStartedHelpKeyword = @"Projects_Module\Projects_Getting_Started.htm";
            _controller.SelectedObjectChanged += ChangeCurrentLevelLock;
            // False keeps only a weak reference to the handler, and ThreadOption.UIThread makes
            // the notification run on the UI thread.
            _entityArchivedPurgedOrRestoredToken = _eventAggregator.GetEvent<EntityArchivedPurgedOrRestoredEvent>().Subscribe(EntityArchivedPurgedOrRestored, ThreadOption.UIThread, false);
        }

        public EntityLock CurrentLevelLock => _controller.CurrentLevelLock;
        
        public IProjectsController Controller
        {
            get => _controller;
        }

        public Guid ShellId
        {
            get => _shellId;
        }

        private string _documentName = Resource.DocumentationName_Project;
        public string ApplicationName => Resource.Application_Title + " " + LormeNix.Infrastructure.ProductInfo.LormeNixProductInformation.Instance.SuiteVersion;
        public string DocumentName
        {
            get => _documentName;
            private set
            {
                Set(ref _documentName, value);
                // DocumentAndFacilityName is built from _documentName, so it is announced too;
                // otherwise bindings to it would keep the old text.
                OnPropertyChanged(nameof(DocumentAndFacilityName));
            }
        }
        public string DocumentAndFacilityName
        {
            // A document name D and facility named F give "D - F". The direct cast needs Facility
            // to be an Organization at run time, or it throws InvalidCastException.
            get => _controller.CachedCurrentProject?.Facility != null ? $"{_documentName} - {((Organization)_controller.CachedCurrentProject?.Facility).Name}" : _documentName;
        }

        /// <summary>
        /// False when no transaction is cached, since each null check falls back to false.
        /// </summary>
        public bool CurrentTransactionIsArchivedOrPurged => (_controller.CachedCurrentOrderTransaction?.IsArchived ?? false) || (_controller.CachedCurrentOrderTransaction?.IsPurged ?? false);

        public void Cleanup()
        {
            _controller.SelectedObjectChanged -= ChangeDocumentName;
            _controller.SelectedObjectChanged -= ChangeCurrentLevelLock;
            // Without these steps the controller's events keep holding this view model.
            _controller.Cleanup();
            _eventAggregator.GetEvent<EntityArchivedPurgedOrRestoredEvent>().Unsubscribe(_entityArchivedPurgedOrRestoredToken);
        }

        private void ChangeDocumentName(object sender, LormeNix.Foundation.UI.Events.SelectedItemChangedEventArgs args)
        {
            string documentName = Resource.DocumentationName_Project;
            Project cachedCurrentProject = _controller.CachedCurrentProject;
            OrderTransaction cachedCurrentOrderTransaction = _controller.CachedCurrentOrderTransaction;
            if (cachedCurrentOrderTransaction != null)
            {
                // Reads the project's Reference without a null check, so it relies on a cached
                // project whenever a transaction is cached; references P1 and T7 give "<prefix> -
                // P1 - T7".
                documentName = documentName + " - " + cachedCurrentProject.Reference + " - " + cachedCurrentOrderTransaction.Reference;
            }
            else if (cachedCurrentProject != null)
            {
                documentName = documentName + " - " + cachedCurrentProject.Reference;
            }
            this.DocumentName = documentName;
            // A selection change can switch the cached transaction, so its archived or purged flag
            // is announced again.
            OnPropertyChanged(() => CurrentTransactionIsArchivedOrPurged);
        }

        private void ChangeCurrentLevelLock(object sender, LormeNix.Foundation.UI.Events.SelectedItemChangedEventArgs args)
        {
            OnPropertyChanged(() => CurrentLevelLock);
            OnPropertyChanged(() => CurrentTransactionIsArchivedOrPurged);
        }

        private void EntityArchivedPurgedOrRestored(EntityArchivedPurgedOrRestoredEventArgs obj)
        {
            OnPropertyChanged(() => CurrentTransactionIsArchivedOrPurged);
        }
    }
}
