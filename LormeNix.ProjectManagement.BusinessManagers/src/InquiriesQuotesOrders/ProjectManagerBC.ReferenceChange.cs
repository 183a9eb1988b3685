using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using Regex = System.Text.RegularExpressions.Regex;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The references under a project rebuilt when the project's reference changes, as the
    /// project overview (part 182) asks it after a reference edit (the children are locked by the
    /// caller meanwhile); the counterpart of the structure and group managers' updates for a
    /// transaction's new reference.
    /// </summary>
    public partial class ProjectManagerBC
    {
        /// <summary>
        /// Rebuilds the references that hold the project's previous reference: each transaction's
        /// (the first matched part replaced by the project's new reference), then, through the
        /// structure and group managers, its structures' and groups' references that hold the
        /// transaction's previous reference, and the project's own groups'. Each changed stored
        /// entity is updated. Nothing is done without a previous reference. Gives the rules broken
        /// by the updates.
        /// </summary>
        public List<BrokenRule> UpdateReferencesForProjectReferenceChange(Facility facility, Regex previousReference, Project project)
        {
            var brokenRules = new List<BrokenRule>();
            if (previousReference == null || project == null)
            {
                return brokenRules;
            }

            string replacement = (project.Reference ?? string.Empty).Replace("$", "$$");
            var orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            var structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            var groupManagerBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();

            foreach (OrderTransaction orderTransaction in project.OrderTransactions.ToList())
            {
                if (string.IsNullOrEmpty(orderTransaction.Reference) || !previousReference.IsMatch(orderTransaction.Reference))
                {
                    continue;
                }

                var previousTransactionReference = new Regex(Regex.Escape(orderTransaction.Reference));
                orderTransaction.Reference = previousReference.Replace(orderTransaction.Reference, replacement, 1);
                if (orderTransaction.DatabaseId.HasValue)
                {
                    brokenRules.AddRange(orderTransactionManagerBC.Update(orderTransaction));
                }

                brokenRules.AddRange(structureManagerBC.UpdateReferencesForTransactionReferenceChange(facility, previousTransactionReference, orderTransaction));
                brokenRules.AddRange(groupManagerBC.UpdateGroupReferencesForTransactionReferenceChange(facility, previousTransactionReference, orderTransaction));
            }

            foreach (Group group in project.Groups.ToList())
            {
                if (string.IsNullOrEmpty(group.Reference) || !previousReference.IsMatch(group.Reference))
                {
                    continue;
                }

                group.Reference = previousReference.Replace(group.Reference, replacement, 1);
                if (group.DatabaseId.HasValue)
                {
                    brokenRules.AddRange(groupManagerBC.Update(group));
                }
            }

            return brokenRules;
        }
    }
}
