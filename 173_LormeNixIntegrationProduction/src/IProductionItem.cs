using System;

namespace LormeNix.Integration.Production
{
    /// <summary>
    /// Read-only view of one item to be produced, with work units and management structure
    /// references.
    /// </summary>
    public interface IProductionItem
    {
         System.Guid EntityItemId { get; }
         int Quantity { get; }
         /// <summary>
         /// Decimal work units, so totals across items add up without binary rounding.
         /// </summary>
         decimal SetupWorkUnits { get; }
         decimal ProductionWorkUnits { get; }

        /// <summary>
		/// The order transaction or project level.
		/// </summary>
		System.Guid ManagementStructureId { get; }
		
        /// <summary>
		/// Equals OTStructure.Name
		/// </summary>
		string ProjectReference { get; }
		
        /// <summary>
		/// Equals ManagementStructure.Name
		/// </summary>
		string ProjectName { get; }
		
        /// <summary>
		/// Equals ManagementStructure.Reference
		/// </summary>
		string OrderTransactionReference { get; }
		
        /// <summary>
		/// Equals ManagementStructure.Name
		/// </summary>
		string OrderTransactionName { get; }
		
        /// <summary>
		/// Equals EntityRecord.Reference
		/// </summary>
		string StructureReference { get; }
		
        /// <summary>
		/// Equals EntityRecord.Name
		/// </summary>
		string StructureName { get; }
		
        /// <summary>
		/// Equals DeliveryGroupStructure.Reference
		/// </summary>
		string DeliveryGroupReference { get; }

		/// <summary>
		/// Matches the common-data value used by production group machines.
		/// </summary>
		string ProductionGroupReference { get; }

		System.Guid StructureModelId { get; }

    }
}
