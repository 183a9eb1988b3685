using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Management.Integration.JobCreation.DataSetters
{
    /// <summary>
    /// Defines a setter for user defined value attributes.
    /// </summary>
    public interface IUserDefinedValueSetter
    {
        #region PublicMethods

        /// <summary>
        /// Sets the user defined value with the correct values found in the user defined value data.
        /// </summary>
        /// <param name="udv">The user defined val object to set.</param>
        /// <param name="udvData">The data of the user defined value.</param>
        /// <returns>True if the user defined value attribute was changed, false otherwise.</returns>
        bool SetUserDefinedValue(UserDefinedValue udv, UserDefinedValueData udvData);

        /// <summary>
		/// Sets the user defined value with the correct values found in the user defined value data.
		/// </summary>
		/// <param name="udv">The user defined val object to set.</param>
		/// <param name="udvData">The data of the user defined value.</param>
		/// <param name="historyRecord">The history record to populate.</param>
        /// <returns>True if the user defined value attribute was changed, false otherwise.</returns>
        bool SetUserDefinedValue(UserDefinedValue udv, UserDefinedValueData udvData, HistoryRecord historyRecord);

        #endregion PublicMethods
    }
}
