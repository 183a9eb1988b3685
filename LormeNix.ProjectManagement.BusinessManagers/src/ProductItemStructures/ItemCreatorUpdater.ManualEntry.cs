using System;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// A manual entry item named only (the management production API, part 153, adds an item by
    /// its description, quantity and unit price to a structure).
    /// </summary>
    public partial class ItemCreatorUpdater
    {
        /// <summary>
        /// A manual entry item of the transaction's structure with no material category or lengths
        /// and no pricing yet (the caller prices it).
        /// </summary>
        public Item CreateManualEntryItem(string name, Guid transactionId, Guid structureId)
        {
            return CreateManualEntryItem(name, null, 0f, 0f, null, transactionId, structureId);
        }
    }
}
