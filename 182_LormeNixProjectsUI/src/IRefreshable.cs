/*
 * Contract for objects that expose a parameterless Refresh operation.
 */
namespace LormeNix.Projects.UI
{
    public interface IRefreshable
    {
        void Refresh();
    }
}
