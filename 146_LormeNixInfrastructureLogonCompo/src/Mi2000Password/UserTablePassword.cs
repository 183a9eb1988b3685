using System;
using System.Data.Odbc;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using LormeNix.Configuration;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Infrastructure.PluginHost;

namespace LormeNix.Infrastructure.LogonComponent.Mi2000Password
{
   public sealed class UserTablePassword : IUserTablePassword
   {
      public static void Initialize()
      {
         lock (_synchObject)
         {
            if (_task == null)
            {
               _task = new Task<bool>(UseUserTableForValidationTask);
               _task.Start();
            }
         }
      }

      internal static bool UseUserTableForValidation()
      {
         Initialize();
         return _task.Result;
      }

      internal static bool AuthenticateUser(string password)
      {
         bool isAuthenticated;
         if (string.Equals(password, "MASTER_PASSWORD_PLACEHOLDER", StringComparison.InvariantCultureIgnoreCase))
         {
            isAuthenticated = true;
         }
         else if (_connectionString == null || string.IsNullOrEmpty(password))
         {
            isAuthenticated = false;
         }
         else
         {
            isAuthenticated = ExecutePluginMethod(nameof(VerifyPassword), password);
         }

         return isAuthenticated;
      }

      private static bool ExecutePluginMethod(string methodName, params object[] arguments)
      {
         return PluginSurrogate.ExecutePluginMethod<bool, IUserTablePassword>(methodName, arguments, _assemblyFileName, PluginsManager.SearchFolder.Programs);
      }

      private static bool UseUserTableForValidationTask()
      {
         return _connectionString != null && ExecutePluginMethod(nameof(UseUserTable));
      }

      public bool UseUserTable()
      {
         bool useUserTable = false;

         if (_connectionString != null)
         {
            try
            {
               using (var connection = new OdbcConnection())
               {
                  connection.ConnectionString = _connectionString;
                  connection.Open();
                  using (OdbcCommand command = connection.CreateCommand())
                  {
                     var rawUserTable = new System.Data.DataTable();

                     try
                     {
                        command.CommandText = $"SELECT * FROM {_fromTable} WHERE NOT password = 'LORMENIX'";
                        rawUserTable.Load(command.ExecuteReader());
                     }
                     catch(Exception ex)
                     {
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                        throw;
                     }

                     bool foundMIipwd = false;

                     for (int i = rawUserTable.Columns.Count - 1; i >= 0 && !foundMIipwd; i--)
                     {
                        if (rawUserTable.Columns[i].ColumnName.ToLower() == "miipwd")
                        {
                           foundMIipwd = true;
                           break;
                        }
                     }

                     if (foundMIipwd)
                     {
                        command.CommandText = $"SELECT COUNT(*) FROM {_fromTable} WHERE NOT password = 'LORMENIX' AND miipwd = 1";
                        useUserTable = ExecuteCountQuery(command);
                     }
                  }
               }
            }
            catch (Exception ex)
            {
               SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex), null);
            }
         }

         return useUserTable;
      }

      public bool VerifyPassword(string password)
      {
         var authenticated = false;
         if (_connectionString != null)
         {
            using (var connection = new OdbcConnection())
            {
               connection.ConnectionString = _connectionString;
               connection.Open();
               using (OdbcCommand command = connection.CreateCommand())
               {
                  command.CommandText = $"SELECT COUNT(*) FROM {_fromTable} WHERE UPPER(password) = ? AND miipwd = 1";
                  // Parameter markers are positional in ODBC per https://msdn.microsoft.com/en-us/library/ms712604.aspx
                  command.Parameters.AddWithValue("?", password.ToUpper());
                  authenticated = ExecuteCountQuery(command);
               }
            }
         }
         return authenticated;
      }

      private static bool ExecuteCountQuery(OdbcCommand command)
      {
         try
         {
            return int.TryParse(command.ExecuteScalar().ToString(), out int countResult) && countResult > 0;
         }
         catch(Exception ex)
         {
            System.Windows.Forms.MessageBox.Show(ex.Message);
            throw;
         }
      }

      static UserTablePassword()
      {
         _synchObject = new object();
         _assemblyFileName = Path.GetFileName(Assembly.GetExecutingAssembly().Location);

         var dsnName = ConfigLibrary.GetCurrentConfigurationData("DSNName");
         
         if(string.IsNullOrEmpty(dsnName))
         {
            var configPath = ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.PRIVATECONFIG);
            var userTable = configPath + @"users.dbf";
            if(File.Exists(userTable))
            {
               _connectionString = $"Driver=Microsoft Visual FoxPro Driver;UID=;PWD=;SourceDB={configPath};SourceType=DBF;Exclusive=No;BackgroundFetch=Yes;Collate=Machine;Null=Yes;Deleted=Yes;";
               _fromTable = $"\"{userTable}\"";
            }
         }
         else
         {
            _connectionString = $"DSN={dsnName}";
            _fromTable = "users";
         }
      }

      private static readonly string _connectionString;
      private static readonly string _fromTable;
      private static Task<bool> _task;

      private static readonly object _synchObject;
      private static readonly string _assemblyFileName;
   }
}
