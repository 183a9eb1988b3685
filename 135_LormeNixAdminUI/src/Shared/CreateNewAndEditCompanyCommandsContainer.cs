/*
 * Provides two commands that open the company profile dialog: one creates a profile for the
 * Organization passed as the command parameter, the other edits the first item of a selected list.
 * Both hand off to CommonFunctionService and pass Guid.Empty as the last argument. Both commands
 * report that they can execute only when the current user holds the Update privilege on company
 * administration. Set the Organization property before running the edit command, because that
 * stored value is what the edit dialog receives.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SecurityLogic;
using LormeNix.Admin.UI.Services;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using Prism.Commands;

namespace LormeNix.Admin.UI.Shared
{
    public class CreateNewAndEditCompanyCommandsContainer : ICreateNewAndEditCompanyCommandsContainer
    {
        private readonly CommonFunctionService _commonFunctionService;

        private readonly DelegateCommand<Organization> _newCommand;
        private readonly DelegateCommand<IList> _editCommand;
        /// <summary>
        /// Assigned only through the Organization property and read only by EditCompanyProfile, so
        /// it stays null until a caller sets it.
        /// </summary>
        private IOrganization _organization;

        public CreateNewAndEditCompanyCommandsContainer(CommonFunctionService commonFunctionService)
        {
            _commonFunctionService = commonFunctionService;
            _newCommand = new DelegateCommand<Organization>(CreateNewCompanyProfile, CanCreate);
            _editCommand = new DelegateCommand<IList>(EditCompanyProfile, CanEdit);
        }

        public IOrganization Organization
        {
            get => _organization;
            set => _organization = value;
        }

        public ICommand CreateNewCommand => _newCommand;

        public ICommand EditCommand => _editCommand;

        private void CreateNewCompanyProfile(Organization organization)
        {
            // A null command parameter does nothing, so the create dialog opens only for a
            // concrete organization.
            if (organization != null)
                _commonFunctionService.OpenNewCompanyProfileDialog(organization, Guid.Empty);
        }

        private void EditCompanyProfile(IList list)
        {
            // A null or empty list does nothing. When several items are selected, only the first
            // one is edited.
            if (list is { Count: > 0 })
            {
                var dataRowView = list[0] as DataRowView;
                // A DataRowView item must hold the profile id as a Guid in its last column; for
                // example, a row with five values yields the value at index 4. Any other item is
                // read as a CompanyProfile.
                var selectedCompanyProfileId = dataRowView == null ? (list[0] as CompanyProfile).Id : (Guid)dataRowView[dataRowView.Row.ItemArray.Length - 1];
                _commonFunctionService.OpenEditCompanyProfileDialog(selectedCompanyProfileId, _organization, Guid.Empty); // Using empty project for editing company profiles
            }
        }

        private bool CanEdit(object param)
        {
            // The command parameter is ignored. The privilege value is cast to the Privilege flags
            // enum, and HasFlag requires the Update bit to be set.
            return ((Privilege)SecurityLogicAPI.GetCurrentUserPrivilege(AdministrationPermission.AdministrationCompanies)).HasFlag(Privilege.Update);
        }

        private bool CanCreate(object param)
        {
            // Uses the same Update check as CanEdit, so one privilege controls both creating and
            // editing.
            return ((Privilege)SecurityLogicAPI.GetCurrentUserPrivilege(AdministrationPermission.AdministrationCompanies)).HasFlag(Privilege.Update);
        }
    }
}
