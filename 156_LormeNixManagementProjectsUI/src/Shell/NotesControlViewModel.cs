/*
 * A view model that shows the notes an INotesService holds for a project, a structure and an order
 * transaction, and writes edits back to the business entities with audit records. When the service
 * raises PropertyChanged, the view model raises change notices for its visibility flag, its
 * project note and both note lists, so bound views read them again. Reading a note list loads the
 * owning structure or order transaction when the cached one is missing or belongs to another
 * owner. Selecting a note reloads that owner and marks the matching entity note as selected.
 * Setting the selected note's text builds an audit context, writes the new text to both the model
 * and the entity, and runs the audit procedure, so a note must be selected before its text is
 * edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.UI.Services;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Notes;

namespace LormeNix.Management.Projects.UI.Shell
{
    public sealed class NotesControlViewModel : ObservableObject
    {
        private readonly ICommonDialogService _commonDialogService;
        private readonly INotesService _notesService;
        private readonly StructureManagerBC _smbc;
        private readonly OrderTransactionManagerBC _otmbc;
        private readonly ProjectManagerBC _pmbc;
        private AuditManager _auditManager;
        private Structure? _structure;
        private OrderTransaction? _orderTransaction;
        private Project? _project;
        private ManagementNoteModel? _selectedOrderTransactionNoteModel;
        private ManagementNoteModel? _selectedStructureNoteModel;

        public NotesControlViewModel(
            ICommonDialogService commonDialogService,
            INotesService notesService,
            AuditManager auditManager,
            StructureManagerBC smbc,
            OrderTransactionManagerBC otmbc,
            ProjectManagerBC pmbc)
        {
            _commonDialogService = commonDialogService;
            _notesService = notesService;
            _auditManager = auditManager;
            // The auditor resolves the facility id through this view model's project model at the
            // time of each audit, so a project model must be present whenever an audit runs.
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = ResolveFacilityId;
            _smbc = smbc;
            _otmbc = otmbc;
            _pmbc = pmbc;

            // The view's bindings refresh only through this handler, because none of the exposed
            // values raise notices of their own when the service changes.
            _notesService.PropertyChanged += _notesService_PropertyChanged;
            _notesService.AuditManager = auditManager;
        }

        public INotesService NotesService => _notesService;

        public ICommonDialogService CommonDialogService => _commonDialogService;

        public IBusinessObjectModel? StructureModel => _notesService.CurrentModel;

        public IBusinessObjectModel? ProjectModel => _notesService.CurrentProjectModel;

        public bool IsNotesControlVisible => _notesService.CurrentModel != null;

        public string? ProjectSummaryNote
        {
            // A null project model gives a null note through the null-conditional access, while a
            // model of any other type makes the cast throw.
            get => ((ProjectModel)ProjectModel)?.Note;
            set
            {
                ((ProjectModel)ProjectModel).Note = value;

                // The project is looked up from the project model shown, so the saved note goes to
                // that project.
                _project = _pmbc.Get(((ProjectModel)ProjectModel).Id);

                if (_project != null)
                {
                    // The context is created while the entity still holds its old note, and the
                    // audit procedure runs after the new value is set, so the two calls bracket
                    // the change.
                    var auditContext = StaticAuditService.Instance.CreateAuditContext(_project, nameof(Project.Note));
                    _project.Note = value;

                    StaticAuditService.Instance.BaseAuditProcedure(auditContext, _project,
                        _auditManager);
                }
            }
        }

        public IEnumerable<ManagementNoteModel> OrderTransactionNoteModels
        {
            get
            {
                if (_notesService.OrderTransactionManagementNoteModels != null)
                {
                    // The owner is taken from the first note model's OwnerDatabaseId, so the whole
                    // list is treated as having one owner. A fetch happens only on first use or
                    // when that owner changes: for example, a cached DatabaseId of 5 with a list
                    // owned by 7 triggers a reload.
                    if (_orderTransaction == null ||
                        _orderTransaction.DatabaseId !=
                        _notesService.OrderTransactionManagementNoteModels.First().OwnerDatabaseId)
                    {
                        _orderTransaction = _otmbc.GetClonedOrderTransaction(
                            _notesService.OrderTransactionManagementNoteModels.First().OwnerDatabaseId,
                            out _,
                            default(Guid), true, false, true);
                    }
                }

                return _notesService.OrderTransactionManagementNoteModels;
            }
        }

        public ManagementNoteModel? SelectedOrderTransactionNoteModel
        {
            get => _selectedOrderTransactionNoteModel;
            set
            {
                // A null selection is ignored, so the previous selection and the entity's selected
                // note stay as they were.
                if (value != null)
                {
                    _selectedOrderTransactionNoteModel = value;
                    // The order transaction is fetched again on every selection, so SelectedNote
                    // is set on a fresh copy even if the cached one already matches.
                    _orderTransaction = _otmbc.GetClonedOrderTransaction(
                        _notesService.OrderTransactionManagementNoteModels!.First().OwnerDatabaseId,
                        out _,
                        default(Guid), true, false, true);

                    // The entity note is matched by comparing its NoteType.Value with the model's
                    // NoteType.ListName. Single throws if no note matches or if several do.
                    _orderTransaction.SelectedNote = _orderTransaction.ProjectNotes
                        .Single(pn => pn.NoteType.Value == _selectedOrderTransactionNoteModel.NoteType.ListName);

                    base.OnPropertyChanged(nameof(SelectedOrderTransactionNoteNote));
                }
            }
        }

        public string? SelectedOrderTransactionNoteNote
        {
            get => _selectedOrderTransactionNoteModel!.Note;
            set
            {
                // The entity note is first set back to the model's current text, so the audit
                // context records the value shown before this edit; only after that do both the
                // model and the entity get the new value.
                _orderTransaction!.SelectedNote!.Note = _selectedOrderTransactionNoteModel!.Note;
                // Which audited property is used depends on the selected note's type, as mapped in
                // CreateNoteAuditContext.
                var auditContext = CreateNoteAuditContext(true, _orderTransaction.SelectedNote.NoteType!.ApplicationSelectionListItemType);
                _selectedOrderTransactionNoteModel!.Note = value;
                _orderTransaction.SelectedNote!.Note = value;
                StaticAuditService.Instance.BaseAuditProcedure(auditContext, _orderTransaction, _auditManager);
            }
        }

        public IEnumerable<ManagementNoteModel> StructureNoteModels
        {
            get
            {
                if (_notesService.StructureManagementNoteModels != null)
                {
                    if (_structure == null ||
                        _structure.DatabaseId != _notesService.StructureManagementNoteModels.First().OwnerDatabaseId)
                    {
                        // The structure is fetched by the service's CurrentModel Id, not by the
                        // OwnerDatabaseId compared just above.
                        _structure = _smbc.Get(_notesService.CurrentModel!.Id);
                    }
                }

                return _notesService.StructureManagementNoteModels;
            }
        }

        public ManagementNoteModel? SelectedStructureNoteModel
        {
            get => _selectedStructureNoteModel;
            set
            {
                if (value != null)
                {
                    _selectedStructureNoteModel = value;
                    // As with order transactions, the structure is reloaded on each selection
                    // before its SelectedNote is set.
                    _structure = _smbc.Get(_notesService.CurrentModel!.Id);

                    // Single throws unless exactly one structure note has a NoteType.Value equal
                    // to the model's NoteType.ListName.
                    _structure.SelectedNote = _structure.ProjectNotes
                        .Single(pn => pn.NoteType.Value == _selectedStructureNoteModel.NoteType.ListName);
                    base.OnPropertyChanged(nameof(SelectedStructureNoteNote));
                }
            }
        }

        public string? SelectedStructureNoteNote
        {
            get => _selectedStructureNoteModel!.Note;
            set
            {
                // This follows the order-transaction setter: it restores the shown text, captures
                // the audit context, then applies the new value to the model and the entity before
                // auditing.
                _structure!.SelectedNote!.Note = _selectedStructureNoteModel!.Note;
                var auditContext = CreateNoteAuditContext(false, _structure.SelectedNote.NoteType!.ApplicationSelectionListItemType);
                _selectedStructureNoteModel!.Note = value;
                _structure.SelectedNote!.Note = value;
                StaticAuditService.Instance.BaseAuditProcedure(auditContext, _structure, _auditManager);
            }
        }

        private void _notesService_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every property change on the service raises all four notices, whichever service
            // property actually changed.
            OnPropertyChanged(nameof(IsNotesControlVisible));
            OnPropertyChanged(nameof(ProjectSummaryNote));
            OnPropertyChanged(nameof(OrderTransactionNoteModels));
            OnPropertyChanged(nameof(StructureNoteModels));
        }

        /// <summary>
        /// Maps a note type to the entity property whose change is audited. Summary and delivery
        /// types already determine the entity, so isOTNote matters only for Undefined. Any type not
        /// listed returns a null context.
        /// </summary>
        private IPropertyAuditContext? CreateNoteAuditContext(bool isOTNote, ApplicationSelectionListItemType type)
        {
            IPropertyAuditContext? auditContext = null;

            switch (type)
            {
                case ApplicationSelectionListItemType.OrderTransactionSummaryNote:
                    auditContext = StaticAuditService.Instance.CreateAuditContext(_orderTransaction!, nameof(OrderTransaction.SummaryNoteValue));
                    break;
                case ApplicationSelectionListItemType.OrderTransactionDeliveryMessage:
                    auditContext = StaticAuditService.Instance.CreateAuditContext(_orderTransaction!, nameof(OrderTransaction.DeliveryNoteValue));
                    break;
                case ApplicationSelectionListItemType.StructureSummaryNote:
                    auditContext = StaticAuditService.Instance.CreateAuditContext(_structure!, nameof(Structure.SummaryNoteValue));
                    break;
                case ApplicationSelectionListItemType.StructureDeliveryNote:
                    auditContext = StaticAuditService.Instance.CreateAuditContext(_structure!, nameof(Structure.DeliveryNoteValue));
                    break;
                case ApplicationSelectionListItemType.Undefined:
                    // Undefined note types are audited as custom notes, and the flag chooses
                    // between the order transaction and the structure.
                    if (isOTNote)
                    {
                        auditContext = StaticAuditService.Instance.CreateAuditContext(_orderTransaction!, nameof(OrderTransaction.CustomNoteValue));
                    }
                    else
                    {
                        auditContext = StaticAuditService.Instance.CreateAuditContext(_structure!, nameof(Structure.CustomNoteValue));
                    }
                    break;
            }

            return auditContext;
        }

        private Guid ResolveFacilityId()
        {
            // The auditor calls this through the delegate set in the constructor, and it casts the
            // project model without a null check.
            return ((ProjectModel)ProjectModel!).FacilityId;
        }
    }
}
