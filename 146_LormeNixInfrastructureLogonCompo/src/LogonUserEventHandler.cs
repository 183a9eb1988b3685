/*
 * Handler signature for ILogonUI's LogonUser and LogonUserAttempted events.
 */
namespace LormeNix.Infrastructure.LogonComponent
{
    public delegate void LogonUserEventHandler(object sender, LogonUserEventArgs e);
}
