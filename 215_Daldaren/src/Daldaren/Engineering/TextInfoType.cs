namespace Daldaren.Engineering
{
  /// <summary>
  /// Kind of a text information item
  /// </summary>
  internal enum TextInfoType
  {
    /// <summary>
    /// Regular information
    /// </summary>
    Regular,

    /// <summary>
    /// Warning information
    /// </summary>
    Warning,

    /// <summary>
    /// Error information
    /// </summary>
    Error
  }
}
