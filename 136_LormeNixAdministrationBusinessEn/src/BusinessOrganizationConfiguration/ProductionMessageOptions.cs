using System;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Defines the production message context.
	/// </summary>
	public enum ProductionMessageContext : byte
	{
		OrderTransaction,
		Structure,
		DeliveryGroup,
		ProductionGroup,
		// The contexts the production trigger screens (part 135) name; appended.
		ActualsChildLevel,
		DesignChildLevel,
		ProductionLevel,
		ProjectLevel
	}

	/// <summary>
	/// Defines the type of production message to deliver.
	/// </summary>
	public enum ProductionMessageType : byte
	{
		CreateOrUpdateProductionJob,
		SetProductionJobTrackingData,
		// The kinds the production trigger screens (part 135) name; appended.
		Message,
		Schedule
	}

	/// <summary>
	/// Defines how to send production meesage for the given context.
	/// </summary>
	[FlagsAttribute]
	public enum ProductionMessageOptions
	{
		/// <summary>
		/// Bits 0 and 1 choose the context and its children; higher bits name child types.
		/// </summary>
		SendMessageForContext = 0x1,
		SendMessageForChildren = 0x1 << 1,
		ChildTypeStructure = 0x1 << 2,
		ChildTypeProductionGroup = 0x1 << 3,
		ChildTypeDeliveryGroup = 0x1 << 4,
		ChildTypeProductionGroupCalendar = 0x1 << 5,
		ChildTypeDeliveryGroupCalendar = 0x1 << 6,
		/// <summary>
		/// Bit 7 (128) is a modifier, not a child type; StructureCalendar sits at 256.
		/// </summary>
		OnlyProcessMappedCalendars = 0x1 << 7,
        ChildTypeStructureCalendar = 0x1 << 8,
        // The options the production trigger screens (part 135) name: none, the mapped calendars under
        // their name, and the child levels with none above (appended bits).
        None = 0,
        ProjectChildLevel = 0x1 << 9,
        OrderChildLevel = 0x1 << 10,
        SalesAgreementChildLevel = 0x1 << 11,
        WorkOrderChildLevel = 0x1 << 12,
        DesignChildLevel = 0x1 << 13,
        ActualsChildLevel = 0x1 << 14,
	}
}
