using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    /// <summary>
    /// Defines a Verification Service of the User Defined Value Data of a project data.
    /// </summary>
    public interface IUserDefinedValueDataVerificationService
    {
        #region PublicMethods

        /// <summary>
        /// Verifies the data of the user defined value data.
        /// </summary>
        /// <param name="projectData">The project data to be verified.</param>
        /// <returns>Result.ValidDataResult if the project data was correct, Result.InvalidDataResult() otherwise.</returns>
        Result VerifyUserDefinedValueData(ProjectData projectData);

        /// <summary>
        /// Checks the user defined value and determines if the value is valid.
        /// </summary>
        /// <param name="udf">The user defined field definition.</param>
        /// <param name="udvData">The user defined value data.</param>
        /// <param name="doesEmployeeExist">Determines whether or not the employee exists.</param>
        /// <returns>True of the user defined value is valid, false otherwise.</returns>
        bool CheckUserDefinedValue(UserDefinedField udf, UserDefinedValueData udvData, out bool doesEmployeeExist);

        /// <summary>
        /// Validates the project user defined values.
        /// </summary>
        /// <param name="projectData">The project data.</param>
        /// <returns>A list of results representing the validation of the user defined values.</returns>
        List<Result> ValidateProjectUserDefinedValues(ProjectData projectData);

        /// <summary>
        /// Validates the order transaction user defined values.
        /// </summary>
        /// <param name="orderTransactionData">The order transaction data.</param>
        /// <returns>A list of results representing the validation of the user defined values.</returns>
        List<Result> ValidateOrderTransactionUserDefinedValues(OrderTransactionData orderTransactionData);

        /// <summary>
        /// Validates the structure user defined values.
        /// </summary>
        /// <param name="strData">The structure data.</param>
        /// <returns>A list of results representing the validation of the user defined values.</returns>
        List<Result> ValidateStructureUserDefinedValues(Dictionary<long, StructureData> strData);

        #endregion PublicMethods
    }
}
