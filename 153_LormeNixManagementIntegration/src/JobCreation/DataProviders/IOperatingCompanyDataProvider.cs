using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Management.Integration.JobCreation.DataProviders
{
    /// <summary>
    /// Defines a provider of the Operating Company of the system.
    /// </summary>
    public interface IOperatingCompanyDataProvider
    {
        #region PublicMethods

        /// <summary>
		/// Gets the Operating Company of the system.
		/// </summary>
		/// <returns>The Operating Company configured in the login component.</returns>
        Business GetOperatingCompany();

        #endregion PublicMethods
    }
}
