using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.Management.Integration.JobCreation.DataProviders
{
    /// <summary>
	/// Defines a provider for user defined values given a project data.
	/// </summary>
	public interface IUserDefinedValueDataProvider
    {
        #region PublicMethods

        /// <summary>
		/// Refreshes the user defined fields with the specified facility Id.
		/// </summary>
		/// <param name="facilityId">The facility Id.</param>
        ConfigureUserDefinedField[] GetRefreshUserDefinedFields(Guid facilityId);

        /// <summary>
        /// Gets the user defined values for each level of a project.
        /// </summary>
        /// <param name="projectData">The project data to fetch the udvs from.</param>
        /// <returns>A dictionary mapping the user defined value level to the list of user defined values for that level.</returns>
        Dictionary<UserDefinedFieldLevel, List<UserDefinedValueData>> GetUserDefinedValues(ProjectData projectData);

        #endregion PublicMethods
    }
}
