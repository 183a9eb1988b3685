// Stand-in for Actipro's licence registration (ActiproSoftware.Products.ActiproLicenseManager), which
// an application calls once at start with its licensee and key. The stand-in controls need no
// licence: the registration is kept and unlocks nothing.
namespace ActiproSoftware.Products
{
    public static class ActiproLicenseManager
    {
        private static string _licensee;
        private static string _licenseKey;

        /// <summary>Registers the application's component licence; a later call replaces it.</summary>
        public static void RegisterLicense(string licensee, string licenseKey)
        {
            _licensee = licensee;
            _licenseKey = licenseKey;
        }
    }
}
