using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;
using LormeNix.Configuration;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using ConfigurationSource = LormeNix.Infrastructure.Common.ConfigurationSource;

namespace LormeNix.Infrastructure.DAC
{
   /// <summary>
   /// This class encapsulate access to EnterpriseLibrary database instances.
   /// It avoid the need to know connection strings configuration source.
   /// </summary>
   public static class DatabaseFactoryWrapper
   {
      #region vars

      /// <summary>
      /// Used to lock object to provide thread safety.
      /// </summary>
      private static readonly object _syncObject = new object();
      /// <summary>
      /// Holds cache for all "custom" or temp connection strings (might be used by plugins).
      /// <para/>
      /// NOTE: If 50 databases are connected within one session, the code isn't going to end well (overflow).
      /// Ultimately, we fix this issue with DataObjects which will make sense when the entire entity model is refactored.
      /// <para/>
      /// If that isn't going to happen, we can create a caching object that removes items that aren't called X amount of times
      /// or not called in X amount of time...and remove it.
      /// </summary>
      private static readonly Dictionary<string, Database> _customDatabases = new Dictionary<string, Database>();
      /// <summary>
      /// Holds onto the primary database instance (don't create it unless we must).
      /// </summary>
      private static Database _primaryDatabase = null;
      /// <summary>
      /// Holds onto the secondary database instance (don't create it unless we must).
      /// </summary>
      private static Database _secondaryDatabase = null;
      /// <summary>
      /// The primary availability flag (only lookup from the configuration once---or when the application runs).
      /// <para>
      /// Will remain null until the first time we need to know (then we would set this flag).
      /// </para>
      /// </summary>
      private static bool? _isPrimaryAvailable = null;
      /// <summary>
      /// The secondary availability flag (only lookup from the configuration once---or when the application runs).
      /// <para>
      /// Will remain null until the first time we need to know (then we would set this flag).
      /// </para>
      /// </summary>
      private static bool? _isSecondaryAvailable = null;
      /// <summary>
      /// If true, the primary server was not found and secondary data couldn't be associated.
      /// All operations defaults to the secondary database (until the application has been restarted).
      /// </summary>
      private static bool _isFailedOver = false;
      /// <summary>
      /// If true, primary operations still continue to be executed against the primary server (even if setting = secondary).
      /// Normal database operations default to the secondary database.
      /// This setting is set per instance.
      /// </summary>
      private static bool _inDualMode = false;
      /// <summary>
      /// The default database provider factory, using defaults from the <see cref="DACConfigurationSourceFactory"/>.
      /// </summary>
      private static readonly DatabaseProviderFactory _defaultDatabaseProviderFactory =
         new DatabaseProviderFactory(DACConfigurationSourceFactory.ConfigLibraryConfigurationSource);

      /// <summary>
      /// Constructs wrapper and hooks up fail over event methods.
      /// </summary>
      static DatabaseFactoryWrapper()
      {
         // This handler detaches itself on its first run, so the failover notification fires at
         // most once per process.
         _onPrimaryDBNotFound += TryFailOverToSecondary;
      }
      #endregion

      #region events and params

      /// <summary>
      /// Fires when database gets failed over to secondary database.
      /// </summary>
      public static event EventHandler<FailOverDatabaseEventArgs> DatabaseFailingOver;

      /// <summary>
      /// Fires when a check is made for dual mode settings.
      /// </summary>
      public static event EventHandler<DualModeCheckEventArgs> CheckingDualModeSettings;

      /// <summary>
      /// event used to notify user that the primary db is not found and we should possibly failover to secondary.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances", Justification = "Not sure where to begin/find common args super calss.")]
      private static EventHandler<FailOverDatabaseEventArgs> _onPrimaryDBNotFound;

      /// <summary>
      /// Indicates if the primary database is available.
      /// </summary>
      public static bool IsPrimaryAvailable
      {
         get
         {
            // The result is computed once and cached for the life of the process; later outages or
            // recoveries do not change it.
            return GetAvailability(ref _isPrimaryAvailable, DataContextMode.UsePrimary);
         }
      }
 
