/*
 * Saves a data source profile for a connection, optionally switching its database name.
 */
using System.Data.SqlClient;
using LormeNix.Configuration;

namespace LormeNix.DataManager.Commands
{
  internal static class SharedCommandHelpers
  {
    public static void CreateNewDatabaseProfile(SqlConnectionStringBuilder connectionBuilder, string newDatabaseName = null)
    {
      //create new settings with new created database name
      SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(connectionBuilder.ConnectionString);
      // A null or empty name keeps the original catalog; only the new builder is edited, never the
      // caller's.
      if (!string.IsNullOrEmpty(newDatabaseName))
      {
        sb.InitialCatalog = newDatabaseName;
      }
      sb.ConnectTimeout = 45;

      ConfigLibrary.AddDataSourceProfileToINI(sb.ToString());
    }
  }
}
