using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Regex = System.Text.RegularExpressions.Regex;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The structures' references rebuilt when their order transaction's reference changes, as
    /// the projects shell (part 182) asks it after a status change or a reference edit (the
    /// children are locked by the caller meanwhile).
    /// </summary>
    public partial class StructureManagerBC
    {
        /// <summary>
        /// Rebuilds the references of the transaction's structures that hold the transaction's
        /// previous reference: the (first) matched part is replaced by the transaction's new
        /// reference, the structure's job number and audit description follow it, and each changed
        /// structure is updated. Nothing is done without a previous reference. Gives the rules
        /// broken by the updates.
        /// </summary>
        public List<BrokenRule> UpdateReferencesForTransactionReferenceChange(Facility facility, Regex previousReference, OrderTransaction orderTransaction)
        {
            var brokenRules = new List<BrokenRule>();
            if (previousReference == null || orderTransaction == null)
            {
                return brokenRules;
            }

            string newReference = orderTransaction.Reference ?? string.Empty;
            foreach (Structure structure in orderTransaction.Structures.ToList())
            {
                if (string.IsNullOrEmpty(structure.Reference) || !previousReference.IsMatch(structure.Reference))
                {
                    continue;
                }

                structure.Reference = previousReference.Replace(structure.Reference, newReference.Replace("$", "$$"), 1);
                UpdateJobNumber(structure, newReference);
                if (structure.DatabaseId.HasValue)
                {
                    brokenRules.AddRange(Update(structure));
                }
            }

            return brokenRules;
        }
    }
}
