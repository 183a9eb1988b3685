/*
 * Lists the ways a UserIdentity can record its authentication.
 */
namespace LormeNix.Infrastructure.BaseClasses.Security
{
  public enum AuthenticationType
  {
    WindowsAuthentication,
    LormeNixAuthentication
  }
}
