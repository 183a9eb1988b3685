/*
 * Validates the project part of a job creation request. VerifyProjectData checks the project and
 * its facility, requires exactly one attached order transaction and, for a new project only, a
 * valid category from the project category selection list. VerifyFacility turns a facility that
 * came in null into an error. Both return the first failure as an error Result and a new, empty
 * Result when all checks pass.
 */
using System;
using System.Linq;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.Management.Integration.JobCreation.DataProviders;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    public class ProjectDataVerificationService : IProjectDataVerificationService
    {
        #region Attributes

        private readonly IFacilityManagerBC _facilityManagerBC;
        /// <summary>
        /// Supplies the project category list that VerifyProjectData matches CategoryId against.
        /// </summary>
        private readonly IApplicationSelectionListItemDataProvider _applicationSelectionListItemProvider;

        #endregion

        #region Constructor

        public ProjectDataVerificationService(IFacilityManagerBC facilityManagerBC, IApplicationSelectionListItemDataProvider applicationSelectionListItemProvider)
        {
            _facilityManagerBC = facilityManagerBC;
            _applicationSelectionListItemProvider = applicationSelectionListItemProvider;
        }
        #endregion

        #region ValidateData

        public Result VerifyProjectData(ProjectData projectData)
        {
            if (projectData == null)
            {
                return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_RequiredField, "CreateJob", "ProjectData"));
            }
            if (projectData.Facility == null)
            {
                return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_RequiredField, "CreateJob", "Facility"));
            }
            // Exactly one order transaction is accepted: a null array, or one with 0 or 2 entries,
            // returns the same error.
            if (projectData.OrderTransactions == null || projectData.OrderTransactions.Length != 1)
            {
                return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_ProjectOrderTransactionData, "CreateJob", "OrderTransactions"));
            }
            if (projectData.Facility.FacilityId == Guid.Empty)
            {
                return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_RequiredField, "CreateJob",
                                                "FacilityId"));
            }
            // Loaded before the new-project test, so it is fetched for existing projects too, even
            // though only new ones use it.
            var projectCategories = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.ProjectCategory, true);
            // A ProjectId below 1 marks a new project; existing projects skip the category checks
            // entirely.
            if (projectData.ProjectId < 1)
            {
                // Only verify the category if not an existing project
                if (projectData.CategoryId == Guid.Empty)
                {
                    return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_RequiredIdField, "CreateJob",
                                                    "ProjectCategory"));
                }
                // An empty category is reported as a missing required id first; a non-empty one
                // must match an item in the loaded project categories.
                if (!projectCategories.Any(c => c.Id == projectData.CategoryId))
                {
                    return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_InvalidValue, "CreateJob", "ProjectData", "CategoryId",
                                                    projectData.CategoryId));
                }
            }

            return new Result();
        }

        /// <summary>
        /// A null facility is reported as an invalid FacilityId read from projectData, so
        /// projectData and its Facility must be non-null.
        /// </summary>
        public Result VerifyFacility(ProjectData projectData, Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility facility)
        {
            if (facility == null)
            {
                return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_InvalidValue, "CreateJob", "Facility", "FacilityId",
                                                projectData.Facility.FacilityId));
            }
            return new Result();
        }
        #endregion
    }
}
