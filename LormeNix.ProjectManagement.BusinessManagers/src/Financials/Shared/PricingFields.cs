namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
	/// <summary>
	/// The pricing values a user can change, each named as the pricing property that holds it;
	/// the pricing engine works out the others from the one changed. All stands for every field.
	/// </summary>
	public enum PricingFields
	{
		None,
		ConsumerExtendedPrice,
		ContractPrice,
		ContractPricePerArea,
		ContractPricePerLinealLength,
		ContractPricePerNominalVolume,
		DiscountPercent,
		FreightCost,
		ItemPricing,
		ItemStockLengthOrActualMeasurement,
		LaborCost,
		Margin,
		MarginPercent,
		Markup,
		MarkupAmountPerWorkUnit,
		MarkupPercent,
		MarkupPricePerUnit,
		Price,
		PricePerArea,
		PricePerAreaMeasurement,
		PricePerLinealLength,
		PricePerLinealMeasurement,
		PricePerNominalMeasurement,
		PricePerNominalVolume,
		PricePerTotalDeliveryCost,
		PricePerTotalSquare,
		PricePerTotalVolume,
		PriceWithDeliveryCharge,
		PriceWithTaxAndDeliveryPerItem,
		ProductPrice,
		Quantity,
		SalesPriceTotal,
		SetupQuantity,
		TotalContractPrice,
		TotalPrice,
		TotalQuotePrice,
		TotalTruss,
		UnitPrice,
		All,
	}
}
