/*
 * Decides whether the selected structure needs a sync and writes the answer onto the matching
 * navigation node. For Structure objects only, ReloadService loads the structure on a worker
 * thread, compares its import-pattern flag and its timestamps, and then raises ServiceReloaded.
 * Separately, every ModelSavedEvent published through the Prism event aggregator is handled on the
 * UI thread and marks the loaded structure's node as needing a sync. Both paths raise a property
 * change named IsSyncRequired on this service.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Sync;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Projects.UI.Events;
using Prism.Events;
using StructureModel = LormeNix.Management.Projects.EntityFramework.Models.StructureModel;

namespace LormeNix.Management.Projects.UI.Services
{
    public class SyncService : BaseProjectService, ISyncService
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly IEventAggregator _eventAggregator;
        private readonly INavigationSelectionService _selectionService;

        public SyncService(ISaveAndLoadService saveAndLoadService, IUnitOfWorkFactory unitOfWorkFactory, IEventAggregator eventAggregator, INavigationSelectionService selectionService) : base(saveAndLoadService)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _eventAggregator = eventAggregator;
            _selectionService = selectionService;
            // Handled on the UI thread, so the node flag is changed on the thread where bindings
            // observe it.
            _eventAggregator.GetEvent<ModelSavedEvent>().Subscribe(ModelSaved, ThreadOption.UIThread);
        }

        public event EventHandler ServiceReloaded;

        public StructureModel Structure { get; set; }

        protected override async Task ReloadService(Guid? id, long? databaseId, BusinessObjectType? type)
        {
            using (SyncUnitOfWork unitOfWork = _unitOfWorkFactory.Create<SyncUnitOfWork>())
            {
                // For other types or null values, Structure is left unchanged and no event is
                // raised.
                if (databaseId != null && type != null && type == BusinessObjectType.Structure)
                {
                    await Task.Run(() =>
                    {
                        Structure = unitOfWork.Repository.GetCanSyncStructureById(databaseId.Value);
                    });

                    UpdateSyncRequired();

                    RaiseServiceReloadedEvent();
                }
            }
        }

        protected virtual void RaiseServiceReloadedEvent()
        {
            ServiceReloaded?.Invoke(this, EventArgs.Empty);
        }

        private void ModelSaved(EventArgs e)
        {
            // Nothing is marked when no structure is loaded yet or when no node has the same DatabaseId.
            if (Structure == null)
            {
                return;
            }

            StructureModel structure = _selectionService.StructureNavigationNodes.FirstOrDefault(s => s.DatabaseId == Structure.DatabaseId) as StructureModel;
            // A matching node that is not a StructureModel also ends here, because of the as cast.
            if (structure == null)
            {
                return;
            }

            structure.IsSyncRequired = true;
            // nameof gives "IsSyncRequired"; the change is raised on this service, not on the
            // node.
            OnPropertyChanged(nameof(Structure.IsSyncRequired));
        }
        
        private void UpdateSyncRequired()
        {

            // First throws InvalidOperationException when no node has this DatabaseId, unlike the
            // FirstOrDefault in ModelSaved.
            StructureModel structure = _selectionService.StructureNavigationNodes.First(s => s.DatabaseId == Structure.DatabaseId) as StructureModel;
            // Both times are rebuilt to whole seconds, dropping fractions. For example, a save at
            // 10:00:00.400 and an external change at 10:00:00.900 compare equal, so no sync is
            // required.
            DateTime modelSaved = new(Structure.ModelSavedDateTime.Year, Structure.ModelSavedDateTime.Month, Structure.ModelSavedDateTime.Day, Structure.ModelSavedDateTime.Hour, Structure.ModelSavedDateTime.Minute, Structure.ModelSavedDateTime.Second);
            DateTime externalSortStyleChanged = new(Structure.ExternalDateTime.Year, Structure.ExternalDateTime.Month, Structure.ExternalDateTime.Day, Structure.ExternalDateTime.Hour, Structure.ExternalDateTime.Minute, Structure.ExternalDateTime.Second);

            // A sync is needed if the import pattern changed or the truncated external time is
            // strictly later than the truncated save time.
            bool  isSyncRequired = Structure.HasImportPatternChanged || (externalSortStyleChanged > modelSaved);
            structure.IsSyncRequired = isSyncRequired;
            OnPropertyChanged(nameof(Structure.IsSyncRequired));
        }
    }
}
