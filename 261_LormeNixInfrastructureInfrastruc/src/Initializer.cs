/*
 * Sets up the infrastructure layer for a process. The static constructor sets the failover default
 * from whether the process is interactive, prepares the assembly load path and registers a
 * component licence. DoComponentInitialization then registers the BaseEntity serialization
 * validator, the id mapper, the DAC/BC/manager factories and the resource managers, and may hook
 * database failover. After that it tests the default database, enforces the ProMode check, and
 * sets the internal units and current unit scheme from the database. OnDatabaseFailingOver asks
 * the user to retry or cancel and returns the choice through the event args.
 */
using System;
using System.Security;
using ActiproSoftware.Products;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ProductInfo;
using Resource = LormeNix.Infrastructure.Resources.Resource;

namespace LormeNix.Infrastructure.InfrastructureAPI
{
    public sealed class Initializer : InitializerBase
    {
        #region static members
		/// <summary>
		/// Defaults to Environment.UserInteractive, so non-interactive processes don't hook the
		/// failover dialog. It is read only in DoComponentInitialization, so changing it afterwards
		/// neither adds nor removes the handler.
		/// </summary>
		private static bool _allowDatabaseFailover;
		/// <summary>
		/// Guards RegisterFactories so each factory is added to the composite factories once per
		/// process.
		/// </summary>
		private static bool _registeredFactories;
        static Initializer()
        {
            _allowDatabaseFailover = Environment.UserInteractive;

            EnvironmentHelper.SetupAssemblyLoadPath();

            try
            {
                string companyKey;
                string productKey;
                // The Crypto instance is disposed as soon as both strings are decoded. A
                // FormatException from decoding skips registration, while any other exception
                // escapes the static constructor.
                using (var crypto = new Crypto("<crypto-key>"))
                {
                    companyKey =
                        crypto.DecodeString("<encrypted-company-license-key>");
                    productKey =
                        crypto.DecodeString("<encrypted-product-license-key>");
                }

                ActiproLicenseManager.RegisterLicense(companyKey, productKey);
            }
            catch (FormatException)
            {
                // The encrypted keys are put in when the suite is built; without them no component
                // licence is registered, and the components stay unlicensed.
            }
        }

        #endregion //static members

		public static bool AllowDatabaseFailover
		{
			get { return _allowDatabaseFailover; }
			set
			{
				_allowDatabaseFailover = value;
			}
		}

        /// <summary>
        /// Registration steps come first and database steps last. An exception from
        /// TestDbConnection (a DatabaseVersionIncompatibleException wrapping the cause) or from
        /// GetSysInfo ends the method before the units are set.
        /// </summary>
        protected override void DoComponentInitialization()
        {
            SystemInitializer.InitializeGlobalConfigurations();

            SerializationHelper.RegisterValidator<BaseEntitySerializationChecker>();

            EntityCache.IdMapperInstance = IdMapper.Instance;

            RegisterFactories();

            GlobalResources.RegisterResourceManager(Resource.ResourceManager);
            GlobalResources.RegisterResourceManager(ProductInfo.Properties.Resources.ResourceManager);

            // The handler is attached only when failover is allowed at this point; nothing here
            // detaches it.
            if (AllowDatabaseFailover)
            {
                DatabaseFactoryWrapper.DatabaseFailingOver += OnDatabaseFailingOver;
            }

            DBVersionChecker.TestDbConnection(DataContextBuilder.DefaultContext);
            SysInfo sysinfo = SysInfoManagerBC.GetSysInfo(DataContextBuilder.DefaultContext);
            // DBMode is a flag set; ProMode may be combined with other bits.
            if ((sysinfo.DBMode & DBMode.ProMode) == DBMode.ProMode)
            {
                // In ProMode only a LormeNix user may continue. Anyone else gets a
                // SecurityException, which ends initialization before the units and unit scheme
                // are set.
                if (!RuntimeEnvironment.Instance.IsLormeNixUser)
                {
                    throw new SecurityException("Unauthorized use of application");
                }

                // The modal ProMode warning is shown only to interactive processes, so services
                // continue without blocking.
                if (Environment.UserInteractive)
                {
                    System.Windows.MessageBox.Show("You are currently running in ProMode. \r\n" +
                                                  "[Obsolete materials are available for truss design].",
                                                  "ProMode",
                                                  System.Windows.MessageBoxButton.OK,
                                                  System.Windows.MessageBoxImage.Warning);
                }
            }

            // Internal units come from SysInfo first; the current scheme is then loaded from the
            // database's system scheme.
            UnitsAPI.Instance.SetInternalUnits(sysinfo.InternalUnits);
            SetDefaultUnitScheme();
        }