      /// <summary>
      /// Indicates if the secondary database is available.
      /// </summary>
      public static bool IsSecondaryAvailable
      {
         get
         {
            return GetAvailability(ref _isSecondaryAvailable, DataContextMode.UseSecondary);
         }
      }

      /// <summary>
      /// Indicates if application failed over to the secondary database.
      /// </summary>
      public static bool IsFailedOver
      {
         get
         {
            return _isFailedOver;
         }
      }

      /// <summary>
      /// Indicates if application is running against both primary and secondary servers (this could be per session.)
      /// </summary>
      /// <value>If true, also connects against the primary server.</value>
      public static bool InDualMode
      {
         get
         {
            // The lock gives readers a consistent view alongside _isFailedOver in
            // DefaultToSecondary.
            lock (_syncObject)
            {
               return _inDualMode;
            }
         }
         internal set
         {
            lock (_syncObject)
            {
               _inDualMode = value;
            }
         }
      }

      /// <summary>
      /// Indicates if the application or state is currently flagged to default to the secondary server.
      /// <para/>
      /// This could be because of:
      /// 1. Fail over where the primary server can not be reached.
      /// 2. Dual mode was enabled where the application's DataContextMode was default.
      /// </summary>
      private static bool DefaultToSecondary
      {
         get
         {
            lock (_syncObject)
            {
               // Either flag sends Default-mode contexts to the secondary; neither flag is ever
               // cleared in the shown code.
               return _inDualMode || _isFailedOver;
            }
         }
      }

      #endregion

      #region public methods

      /// <summary>
      /// Helper method to get exact database instance based on
      /// default settings or settings inside connection base.
      /// </summary>
      /// <param name="context">Database connection details.</param>
      /// <returns>Database instance.</returns>
      /// <exception cref="System.ArgumentNullException"><para>Connection - connection cannot be null</para></exception>
      /// <exception cref="DatabaseNotFoundException">A database couldn't be found.</exception>
      public static Database CreateDatabase(IDataContext context)
      {
         if (context == null)
         {
            throw new ArgumentNullException("context");
         }

         Database database = null;
         Exception exception;

         //If a "custom connection string is to be used", it's probably not coming from a config library instance.
         if (context.Mode == DataContextMode.UseCustom)
         {
            // Each distinct connection string gets its own cached instance; the strings are
            // compared exactly, so equivalent strings with different text are cached separately.
            database = GetCustomDatabaseInstance(context.ConnectionString, out exception);
         }
         else
         {
            database = GetStandardDatabaseInstance(context.Mode, out exception);
         }

         //Throw exception if the used database (primary by default) was not found 
         //Cannot continue app without DB
         if (exception != null)
         {
            // Any creation failure, including an invalid mode, surfaces as
            // DatabaseNotFoundException with the cause inside.
            throw new DatabaseNotFoundException(Resource.LormeNixDB_NotFound, exception);
         }

         return database;
      }


      /// <summary>
      /// Gets the connection string associated with the <see cref="DataContextMode"/>.
      /// </summary>
      /// <param name="mode">The <see cref="DataContextMode"/> that specifies which server to determine the connection string.</param>
      /// <param name="connectionString">Where the connection string is stored.  If no database instance could be created, the configured value for the effective primary or secondary mode is used (empty otherwise).</param>
      /// <returns>True if a database instance was found for the mode; otherwise, false.</returns>
      /// <exception cref="AppConfigurationException">The value in the application configuration file isn't in a valid format.  This mostly for an integer value was expected but not found (or not convertable.)</exception>
      public static bool GetConnectionString(DataContextMode mode, out string connectionString)
      {
         Exception exception;
         // This probe may open a connection, and on a primary failure it may trigger failover as a
         // side effect.
         Database db = GetStandardDatabaseInstance(mode, out exception);
         //Only a found primary or secondary instance provides its connection string; otherwise the config setting value is used.
         if (db != null
             && (GetEffectiveDataContextMode(mode) != DataContextMode.UsePrimary || db == _primaryDatabase))
         {
            connectionString = db.ConnectionString;
            return true;
         }
         //Determine the effective mode per the application's current settings manually (always defaulting to primary if undetermined).
         DataContextMode effectiveMode = GetEffectiveDataContextMode(mode);

         string configName = null;
         if (effectiveMode == DataContextMode.UsePrimary)
         {
            configName = ConfigurationSource.ConfigLibraryConfigurationSource.PrimaryDBConfigName;
         }
         else if (effectiveMode == DataContextMode.UseSecondary)
         {
            configName = ConfigurationSource.ConfigLibraryConfigurationSource.SecondaryDBConfigName;
         }

         // A mode other than Primary or Secondary yields an empty string.
         connectionString = (configName == null) ? string.Empty : ConfigLibrary.GetCurrentConfigurationData(configName);
         return false;
      }


