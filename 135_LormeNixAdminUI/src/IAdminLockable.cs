/*
 * Contract for views that expose admin locking info and a Refresh hook.
 */
namespace LormeNix.Admin.UI
{
    public interface IAdminLockable
    {
        AdminLockingInfo LockingInfo { get; }
        void Refresh();
    }
}
