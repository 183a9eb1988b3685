using System.Collections.Generic;
using LormeNix.Admin.UI.FacilityConfig.Values;
using LormeNix.Admin.UI.SystemConfig.GlobalSettings;
using LormeNix.Administration.BusinessEntities.SecurityLogic;
using LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Common.UI;
using LormeNix.Fusion.Model;

namespace LormeNix.Admin.UI
{
    /// <summary>
    /// Helper class holding the unlicensed Shell modules, navigators, buttond and tabs strings 
    /// </summary>
    public static class ManagementLiteHelper
    {
        /// <summary>
        /// The static constructor fills all three lists once, before the first use of IsHidden. The
        /// lists must exist before SetupNotLicensedObjectsList adds to them.
        /// </summary>
        static ManagementLiteHelper()
        {
            _hiddenModules = new List<string>();

            _hiddenNavigators = new List<string>();

            _hiddenPermissions = new List<string>();

            SetupNotLicensedObjectsList();
        }

        /// <summary>
        /// Determines wether <paramref name="objectName" /> is hidden or not.
        /// </summary>
        /// <param name="objectName">object to be evaluated</param>
        /// <returns>bool value</returns>
        public static bool IsHidden(string objectName)
        {
            // Module names follow a looser rule than the other lists. They are hidden when the
            // product is not fully licensed, and also when no default country is registered even
            // with a full license.
            if (_hiddenModules.Contains(objectName))
            {
                return !ManagementLicenseManager.Instance.IsFullyLicensed ||
                       !ApplicationModel.IsDefaultCountryRegistered();
            }

            // Navigators and permission tabs are hidden only because of the license. A name that
            // is in none of the lists is never hidden.
            return (_hiddenNavigators.Contains(objectName) || _hiddenPermissions.Contains(objectName)) &&
                   !ManagementLicenseManager.Instance.IsFullyLicensed;
        }

        /// <summary>
        /// Evaluates the Management Light startup shell
        /// </summary>
        /// <returns>startup shell name</returns>
        public static string GetStartupShell()
        {
            return ShellNames.AdminShell;
        }

        /// <summary>
        /// Sets up the unlicensed items lists.
        /// </summary>
        private static void SetupNotLicensedObjectsList()
        {
            // These entries are compared by exact string match against the names callers pass to
            // IsHidden.
            _hiddenModules.Add(ManagementModuleNames.DashboardModule);
            _hiddenModules.Add(ManagementModuleNames.ProjectsModule);
            _hiddenModules.Add(ManagementModuleNames.SchedulingModule);

            //hiding Settings/Configuration navigators
            _hiddenNavigators.Add(typeof(DeliveryTemplate).ToString());
            // Navigator entries use the full type name from Type.ToString, so renaming or moving
            // one of these views changes the key that callers must pass.
            _hiddenNavigators.Add(typeof(SelectionListsView).ToString());
            _hiddenNavigators.Add(typeof(StandardNotesListView).ToString());
            _hiddenNavigators.Add(typeof(LocalizationView ).ToString());
            _hiddenNavigators.Add(typeof(UserDefinedFieldsView).ToString());
            _hiddenNavigators.Add(typeof(ConfigureMatricesView).ToString());

            // These three are plain strings with no type behind them, so the compiler does not
            // catch a change to the name on the caller's side.
            _hiddenNavigators.Add("OperatingCompanyGlobalSettings");
            _hiddenNavigators.Add("RuleBook");
            _hiddenNavigators.Add("OperatingCompanyCalculations");

            //hiding tabs in various places
            _hiddenPermissions.Add(typeof(AdministrationPermission).Name + AdministrationPermission.SelectionLists.ToString());
            _hiddenPermissions.Add(typeof(AdministrationPermission).Name + AdministrationPermission.StandardNotes.ToString());
            _hiddenPermissions.Add(typeof(AdministrationPermission).Name + AdministrationPermission.Localization.ToString());
            _hiddenPermissions.Add(typeof(AdministrationPermission).Name + AdministrationPermission.UserDefinedFields.ToString());
            _hiddenPermissions.Add(typeof(AdministrationPermission).Name + AdministrationPermission.Matrices.ToString());
        }

        /// <summary>
        /// Shell modules that are hidden in the MLite if the license is not Full.
        /// </summary>
        private static List<string> _hiddenModules;

        /// <summary>
        /// Shell navigators that are hidden in the MLite if the license is not Full.
        /// </summary>
        private static List<string> _hiddenNavigators;

        /// <summary>
        /// Shell buttons, tabs, non-navigators that are hidden in the MLite if the license is not Full.
        /// </summary>
        private static List<string> _hiddenPermissions;
    }
}
