/*
 * Parameterless callback that returns a password string.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
  public delegate string NeedPassword();
}
