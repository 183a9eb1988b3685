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