      /// <summary>
      /// If the application has dual mode checking turned on, checks the correct
      /// databases field for list of applications allowed to run against primary server.
      /// </summary>
      /// <param name="facilityId">Facility Id.</param>
      /// <returns>If true then should connect to primary server.</returns>
      internal static bool CheckDualMode(Guid facilityId)
      {
         bool shouldRunAgainstPrimaryServer = false;

         // An empty facility id, or an application already failed over, never queries settings and
         // returns false.
         if (facilityId != Guid.Empty &&
             !_isFailedOver)
         {
            // The settings query itself uses the primary context, so it depends on the primary
            // being reachable.
            DualModeSettingsDAC settingsDAC = new DualModeSettingsDAC(DataContextBuilder.PrimaryContext);
            DualModeSettings dualModeSettings = settingsDAC.Select(facilityId);
            if (dualModeSettings != null)
            {
               DualModeCheckEventArgs args = new DualModeCheckEventArgs();
               if (CheckingDualModeSettings != null)
               {
                  // A subscriber is expected to fill CallingApplication; without one, the default
                  // value of args is compared instead.
                  CheckingDualModeSettings(null, args);
               }

               // Despite the list's name, membership here is what selects the primary server, per
               // the method's return value.
               shouldRunAgainstPrimaryServer = dualModeSettings.ApplicationsRunningAgainstSecondary.Contains(args.CallingApplication);
            }
         }

         return shouldRunAgainstPrimaryServer;
      }
      #endregion

      #region private methods

      /// <summary>
      /// Returns the <see cref="DataContextMode"/> that the caller that evaluted to based on the current state of the application
      /// and the assumptions of the settings in app.config file.
      /// </summary>
      /// <param name="mode">The <see cref="DataContextMode"/> that is going to be determined.</param>
      /// <returns>The effective <see cref="DataContextMode"/>.  <see cref="DataContextMode.UsePrimary"/> by default.</returns>
      private static DataContextMode GetEffectiveDataContextMode(DataContextMode mode)
      {
         DataContextMode effectiveMode = mode;
         if (effectiveMode == DataContextMode.UseDefault)
         {
            // Default resolves per call, so a failover or dual-mode change redirects later Default
            // contexts.
            effectiveMode = DefaultToSecondary ? //From these two scenarios, the app effectively defaults to secondary
                            DataContextMode.UseSecondary : DataContextMode.UsePrimary;
         }
         return effectiveMode;
      }

      /// <summary>
      /// Gets either the primary or secondary <see cref="Database"/> instance.
      /// </summary>
      /// <param name="mode">The <see cref="DataContextMode"/> that specifies which server to determine the connection string.</param>
      /// <param name="ex">If return is null, and exception will be provided.</param>
      /// <returns>The instance of <see cref="Database"/> that is either primary or secondary.  Returns null if empty or if the primary server couldn't be found.</returns>
      private static Database GetStandardDatabaseInstance(DataContextMode mode, out Exception ex)
      {
         //Defaults
         Database database = null;
         DataContextMode effectiveMode = GetEffectiveDataContextMode(mode);
         // This stays false for modes other than Primary and Secondary, which leads to the
         // invalid-mode error below.
         bool isInstanceFound = false; //To simplify one instance and the enum.

         ex = null;

         //Get primary database instance
         if (effectiveMode == DataContextMode.UsePrimary)
         {
            isInstanceFound = true;
            // Creating and caching under the lock means only one thread opens the primary on first
            // use.
            lock (_syncObject)
            {
               //Create instance of primary database if it wasn't created before.
               database = GetDatabaseInstance(ref _primaryDatabase,
                                              ConfigurationSource.ConfigLibraryConfigurationSource.PrimaryDBConfigName,
                                              out ex);
               // In dual mode a primary failure is not failed over; the exception is returned to
               // the caller instead.
               if (ex != null //If primary database couldn't be created, try to failover to secondary.
                 && !_inDualMode //Dual mode runs on primary and secondary instances simultaneously.
                 && DidPerformFailOver(ex))
               {
                  // After a failover, execution falls into the secondary block below, which
                  // replaces both the database and ex.
                  effectiveMode = DataContextMode.UseSecondary;
               }
            }
         }

         //Get secondary database instance
         if (effectiveMode == DataContextMode.UseSecondary)
         {
            isInstanceFound = true;
            lock (_syncObject)
            {
               //Create instance of secondary database if it wasn't created before.
               database = GetDatabaseInstance(ref _secondaryDatabase,
                                              ConfigurationSource.ConfigLibraryConfigurationSource.SecondaryDBConfigName,
                                              out ex);
            }
         }

         // Custom and other modes reach here; a Custom context is handled before this method is
         // called.
         if (!isInstanceFound)
         {
            database = null;
            ex = new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, 
               "{0} is an invalid DataContextMode.", mode));
         }

