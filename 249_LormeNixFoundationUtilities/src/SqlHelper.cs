using System;
using System.Data.SqlClient;
using System.Xml.Serialization;

namespace LormeNix.Foundation.Utilities
{
  /// <summary>
  /// Helpers for SQL Server connection strings.
  /// </summary>
  public static class SqlHelper
  {
    /// <summary>
    /// Tells whether two connection strings reach the same physical database: the same server and
    /// the same database, compared without regard to case, whatever the other keys and their
    /// order. Two empty strings are equivalent; an empty and a non-empty one are not.
    /// </summary>
    public static bool AreEquivalentConnectionStrings(string connectionString1, string connectionString2)
    {
      if (string.IsNullOrEmpty(connectionString1) || string.IsNullOrEmpty(connectionString2))
      {
        return string.IsNullOrEmpty(connectionString1) && string.IsNullOrEmpty(connectionString2);
      }

      var builder1 = new SqlConnectionStringBuilder(connectionString1);
      var builder2 = new SqlConnectionStringBuilder(connectionString2);
      return string.Equals(builder1.DataSource, builder2.DataSource, StringComparison.OrdinalIgnoreCase) &&
             string.Equals(builder1.InitialCatalog, builder2.InitialCatalog, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Tells whether a server name (as a connection's data source gives it, with any protocol,
    /// instance or port) names this machine: ".", "(local)", "localhost", the loopback address or
    /// the machine's name. An empty name is not local.
    /// </summary>
    public static bool IsSQLServerInstanceLocal(string dataSource)
    {
      if (string.IsNullOrWhiteSpace(dataSource))
      {
        return false;
      }

      string host = dataSource.Trim();
      int protocol = host.IndexOf(':');
      if (protocol >= 0)
      {
        host = host.Substring(protocol + 1);
      }
      host = host.Split('\\', ',')[0].Trim();
      return host == "." || host == "127.0.0.1" ||
             string.Equals(host, "(local)", StringComparison.OrdinalIgnoreCase) ||
             string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase) ||
             string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A connection string as a file stores it (XML serializable); empty until one is set.
    /// </summary>
    public sealed class ConnectionDetails
    {
      [XmlText]
      public string ConnectionString { get; set; }

      [XmlIgnore]
      public bool IsEmpty
      {
        get { return string.IsNullOrEmpty(ConnectionString); }
      }

      public string GetConnectionString()
      {
        return ConnectionString;
      }

      public void SetConnectionString(string connectionString)
      {
        ConnectionString = connectionString;
      }
    }
  }
}
