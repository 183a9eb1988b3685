/*
 * Declares UI operations for labor cost calculations, adding materials and standard item lists,
 * editing materials, product lists and item aggregation. Settable AuditManager and
 * AuditStructureWrapper properties let a caller supply audit objects. CanAddMaterial with
 * AddMaterial, and CanAggregateItems with AggregateItems, take no arguments, so the state they act
 * on lives in the implementation. Four of the five Show methods return bool or bool?, while
 * ShowAggregationDialog returns nothing.
 */
using System;
#region Imports

using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
#endregion

namespace LormeNix.Projects.UI.Services
{
	public interface IProductItemStructuresService
	{
		#region Methods

		#region Dialog related

		#region Labor Cost Calculations
		
		bool? ShowAddLaborCostCalculationDialog(LaborCostCalculation laborCostCalculation);

		/// <summary>
		/// newCost and newWorkUnit are passed by ref. The caller's values go in, and any edited
		/// values come back in the same variables.
		/// </summary>
		bool ShowEditLaborCostCalculationDialog(ItemCostBreakdown itemCostBreakdown, ref decimal newCost, ref decimal newWorkUnit);

		#endregion Labor Cost Calculations	

		#region Product Chooser

		bool CanAddMaterial();

		void AutoAddStandardItemList(FacilityItemList standardItemList);

		/// <summary>
		/// Returns the Item, built from a facility list item in the context of the given
		/// transaction and structure.
		/// </summary>
		Item CreatePrototypeForStandardItemListItem(FacilityItemListItem facilityItem, OrderTransaction orderTransaction,
			Structure structure);

		void AddMaterial();

		void AddQuoteItemsToTractQuote(Project masterProject, OrderTransaction clonedTransaction,
			IPricingEngine pricingEngine);

		#endregion Product Chooser

		#region Edit Materials
		bool? ShowEditMaterialsDialog(OrderTransaction orderTransaction, Item item, Guid shellId);
		#endregion Edit Materials

		#region Products List
		/// <summary>
		/// Alongside the nullable bool result, the products come back through the out parameter.
		/// </summary>
		bool? ShowProductListDialog(Facility facility, OrderTransaction orderTransaction, out IEnumerable<OrderTransactionProduct> products);

		#endregion Products List

		#endregion Dialog related
		
		#region Aggregation
		
		bool CanAggregateItems();
		void AggregateItems();
		void ShowAggregationDialog(BaseEntity parentEntity, OrderTransaction orderTransaction, Guid shellId, HistoryRecord historyRecord);

		#endregion Aggregation

		#region Properties

		/// <summary>
		/// Settable, so audit objects must be assigned by the caller rather than passed to each
		/// method.
		/// </summary>
		AuditManager AuditManager { get; set; }
		StructureWrapper AuditStructureWrapper { get; set; }

		#endregion Properties

		#endregion Methods
	}
}
