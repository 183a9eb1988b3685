namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// The type of the IProductionLevelChild produced.
	/// </summary>
	public enum ProductionLevelChildType
	{
		/// <summary>
		/// Matches the ChildType flags of ProductionMessageOptions by name, not by value.
		/// </summary>
		Structure,
		ProductionGroup,
		DeliveryGroup,
		ProductionGroupCalendar,
		DeliveryGroupCalendar,
        StructureCalendar,
		// The levels the production trigger screens (part 135) name; appended.
		ActualsChildLevel,
		DesignChildLevel,
		OrderChildLevel,
		ProjectLevel,
		SalesAgreementLevel,
		WorkOrderChildLevel
	}
}
