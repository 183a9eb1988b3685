namespace LormeNix.Foundation.Utilities
{
  /// <summary>
  /// Indicates the windows service startup behaviour.
  /// </summary>
  public enum StartupType 
  {
    /// <summary>
    /// Indicates that a service will be automatically started on Windows startup.
    /// </summary>
    Auto,

    /// <summary>
    /// Indicates that a service will be manually started if necessary.
    /// </summary>
    Manual,

    /// <summary>
    /// Indicates that a service can not be started under any circumstances.
    ///</summary>
    Disabled
  }
}
