/*
 * Base view model for picking a SQL Server instance, a database and credentials. Connection
 * strings are built from the chosen authentication mode. The server list comes from enumerating
 * the SQL Server instances on the network. The database list comes from querying the chosen server
 * and keeping only the databases for which a version lookup returns text. Changing the
 * authentication mode resets the login fields: Windows mode shows the current Windows account name
 * and SQL mode clears both fields.
 */
namespace LormeNix.DataManager
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Security.Principal;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using LormeNix.DataManager.Properties;
    using LormeNix.Foundation.UI.ViewModel;

    using Prism.Commands;

    /// <summary>
    /// This is the view model for the connection to an SQL server database.
    /// </summary>
    public abstract class DbConnectionViewModel : ValidatableViewModel
    {
        #region instance fields

        private readonly string _windowsUserName;
        private readonly ObservableCollection<string> _sqlServerInstances;
        private string _sqlServerInstance;
        private readonly ObservableCollection<string> _sqlDatabases;
        private string _sqlDatabase;

        /// <summary>
        /// Windows is the default, so the constructor's ResetCredentials fills LoginName with the
        /// Windows account name.
        /// </summary>
        private AuthenticationType _authenticationType = AuthenticationType.Windows;
        private string _loginName = string.Empty;
        private string _loginPassword = string.Empty;
        private readonly ICommand _serverSearchCommand;

        #endregion instance fields

        #region ctors

        public DbConnectionViewModel()
        {
            _windowsUserName = WindowsIdentity.GetCurrent().Name;
            _sqlServerInstances = new ObservableCollection<string>();
            _sqlDatabases = new ObservableCollection<string>();
            _serverSearchCommand = new DelegateCommand(OnServerSearch);
            // Must run after _windowsUserName is assigned, because ResetCredentials copies it into
            // LoginName.
            ResetCredentials();
        }
        #endregion ctors

        #region public properties

        public bool IsSqlAuthentication => _authenticationType == AuthenticationType.Sql;

        public AuthenticationType AuthenticationType
        {
            get => _authenticationType;
            set
            {
                // Reacts only to a real change. IsSqlAuthentication is computed from this field,
                // so its change is raised by hand before the credentials are reset.
                if (SetProperty(ref _authenticationType, value))
                {
                    RaisePropertyChanged("IsSqlAuthentication");
                    ResetCredentials();
                }
            }
        }

        public string LoginName
        {
            get => _loginName;
            // Null is stored as an empty string so the connection-string builder never receives
            // null.
            set => Set(ref _loginName, value ?? string.Empty);
        }

        public string LoginPassword
        {
            get => _loginPassword;
            set => Set(ref _loginPassword, value ?? string.Empty);
        }

        public ObservableCollection<string> SqlServerInstances => _sqlServerInstances;
        public string SqlServerInstance
        {
            get => _sqlServerInstance;
            set => Set(ref _sqlServerInstance, value);
        }

        public ObservableCollection<string> SqlDatabases => _sqlDatabases;

        public string SqlDatabase
        {
            get => _sqlDatabase;
            set => Set(ref _sqlDatabase, value);
        }

        public ICommand ServerSearchCommand => _serverSearchCommand;

        #endregion public properties

        #region public methods

        /// <summary>
        /// Starts from the given connection string when one is passed. In SQL mode the stored login
        /// replaces UserID and Password. In Windows mode IntegratedSecurity is turned on, but any
        /// UserID or Password already in the passed string stays.
        /// </summary>
        public SqlConnectionStringBuilder GetConnectionStringBuilder(string connectionString = null)
        {
            var result = connectionString == null ? new SqlConnectionStringBuilder() : new SqlConnectionStringBuilder(connectionString);

            var isSql = IsSqlAuthentication;

            result.IntegratedSecurity = !isSql;
            if (isSql)
            {
                result.UserID = _loginName;
                result.Password = _loginPassword;
            }

            return result;
        }

        #endregion public methods

        #region internal methods

        internal bool PopulateAvailableDatabases(string sqlServerInstance, bool requireSysAdmin)
        {
            bool success = false;

            // The list is cleared first, so an empty instance name returns false and leaves the
            // list empty.
            _sqlDatabases.Clear();
            if (!string.IsNullOrEmpty(sqlServerInstance))
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Exception connectionFailure = null;
                try
                {
                    // A failure to connect or query comes back in connectionFailure rather than as
                    // an exception, so it can be reported after the cursor is restored.
                    this.GetDatabases(sqlServerInstance, requireSysAdmin, out var databases, out connectionFailure);
                    if (connectionFailure == null)
                    {
                        var builder = this.GetConnectionStringBuilder();
                        builder.DataSource = sqlServerInstance;
                        foreach (string database in databases)
                        {
                            // One builder is reused and only InitialCatalog changes, so each
                            // version lookup connects to a different database on the same server
                            // with the same credentials.
                            builder.InitialCatalog = database;

                            // Only display databases that have WalkwayData or PrimalData stored procedures.
                            if (!string.IsNullOrEmpty(DataManagerBC.Instance.GetDBVersion(builder.ConnectionString)))
                            {
                                this._sqlDatabases.Add(database);
                            }
                        }

                        success = true;
                    }
                }
                catch (Exception e)
                {
                    // Any other exception is posted to the current dispatcher and thrown later
                    // from the message loop rather than from this call. The method still returns
                    // false and the cursor is still restored.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { throw e; }));
                    success = false;
                }
                finally
                {
                    // Runs before the failure is reported, so the error message is shown with the
                    // normal cursor.
                    Mouse.OverrideCursor = null;
                }

                if (connectionFailure != null)
                {
                    // Reports the connection failure with the ServerConnectionFailed text. The
                    // third argument is passed as false.
                    DataManagerBC.Instance.HandleException(connectionFailure, Resources.ServerConnectionFailed, false);
                    success = false;
                }
            }

            return success;
        }

        #endregion internal methods

        #region private methods
        private void ResetCredentials()
        {
            this.LoginName = this.IsSqlAuthentication ? string.Empty : this._windowsUserName;
            this.LoginPassword = string.Empty;
        }

        /// <summary>
        /// Always assigns both out values. When requireSysAdmin is set and the login is not a
        /// sysadmin, no query runs and no failure is returned, so the caller reports success with
        /// an empty list.
        /// </summary>
        private void GetDatabases(
          string sqlServerInstance,
          bool requireSysAdmin,
          out IEnumerable<string> databases,
          out Exception connectionFailure)
        {
            var dbList = new List<string>();
            databases = dbList;
            connectionFailure = null;

            var builder = this.GetConnectionStringBuilder();
            builder.DataSource = sqlServerInstance;

            // Get the list of available databases.
            try
            {
                var connectionString = builder.ConnectionString;
                if (!requireSysAdmin || DataManagerBC.Instance.DatabaseBuilderAPI.IsSysAdmin(connectionString))
                {
                    // Reads sysdatabases and keeps only the databases the current login can open,
                    // as reported by HAS_DBACCESS.
                    DatabaseHelper.ExecuteReader(
                         CommandType.Text,
                         connectionString,
                         "SELECT [name] FROM [sysdatabases] WHERE HAS_DBACCESS([name]) = 1",
                         reader =>
                         {
                             var ordinal = reader.GetOrdinal("name");
                             while (reader.Read())
                             {
                                 dbList.Add(reader.GetString(ordinal));
                             }
                         });
                }
            }
            catch (Exception exception)
            {
                // Every exception, including one from the sysadmin check, is returned to the
                // caller. Names read before the exception stay in the list.
                connectionFailure = exception;
            }
        }

        /// <summary>
        /// Has no catch, so an enumeration error propagates to the command's caller. The finally
        /// block still restores the cursor, and the list stays cleared.
        /// </summary>
        private void OnServerSearch()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                this._sqlServerInstances.Clear();

                var servers = new List<string>();
                using (var dataTable = SqlClientFactory.Instance.CreateDataSourceEnumerator().GetDataSources())
                {
                    // Add the list of servers to a temp array so we can sort the values before placing them in the combobox.
                    foreach (DataRow row in dataTable.Rows)
                    {
                        var server = Convert.ToString(row["ServerName"]);
                        var instance = Convert.ToString(row["InstanceName"]);
                        // Joins server and instance with a backslash: "SRV" with instance
                        // "SQLEXPRESS" becomes "SRV\SQLEXPRESS". A null or empty instance, meaning
                        // the default instance, gives just "SRV".
                        servers.Add(string.IsNullOrEmpty(instance) ? server : server + @"\" + instance);
                    }
                }

                // Sort the list of server and put them into the combobox.
                servers.Sort();
                // Items are added only after the sort, so the bound collection receives them in
                // sorted order.
                foreach (var server in servers)
                {
                    this._sqlServerInstances.Add(server);
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion private methods
    }
}