        #region helpers

        /// <summary>
        /// Internal and idempotent, so other code can register the factories without running the
        /// full initialization.
        /// </summary>
        internal static void RegisterFactories()
        {
            if (!_registeredFactories)
            {
                DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[]
                {
                    new BaseDACFactory(),
                    new DataAccess.InfrastructureDACFactory(),
                    new BusConfiguration.DataAccess.DAC.BusConfigurationDACFactory(),
                });

                BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[]
                {
                    new BC.InfrastructureBCFactory(),
                    new BusConfiguration.DataAccess.BC.BusConfigurationBCFactory(), // this handles unit tests that use the bus config
                });

                ManagerBCFactory.Instance.AddFactories(new IFactory<IBusinessController>[]
                {
                    new InfrastructureManagerBCFactory(),
                    new AuditTracking.BusinessManagers.AuditTrackingManagerBCFactory(),
                    new BusConfiguration.DataAccess.ManagerBC.BusConfigurationManagerBCFactory(),
                });

                NonEntityBCCompositeFactory.Instance.AddFactories(new IFactory<IBusinessController>[]
                {
                    new BC.InfrastructureNonEntityBCFactory(),
                });

                // Set only after all four composite factories have been filled; an exception
                // before this point leaves the flag false, so a later call tries every
                // registration again.
                _registeredFactories = true;
            }
        }

        private void SetDefaultUnitScheme()
        {
            UnitsAPI.Instance.CurrentUnitScheme = UnitSchemeManagerBC.GetSystemUnitScheme(DataContextBuilder.DefaultContext);
        }

        /// <summary>
        /// Switches WPF to explicit shutdown while the dialog is open, so that closing it, even as
        /// the last window, doesn't end the application. The previous mode is restored in Closed.
        /// </summary>
        private void OnDatabaseFailingOver(object sender, FailOverDatabaseEventArgs e)
        {
            // Used only when there is no WPF Application, in which case the restore in Closed is
            // skipped as well.
            System.Windows.ShutdownMode shutDownMode = System.Windows.ShutdownMode.OnLastWindowClose;
            if (System.Windows.Application.Current != null)
            {
                shutDownMode = System.Windows.Application.Current.ShutdownMode;
                if (shutDownMode != System.Windows.ShutdownMode.OnExplicitShutdown)
                    System.Windows.Application.Current.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;
            }

            var messageBoxProperties = new MessageBoxEx.Properties();
            messageBoxProperties.Title = Resource.MessageBox_Title;
            messageBoxProperties.MessageIcon = System.Drawing.SystemIcons.Warning;
            messageBoxProperties.MainMessage = Properties.Resources.Error_PrimaryDatabaseUnreachable;
            // The main message is a fixed resource; the sub-message carries the description of the
            // exception that triggered failover.
            messageBoxProperties.SubMessages = new[] { ExceptionHelper.GetExceptionDescription(e.Exception) };
            messageBoxProperties.Buttons = MessageBoxEx.MessageBoxExButton.RetryCancel;

            MessageBoxEx messageBox = new MessageBoxEx(messageBoxProperties);
            // Runs when the dialog closes: it restores the saved shutdown mode first, and only on
            // Cancel does it shut the process down.
            messageBox.Closed += (obj, args) =>
            {
                if (System.Windows.Application.Current != null)
                {
                    System.Windows.Application.Current.ShutdownMode = shutDownMode;
                }
                // Cancel shuts down the WPF application if there is one and always calls Windows
                // Forms Application.Exit as well.
                if (messageBox.Result == MessageBoxEx.ResultValue.Cancel)
                {
                    if (System.Windows.Application.Current != null)
                    {
                        System.Windows.Application.Current.Shutdown();
                    }
                    // Windows Forms is used in some executables, but the main code is run in Shell.ExecuteApplication.
                    // If it's not shut down, the process will remain running.

                    System.Windows.Forms.Application.Exit();
                }
            };
            messageBox.ShowDialog();

            // Retry sets ShouldFailOver to true; Cancel or any other result sets it to false.
            e.ShouldFailOver = messageBox.Result == MessageBoxEx.ResultValue.Retry;
        }
		#endregion //helpers
	}
}
