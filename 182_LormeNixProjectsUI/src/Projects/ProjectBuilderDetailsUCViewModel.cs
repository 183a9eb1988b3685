/*
 * Holds the builder details of the controller's selected project, on top of the shared
 * builder-details base. The constructor subscribes to DataChangedEvent and, when the controller's
 * cloned selected entity is a Project, adopts it. When the base reports changes, a
 * DataChangedEvent is published carrying this view model, the project and the controller's shell
 * id. Incoming DataChangedEvents update BuilderName only when they carry the CompanyProfile of
 * this builder.
 */
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Common.UI.Events;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using Prism.Events;
using LormeNix.Projects.UI.Shared.Builders;
using System;

namespace LormeNix.Projects.UI.Projects
{
    public sealed class ProjectBuilderDetailsUCViewModel : BuilderDetailsUCViewModel
    {
        readonly IEventAggregator _eventAggregator;
        readonly IProjectsController _controller;

        public ProjectBuilderDetailsUCViewModel(
            IProjectsController controller,
            ICompanyProfileManagerBC companyProfileManagerBC,
            IFacilityManagerBC facilityManagerBC,
            IEventAggregator eventAggregator,
            CommonFunctionService commonFunctionService,
            IDedicatedSearchService dedicatedSearchService)
            :
            base(companyProfileManagerBC, facilityManagerBC, commonFunctionService, dedicatedSearchService)
        {
            _controller = controller;
            _eventAggregator = eventAggregator;
            // Passing false for keepSubscriberReferenceAlive makes Prism hold only a weak
            // reference, so this subscription does not keep the view model alive; UIThread runs
            // the handler on the UI thread.
            _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(RefreshBuilderDetails, ThreadOption.UIThread, false);

            var project = _controller.ClonedSelectedEntity as Project;

            // A null or non-Project entity leaves Project as the base class set it.
            if (project != null)
            {
                Project = project;
            }
        }

        protected override void NotifyHasChanges()
        {
            base.NotifyHasChanges();
            // The base handling runs first, and only then is the change announced to other
            // subscribers.
            _eventAggregator.GetEvent<DataChangedEvent>().Publish(new DataChangedEventArgs(this, Project, _controller.ShellId));
        }

        void RefreshBuilderDetails(DataChangedEventArgs args)
        {
            Guid builderId;
            // Without a builder id, nothing is updated. Otherwise a profile with a different Id is
            // ignored, so renaming another company leaves BuilderName unchanged.
            if (TryGetBuilderId(out builderId))
            {
                var builder = args.Data as CompanyProfile;

                if (builder != null && builder.Id == builderId)
                {
                    BuilderName = builder.Name;
                }
            }
        }
    }
}
