/*
 * Normalises an edited pricing-table value into the field and amount that the rest of the pricing
 * code expects. Edits to price per volume, per lineal length or per area become a TotalPrice by
 * multiplying by the matching measure. Edits to price per delivery cost become a TotalPrice
 * through a post-tax calculation that uses a delivery cost worked out for the selected items. In
 * Item view mode any TotalPrice is then scaled by the total quantity. The result is exposed
 * through read-only properties, and only the constructor changes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Shared.OptionPricing
{
	public class OptionPricingTableValueChange
	{
		private readonly HashSet<Guid> _optionIds;
		private readonly HashSet<Guid> _itemIds;
		private readonly PricingFields _fieldChanged;
		private readonly string _auditProperty;
		private decimal _modifiedValue;
		/// <summary>
		/// The tax rate provider is given a factory that returns the tax rate group manager, not a
		/// manager instance.
		/// </summary>
		private readonly TransactionTaxCalculator _transactionTaxCalculator = new TransactionTaxCalculator(new TaxRateProvider(() => ManagerBCMapper.Instance.GetManagerBC<TaxRateGroupManagerBC, TaxRateGroup>()));
		
		public OptionPricingTableValueChange(OrderTransaction orderTransaction, HashSet<Guid> optionIds, HashSet<Guid> itemIds, PricingFields fieldChanged, string auditProperty,
			decimal modifiedValue, PricingCostModel pricingModel, double nominalVolume, double linealLength,
			double area, decimal workUnitAmount, PricingDetailsTableMode viewMode, IQuantifiable quantifiable, IPricingEngine pricingEngine)
		{
			_optionIds = optionIds;
			_itemIds = itemIds;
			_fieldChanged = fieldChanged;
			_auditProperty = auditProperty;

			// Unit based prices are converted to a total price
			if (fieldChanged == PricingFields.PricePerTotalVolume)
			{
				_fieldChanged = PricingFields.TotalPrice;
				// Example: 12.5 per unit of volume with a nominal volume of 4 becomes a total of
				// 50.
				modifiedValue *= (decimal)nominalVolume;
			}
			else if (fieldChanged == PricingFields.PricePerLinealLength)
			{
				_fieldChanged = PricingFields.TotalPrice;
				modifiedValue *= (decimal)linealLength;
			}
			else if (fieldChanged == PricingFields.PricePerTotalSquare)
			{
				_fieldChanged = PricingFields.TotalPrice;
				modifiedValue *= (decimal)area;
			}
			else if (fieldChanged == PricingFields.PricePerTotalDeliveryCost)
			{
				// Only the transaction's items whose ids were selected take part.
				var items = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()
					.GetItems(orderTransaction).Where(x => itemIds.Contains(x.Id));

				decimal modifiedDeliveryCost = 0;

				// When all selected items share one option, one item's delivery cost is multiplied
				// by the item count; when they span several options, each item's cost is summed;
				// when none match, the transaction's own delivery cost is used.
				if (items.GroupBy(x => x.OptionId).Count() == 1)
				{
					var firstItem = items.First();
					modifiedDeliveryCost = CalculateItemDeliveryCost(firstItem, orderTransaction, pricingEngine) * items.Count();
				}
				else if (items.GroupBy(x => x.OptionId).Count() > 1)
				{
					foreach (var item in items)
					{
						modifiedDeliveryCost += CalculateItemDeliveryCost(item, orderTransaction, pricingEngine);
					}
				}
				else
				{
					modifiedDeliveryCost = orderTransaction.Pricing.DeliveryCost;
				}

				_fieldChanged = PricingFields.TotalPrice;
				modifiedValue = _transactionTaxCalculator.CalculatePostTaxPrice(modifiedValue, orderTransaction, modifiedDeliveryCost);
			}


			//Convert to Per Total Quantity if on Item Mode
			if (viewMode == PricingDetailsTableMode.Item && _fieldChanged == PricingFields.TotalPrice)
			{
				// Example: a total of 50 in Item mode with TotalQuantity 3 becomes 150; this
				// applies both to converted unit prices and to TotalPrice edits.
				modifiedValue *= Convert.ToDecimal(quantifiable.TotalQuantity);
			}

			_modifiedValue = modifiedValue;
		}

		public IEnumerable<Guid> OptionIds => _optionIds;
		public IEnumerable<Guid> ItemIds => _itemIds;
		public PricingFields FieldChanged => _fieldChanged;
		public string AuditProperty => _auditProperty;
		public decimal ModifiedValue => _modifiedValue;

		private decimal CalculateItemDeliveryCost(Item item, OrderTransaction orderTransaction, IPricingEngine pricingEngine)
		{
			// Items priced at transaction level share the cost over a quantity of 1; other items
			// use their total quantity, and the int cast drops any fractional part.
			var sharedAcrossQ = item.PricingGroupLevel != PricingLevel.Transaction ? item.TotalQuantity : 1;

			return pricingEngine.CalculateItemDeliveryCost(item, orderTransaction, (int)sharedAcrossQ);
		}
	}
}