         return database;
      }

      /// <summary>
      /// Helper method to get intialized Database instance when needed
      /// or return existing object.
      /// </summary>
      /// <param name="db">Instance of database to be created.</param>
      /// <param name="configName">Name of the configuration/connection used to create instance.</param>
      /// <param name="ex">Exception that happened during creation of instance.</param>
      /// <returns>Returns existing instance of database, or creates new and returns the new instance of database.</returns>
      private static Database GetDatabaseInstance(ref Database db, string configName, out Exception ex)
      {
         if(db == null)
         {
            // A failed creation leaves the field null, so the next call tries again instead of
            // caching the failure.
            db = CreateDatabase(_defaultDatabaseProviderFactory, configName, out ex);
         }
         else
         {
            // ex must be assigned on this path too, because it is an out parameter.
            ex = null; //No matter what, no exception.
         }

         return db;
      }

      /// <summary>
      /// Helper method to get intilized <see cref="Database"/> instance for a custom connection string.
      /// </summary>
      /// <param name="connectionString">Connection string needed to create new <see cref="Database"/> instance.</param>
      /// <param name="ex">Exception that happend during creation of instance.</param>
      /// <returns>Returns <see cref="Database"/> instance or null (with an exception attached).</returns>
      private static Database GetCustomDatabaseInstance(string connectionString, out Exception ex)
      {
         lock (_syncObject)
         {
            Database db;
            // A null connection string throws from TryGetValue, inside the lock.
            if (!_customDatabases.TryGetValue(connectionString, out db))
            {
               CustomDBConnectionStringConfiguration customConfigurationSource =
                  new CustomDBConnectionStringConfiguration(connectionString);

               DatabaseProviderFactory factory =
                  new DatabaseProviderFactory(customConfigurationSource);

               // A failed custom database is not cached, so each call with that string retries the
               // connection.
               db = CreateDatabase(factory, CustomDBConnectionStringConfiguration.CustomDBConfigName, out ex);
               if (db != null)
               {
                  _customDatabases.Add(connectionString, db);
               }
            }
            else
            {
               ex = null;
            }
            return db;
         }
      }

      /// <summary>
      /// Helper method to return the availability of a database.
      /// </summary>
      /// <param name="field">Boolean field to be updated.</param>
      /// <param name="mode">The <see cref="DataContextMode"/> that specifies which server to determine the connection string.</param>
      /// <returns>True if the database is available; otherwise, false.</returns>
      private static bool GetAvailability(ref bool? field, DataContextMode mode)
      {
         lock (_syncObject)
         {
            // The cached result is computed while the lock is held; GetConnectionString re-enters
            // the same lock, which a Monitor lock allows on the same thread.
            if (field == null)
            {
               string connectionString; //not used
               field = GetConnectionString(mode, out connectionString);
            }
            return field.Value;
         }
      }

      /// <summary>
      /// Determines if the DAC should perform a failover, notifying listeners about the missing primary database.
      /// </summary>
      /// <param name="ex">The exception raised while creating the primary database.</param>
      /// <returns>True if the application has just failed over; otherwise, false.</returns>
      private static bool DidPerformFailOver(Exception ex)
      {
         bool aboutToFailOver = false;

         lock (_syncObject)
         {
            // Once failed over, later primary failures return false, and the secondary is then
            // used because Default already resolves to it.
            if (!_isFailedOver)
            {
               FailOverDatabaseEventArgs args = new FailOverDatabaseEventArgs(ex);

               if (_onPrimaryDBNotFound != null)
               {
                  // Handlers run while the lock is held, so a handler that waits on another thread
                  // using this class can deadlock.
                  _onPrimaryDBNotFound(null, args);
               }

               // A subscriber must set ShouldFailOver; with no subscriber, or a secondary that is
               // not configured, no failover happens and the primary error stands.
               if (args.ShouldFailOver)
               {
                  _isFailedOver = true;
                  aboutToFailOver = true;
               }
            }
         }

         return aboutToFailOver;
      }

      /// <summary>
      /// Try to fail over to secondary server.
      /// </summary>
      /// <param name="sender">Event sender argument.</param>
      /// <param name="args">Special arguments that describe the error that was discovered.</param>
      private static void TryFailOverToSecondary(object sender, FailOverDatabaseEventArgs args)
      {
         //Only notify about a failover if we have the secondary configuration option turned on.
         if (!string.IsNullOrEmpty(ConfigLibrary.GetCurrentConfigurationData(ConfigurationSource.ConfigLibraryConfigurationSource.SecondaryDBConfigName)))
         {
            //Notify potential subscribers.
            if (DatabaseFailingOver != null)
            {
               DatabaseFailingOver(sender, args);
            }
         }

         //We are already failed over no need to continue this logic:
         _onPrimaryDBNotFound -= TryFailOverToSecondary;
      }

      /// <summary>
      /// Creates the database inside a try catch block so that code that uses this will not need to worry about exceptions
      /// being thrown as part of database creation.
      /// </summary>
      /// <param name="factory">The factory.</param>
      /// <param name="configName">Name of the Database Configuration.</param>
      /// <param name="ex">Exception that happened during Database creation.</param>
      /// <returns>Created database (if no exception); otherwise, null.</returns>
      private static Database CreateDatabase(
         DatabaseProviderFactory factory,
         string configName,
         out Exception ex)
      {
         //Indicate no errors
         ex = null;
         try
         {
            //Attempt to create database instance
            Database db = factory.Create(configName);
            //Try open connection to Database. This will most times instantly detect whether
            //connection parameters are valid - in case of our program connecting to an invalid
            //config file, or because of incorrect connection settings.
            //Automatic failover should be triggered.
            using (DbConnection con = db.CreateConnection())
            {
               // Opening the connection right away makes an unreachable server fail here, where
               // failover can react, instead of on the first command.
               con.Open();
            }
            return db;
         }
         catch (Exception createException)
         {
            // Any exception, including configuration errors, is reported through ex, and this
            // method never throws.
            ex = createException;
            return null;
         }
      }
      #endregion

      #region helper classes

      /// <summary>
      /// Implements the EnterpriseLibraryConfigurationSource to be use
      /// for non-standard configuration databases, such as dynamic PMUtilities databases.
      /// </summary>
      private sealed class CustomDBConnectionStringConfiguration : IConfigurationSource, IDisposable
      {
         #region vars

         /// <summary>
         /// String representing the provider to be used--sql server.
         /// </summary>
         private const string _providerName = "System.Data.SqlClient";
         /// <summary>
         /// String to be used for the custom database connection name.
         /// </summary>
         private const string _customDBConfigName = "CustomDB";
         /// <summary>
         /// Needed to parse the sections of our "dynamic app configuration file".
         /// </summary>
         private const string _dataConfigSectionName = "dataConfiguration";
         /// <summary>
         /// Needed to parse the connection strings of our "dynamic app configuration file"
         /// </summary>
         private const string _connectionStringsSectionName = "connectionStrings";
         /// <summary>
         /// ConnectionStringsSection will create a "dynamic configuration file" (used instead of my.config files)
         /// that essentailly contains all of our connection strings.  When we need them, we will try to parse them
         /// out of this file.
         /// </summary>
         private readonly System.Configuration.ConnectionStringsSection _connectionStringsSection
            = new System.Configuration.ConnectionStringsSection();
         /// <summary>
         /// DatabaseSettings will create the "database settings" part of the dynamic configuration file.  I could have easily
         /// done all of this in a string but in the future, not sure what kind of information we will have in here 
         /// and I am trying to architect this less towards code but instead towards configuration (for future plugins).
         /// </summary>
         private readonly DatabaseSettings _databaseSettingsSection
            = new DatabaseSettings();

         #endregion

         #region properties

         /// <summary>
         /// Holds onto the custom Database Configuration Name.
         /// </summary>
         [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "It is merely a string however, it is used for a database configuration name.")]
         public static string CustomDBConfigName
         {
            get
            {
               return _customDBConfigName;
            }
         }

         #endregion

         #region ctor!

         /// <summary>
         /// Constructs the configuration source
         /// </summary>
         /// <param name="connectionString">Database connection string that should be used.</param>
         public CustomDBConnectionStringConfiguration(
            string connectionString)
         {
            //Create connection string configuration  section. 
            //We can't at the moment create a datasourceConfiguration, but we can the connectionStrings section
            _connectionStringsSection.ConnectionStrings.Add(
               new System.Configuration.ConnectionStringSettings(
                  _customDBConfigName, connectionString, _providerName));
            // The default database and the single connection string must share this name, so that
            // a Create call with CustomDBConfigName resolves.
            _databaseSettingsSection.DefaultDatabase = _customDBConfigName;
         }
         
         #endregion

         #region Implementation of IConfigurationSource
         /// <summary>
         /// Used from the parent interface but not implemented in this instance (no events are triggered).
         /// </summary>
         event EventHandler<ConfigurationSourceChangedEventArgs> IConfigurationSource.SourceChanged
         {
            // Change notifications are deliberately dropped; the configuration is fixed once the
            // object is built.
            add { }
            remove { }
         }

         /// <summary>
         /// Not implemented in this instance--throws NotImplementedException.
         /// </summary>
         /// <param name="sectionName">Name of the configuration section to be added to this source.</param>
         /// <param name="configurationSection">Configuration Entry object to be added under this key (section name).</param>
         public void Add(string sectionName, System.Configuration.ConfigurationSection configurationSection)
         {
            throw new NotImplementedException();
         }

         /// <summary>
         /// Not implemented in this instance--throws NotImplementedException.
         /// </summary>
         /// <param name="sectionName">Section name to look for.</param>
         /// <param name="handler">Section change handler to be added to this source.</param>
         public void AddSectionChangeHandler(string sectionName, ConfigurationChangedEventHandler handler)
         {
            throw new NotImplementedException();
         }

         /// <summary>
         /// Returns the configuration section we are going to parse (we don't support othe section names).
         /// </summary>
         /// <param name="sectionName">Name of section to be found and extracted.</param>
         /// <returns>The section without value from our dynamic configuration file.</returns>
         public System.Configuration.ConfigurationSection GetSection(string sectionName)
         {
            if (sectionName == _dataConfigSectionName)
            {
               return _databaseSettingsSection;
            }
            else if (sectionName == _connectionStringsSectionName)
            {
               return _connectionStringsSection;
            }
            // Any other section name returns null, which the library reads as the section being
            // absent.
            return null;
         }

         /// <summary>
         /// Not implemented in this instance--throws NotImplementedException.
         /// </summary>
         /// <param name="sectionName">Name of the configuration section to be removed from this source.</param>
         public void Remove(string sectionName)
         {
            throw new NotImplementedException();
         }

         /// <summary>
         /// Not implemented in this instance--throws NotImplementedException.
         /// </summary>
         /// <param name="sectionName">Section name that the handler listens to.</param>
         /// <param name="handler">Section change handler to be removed from this source.</param>
         public void RemoveSectionChangeHandler(string sectionName, ConfigurationChangedEventHandler handler)
         {
            throw new NotImplementedException();
         }
         #endregion

         #region Implementation of IDisposable.
         /// <summary>
         /// Nothing to dispose.
         /// </summary>
         public void Dispose()
         {
            //Nothing to dispose.
         }
         #endregion
      }
      #endregion
   }
}
