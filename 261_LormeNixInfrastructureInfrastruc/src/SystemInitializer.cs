/*
 * Finds initializer components, runs each one once with its dependencies first, and then, if any
 * of them was an Initializer, brings the database data up to date. Every entry point locks the
 * static set of initialized types, and that set is what stops repeat initialization across calls.
 * A data upgrade first needs a successful compatibility check. It then takes a named database lock
 * and checks the SysInfo flags again, because another process may already have done the upgrade.
 * Next it loads the upgrader plugins, runs them sorted by area and priority, and finally marks the
 * blob versions current.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.BusConfiguration.DataAccess;
using LormeNix.Infrastructure.Core;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerAndBCInterfaces;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Infrastructure.Resources;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Infrastructure.UI;
using LormeNix.Infrastructure.BusinessObjectFactories;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.InfrastructureAPI.Properties;
using LormeNix.Infrastructure.UI;
using LormeNix.Infrastructure.UI.Dialogs;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.Common;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.OnlineHelpClient.UI;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Infrastructure.UI;
using LormeNix.Infrastructure.Core;

namespace LormeNix.Infrastructure.InfrastructureAPI
{
    /// <summary>
    /// Only the successful result leads to a data upgrade; an incomplete or incompatible database
    /// is skipped without an error.
    /// </summary>
    public enum DBVersionCheckResult
    {
        /// <summary>
        /// Data base version is compatible.
        /// </summary>
        DBVersionCheckSuccessful,

        /// <summary>
        /// Bare bone database with only the Sys and Version tables created.
        /// </summary>
        DBVersionCheckIncomplete,

        /// <summary>
        /// Data base version is incompatible.
        /// </summary>
        DBVersionCheckIncompatible

    }

    /// <summary>
    /// Methods to call upgraders for the old data.
    /// </summary>
    public static class SystemInitializer
    {
        /// <summary>
        /// Hash Set to keep track of the InitializerBase so that to make sure the Initialize method will be run only ONCE for one initilizer class.
        /// The InitializeComponent method in each dll includes the Initialize methods of other dll(s), which are InitializerDependencies.
        /// </summary>
        private static readonly HashSet<Type> _initializedClasses;

        /// <summary>
        /// Initializes the <see cref="SystemInitializer"/> class.
        /// </summary>
        static SystemInitializer()
        {
            // The set is shared by every Initialize call for the life of the process, so a type
            // initialized once is never initialized again.
            _initializedClasses = new HashSet<Type>();
            // Runs before any member of this class is used, so the log handler is in place before
            // the first log write.
            SuiteLogger.Instance.RegisterHandler<Log4NetHandler>();
        }

        /// <summary>
        /// Initializes the system's components identified by the inherited type 'InitializerBase' for all products.
        /// The InitializerBase object will be resolved from the InitializerDependencies which contains the subproducts.
        /// </summary>
        public static void DiscoverAndInitializeComponents()
        {
            // Creates one instance for each InitializerBase type found in the assemblies under the
            // root folder, searching subfolders too.
            IEnumerable<InitializerBase> initializers = TypeSearcher.GetInstancesFromRootFolder<InitializerBase>(TypeSearcher.DefaultAssemblySearchPatterns, TypeSearchOptions.SearchRecursively);

            lock (_initializedClasses)
            {
                // `|=` on bool does not short-circuit, so every initializer still runs after the
                // flag becomes true.
                bool needToUpgradeData = false;
                foreach (InitializerBase initializer in initializers)
                    needToUpgradeData |= Initialize(initializer);

                // The upgrade check runs once, after all initializers, and still inside the lock.
                if (needToUpgradeData)
                    CheckDatabaseToUpgradeData();
            }
        }

        /// <summary>
        /// Initializes the global configurations.
        /// </summary>
        public static void InitializeGlobalConfigurations()
        {
            // Initialize global settings
            GlobalSettings.Initialize();

            // Intialize online help settings
            OnlineHelpConfiguration.ProgramsPath = ConfigurationAPI.Instance.RuntimeFolder;
            OnlineHelpConfiguration.UpdateURL = LormeNixProductInformation.Instance.UpdateURL;
            // The Dataset value is narrowed to a byte for the help client.
            OnlineHelpConfiguration.RegionType = (byte)LormeNixProductInformation.Instance.Dataset;
            OnlineHelpConfiguration.Version = LormeNixProductInformation.AssemblyVersion.ToString(3);
        }

        /// <summary>
        /// Initializes the specified componnet.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public static void Initialize<T>() where T : InitializerBase, new()
        {
            // The same lock as discovery, so this cannot interleave with another initialization
            // pass.
            lock (_initializedClasses)
                if (Initialize(new T()))
                    CheckDatabaseToUpgradeData();
        }

        /// <summary>
        /// Initializes the system's components identified by the inherited type 'InitializerBase'.
        /// </summary>
        private static bool Initialize(InitializerBase initializer)
        {
            bool needToUpgradeData = false;

            // Each entry pairs an initializer with a flag: false means its dependencies have not
            // been expanded yet, and true means it is ready to run.
            var initializers = new Stack<Tuple<InitializerBase, bool>>();
            initializers.Push(new Tuple<InitializerBase, bool>(initializer, false));
            while (initializers.Count > 0)
            {
                var item = initializers.Pop();
                if (item.Item2)
                {
                    // Add returns false for a type already initialized, so duplicates are skipped
                    // here. Their dependencies were still expanded when they were first popped.
                    if (_initializedClasses.Add(item.Item1.GetType()))
                    {
                        item.Item1.InitializeComponent();
                        // Only an Initializer asks for a data upgrade; other InitializerBase types
                        // do not.
                        if (item.Item1 is Initializer)
                            needToUpgradeData = true;
                    }
                }
                else
                {
                    // The parent is pushed back before its dependencies, so they pop first and run
                    // before it. For A depending on B and C, the order is C, B, then A.
                    initializers.Push(new Tuple<InitializerBase, bool>(item.Item1, true));
                    foreach (Type t in item.Item1.InitializerDependencies)
                    {
                        // Needs a public parameterless constructor, and the cast fails if the
                        // dependency is not an InitializerBase.
                        InitializerBase instance = (InitializerBase)Activator.CreateInstance(t);
                        initializers.Push(new Tuple<InitializerBase, bool>(instance, false));
                    }
                }
            }
            return needToUpgradeData;
        }

        private static void CheckDatabaseToUpgradeData()
        {
            // Incomplete or incompatible databases are left alone without raising an error.
            if (DBVersionChecker.CheckDBCompatibility(DataContextBuilder.DefaultContext, false) ==
                DBVersionCheckResult.DBVersionCheckSuccessful)
            {
                UpgradeData(DataContextBuilder.DefaultContext);
            }
        }

        /// <summary>
        /// Sets the database to be the current version of data.
        /// </summary>
        public static void UpgradeData(IDataContext context)
        {
            Initializer.RegisterFactories();

            SysInfo sysInfo = SysInfoManagerBC.GetSysInfo(context);
            // Fast path: nothing to do when the blob versions are already marked current.
            if (sysInfo.AreBlobVersionsCurrent)
            {
                return;
            }

            // All processes upgrading the same database serialize on this named lock, and the
            // using block releases it on every exit, including the returns below.
            using (DbLockableConnection dbLockableConnection = DbLockableConnection.Create(context, "UpgradeLormeNixSuiteData", -1))
            {
                // The out parameter overwrites this value on every TryLock call.
                DbLockResult lockResult = DbLockResult.TimedOut;
                // A timeout just retries, with no limit; any other lock result ends the upgrade
                // with an exception.
                while (!dbLockableConnection.TryLock(out lockResult))
                {
                    if (lockResult == DbLockResult.TimedOut)
                    {
                        continue;
                    }
                    throw new InvalidOperationException("Could not acquire lock to upgrade the database: '" + lockResult.GetDescription() + "'");
                }

                // Somebody else may have caused this data to be upgraded since we check before.
                sysInfo = SysInfoManagerBC.GetSysInfo(context);
                if (sysInfo.AreBlobVersionsCurrent)
                {
                    // Returning here disposes the connection and releases the lock without
                    // changing SysInfo.
                    return;
                }

                // Load data upgraders included in products
                var searchOptions =
                    SerializationHelper.StringToObject<DataUpgraderSearchOptions[]>(Properties.Resources.DataUpdaterDllPatterns);

                List<IDataUpgrader> upgrades = new List<IDataUpgrader>();
                // Enum.Parse throws if SearchFolder is not a member name of
                // PluginsManager.SearchFolder.
                foreach (DataUpgraderSearchOptions option in searchOptions)
                {
                    // Upgraders whose Priority is None (0) are dropped and never run.
                    upgrades.AddRange(
                        PluginsManager.GetPluginsFromAssembly<IDataUpgrader>(option.DllPattern,
                                (PluginsManager.SearchFolder)Enum.Parse(typeof(PluginsManager.SearchFolder), option.SearchFolder))
                            .Where(item => item.Priority != 0));
                }

                if (upgrades.Any())
                {
                    // Sorts by area ascending, then by priority descending. For example, an
                    // Infrastructure Low upgrader runs first, then a Materials High one, then a
                    // Materials Normal one. Low and Lowest share the value 1, so they sort
                    // together.
                    IOrderedEnumerable<IDataUpgrader> orderedUpgrades = upgrades.OrderBy(upgrader => upgrader.Area).
                                                                                 ThenByDescending(upgrader => upgrader.Priority);

                    SplashScreenViewModel.NotifyDataUpgradesStarting();
                    SuiteLogger.Instance.WriteInfo("SystemInitializer - upgrading data");
                    foreach (IDataUpgrader upgrade in orderedUpgrades)
                    {
                        // Dependency types that do not derive from InitializerBase are ignored.
                        IEnumerable<Type> dependencies = upgrade.InitializerDependencies.Where(t => typeof(InitializerBase).IsAssignableFrom(t));

                        // Initializes the prerequisite components for data upgrade.
                        foreach (Type type in dependencies)
                        {
                            InitializerBase i = (InitializerBase)Activator.CreateInstance(type);
                            // Types already in the set are skipped. The returned flag is ignored,
                            // so this never starts a nested upgrade.
                            Initialize(i);
                        }

                        try
                        {
                            SplashScreenViewModel.NotifyExecutingDataUpgrade(new DataUpgradeEventArgs() { Description = upgrade.Description });
                            // Every upgrader gets the SysInfo read after the lock was taken.
                            upgrade.ExecuteUpgrade(context, sysInfo);
                        }
                        catch (Exception ex)
                        {
                            SuiteLogger.Instance.WriteWarning("InfrastructureAPI.Initializer - data upgrade process failed!");
                            ExceptionHelper.Instance.ProcessException(ex);
                            // Rethrowing stops the remaining upgraders and skips the update below,
                            // so the blob versions stay marked as not current.
                            throw;
                        }
                    }
                    SplashScreenViewModel.NotifyDataUpgradesCompleted();
                    SuiteLogger.Instance.WriteInfo("InfrastructureAPI.Initializer - data upgraded successfully");
                }

                // Runs even when no upgraders were found, so the database is still marked current.
                SysInfo.Updates updates = new SysInfo.Updates { AreBlobVersionsCurrent = true };
                SysInfoManagerBC.UpdateSysInfo(context, updates);
            }
        }

    }
}
