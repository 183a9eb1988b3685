/*
 * Save operations shared by tract dialogs. One saves an order transaction together with its
 * project, customer, salesperson and status detail, and another saves a project alone. A third
 * syncs a quote project with a master project. Both saves return lists of BrokenRule, and
 * masterProject defaults to null.
 */
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Dialogs.TractReleaseBuilder
{
    public interface ICommonTractMethods
    {
        List<BrokenRule> SaveOT(OrderTransaction orderTransaction, Project project,
            CompanyProfile customer, Employee salesPerson,
            TransactionStatusBlockDetail selectedTransactionStatusBlockDetail,
            Project masterProject = null);

        List<BrokenRule> SaveProject(Project project);

        void SyncQuoteProjectWithMasterProject(Project quoteProject, Project masterProject);
    }
}
