using LormeNix.Common.BusinessEntities.UserDefinedFields;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    /// <summary>
    /// Defines a helper for user defined field and user defined value verification.
    /// </summary>
    public interface IUserDefinedValueVerificationHelper
    {
        #region PublicMethods

        /// <summary>
        /// Verifies the specified user defined field using its text.
        /// </summary>
        /// <param name="udf">The user defined field definition.</param>
        /// <param name="udvValue">The value of the udv.</param>
        /// <returns>True if the user defined field data entered was correct, false otherwise.</returns>
        bool VerifyUserDefinedValue(UserDefinedField udf, string udvValue);

        #endregion PublicMethods
    }
}
