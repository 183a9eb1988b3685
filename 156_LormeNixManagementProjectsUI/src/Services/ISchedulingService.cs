/*
 * Exposes the scheduling units and personnel details for the current entity as observable
 * collections, with a HasChanged event and a save entry point.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Foundation.Utilities.Collections;
    using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
    using LormeNix.Projects.UI.Shared.PersonnelDetails;
    using System;
    using System.Threading.Tasks;

    public interface ISchedulingService : IBaseProjectService
    {
        event EventHandler HasChanged;

        EnhancedObservableCollection<SchedulingUnitModel> SchedulingUnits { get; }

        EnhancedObservableCollection<PersonnelDetailWrapper> PersonnelDetails { get; }

        Task Reload(long? databaseId, BusinessObjectType? businessObjectType);

        void SaveService();

        /// <summary>
        /// Takes the same nullable id and type as Reload, but returns void instead of a Task.
        /// </summary>
        void ForceReload(long? databaseId, BusinessObjectType? businessObjectType);
    }
}
