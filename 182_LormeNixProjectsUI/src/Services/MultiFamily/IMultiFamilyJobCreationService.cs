/*
 * Declares creating a multi-family project from planner nodes, setting its header values, and
 * checking the tracking point definitions for delivery and production.
 */
using System;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using System.Collections.Generic;
using System.Windows;

namespace LormeNix.Projects.UI.Services.MultiFamily
{
    public interface IMultiFamilyJobCreationService
    {
        /// <summary>
        /// Takes the planner nodes, a creatingProject flag and a shell id, and returns the created
        /// entity typed as BaseEntity.
        /// </summary>
        BaseEntity CreateMultiFamilyProject(IEnumerable<Dialogs.MultiFamily.ProjectPlannerNode> linkTreeObjects, bool creatingProject, Guid shellId);
        /// <summary>
        /// customer and selectedTrussLibraryName may be null and taxRateGroupId is optional, while
        /// the other values are required.
        /// </summary>
        void SetValues(Project project, Employee salesPerson, CompanyProfile? customer, Contact contact, string phaseName, string levelName, string releaseName, TransactionStatusBlockDetail transactionStatusBlockDetail,
            Guid? taxRateGroupId, string projectSequenceNumber, string? selectedTrussLibraryName);
        void ShowOTInfo();
        void SetTrackingPointDefinitions(Dialogs.MultiFamily.ProjectPlannerNode releaseNode);
        /// <summary>
        /// Reports through two out flags whether delivery and production definitions are set.
        /// </summary>
        void CheckTrackingPointDefinitions(out bool deliveryDefinitionSet, out bool productionDefinitionSet);
    }
}
