/*
 * Declares a contract for a form whose status text can be replaced.
 */
namespace SuiteUpdate
{
    public interface ISplashForm
    {
        void SetStatusInfo(string NewStatusInfo);
    }
}
