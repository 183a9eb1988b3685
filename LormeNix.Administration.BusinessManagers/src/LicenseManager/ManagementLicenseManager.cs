using System;
using LormeNix.Infrastructure.Helpers;
using LormeNixLicensing;

namespace LormeNix.Administration.BusinessManagers.LicenseManager
{
    /// <summary>
    /// Management's licensed features, asked of the licensing library.
    /// </summary>
    public sealed class ManagementLicenseManager
    {
        // The multi-instance portal's licence number, as the query builder (part 233) asks for it.
        private const int MultiInstancePortalLicenseNumber = 3005;

        public static ManagementLicenseManager Instance { get; } = new ManagementLicenseManager();

        private ManagementLicenseManager()
        {
        }

        public bool IsLicensedForMultiInstancePortal
        {
            get
            {
                int hash = 0;
                LicenseArgs args = SuiteLicenseHelper.CreateLicenseArgs(MultiInstancePortalLicenseNumber);
                long check = AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(args, string.Empty, ref hash);
                return check != 0 && check == new Random(hash).Next();
            }
        }
    }
}
