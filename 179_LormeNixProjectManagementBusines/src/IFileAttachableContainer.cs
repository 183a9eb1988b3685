/*
 * Exposes the selected attachable entity, an optional project facility id, and an event raised
 * when that source changes.
 */
using System;

namespace LormeNix.ProjectManagement.BusinessEntities 
{
    public interface IFileAttachableContainer
    {
        IFileAttachable SelectedFileAttachableEntity { get; }
        Guid? ProjectFacilityId { get; }
        event EventHandler<IFileAttachable> OnSourceChange;
    }
}
