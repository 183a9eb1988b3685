/*
 * Extends the file-attachment container contract with a business-object level that callers pick
 * from the offered levels, and a way to announce that an attachable's source changed.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.ProjectManagement.BusinessEntities;
    using System.Collections.ObjectModel;

    public interface IMultiLevelAttachmentsService : IFileAttachableContainer
    {
        Collection<BusinessObjectType> AvailableLevels { get; }

        BusinessObjectType SelectedLevel { get; set; }

        void RaiseSourceChanged(IFileAttachable attachable);
    }
}
