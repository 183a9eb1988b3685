using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    /// <summary>
    /// Defines a Verification Service of the Project Data of a FabricationManagementSystemData object.
    /// </summary>
    public interface IProjectDataVerificationService
    {
        #region PublicMethods

        /// <summary>
		/// Verifies the data of the Project object.
		/// </summary>
		/// <param name="projectData">The project data to be checked.</param>
		/// <returns>Result.ValidDataResult if the project data was correct, Result.InvalidDataResult() otherwise.</returns>
        Result VerifyProjectData(ProjectData projectData);


        /// <summary>
		/// Verifies the facility of the Project object.
		/// </summary>
		/// <param name="projectData">The project data to be checked.</param>
        /// <param name="facility">the corresponding facility</param>
		/// <returns>Result.ValidDataResult if the project data was correct, Result.InvalidDataResult() otherwise.</returns>
        Result VerifyFacility(ProjectData projectData, Facility facility);

        #endregion PublicMethods
    }
}
