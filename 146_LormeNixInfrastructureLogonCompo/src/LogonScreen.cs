/*
 * Names two logon screens: the logon window and its user-terms variant.
 */
namespace LormeNix.Infrastructure.LogonComponent
{
    public enum LogonScreen
    {
        LogonWindow,
        LogonWindowUserTerms,
    }
}
