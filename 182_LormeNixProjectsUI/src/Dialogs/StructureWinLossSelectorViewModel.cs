/*
 * Prepares the win/loss dialog for an order transaction. On construction every structure is marked
 * Won, given an audit description if it lacks one, and paired with its link status, invoicing and
 * the delivery-hidden flag for display. It also wires the supplied audit manager into the
 * structure service and points the auditor's facility lookup at the transaction's design facility.
 * OK asks the service to update order dispositions using the versioned transaction and the id map,
 * and keeps the structures it returns for removal. Cancel resets every disposition to None, and
 * both close the dialog, true for OK and false for Cancel.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm.Native;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Structures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using Prism.Commands;

namespace LormeNix.Projects.UI.Dialogs;

public class StructureWinLossSelectorViewModel : EmptyViewModel, IHistoryRecordsContainerProvider
{
    private readonly OrderTransaction _orderTransaction;
    private readonly IDictionary<Guid, Guid> _mappedIds;
    private readonly OrderTransaction _versionedTransaction;
    private readonly List<StructureWithLinkStatus> _structureWithLinkStatus;
    private readonly bool _anyLinkedStructures;
    /// <summary>
    /// Empty until OK is pressed, then replaced by the service's result; Cancel leaves it empty.
    /// </summary>
    private List<Structure> _structuresToRemove;
    private readonly AuditManager _auditManager;
    private MinimalAuditStructureService _structureService;

    public DelegateCommand OKCommand { get; private set; }
    public DelegateCommand CancelCommand { get; private set; }
    public List<StructureWithLinkStatus> StructuresWithLinkStatus => _structureWithLinkStatus;
    public List<Structure> StructuresToRemove => _structuresToRemove;
    public bool AnyLinkedStructures => _anyLinkedStructures;
    /// <summary>
    /// Exposes the audit manager as the history records container.
    /// </summary>
    IHistoryRecordsContainer IHistoryRecordsContainerProvider.Container => _auditManager;

    public StructureWinLossSelectorViewModel(
        IStructureManagerBC structureManagerBC,
        OrderTransaction orderTransaction,
        OrderTransaction versionedTransaction,
        AuditManager auditManager,
        IDictionary<Guid, Guid> mappedIds,
        MinimalAuditStructureService structureService)
    {
        OKCommand = new DelegateCommand(OKayCommandHandler);
        CancelCommand = new DelegateCommand(CancelCommandHandler);
        _structureService = structureService;
        _structuresToRemove = [];
        _structureWithLinkStatus = [];

        _orderTransaction = orderTransaction;
        _versionedTransaction = versionedTransaction;
        _mappedIds = mappedIds;
        _auditManager = auditManager;
        // Must be assigned before the next line, which reads the auditor through
        // structureService.AuditManager.
        structureService.AuditManager = auditManager;
        // The delegate is called on each lookup, so it returns the transaction's DesignFacilityId
        // at that moment.
        structureService.AuditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = ResolveFacilityId;

        foreach (var structure in _orderTransaction.Structures)
        {
            // Every structure is marked Won as soon as the dialog is built, before the user acts;
            // Cancel undoes this.
            structure.OrderDisposition = StructureOrderDispositionType.Won;
            if (string.IsNullOrWhiteSpace(structure.AuditDescription))
            {
                // Only blank or whitespace descriptions are filled, using the transaction
                // reference.
                structureManagerBC.UpdateAuditDescription(structure, _orderTransaction.Reference);
            }

            // Each structure needs a DatabaseId here, since the nullable's Value is read directly.
            StructureLinkStatus linkStatus = structureManagerBC.GetStructuresLinkStatusByStructureID(structure.DatabaseId.Value);
            _structureWithLinkStatus.Add(new StructureWithLinkStatus(structure, linkStatus, _orderTransaction.GetStructureInvoicing(structure), _orderTransaction.DeliveryCostCalculation.HideDelivery));

            // One Parent or Child link is enough to set the flag; other statuses leave it
            // unchanged.
            if (linkStatus == StructureLinkStatus.Parent || linkStatus == StructureLinkStatus.Child)
            {
                _anyLinkedStructures = true;
            }
        }
    }

    private Guid ResolveFacilityId()
    {
        return _orderTransaction.DesignFacilityId;
    }
    private void OKayCommandHandler()
    {
        _structuresToRemove = _structureService.UpdateOrderDisposition(_versionedTransaction, _orderTransaction, _mappedIds);
        OnRequestClose(true);
    }

    private void CancelCommandHandler()
    {
        // Only dispositions are reset; audit descriptions filled in the constructor remain.
        _orderTransaction.Structures.ForEach(s => s.OrderDisposition = StructureOrderDispositionType.None);
        OnRequestClose(false);
    }
}
