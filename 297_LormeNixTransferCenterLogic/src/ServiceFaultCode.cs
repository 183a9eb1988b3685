/*
 * Fault reasons a service can report; Undefined is zero.
 */
namespace LormeNix.TransferCenter.Logic
{
  public enum ServiceFaultCode
  {
    Undefined = 0,
    PasswordExpired,
    LoginFailed,
    ServerUnavailable,
    InvalidEngineeringVersion,
    AccountRemoved
  }
}
