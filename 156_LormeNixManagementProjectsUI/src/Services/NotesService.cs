/*
 * Loads a structure, its project and the management notes attached to both the structure and its
 * order transaction through a fresh unit of work on each reload. It re-raises PropertyChanged from
 * every loaded model that supports it as a single HasChanged event. Save commits through the same
 * unit of work and retries when a concurrency conflict occurs. After that it refreshes audit
 * records from a cloned order transaction. ReloadService has to run before Save, because Save does
 * nothing while no unit of work exists.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Entity.Infrastructure;
    using System.Linq;
    using System.Threading.Tasks;
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Common.BusinessEntities.FilterConfiguration;
    using LormeNix.Infrastructure.AuditTracking;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Management.Projects.EntityFramework.DataAccess;
    using LormeNix.Management.Projects.EntityFramework.DataAccess.Notes;
    using LormeNix.Management.Projects.EntityFramework.Models;
    using LormeNix.Management.Projects.EntityFramework.Models.Notes;
    using LormeNix.Management.Projects.UI.Services.Helpers;
    using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessManagers.Services;

    public sealed class NotesService : SavableProjectService, INotesService
    {
        /// <summary>
        /// Used to create a new NotesUnitOfWork each time the service reloads.
        /// </summary>
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private IBusinessObjectModel _currentModel;
        private IBusinessObjectModel _currentProjectModel;
        private IEnumerable<ManagementNoteModel> _orderTransactionManagementNoteModels;
        private IEnumerable<ManagementNoteModel> _structureManagementNoteModels;
        /// <summary>
        /// Owned by this service and replaced on every reload. It stays null until the first
        /// reload, so Save is a no-op before then.
        /// </summary>
        private NotesUnitOfWork _unitOfWork;
        /// <summary>
        /// Handed to the audit update at the end of Save and assigned from outside through the
        /// AuditManager property.
        /// </summary>
        private AuditManager _auditManager;
        public NotesService(ISaveAndLoadService saveAndLoadService,
            IUnitOfWorkFactory unitOfWorkFactory) :
            base(saveAndLoadService)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
        }

        /// <summary>
        /// Triggered when <see cref="IBusinessObjectModel"/> reports that its data has been changed. 
        /// </summary>
        public event EventHandler HasChanged;

        public IBusinessObjectModel CurrentModel
        {
            get
            {
                return _currentModel;
            }

            private set
            {
                // The old value is captured before Set overwrites the field, so the handler can
                // still be removed from the previous model once the new one is subscribed.
                var currentModel = _currentModel;

                if (Set(ref _currentModel, value))
                {
                    // The handler is attached only when the model implements
                    // INotifyPropertyChanged. Changes in any other model never raise HasChanged.
                    if (_currentModel is INotifyPropertyChanged inpcCurrent)
                    {
                        inpcCurrent.PropertyChanged += OnHasChanged;
                    }

                    if (currentModel is INotifyPropertyChanged inpcOld)
                    {
                        inpcOld.PropertyChanged -= OnHasChanged;
                    }
                }
            }
        }

        public IBusinessObjectModel CurrentProjectModel
        {
            get
            {
                return _currentProjectModel;
            }

            private set
            {
                // Same swap pattern as CurrentModel: subscribe to the new project model and
                // unsubscribe from the previous one, only when Set reports a change.
                var currentProjectModel = _currentProjectModel;

                if (Set(ref _currentProjectModel, value))
                {
                    if (_currentProjectModel is INotifyPropertyChanged inpcCurrent)
                    {
                        inpcCurrent.PropertyChanged += OnHasChanged;
                    }

                    if (currentProjectModel is INotifyPropertyChanged inpcOld)
                    {
                        inpcOld.PropertyChanged -= OnHasChanged;
                    }
                }
            }
        }

        public IEnumerable<ManagementNoteModel> OrderTransactionManagementNoteModels
        {
            get
            {
                // Sorting by NoteType.ItemOrder is applied again on every read. A null collection
                // is returned as null.
                if (_orderTransactionManagementNoteModels != null)
                {
                    return _orderTransactionManagementNoteModels.OrderBy(mnm => mnm.NoteType.ItemOrder);
                }
                return _orderTransactionManagementNoteModels;
            }

            set
            {
                // Unsubscribes from each note in the outgoing collection, so replaced notes stop
                // raising HasChanged.
                if (_orderTransactionManagementNoteModels != null)
                {
                    foreach (var item in _orderTransactionManagementNoteModels)
                    {
                        if (item is INotifyPropertyChanged inpc)
                        {
                            inpc.PropertyChanged -= OnHasChanged;
                        }
                    }
                }

                Set(ref _orderTransactionManagementNoteModels, value);
                // The field now holds a deferred OrderBy query over the assigned value.
                // ReloadService passes a materialised list, so the query is enumerated in memory.
                _orderTransactionManagementNoteModels = _orderTransactionManagementNoteModels.OrderBy(mnm => mnm.NoteType.ItemOrder);

                // Every note in the new collection is subscribed, so an edit to any single note
                // raises HasChanged.
                foreach (var item in _orderTransactionManagementNoteModels)
                {
                    if (item is INotifyPropertyChanged inpc)
                    {
                        inpc.PropertyChanged += OnHasChanged;
                    }
                }
            }
        }

        public IEnumerable<ManagementNoteModel> StructureManagementNoteModels
        {
            get
            {
                if (_structureManagementNoteModels != null)
                {
                    return _structureManagementNoteModels.OrderBy(mnm => mnm.NoteType.ItemOrder);
                }
                return _structureManagementNoteModels;
            }

            set
            {
                // Same unsubscribe, sort and resubscribe sequence as
                // OrderTransactionManagementNoteModels, applied to the structure's own notes.
                if (_structureManagementNoteModels != null)
                {
                    foreach (var item in _structureManagementNoteModels)
                    {
                        if (item is INotifyPropertyChanged inpc)
                        {
                            inpc.PropertyChanged -= OnHasChanged;
                        }
                    }
                }

                Set(ref _structureManagementNoteModels, value);
                _structureManagementNoteModels = _structureManagementNoteModels.OrderBy(mnm => mnm.NoteType.ItemOrder);

                foreach (var item in _structureManagementNoteModels)
                {
                    if (item is INotifyPropertyChanged inpc)
                    {
                        inpc.PropertyChanged += OnHasChanged;
                    }
                }
            }
        }

        public AuditManager AuditManager { get => _auditManager; set => _auditManager = value; }

        /// <inheritdoc />
        protected override Task ReloadService(Guid? id, long? databaseId, BusinessObjectType? type)
        {
            // The previous unit of work is disposed before its replacement is created, so each
            // reload starts from a new context.
            _unitOfWork?.Dispose();
            _unitOfWork = _unitOfWorkFactory.Create<NotesUnitOfWork>();

            // Only structures are loaded. For any other type, or when id is missing, the models
            // from the previous reload remain while the unit of work is new.
            if (id.HasValue && type.Value == BusinessObjectType.Structure)
            {
                CurrentModel = _unitOfWork.Repository.GetStructure(id.Value);

                // The project is looked up through the structure's order transaction, so the
                // structure must have an order transaction with a project.
                var structureModel = (StructureModel)CurrentModel;
                CurrentProjectModel = _unitOfWork.Repository.GetProject(structureModel.OrderTransaction.Project.Id);
                // Notes are keyed by database id together with an owner type. This yields the
                // structure's own notes and the notes of its order transaction, both materialised
                // with ToList.
                StructureManagementNoteModels = _unitOfWork.ManagementNoteRepository.GetManagementNotes(structureModel.DatabaseId, CommonBusinessObjectType.Structure).ToList();
                OrderTransactionManagementNoteModels = _unitOfWork.ManagementNoteRepository.GetManagementNotes(structureModel.OrderTransaction.DatabaseId, CommonBusinessObjectType.OrderTransaction).ToList();
            }

            return Task.CompletedTask;
        }

        /// <inheritdoc />
        protected override void Save()
        {
            // Nothing is saved until ReloadService has created a unit of work.
            if (_unitOfWork != null)
            {
                bool shouldTrySave;

                // When DbUpdateConcurrencyException is thrown, the conflicting entry's original
                // values are replaced with the current database values and SaveChanges runs again.
                // The in-memory values are therefore written over the stored ones.
                do
                {
                    shouldTrySave = false;

                    try
                    {
                        _unitOfWork.SaveChanges();
                    }
                    catch (DbUpdateConcurrencyException dbException)
                    {
                        shouldTrySave = true;

                        // Single expects exactly one conflicting entry in the exception and throws
                        // otherwise.
                        var firstEntity = dbException.Entries.Single();
                        firstEntity.OriginalValues.SetValues(firstEntity.GetDatabaseValues());
                    }
                }
                while (shouldTrySave);
                // The cloned order transaction is fetched by the owner database id of the first
                // order-transaction note, so at least one such note must be loaded.
                StaticAuditService.Instance.UpdateAuditRecords(ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction>().GetClonedOrderTransaction(OrderTransactionManagementNoteModels.First().OwnerDatabaseId, out bool isbeingUsedinOtherForms), AuditManager);

            }
        }
        /// <summary>
        /// Forwards any PropertyChanged from a subscribed model as HasChanged, with this service as
        /// sender and the property name dropped.
        /// </summary>
        private void OnHasChanged(object sender, EventArgs e)
        {
            HasChanged?.Invoke(this, EventArgs.Empty);
        }

    }
}
