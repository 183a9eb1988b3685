namespace LormeNix.DataManager
{
  /// <summary>
  /// Chooses between SQL logins and Windows authentication for database connections.
  /// </summary>
  public enum AuthenticationType
  {
    /// <summary>
    /// Indicates that SQL authentication is to be used with the database.
    /// </summary>
    Sql,
    /// <summary>
    /// Indicates that Windows authentication is to be used with the database
    /// </summary>
    Windows,
  }
}
