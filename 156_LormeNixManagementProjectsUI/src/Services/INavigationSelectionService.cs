/*
 * Holds the navigation tree's current selection and its node collections under one facility,
 * grouped by project, structure and order transaction. Callers read or set the selected node,
 * production group and order transaction, and listen for SelectionChanged or ProjectChanged.
 * Labels and sort data for nodes come from the same service.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using LormeNix.Admin.UI.SystemConfig;
    using LormeNix.Management.Projects.EntityFramework.Models.Batching;
    using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
    using LormeNix.ProjectManagement.BusinessEntities.Sorting;
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using System;
    using System.Collections.Generic;

    public interface INavigationSelectionService
    {
        event EventHandler<IProjectNavigationNode> ProjectChanged;

        event EventHandler SelectionChanged;

        IFacilityNavigationNode Facility { get; }

        ITreeLabelHelper LabelHelper { get; }

        IReadOnlyCollection<IOrderTransactionNavigationNode> OrderTransactionNavigationNodes { get; }

        IReadOnlyCollection<IProjectNavigationNode> ProjectNavigationNodes { get; }

        IReadOnlyCollection<IStructureNavigationNode> StructureNavigationNodes { get; }

        INavigationNode SelectedNavigationNode { get; set; }

        ProductionGroupModel SelectedProductionGroup { get; set; }

        IOrderTransactionNavigationNode SelectedOrderTransaction { get; set; }

        void ChangeProjectNavigationNode(IProjectNavigationNode projectNavigationNode);

        string GetLabel(INavigationNode node);

        SortInfo GetSortInfo(Guid id);

        /// <summary>
        /// Jumps to a node given its database key and business-object type instead of a node
        /// reference.
        /// </summary>
        void NavigateToNodeByIdAndType(long databaseId, BusinessObjectType type);
    }
}
