namespace LormeNix.Administration.BusinessEntities
{
	/// <summary>
	/// The names of the entities' properties, as their change notifications give them.
	/// </summary>
	public static class CommonProperties
	{
		public const string CalculateMarginPercent = "CalculateMarginPercent";
		public const string Conditions = "Conditions";
		public const string ConditionsLevel = "ConditionsLevel";
		public const string CostWastageSchemeId = "CostWastageSchemeId";
		public const string DefaultMarkupPercent = "DefaultMarkupPercent";
		public const string DefaultMarkupWorkUnitRate = "DefaultMarkupWorkUnitRate";
		public const string DiscountRateGroupId = "DiscountRateGroupId";
		public const string EmployeesId = "EmployeesId";
		public const string EntityId = "EntityId";
		public const string EntityType = "EntityType";
		public const string FacilityId = "FacilityId";
		public const string IsDefault = "IsDefault";
		public const string JobTitle = "JobTitle";
		public const string LaborCostSchemeId = "LaborCostSchemeId";
		public const string LengthRoundingWastageSchemeId = "LengthRoundingWastageSchemeId";
		public const string MarginThresholdInclude = "MarginThresholdInclude";
		public const string MarginThresholdPercent = "MarginThresholdPercent";
		public const string MarkupRateGroupId = "MarkupRateGroupId";
		public const string MaterialCostCategoriesId = "MaterialCostCategoriesId";
		public const string MaterialCostEffectiveDate = "MaterialCostEffectiveDate";
		public const string MaterialCostSchemeId = "MaterialCostSchemeId";
		public const string MessageOptions = "MessageOptions";
		public const string MessageType = "MessageType";
		public const string OwnerDbId = "OwnerDbId";
		public const string Product = "Product";
		public const string ProductId = "ProductId";
		public const string ProductionContext = "ProductionContext";
		public const string QuantityRoundingWastageSchemeId = "QuantityRoundingWastageSchemeId";
		public const string RecostItemTypes = "RecostItemTypes";
		public const string RecostMethod = "RecostMethod";
		public const string RecostOptions = "RecostOptions";
		public const string RelationType = "RelationType";
		public const string SendCustomerEmail = "SendCustomerEmail";
		public const string SkillsId = "SkillsId";
		public const string SystemProduct = "SystemProduct";
		public const string SystemProductId = "SystemProductId";
		public const string TaxRateGroupId = "TaxRateGroupId";
		public const string UseCurrentCostWastageScheme = "UseCurrentCostWastageScheme";
		public const string UseCurrentDiscountRateGroup = "UseCurrentDiscountRateGroup";
		public const string UseCurrentLaborCostScheme = "UseCurrentLaborCostScheme";
		public const string UseCurrentLengthRoundingWastageScheme = "UseCurrentLengthRoundingWastageScheme";
		public const string UseCurrentMarkupRateGroup = "UseCurrentMarkupRateGroup";
		public const string UseCurrentMaterialCostScheme = "UseCurrentMaterialCostScheme";
		public const string UseCurrentQuantityRoundingWastageScheme = "UseCurrentQuantityRoundingWastageScheme";
		public const string UseCurrentTaxRateGroup = "UseCurrentTaxRateGroup";
	}
}
