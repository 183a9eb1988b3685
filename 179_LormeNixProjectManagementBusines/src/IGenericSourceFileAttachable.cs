/*
 * Adds a facility attachment folder, a relative path and a root path to attachable, log-typed
 * entities.
 */
namespace LormeNix.ProjectManagement.BusinessEntities
{
    public interface IGenericSourceFileAttachable : IFileAttachable, IManagementBusinessObject
    {
        string FacilityAttachmentFolder { get; }
        string RelativeAttachmentPath { get; }
        string RootPath { get; }
    }
}
