/*
 * Gathers accumulation scheme handles from each business and each active facility, and opens a
 * modal dialog for editing accumulation group settings. The two methods share no state. The dialog
 * method edits the caller's list in place rather than returning a new one.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI.UserControls;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections.Generic;

namespace LormeNix.Management.Common.UI.Services
{
    public sealed class AccumulationSchemeService
    {
        /// <summary>
        /// An organization with no schemes adds nothing, so an empty result is possible. Handles
        /// are collected from all organizations before one handle per Id is kept.
        /// </summary>
        public IEnumerable<AccumulationSchemeHandle> GetAllAccumulationSchemes()
        {

            List<AccumulationSchemeHandle> handles = new List<AccumulationSchemeHandle>();

                List<Organization> organizations = new List<Organization>();

                organizations.AddRange(ManagerBCMapper.Instance.GetManagerBC<BusinessManagerBC, Business>().GetAllBusinesses());
                organizations.AddRange(ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().GetActiveFacilities(true));

                foreach (Organization organization in organizations)
                {
                    handles.AddRange(AccumulationAPI.Instance.GetAccumulationSchemes(organization));
                }

                // Remove duplicate handles - Can cause an exception later, since more than one item has the same ID (HD 16545)
                return handles.DistinctBy(x => x.Id);
        }

        /// <summary>
        /// Returns true only when the dialog closes with a true result. A null or false dialog
        /// result counts as cancel and leaves accumulationGroupSettings untouched. On confirm the
        /// caller's list is cleared and refilled from the view model's edited settings, so anyone
        /// holding the same list reference sees the new values.
        /// </summary>
        public bool EditAccumulationGroupSettings(List<AccumulationGroupSetting> accumulationGroupSettings, List<(Guid, string)> allAppCats, bool isReportGroupsAvailable)
        {
            AccumulationGroupSettingsWindow window = new AccumulationGroupSettingsWindow();

            window.ViewModel = new AccumulationGroupSettingsViewModel(accumulationGroupSettings, allAppCats, isReportGroupsAvailable);
            window.Owner = LormeNix.Foundation.UI.WindowHelper.GetActiveWindow();

            bool result = window.ShowDialog().GetValueOrDefault();
            if (result)
            {
                accumulationGroupSettings.Clear();
                accumulationGroupSettings.AddRange(window.ViewModel.EditedAccumulationGroupSettings);
            }

            return result;
        }
    }
}
