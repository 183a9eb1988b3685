using System;
using System.Windows;
using LormeNix.Infrastructure.Helpers;
using LormeNixLicensing;

namespace LormeNix.Administration.BusinessManagers.LicenseManager
{
    /// <summary>
    /// Management's licensed features, asked of the licensing library.
    /// </summary>
    public sealed class ManagementLicenseManager : IManagementLicenseManager
    {
        // The multi-instance portal's licence number, as the query builder (part 233) asks for it.
        private const int MultiInstancePortalLicenseNumber = 3005;

        // Management's own licence number, as the mobile app's suite information (part 128) asks for
        // it; the code names no number of its own for production exchange or Transfer Center.
        private const int ManagementLicenseNumber = 3003;

        public static ManagementLicenseManager Instance { get; } = new ManagementLicenseManager();

        private ManagementLicenseManager()
        {
        }

        /// <summary>
        /// Whether the full product (not the lite one) is licensed: Management's own licence.
        /// </summary>
        public bool IsFullyLicensed
        {
            get { return IsLicensed(ManagementLicenseNumber); }
        }

        public bool IsLicensedForMultiInstancePortal
        {
            get { return IsLicensed(MultiInstancePortalLicenseNumber); }
        }

        public bool IsLicensedForProductionExchange
        {
            get { return IsLicensed(ManagementLicenseNumber); }
        }

        public bool IsLicensedForTransferCenter
        {
            get { return IsLicensed(ManagementLicenseNumber); }
        }

        /// <summary>
        /// Shows the installed licence's details, from which it is renewed; the licensing library
        /// finds none where no licence is installed.
        /// </summary>
        public void ShowRenewalDialog()
        {
            ILicenseInfo info = AlmedexLicensing.GetLicenseInfo();
            MessageBox.Show(info == null
                ? "No licence is installed."
                : string.Format("{0} ({1})\n{2} <{3}>", info.CustomerName, info.CustomerNumber, info.UserName, info.UserEmail), "Licence");
        }

        private static bool IsLicensed(int licenseNumber)
        {
            int hash = 0;
            LicenseArgs args = SuiteLicenseHelper.CreateLicenseArgs(licenseNumber);
            long check = AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(args, string.Empty, ref hash);
            return check != 0 && check == new Random(hash).Next();
        }
    }
}
