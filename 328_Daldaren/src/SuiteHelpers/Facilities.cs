/*
 * Looks up organizations through the organization manager and handles the user's logon session.
 * The root organization and the list of configurable organizations are both read lazily and kept
 * in static fields. Configurable organizations are those that have a Costing configuration block.
 * ById, block and controlling-organization lookups all search that list, with the root as the
 * fallback. LogonToSystem logs the user on, loads the user record and subscribes to session
 * events. A kick event then logs out, and it closes the application once the maintenance time has
 * passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Integration.Utilities.DataTransferObject;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ManagementApp.Interfaces;
using Daldaren.Configuration;
using Daldaren.Helper;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.EngineeringProperties;
using LormeNix.Settings;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using LormeNix.Persistence.Utilities;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.DisplayProperties;

namespace Daldaren.SuiteHelpers
{
    public static class Facilities
    {
        /// <summary>
        /// Placeholder with an empty id. RootOrganization treats an empty id as "not loaded yet"
        /// and replaces it after a successful database read. It stays as the answer when the
        /// configuration does not read from the database.
        /// </summary>
        private static IOrganization defaultRootOrganization = new Organization(Guid.Empty, "Default");
        /// <summary>
        /// Guards only the root lookup. The configurable list below is built without a lock.
        /// </summary>
        private static readonly object lockObj = new object();

        public static IOrganization RootOrganization
        {
            get
            {
                if (ConfigurationRouter.ReadFromDB)
                {
                    lock (lockObj)
                    {
                        // Checked inside the lock so that concurrent readers do not both fetch. A
                        // failed fetch is swallowed and the placeholder is returned, so the next
                        // read tries again. A root returned with an empty id would also be fetched
                        // again on every read.
                        if (defaultRootOrganization.Id == Guid.Empty)
                        {
                            try
                            {
                                defaultRootOrganization = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().GetRootOrganization();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                return defaultRootOrganization;
            }
        }

        /// <summary>
        /// The root id returns the root without touching ConfigurableOrganizations. An id found
        /// nowhere also returns the root, because org keeps its first value. A caller cannot tell
        /// "not found" from "root" except by comparing ids.
        /// </summary>
        public static IOrganization GetOrganizationByID(Guid orgID)
        {
            IOrganization org = RootOrganization;
            if (org.Id != orgID)
            {
                foreach (var configuration in ConfigurableOrganizations)
                {
                    if (configuration.Id.Equals(orgID))
                    {
                        org = configuration;
                        break;
                    }
                    else
                    {
                        var found = false;
                        // Searches the whole subtree under this configurable organization before
                        // moving on to the next one.
                        var childOrg = RecurseForMatch(orgID, configuration.ChildOrganizations);
                        if (childOrg != null)
                        {
                            org = childOrg;
                            found = true;
                        }

                        if (found) break;
                    }
                }
            }
            return org;
        }

        /// <summary>
        /// Checks every organization at this level before descending. A match in a later sibling
        /// therefore wins over a deeper match under an earlier sibling. Returns null when nothing
        /// matches at any depth.
        /// </summary>
        private static IOrganization RecurseForMatch(Guid orgID, IList<IOrganization> organizations)
        {
            foreach (var organization in organizations)
            {
                if (organization.Id.Equals(orgID))
                {
                    return organization;
                }
            }

            foreach (var organization in organizations)
            {
                var childOrg = RecurseForMatch(orgID, organization.ChildOrganizations);
                if (childOrg != null)
                {
                    return childOrg;
                }
            }
            return null;
        } // RecurseForMatch


        /// <summary>
        /// Searches the configurable organizations and only their direct children, not deeper
        /// descendants. Returns null when no organization holds the block.
        /// </summary>
        public static IOrganization GetOrganizationWithBlock(Guid blocksId)
        {
            bool blockInOrg(IOrganization org)
            {
                foreach (var orgBlock in org.Blocks)
                {
                    if (orgBlock.Id == blocksId) return true;
                }
                return false;
            }
            foreach (var org in ConfigurableOrganizations)
            {
                if (blockInOrg(org))
                {
                    return org;
                }
                else
                {
                    foreach (var childOrg in org.ChildOrganizations)
                    {
                        if (blockInOrg(childOrg))
                        {
                            return childOrg;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Built on the first read of ConfigurableOrganizations. Nothing in this class resets it,
        /// so organizations added later are not picked up.
        /// </summary>
        static List<IOrganization> configurableOrganizations = null;


        public static List<IOrganization> ConfigurableOrganizations
        {
            get
            {
                if (configurableOrganizations == null)
                {
                    configurableOrganizations = new List<IOrganization>();

                    if (ConfigurationRouter.ReadFromDB)
                    {
                        // The Where filter is deferred, so the Costing block lookup for each
                        // organization runs during AddRange.
                        var allOrganizations = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().GetOrganizations();

                        //we need to get all organization that have costing enabled
                        allOrganizations = allOrganizations.Where(org => ConfigurationBlockManagerBC.GetInOrganizationByType(org, LormeNix.Common.ConfigurationBlockTypeIds.Costing) != null);
                        configurableOrganizations.AddRange(allOrganizations);
                    }

                    // Whether the database is off or no organization has Costing, the list ends up
                    // holding just the root, so callers always get at least one entry.
                    if (configurableOrganizations.Count == 0)
                    {
                        configurableOrganizations.Add(RootOrganization);
                    }

                }

                return configurableOrganizations;
            }
        }

        /// <summary>
        /// Not cached and not gated on ReadFromDB. Each read queries the organization manager
        /// again.
        /// </summary>
        public static IEnumerable<IOrganization> AllOrganizations
        {
            get
            {
                return ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().GetOrganizations();
            }
        }

        /// <summary>
        /// Also fetched fresh on every read.
        /// </summary>
        public static IEnumerable<IOrganization> AllFacilities
        {
            get
            {
                return ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().GetFacilities();
            }
        }


        /// <summary>
        /// Lazy recursive iterator that starts with the parent and excludes org itself. Example: C
        /// under B under A yields B, then A. A root organization yields nothing.
        /// </summary>
        public static IEnumerable<IOrganization> AncestorsOf(IOrganization org)
        {
            var parent = org.Parent;
            if (parent != null)
            {
                yield return parent;
                foreach (var a in AncestorsOf(parent))
                    yield return a;
            }
            yield break;
        }

        /// <summary>
        /// Matches by Id against the configurable list. Example: if org and its parent are not
        /// configurable but its grandparent is, the grandparent is returned. When no ancestor is
        /// configurable, the root is returned.
        /// </summary>
        public static IOrganization ControllingOrganization(IOrganization org)
        {
            // Is this org a Facility?
            //
            if (ConfigurableOrganizations.Any(o => o.Id.Equals(org.Id)))
            {
                return org;
            }
            else
            {
                // Return first controlling organization in its Ancestors.
                //
                foreach (var ancestor in AncestorsOf(org))
                {
                    if (ConfigurableOrganizations.Any(o => o.Id.Equals(ancestor.Id)))
                        return ancestor;
                }

                return RootOrganization;
            }
        } // ControllingOrganization


        /// <summary>
        /// Logon to the system if the DB is enabled. If the user cancels the login,
        /// this will throw a LoginCancelledException.
        /// </summary>
        /// <param name="user"></param>
        public static void LogonToSystem(ref User user)
        {
            // Cancellation is recorded here and thrown after the try block. Otherwise the catch
            // would wrap LoginCancelledException into LoginFailedException.
            Boolean cancelled = false;
            try
            {
                if (ConfigurationRouter.ReadFromDB)
                {
                    //If user is already logged on do not call LogonToSystem.
                    if (!LogonAPI.Instance.IsUserLoggedOn(LogonAPI.Instance.CurrentlyLoggedInUserId))
                    {
                        // A false result from LogonToSystem counts as a cancel. In that case, and
                        // when a user is already logged on or the database is off, user is left
                        // unchanged.
                        cancelled = (false == LogonAPI.Instance.LogonToSystem());

                        if (false == cancelled)
                        {
                            user = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(LogonAPI.Instance.CurrentlyLoggedInUserId, null);
                            // Removing before adding keeps a single handler even when this method
                            // runs more than once.
                            LogonAPI.Instance.LogonSessionEvent -= Instance_LogonSessionEvent;
                            LogonAPI.Instance.LogonSessionEvent += Instance_LogonSessionEvent;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the user fetch, is rethrown as LoginFailedException with
                // the original exception kept as its inner exception.
                throw new LoginFailedException(ex.Message, ex);
            }
            if (cancelled)
            {
                throw new LoginCancelledException();
            }
        } // LogonToSystem

        /// <summary>
        /// Security settings are read on every session event, even events that are not a kick.
        /// </summary>
        static void Instance_LogonSessionEvent(object sender, LormeNix.Infrastructure.LogonComponent.SessionEventArgs args)
        {
            var securitySettings = LormeNix.Infrastructure.LogonComponent.BusinessManagers.SecuritySettingsManagerBC.GetSecuritySettingsForSystem();
            if (args.IsKicked)
            {
                // the kick event get sent to clients before a shutdown maintenance event
                // calling logout here will close the db connection and allow the 
                // shutdown event to happen  

                Logout();


                // We want to exit this thread and just leave.
                if (securitySettings.TimeToEnterMaintenanceMode.HasValue && 
                    DateTime.Compare(securitySettings.TimeToEnterMaintenanceMode.Value, DateTime.UtcNow) <= 0)
                {
                    // Reached only when a maintenance time is set and is at or before the current
                    // UTC time. A kick without a due maintenance time just logs out and the
                    // application keeps running.
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Logout that does not throw an exception if the system is configured to read from DB.
        /// </summary>
        public static void Logout()
        {
            // Without the database there is no session, so nothing is called.
            if (ConfigurationRouter.ReadFromDB)
            {
                LogonAPI.Instance.Logout();
            }
        } // Logout
    }
}
