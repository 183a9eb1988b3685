/*
 * Lets audit code signal that rollback of a given target finished.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    public interface IAuditRollbackService
    {
        void RollbackIsCompleted(object rollbackTarget);
    }
}
