namespace LormeNix.Common.ConfigurationBlockComponent.Logic
{
    /// <summary>
    /// Commands available at the Business Related 
    /// </summary>
    public enum OrganizationCustomFunction
    {
        /// <summary>
        /// Custom BusinessService function to get Root Category
        /// </summary>
        GetRootOrganization = 0,

        /// <summary>
        /// Custom BusinessService function to get GetBusinessFiscalDateByFacilityId
        /// </summary>
        GetBusinessFiscalDateByFacilityId = 1,

        /// <summary>
        /// Custom BusinessService function to get GetBusinessNameByUserIdAndType
        /// </summary>
        GetBusinessNameByUserIdAndType = 2,

        /// <summary>
        /// Custom BusinessService function to get GetFacilityNamesByUserIdAndType
        /// </summary>
        GetFacilityNamesByUserIdAndType = 3

    }
}
