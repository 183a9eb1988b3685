/*
 * Keeps static caches of the current user's privileges on report definitions and of whether each
 * report definition is secured, and answers execute checks from them. EnsureSecurityInitialised
 * fills the privilege map once for every report definition id and recreates the secured map;
 * RefreshSecurity forces a reload, and UpdateReportDefinitionSecurity patches a single report
 * after its security changes. IsReportDefinitionSecured fills the secured map one id at a time
 * from the security service. A report with no entry in the privilege map counts as executable.
 * ReportingSecurityRegistrar declares the three reporting permissions, with fixed ids, for the
 * security framework.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Resources;
using System.Windows;


namespace LormeNix.Reporting.BusinessManagers.SecurityLogic
{
    /// <summary>
    /// Handles all Reporting specific security for the application
    /// </summary>
    public static class ReportingSecurityManager
    {
        #region Fields

        /// <summary>
        /// The current user's privilege for each report definition id; null means not loaded, and
        /// both EnsureSecurityInitialised and CanCurrentUserExecuteReport use that null as the
        /// signal to load.
        /// </summary>
        private static Dictionary<Guid, Privilege> _reportDefinitionSecurityDictionary;
        /// <summary>
        /// Whether each report id has a privilege entry, filled lazily by IsReportDefinitionSecured
        /// and replaced with an empty map whenever the privilege map is reloaded.
        /// </summary>
        private static Dictionary<Guid, Boolean> _securedReportDefinitionsDictionary; 
        #endregion Fields


        /// <summary>
        /// Returns true if security calls are made
        /// false when security calls are bypassed.
        /// </summary>
        public static bool IsRespectingPermissions
        {
            get
            {
                return LogonAPI.Instance.IsRespectingPermissions;
            }

        }

        /// <summary>
        /// Caches user security information so items are realized more quickly, if needed.
        /// </summary>
        public static void EnsureSecurityInitialised()
        {            
            // The return value is discarded, so the call is made only for what it does inside
            // LoggedInUserHelper; it runs on every call, even when the caches are already loaded.
            LoggedInUserHelper.GetUsernameForId(null);
            if (_reportDefinitionSecurityDictionary == null)
            {
                // Ids of all report definitions, taken from the report definition manager with no
                // parent given.
                var ids =
                ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().GetIdsByParent();

                // With no ids the security service is not called and the map stays empty, so
                // CanCurrentUserExecuteReport then allows every report.
                if (ids.Length > 0)
                {
                    _reportDefinitionSecurityDictionary = SecurityAPI.Instance.GetCurrentUserPrivilegesForEntities(
                        ids, typeof(ReportDefinition).Name);
                }
                else
                {
                    _reportDefinitionSecurityDictionary = new Dictionary<Guid, Privilege>();
                }
                // Resetting the secured map here keeps both caches from the same load.
                _securedReportDefinitionsDictionary = new Dictionary<Guid, Boolean>();
            }
        }

        /// <summary>
        /// Causes any cached security information to be refreshed (effectively re-initialised).
        /// </summary>
        public static void RefreshSecurity()
        {
            // Setting the field to null is what makes EnsureSecurityInitialised reload; without it
            // the call would return at once and keep the old privileges.
            _reportDefinitionSecurityDictionary = null;
            EnsureSecurityInitialised();
        }

        /// <summary>
        /// Determines whether the current user has the specified action permission.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        public static bool CanCurrentUserExecute(ReportingPermission action)
        {
            var userPrivilege = SecurityLogicAPI.GetCurrentUserPrivilege(action);
            // Only the Execute bit decides; a privilege with other bits but not Execute gives
            // false.
            return userPrivilege.HasFlag(Privilege.Execute);
        }
        
        /// <summary>
        /// Determines whether the specified entity has an entry in the Privilege table.
        /// </summary>
        /// <param name="entityId">The entity id to check for.</param>
        /// <returns></returns>
        public static bool IsEntitySecured(Guid entityId)
        {
            return SecurityAPI.Instance.CheckIfPrivilegeExistsForEntityId(entityId);
        }
        /// <summary>
        /// Memoises IsEntitySecured per report id until the next refresh; EnsureSecurityInitialised
        /// must have run first because this reads the map it creates.
        /// </summary>
        public static bool IsReportDefinitionSecured(Guid reportId)
        {
            bool isReportSecured;
                if (_securedReportDefinitionsDictionary.ContainsKey(reportId))
                {
                    isReportSecured = _securedReportDefinitionsDictionary[reportId];
                }
                else
                {
                    isReportSecured = IsEntitySecured(reportId);
                    _securedReportDefinitionsDictionary.Add(reportId, isReportSecured);
                }
            return isReportSecured;
        }

        /// <summary>
        /// Records the new secured state, then asks the service for the user's privilege on just
        /// this report so that execute checks reflect the change without a full refresh.
        /// </summary>
        public static void UpdateReportDefinitionSecurity(Guid reportId, Boolean isSecured)
        {
            if (_securedReportDefinitionsDictionary.ContainsKey(reportId))
            {
                _securedReportDefinitionsDictionary[reportId] = isSecured;
            }
            else
            {
                _securedReportDefinitionsDictionary.Add(reportId,isSecured);
            }
            Dictionary<Guid, Privilege> result = SecurityAPI.Instance.GetCurrentUserPrivilegesForEntities(
                        new[] { reportId }, typeof(ReportDefinition).Name);
            if (_reportDefinitionSecurityDictionary.ContainsKey(reportId))
            {
                // result is indexed directly, so the service must return an entry for reportId; a
                // missing key throws KeyNotFoundException.
                _reportDefinitionSecurityDictionary[reportId] = result[reportId];
            }
            else
            {
                _reportDefinitionSecurityDictionary.Add(reportId,result[reportId]);
            }
        }
        
        /// <summary>
        /// Determines whether the current user has the permissions to run this report.
        /// </summary>
        /// <param name="reportId">The report entity id.</param>
        /// <returns></returns>
        public static bool CanCurrentUserExecuteReport(Guid reportId)
        {
            // Defaults to allowed, so a report absent from the map, for example one added after
            // the cache was loaded, can run.
            var canCurrentUserExecute = true;

            if (_reportDefinitionSecurityDictionary == null)
            {
                // Lazy load for callers that never called EnsureSecurityInitialised.
                EnsureSecurityInitialised();
            }
           
            if (_reportDefinitionSecurityDictionary.ContainsKey(reportId))
            {
                var privilege = _reportDefinitionSecurityDictionary[reportId];
                canCurrentUserExecute = privilege.HasFlag(Privilege.Execute);
            }

            return canCurrentUserExecute;
        }

		/// <summary>
		/// messageId is a resource key; the resolved text is shown in a modal error box with the
		/// reporting title, which blocks until OK is pressed.
		/// </summary>
		public static void ShowRunTimeAccessMessage(string messageId)
		{
			MessageBox.Show(ReportingResourceHelper.GetResourceString(messageId),
					ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
					MessageBoxButton.OK, MessageBoxImage.Error);
		}

	}


	/// <summary>
	/// Supplies the reporting permission definitions and the permission enum type they belong to.
	/// </summary>
	public sealed class ReportingSecurityRegistrar : ISecurityRegistrar
    {
        public IEnumerable<IPermission> CreatePermissions()
        {
            // Shared by the first two permissions; the third uses its own functional area.
            var reportingFunctionalArea = SecurityLogicAPI.GetResourceKey(ReportingFunctionalArea.ReportsManagement);

            return new IPermission[]
            {
                new PermissionEntity{
                    // The ids are constants, so each permission keeps the same identity every time
                    // CreatePermissions runs.
                    PermissionID = Guid.Parse("E34D7A8B-1C95-4795-8B10-F951624C5191"),
                    PermissionResourceKey = SecurityLogicAPI.GetResourceKey(ReportingPermission.ReportsTemplates),
                    FunctionalAreaResourceKey = reportingFunctionalArea,
                    ValidPrivileges = Privilege.Execute
                },
                new PermissionEntity{
                    PermissionID = Guid.Parse("D6949208-E3B5-4FF1-8A7C-94839EB06186"),
                    PermissionResourceKey = SecurityLogicAPI.GetResourceKey(ReportingPermission.ReportsSchemes),
                    FunctionalAreaResourceKey = reportingFunctionalArea,
                    ValidPrivileges = Privilege.Execute
                },
                new PermissionEntity
                {
                    PermissionID = Guid.Parse("07D27A5A-010D-423C-82BF-12DEAF004C5D"),
                    PermissionResourceKey = SecurityLogicAPI.GetResourceKey(ReportingPermission.ReportSpecificPermssions),
                    FunctionalAreaResourceKey = SecurityLogicAPI.GetResourceKey(ReportingFunctionalArea.ReportTemplatePermissions),
                    ValidPrivileges = Privilege.Execute,
                    EntityTypeName = "ReportDefinition"
                },
            };
        }
        #region ISecurityRegistrar Members

        public IEnumerable<Type> HandledPermissionEnums
        {
            // A new array is built on each read.
            get { return new[] { typeof(ReportingPermission) }; }
        }

        #endregion

    
    }
}
