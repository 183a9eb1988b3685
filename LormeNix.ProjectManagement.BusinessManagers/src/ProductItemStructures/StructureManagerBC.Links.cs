using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Structure links: a linked structure shares the model of the structure it is linked to (the
    /// root of the link, when that one is linked itself) and is saved with the link.
    /// </summary>
    public partial class StructureManagerBC
    {
        /// <summary>
        /// Links the structure to the parent structure and saves it. A sync time given (other than
        /// the default or the smallest) becomes the structure's model sync time; else the parent's
        /// is taken. The parent not found is a broken rule.
        /// </summary>
        public List<BrokenRule> LinkStructure(Structure structure, Guid parentStructureId, long parentStructureDbId, OrderTransaction orderTransaction,
            DateTime modelSyncDateTime = default(DateTime))
        {
            Structure parent = Get(parentStructureId, parentStructureDbId);
            if (parent == null || !parent.ModelId.HasValue)
            {
                return new List<BrokenRule> { new BrokenRule(string.Format("The structure to link to ({0}) was not found or has no model.", parentStructureDbId)) };
            }

            structure.Link(parent);
            if (modelSyncDateTime != default(DateTime) && modelSyncDateTime != DateTime.MinValue)
            {
                structure.ModelSyncDateTime = modelSyncDateTime;
            }

            UpdateAuditDescription(structure, orderTransaction?.Reference);
            return Update(structure);
        }

        /// <summary>
        /// Takes the structure's link off (it gets a model of its own) and saves it.
        /// </summary>
        public List<BrokenRule> UnlinkStructure(Structure structure)
        {
            if (!structure.IsLinked)
            {
                return new List<BrokenRule>();
            }

            structure.Unlink();
            return Update(structure);
        }

        /// <summary>
        /// The names of the structure's trusses (its component items), as its model's files are named.
        /// </summary>
        public IEnumerable<string> GetTrussFileNames(Structure structure)
        {
            return GetComponentItems(structure).Select(item => item.Name).ToList();
        }
    }
}
