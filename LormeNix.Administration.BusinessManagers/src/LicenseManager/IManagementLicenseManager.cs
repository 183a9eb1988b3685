namespace LormeNix.Administration.BusinessManagers.LicenseManager
{
    /// <summary>
    /// Management's licensed features, as the production integration service (part 150) is handed
    /// them.
    /// </summary>
    public interface IManagementLicenseManager
    {
        bool IsLicensedForProductionExchange { get; }
    }
}
