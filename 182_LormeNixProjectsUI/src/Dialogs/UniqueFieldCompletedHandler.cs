/*
 * Callback for a completed unique-field check, carrying the checked entity and its parent entity.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Dialogs
{
    public delegate void UniqueFieldCompletedHandler(object sender, UniqueFieldArgs e, object checkingEntity, BaseEntity parentCheckingEntity);
}
