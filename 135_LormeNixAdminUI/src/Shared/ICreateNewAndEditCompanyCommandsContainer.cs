using LormeNix.Common;

namespace LormeNix.Admin.UI.Shared
{
    /// <summary>
    /// Contract for View Models that will handle CreateNewCompany/EditCompany commands
    /// </summary>
    public interface ICreateNewAndEditCompanyCommandsContainer
    {
        /// <summary>
        /// Gets or sets the organization that is edited/new.
        /// </summary>
        /// <value>
        /// Our Company/Managed Customer/Licensee/Affiliate/Customer
        /// </value>
        IOrganization Organization { get; set; }
    }
}
