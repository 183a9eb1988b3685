using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LormeNix.Administration.BusinessEntities.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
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

        // The licence number of each external product (by its id) whose trigger actions need a
        // licence of their own. No file names such a product or its number, so none is listed and
        // every external product is offered; a product entered here is offered only when its
        // licence check passes.
        private static readonly Dictionary<Guid, int> _externalProductLicenseNumbers = new Dictionary<Guid, int>();

        // The functional areas of the modules that the lite product hides (projects and
        // scheduling; the dashboard has no permissions of its own).
        private static readonly string[] _liteHiddenFunctionalAreaPrefixes =
        {
            typeof(ProjectManagementFunctionalArea).Name + "_",
            typeof(SchedulingFunctionalArea).Name + "_",
        };

        // The administration permissions whose tabs the lite product hides.
        private static readonly AdministrationPermission[] _liteHiddenPermissions =
        {
            AdministrationPermission.SelectionLists,
            AdministrationPermission.StandardNotes,
            AdministrationPermission.Localization,
            AdministrationPermission.UserDefinedFields,
            AdministrationPermission.Matrices,
        };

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
        /// The permissions that may be granted: null (every stored permission) where the full
        /// product is licensed; else the lite product's, the stored permissions less those of the
        /// modules and tabs it hides.
        /// </summary>
        public IList<Guid> AvailablePermissionIds
        {
            get
            {
                if (IsFullyLicensed)
                {
                    return null;
                }

                var hiddenKeys = new HashSet<string>(_liteHiddenPermissions.Select(permission => typeof(AdministrationPermission).Name + "_" + permission));
                return ManagerBCMapper.Instance.GetManagerBC<PermissionManagerBC, PermissionEntity>().GetAllPermissionEntities()
                    .Where(permission => !hiddenKeys.Contains(permission.PermissionResourceKey)
                        && !_liteHiddenFunctionalAreaPrefixes.Any(prefix => (permission.FunctionalAreaResourceKey ?? string.Empty).StartsWith(prefix, StringComparison.Ordinal)))
                    .Select(permission => permission.PermissionID)
                    .ToList();
            }
        }

        /// <summary>
        /// Each external product that needs a licence of its own, by its id, with whether it is
        /// licensed; a product not listed needs none.
        /// </summary>
        public IDictionary<Guid, bool> LicensedExternalProducts
        {
            get { return _externalProductLicenseNumbers.ToDictionary(product => product.Key, product => IsLicensed(product.Value)); }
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

        /// <summary>
        /// The key of the interactive maps (the dashboard's map gadget, part 144): the application
        /// setting "BingMapsKey", handed out only where Management's licence holds; null otherwise,
        /// and the map shows its invalid-key message.
        /// </summary>
        public string InteractiveMapsKey
        {
            get { return IsLicensed(ManagementLicenseNumber) ? System.Configuration.ConfigurationManager.AppSettings["BingMapsKey"] : null; }
        }
    }
}
