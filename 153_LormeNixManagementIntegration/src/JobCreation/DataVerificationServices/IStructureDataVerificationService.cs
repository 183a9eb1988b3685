using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    /// <summary>
    /// Defines a Verification Service of the Structure Parts of a FabricationManagementSystemData object.
    /// </summary>
    public interface IStructureDataVerificationService
    {
        #region PublicMethods

        /// <summary>
		/// Verifies the data of the Structure Parts.
		/// </summary>
		/// <param name="structureData">The structure data to be verified.</param>
		/// <param name="activeAccessibleFacilities">The list of all active and accessible facilities defined in the system.</param>
		/// <returns>Result.ValidDataResult if the structure data was correct, Result.InvalidDataResult() otherwise.</returns>
        Result VerifyStructureData(IEnumerable<StructureData> structureData, IEnumerable<Facility> activeAccessibleFacilities);

        /// <summary>
        /// Verifies the strReference given the OrderTransaction containing it.
        /// </summary>
        /// <param name="strReference">The strReference being verified.</param>
        /// <param name="orderTransaction">The Order Transaction containing the Sructure referenced by the strReference.</param>
        /// <param name="structure">The structure.</param>
        /// <param name="strNumberingSystem">The structure numbering system.</param>
        /// <returns>Result.ValidDataResult if structure reference is correct, Result.InvalidDataResult() otherwise.</returns>
        Result VerifyStructureReference(string strReference, OrderTransaction orderTransaction, Structure structure, NumberingSystem strNumberingSystem);

        #endregion PublicMethods
    }
}
