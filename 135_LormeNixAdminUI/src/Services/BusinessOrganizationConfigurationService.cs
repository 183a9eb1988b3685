/*
 * Backs the admin UI's organization and facility screens by showing modal dialogs and answering
 * facility lookups. Each dialog method resolves a window from the Unity container, fills its view
 * model, sets the owner to the active window, shows it modally, and then reads the outcome back
 * from the view model. Facility lookups walk an organization tree, or read the project cache and
 * fall back to the home facility, or pass through to a facility manager that the constructor
 * fetches once. It also builds import-template names that don't clash with existing ones, ignoring
 * case.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Admin.UI.Dialogs.Import;
using LormeNix.Admin.UI.FacilityConfig;
using LormeNix.Admin.UI.Shared;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Unity;
using Unity.Resolution;

namespace LormeNix.Admin.UI.Services
{
    public sealed class BusinessOrganizationConfigurationService : DialogService, IBusinessOrganizationConfigurationService
    {
        private readonly IUnityContainer _container;

        private readonly FacilityManagerBC _facilityManagerBC;

        public BusinessOrganizationConfigurationService(IUnityContainer container)
        {
            this._container = container;
            // Fetched once per service instance and shared by every facility lookup below, so
            // those calls all go through the same manager object.
            this._facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility>();
        }

        public MessageBoxResult ShowInvalidFacilityDialog(string title, string firstmessage, List<string> firstEntitiesName, string secondMessage, List<string> secondEntitiesName, string thirdMessage)
        {
            // The returned MessageResult is whatever the view model holds once the modal dialog
            // closes; it is not set here.
            InvalidFacilityWindow dlg = _container.Resolve<InvalidFacilityWindow>();
            var vm = dlg.ViewModel;
            vm.WindowTitle          = title;
            vm.FirstMessage         = firstmessage;
            vm.FirstEntitiesName    = firstEntitiesName;
            vm.SecondMessage        = secondMessage;
            vm.SecondEntitiesName   = secondEntitiesName;
            vm.ThirdMessage         = thirdMessage;
            // In WPF an owned window stays above its owner and is closed with it.
            dlg.Owner = FindActiveWindow();
            dlg.ShowDialog();
            return vm.MessageResult;
        }

        public MessageBoxResult ShowUserAuthorizationDialog()
        {
            UserAuthorizationWindow dlg = _container.Resolve<UserAuthorizationWindow>();
            dlg.Owner = FindActiveWindow();
            dlg.ShowDialog();
            return dlg.ViewModel.MessageResult;
        }

        public void ShowNewOrganizationDialog(Organization selectedOrganization, Guid shellId, ref ElementRelationship elementRelationship)
        {
            // When selectedOrganization is null no dialog is shown and elementRelationship keeps
            // the value the caller passed in.
            if (selectedOrganization != null)
            {
                // ParameterOverride supplies shellId to the window's constructor parameter of that
                // name when Unity builds it.
                var dlg = this._container.Resolve<NewOrganizationWindow>(new ParameterOverride("shellId", shellId));
                dlg.ViewModel.Initialize(selectedOrganization);
                dlg.ViewModel.WindowTitle = Administration.Resources.Resource.NewOrganizationTitle;
                dlg.Owner = FindActiveWindow();
                dlg.ShowDialog();
                // Written back after the dialog closes, however it was closed, so a cancelled
                // dialog still overwrites the caller's reference.
                elementRelationship = dlg.ViewModel.ElementRelationship;
            }
        }

        public bool? ShowEditImportTemplateDialog(DisplayScheme displayScheme, EntityCollection<MgmtScheme> allImportTemplates, 
                                                  bool selectAllNameTextOnStartup, bool isReportGroupsAvailable, Facility facility)
        {
            var dlg = _container.Resolve<IEditImportTemplate>();
            dlg.ViewModel.Mode = Mode.Edit;
            dlg.ViewModel.Initialize(displayScheme.Template, allImportTemplates, selectAllNameTextOnStartup, isReportGroupsAvailable, facility);
            var currentWindow = FindActiveWindow();
            
            // WPF throws if a window is made its own owner, so the owner is set only when the
            // dialog is not itself the active window.
            if (!ReferenceEquals(dlg, currentWindow))
                dlg.Owner = FindActiveWindow();

            var runDialog = dlg.ShowDialog();
            // Only a true result copies name and XML back into displayScheme; false or null leave
            // it untouched.
            if (runDialog == true)
            {
                displayScheme.Name = dlg.ViewModel.TemplateName;
                displayScheme.XML = dlg.ViewModel.TemplateStructure;
            }

            return runDialog;
        }

        public static bool HasDuplicateBusinessId(Business entity)
        {
            // Negates the uniqueness check, so true means the business ID is already taken.
            return !ManagerBCMapper.Instance.GetManagerBC<BusinessManagerBC, Business>().IsBusinessIdUnique(entity);
        }

        public static bool ProceedCostToAreaValueChanged(Facility facility, SalesDeliveryArea saleDeliveryArea, string value, bool isDefault)
        {
            return FacilityBC.ProceedCostToAreaValueChanged(facility, saleDeliveryArea, value, isDefault);
        }

        public IList<Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility> GetFacilities(Organization organization, bool fullyRealized = false)
        {
            // A null organization yields an empty list, never null.
            IList<Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility> facilities = new List<Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility>();
            if (organization != null)
            {
                GetFacilities(organization, facilities, fullyRealized);
            }

            return facilities;
        }

        /// <summary>
        /// Depth-first walk that collects only childless nodes that are facilities. A node with
        /// children is never added itself, even if it is a Facility. For example, root R with
        /// children B (a facility with no children) and C (an organization whose only child is
        /// facility D) gives [B, D].
        /// </summary>
        private void GetFacilities(Organization organization, IList<Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility> facilities, bool fullyRealized)
        {
            if (organization != null)
            {
                if (organization.ChildOrganizations != null && organization.ChildOrganizations.Count > 0)
                {
                    foreach (Organization o in organization.ChildOrganizations)
                    {
                        GetFacilities(o, facilities, fullyRealized);
                    }
                }
                else
                {
                    Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility facilityElement = organization as Facility;
                    if(facilityElement != null)
                    {
                        // When fullyRealized is true, the manager realizes each facility before it
                        // is added to the result.
                        if(fullyRealized)
                            this._facilityManagerBC.FullyRealizeFacility(facilityElement);
                        facilities.Add(facilityElement);
                    }
                        
                }
            }
        }

        public Facility GetFacility(OrderTransaction orderTransaction)
        {
            var projectCache = EntityCacheFactory.Instance.GetCache<ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project>();
            // Falls back to the home facility when the project is not in the cache or has no
            // facility.
            return projectCache.GetValue(orderTransaction.ProjectId)?.Facility ?? this._facilityManagerBC.GetHomeFacility();
        }

        public List<Facility> GetActiveFacilities()
        {
            return this._facilityManagerBC.GetActiveFacilities(true);
        }

        public void GetServicesByFacility(Facility facility)
        {
            this._facilityManagerBC.GetServicesByFacility(facility);
        }

        /// <summary>
        /// A trimmed name that is non-blank and unused is returned unchanged.
        /// </summary>
        public string GenerateUniqueTemplateName(string defaultName, IEnumerable<MgmtScheme> allTemplates)
        {
            defaultName = defaultName.Trim();
            if (!string.IsNullOrWhiteSpace(defaultName) && !allTemplates.Any(ip => ip.Name.Equals(defaultName, StringComparison.InvariantCultureIgnoreCase)))
                return defaultName;

            // A blank name is replaced by the resource default and always gets a number, even if
            // the bare default is free. For example, "Sales" with "sales" and "Sales 1" already
            // taken gives "Sales 2".
            if (string.IsNullOrWhiteSpace(defaultName))
                defaultName = Administration.Resources.Resource.Facility_ImportTemplates_DefaultNewTemplateName;
            int num = 1;
            string nameToCheck;
            do
            {
                nameToCheck = $"{defaultName} {num++}";
            }
            while (allTemplates.Any(ip => ip.Name.Equals(nameToCheck, StringComparison.InvariantCultureIgnoreCase)));
            return nameToCheck;
        }
    }

    /// <summary>
    /// Exposes only the two facility lookups; the dialog methods are reachable only through the
    /// concrete class.
    /// </summary>
    public interface IBusinessOrganizationConfigurationService
    {
        Facility GetFacility(OrderTransaction orderTransaction);
        IList<Facility> GetFacilities(Organization organization, bool fullyRealized = false);
    }
}
