/*
 * View model for picking a project's builder company. Assigning Project looks up the builder's
 * name through the company profile manager and refreshes which commands are enabled. The search
 * command opens a builder search for the project's facility, or the home facility when there is
 * none, and its callback writes the chosen company's id and name back to the project. Clear
 * removes the builder, and view details opens the company profile dialog for the current builder
 * id. Every change made to the builder goes through NotifyHasChanges, which subclasses can
 * override.
 */
using System;
using System.Windows.Input;
using Prism.Commands;
using Gui = LormeNix.Admin.UI;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Shared.Builders
{
    public class BuilderDetailsUCViewModel : EmptyViewModel
    {
        private readonly ICompanyProfileManagerBC _companyProfileManagerBC;
        private readonly IFacilityManagerBC _facilityManagerBC;

        private readonly DelegateCommand _clearCommand;
        private readonly DelegateCommand _searchBuilderCommand;
        private readonly DelegateCommand _viewCompanyDetailsCommand;

        private string _builderName;
        private readonly Gui.Services.CommonFunctionService _commonFunctionService;
        private readonly Gui.Services.IDedicatedSearchService _dedicatedSearchService;
        /// <summary>
        /// Backing field for Project. TryGetBuilderId and the search callback read it directly.
        /// </summary>
        private Project _project;

        #region Custructor
        public BuilderDetailsUCViewModel(ICompanyProfileManagerBC companyProfileManagerBC, IFacilityManagerBC facilityManagerBC,
            Gui.Services.CommonFunctionService commonFunctionService, Gui.Services.IDedicatedSearchService dedicatedSearchService)
        {
            _companyProfileManagerBC = companyProfileManagerBC;
            _facilityManagerBC = facilityManagerBC;
            _commonFunctionService = commonFunctionService;
            _dedicatedSearchService = dedicatedSearchService;

            // Clear is enabled only while the project has a builder id, including Guid.Empty.
            _clearCommand =
                new DelegateCommand(ClearBuilder, () => Project?.BuilderId != null);

            // Search needs only a project to be set.
            _searchBuilderCommand =
                new DelegateCommand(SearchForBuilders, () => Project != null);

            // View details is enabled only for a non-empty builder id, which is stricter than the
            // check for Clear.
            _viewCompanyDetailsCommand =
                new DelegateCommand(ViewCustomerDetails, () => TryGetBuilderId(out _));

        }
        #endregion

        #region Properties
        public String BuilderName
        {
            get => _builderName;
            protected set => Set(ref _builderName, value);
        }

        public ICommand ClearCommand => _clearCommand;

        public ICommand SearchBuilderCommand => _searchBuilderCommand;

        public ICommand ViewCompanyDetailsCommand => _viewCompanyDetailsCommand;

        /// <summary>
        /// The setter has no equality check, so every assignment, even of the same project, looks
        /// up the builder name again.
        /// </summary>
        public Project Project
        {
            get => _project;
            set
            {
                _project = value;
                OnProjectChanged();
            }
        }
        #endregion

        #region Tools
        /// <summary>
        /// Passed to the company profile dialog when it is opened.
        /// </summary>
        protected Guid ShellId { get; set; }

        protected virtual void NotifyHasChanges()
        {
            RaiseCanExecuteChanged();
        }

        protected virtual void RaiseCanExecuteChanged()
        {
            _clearCommand?.RaiseCanExecuteChanged();
            _viewCompanyDetailsCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Returns false for a null project, a null BuilderId or a BuilderId equal to Guid.Empty,
        /// and leaves builderId as Guid.Empty in each of those cases.
        /// </summary>
        protected bool TryGetBuilderId(out Guid builderId)
        {
            builderId = Guid.Empty;
            if (_project?.BuilderId != null)
                builderId = _project.BuilderId.Value;

            return builderId != Guid.Empty;
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Writes null directly onto the project entity and then notifies subclasses through
        /// NotifyHasChanges.
        /// </summary>
        private void ClearBuilder()
        {
            if (Project != null)
            {
                Project.BuilderId = null;
                BuilderName = string.Empty;
                NotifyHasChanges();
            }
        }

        private void OnProjectChanged()
        {
            // BuilderName is reset first, so it stays empty when the new project has no builder or
            // the company is not found.
            BuilderName = string.Empty;
            if (TryGetBuilderId(out var builderId))
            {
                CompanyProfile builder = _companyProfileManagerBC.Get(builderId);
                if (builder != null)
                    BuilderName = builder.Name;
            }
            RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Uses only the first selected profile. Selecting the company that is already the builder
        /// changes nothing and raises no notification.
        /// </summary>
        private void SearchCustomerHandler(System.Collections.Generic.List<CompanyProfile> selectedCompanyProfile)
        {
            if (_project != null)
            {
                var builder = selectedCompanyProfile[0];
                if (builder.Id != _project.BuilderId)
                {
                    _project.BuilderId = builder.Id;
                    BuilderName = builder.Name;
                    NotifyHasChanges();
                }
            }
        }

        private void SearchForBuilders()
        {
            // The facility falls back to the home facility when there is no project or when the
            // project's facility is null.
            _dedicatedSearchService.SearchBuilders(_project?.Facility ?? _facilityManagerBC.GetHomeFacility(), SearchCustomerHandler);
        }

        private void ViewCustomerDetails()
        {
            // The project is known to be non-null here because TryGetBuilderId returned true.
            if (TryGetBuilderId(out var builderId))
            {
                _commonFunctionService.OpenEditCompanyProfileDialog(builderId, _project.Facility, ShellId);
            }
        }
        #endregion
    }


}
