// Stand-in for management's licence manager, whose licence store is missing (the suite's licensing
// library is stubs/LormeNixLicensing, where no licence is installed): every feature check refuses.
namespace LormeNix.Administration.BusinessManagers.LicenseManager
{
    public sealed class ManagementLicenseManager
    {
        private ManagementLicenseManager()
        {
        }

        public static ManagementLicenseManager Instance { get; } = new ManagementLicenseManager();

        /// <summary>
        /// Whether the licence allows the multi-instance portal: refused.
        /// </summary>
        public bool IsLicensedForMultiInstancePortal => false;
    }
}
