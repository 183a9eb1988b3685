/*
 * Names the kinds of business object that progress is tracked on; a schedule item's owner type
 * also uses it. Members 0 to 86 carry explicit numbers and a LocalizableDescription whose key,
 * looked up in the Resource type, is EnumDescription_BusinessObjectType_ followed by the member
 * name. The members after them have neither, so they take 87 onward by position and have no
 * localized text attached. Conversions to and from int use these numbers, so renumbering a member
 * changes what an existing number means.
 */
using System;
using LormeNix.Foundation.Utilities.Extension;
using LormeNix.Foundation.Utilities.Globalization;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
	/// <summary>
	/// Type of business object being tracked progress on.
	/// </summary>
	public enum BusinessObjectType
	{		
		/// <summary>
		/// Zero is the default of this type, so an unassigned field reads as OrderTransaction, not
		/// None, which is 31.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_OrderTransaction", typeof(Resource))]
		OrderTransaction = 0,
		/// <summary>
		/// Structure is 1; the delivery and production groups that follow come in project and
		/// structure pairs, 2 and 3, then 5 and 6.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_Structure", typeof(Resource))]
		Structure = 1,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProjectDeliveryGroup", typeof(Resource))]
		ProjectDeliveryGroup = 2,
		[LocalizableDescription("EnumDescription_BusinessObjectType_StructureDeliveryGroup", typeof(Resource))]
		StructureDeliveryGroup = 3,
		/// <summary>
		/// BandingPack at 4 sits between the delivery pair and the production pair.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_BandingPack", typeof(Resource))]
		BandingPack = 4,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProjectProductionGroup", typeof(Resource))]
		ProjectProductionGroup = 5,
		[LocalizableDescription("EnumDescription_BusinessObjectType_StructureProductionGroup", typeof(Resource))]
		StructureProductionGroup = 6,
		/// <summary>
		/// Item at 7 and Items at 93 are separate values, and only Item has a description.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_Item", typeof(Resource))]
		Item = 7,
		[LocalizableDescription("EnumDescription_BusinessObjectType_InvoiceGroup", typeof(Resource))]
		InvoiceGroup = 8,
		/// <summary>
		/// MultiQuote at 9 is separate from Quote at 74 and OrderEntryQuote at 95.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_MultiQuote", typeof(Resource))]
		MultiQuote = 9,
		[LocalizableDescription("EnumDescription_BusinessObjectType_SealGroup", typeof(Resource))]
		SealGroup = 10,
		[LocalizableDescription("EnumDescription_BusinessObjectType_SupplierGroup", typeof(Resource))]
		SupplierGroup = 11,
		/// <summary>
		/// Project at 12 differs from ClientProject at 27, InquiriesQuotesOrders_Project at 92 and
		/// ProjectManagementProject at 98; each compares only by its own number.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_Project", typeof(Resource))]
		Project = 12,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Facility", typeof(Resource))]
		Facility = 13,
		/// <summary>
		/// ProductionPack at 14 closes the first unbroken run, 0 to 14; the next values continue
		/// from 15.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionPack", typeof(Resource))]
		ProductionPack = 14,
		// The group levels that the tracking point definition DAC (part 083) reads; appended.
		[LocalizableDescription("EnumDescription_BusinessObjectType_StructuresStructuresGroup", typeof(Resource))]
		StructuresStructuresGroup = 15,
		/// <summary>
		/// GroupOfStructuresStructure at 16 and the transaction counterpart at 17 follow straight
		/// on from 15.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_GroupOfStructuresStructure", typeof(Resource))]
		GroupOfStructuresStructure = 16,
		[LocalizableDescription("EnumDescription_BusinessObjectType_GroupOfTransactionsTransaction", typeof(Resource))]
		GroupOfTransactionsTransaction = 17,
		// The owner and scheduling levels that the project management DACs (part 117) read; appended.
		[LocalizableDescription("EnumDescription_BusinessObjectType_Entity", typeof(Resource))]
		Entity = 18,
		/// <summary>
		/// StructureGroup at 19, SmartGroup at 23 and Group at 25 are three separate values.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_StructureGroup", typeof(Resource))]
		StructureGroup = 19,
		[LocalizableDescription("EnumDescription_BusinessObjectType_FrameGroups", typeof(Resource))]
		FrameGroups = 20,
		/// <summary>
		/// DeliveryGroup at 21 is a third delivery group value beside ProjectDeliveryGroup at 2 and
		/// StructureDeliveryGroup at 3; a test for one does not match the others.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_DeliveryGroup", typeof(Resource))]
		DeliveryGroup = 21,
		[LocalizableDescription("EnumDescription_BusinessObjectType_AddressReleaseGroup", typeof(Resource))]
		AddressReleaseGroup = 22,
		[LocalizableDescription("EnumDescription_BusinessObjectType_SmartGroup", typeof(Resource))]
		SmartGroup = 23,
		[LocalizableDescription("EnumDescription_BusinessObjectType_JobWalk", typeof(Resource))]
		JobWalk = 24,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Group", typeof(Resource))]
		Group = 25,
		// An owner of project e-mails beside orders and projects (part 155); appended.
		[LocalizableDescription("EnumDescription_BusinessObjectType_FusionOrderHeader", typeof(Resource))]
		FusionOrderHeader = 26,
		// The group tracking point levels and no level, as the tracking point and calendar business controllers (part 137) read them; appended.
		[LocalizableDescription("EnumDescription_BusinessObjectType_ClientProject", typeof(Resource))]
		ClientProject = 27,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Package", typeof(Resource))]
		Package = 28,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Unit", typeof(Resource))]
		Unit = 29,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Outlailer", typeof(Resource))]
		Outlailer = 30,
		/// <summary>
		/// None is 31, not 0, so a check against None does not catch a zero-initialized value;
		/// Unknown at 118 is a further distinct value.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_None", typeof(Resource))]
		None = 31,
		// The levels the admin screens (part 135) name; appended. NotSet is no level.
		[LocalizableDescription("EnumDescription_BusinessObjectType_ActualsTransaction", typeof(Resource))]
		ActualsTransaction = 32,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Assembly", typeof(Resource))]
		Assembly = 33,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Bundle", typeof(Resource))]
		Bundle = 34,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Collection", typeof(Resource))]
		Collection = 35,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Company", typeof(Resource))]
		Company = 36,
		[LocalizableDescription("EnumDescription_BusinessObjectType_DesignTransaction", typeof(Resource))]
		DesignTransaction = 37,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Estimate", typeof(Resource))]
		Estimate = 38,
		/// <summary>
		/// Invoice at 39 is separate from InvoiceGroup at 8.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_Invoice", typeof(Resource))]
		Invoice = 39,
		/// <summary>
		/// Job is 40; JobProductionStage at 41 and JobSchedulingUnit at 42 follow in sequence.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_Job", typeof(Resource))]
		Job = 40,
		[LocalizableDescription("EnumDescription_BusinessObjectType_JobProductionStage", typeof(Resource))]
		JobProductionStage = 41,
		[LocalizableDescription("EnumDescription_BusinessObjectType_JobSchedulingUnit", typeof(Resource))]
		JobSchedulingUnit = 42,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Kit", typeof(Resource))]
		Kit = 43,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Location", typeof(Resource))]
		Location = 44,
		[LocalizableDescription("EnumDescription_BusinessObjectType_LotPosition", typeof(Resource))]
		LotPosition = 45,
		[LocalizableDescription("EnumDescription_BusinessObjectType_LotSummary", typeof(Resource))]
		LotSummary = 46,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Master", typeof(Resource))]
		Master = 47,
		[LocalizableDescription("EnumDescription_BusinessObjectType_NailingDefinition", typeof(Resource))]
		NailingDefinition = 48,
		/// <summary>
		/// Order at 49 differs from OrderTransaction at 0 and OrderTransactions at 96.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_Order", typeof(Resource))]
		Order = 49,
		[LocalizableDescription("EnumDescription_BusinessObjectType_OrderGroupType", typeof(Resource))]
		OrderGroupType = 50,
		[LocalizableDescription("EnumDescription_BusinessObjectType_PackagingRuleSet", typeof(Resource))]
		PackagingRuleSet = 51,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Part", typeof(Resource))]
		Part = 52,
		[LocalizableDescription("EnumDescription_BusinessObjectType_PlantProductionSchedulePlanning", typeof(Resource))]
		PlantProductionSchedulePlanning = 53,
		[LocalizableDescription("EnumDescription_BusinessObjectType_PreColMat", typeof(Resource))]
		PreColMat = 54,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Product", typeof(Resource))]
		Product = 55,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionDeliverySchedule", typeof(Resource))]
		ProductionDeliverySchedule = 56,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionFileAssemblyWorkOrder", typeof(Resource))]
		ProductionFileAssemblyWorkOrder = 57,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionFileDeliveryGroup", typeof(Resource))]
		ProductionFileDeliveryGroup = 58,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionFileDeliveryPoint", typeof(Resource))]
		ProductionFileDeliveryPoint = 59,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionFileDesign", typeof(Resource))]
		ProductionFileDesign = 60,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionFilePlanningWorkOrder", typeof(Resource))]
		ProductionFilePlanningWorkOrder = 61,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionFileShippingWorkOrder", typeof(Resource))]
		ProductionFileShippingWorkOrder = 62,
		/// <summary>
		/// ProductionGroup at 63 is a third production group value beside ProjectProductionGroup at
		/// 5 and StructureProductionGroup at 6.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionGroup", typeof(Resource))]
		ProductionGroup = 63,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionHoldCategory", typeof(Resource))]
		ProductionHoldCategory = 64,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionHoldReason", typeof(Resource))]
		ProductionHoldReason = 65,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionPlan", typeof(Resource))]
		ProductionPlan = 66,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionPlanningCycle", typeof(Resource))]
		ProductionPlanningCycle = 67,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionRun", typeof(Resource))]
		ProductionRun = 68,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProductionStatus", typeof(Resource))]
		ProductionStatus = 69,
		/// <summary>
		/// ProjectGroup at 70, ProjectGroupType at 71 and SubProjectGroup at 79 are distinct
		/// values.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProjectGroup", typeof(Resource))]
		ProjectGroup = 70,
		[LocalizableDescription("EnumDescription_BusinessObjectType_ProjectGroupType", typeof(Resource))]
		ProjectGroupType = 71,
		[LocalizableDescription("EnumDescription_BusinessObjectType_PushUnit", typeof(Resource))]
		PushUnit = 72,
		[LocalizableDescription("EnumDescription_BusinessObjectType_QCSection", typeof(Resource))]
		QCSection = 73,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Quote", typeof(Resource))]
		Quote = 74,
		[LocalizableDescription("EnumDescription_BusinessObjectType_SalesAgreement", typeof(Resource))]
		SalesAgreement = 75,
		[LocalizableDescription("EnumDescription_BusinessObjectType_SalesOrder", typeof(Resource))]
		SalesOrder = 76,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Set", typeof(Resource))]
		Set = 77,
		[LocalizableDescription("EnumDescription_BusinessObjectType_StandardCut", typeof(Resource))]
		StandardCut = 78,
		[LocalizableDescription("EnumDescription_BusinessObjectType_SubProjectGroup", typeof(Resource))]
		SubProjectGroup = 79,
		[LocalizableDescription("EnumDescription_BusinessObjectType_SublocationType", typeof(Resource))]
		SublocationType = 80,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Task", typeof(Resource))]
		Task = 81,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Tote", typeof(Resource))]
		Tote = 82,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Truss", typeof(Resource))]
		Truss = 83,
		[LocalizableDescription("EnumDescription_BusinessObjectType_Wip", typeof(Resource))]
		Wip = 84,
		[LocalizableDescription("EnumDescription_BusinessObjectType_WorkOrder", typeof(Resource))]
		WorkOrder = 85,
		/// <summary>
		/// WorkStationSchedulingUnit at 86 is the last member with an explicit number and a
		/// description; each member below takes the previous value plus one.
		/// </summary>
		[LocalizableDescription("EnumDescription_BusinessObjectType_WorkStationSchedulingUnit", typeof(Resource))]
		WorkStationSchedulingUnit = 86,
		/// <summary>
		/// ArchivedGroup is therefore 87, and CandidateGroup is 88; none of these members has a
		/// LocalizableDescription, so a description lookup finds no attribute for them.
		/// </summary>
		ArchivedGroup,
		CandidateGroup,
		ChildEntity,
		/// <summary>
		/// Delivery is 90, separate from StructureDelivery at 101 and from the delivery group
		/// values.
		/// </summary>
		Delivery,
		InquiriesQuotesOrders_OrderTransaction,
		InquiriesQuotesOrders_Project,
		Items,
		MasterGroup,
		OrderEntryQuote,
		/// <summary>
		/// OrderTransactions is 96 and Structures is 102; these plurals differ from
		/// OrderTransaction at 0 and Structure at 1.
		/// </summary>
		OrderTransactions,
		ProductItemStructures_Structure,
		ProjectManagementProject,
		ProjectManagementStructure,
		Release,
		StructureDelivery,
		Structures,
		/// <summary>
		/// TractQuoteTransaction is 103, so BillOfMaterial below takes 104 and WorkStation takes
		/// 105.
		/// </summary>
		TractQuoteTransaction,
		// The levels the management integration (part 153) maps its upload levels to; appended.
		BillOfMaterial,
		// The scheduling levels and schedule item owners the scheduling screens (part 183) name:
		// work stations and their types, lines, calendar units and their types, reservation groups,
		// components and component groups, operation and process instructions, the structure's
		// information and a delivery group's production sequence; appended.
		WorkStation,
		/// <summary>
		/// WorkStationType is 106; from here to DeliveryGroupProductionSequence at 116, the values
		/// run one apart.
		/// </summary>
		WorkStationType,
		Line,
		CalendarUnit,
		CalendarUnitType,
		ReservationGroup,
		/// <summary>
		/// Component is 111 and ComponentGroup is 112; DesignInputGroup after this run takes 117
		/// and Unknown takes 118.
		/// </summary>
		Component,
		ComponentGroup,
		OperationInstructionTask,
		ProcessInstruction,
		StructureInformation,
		DeliveryGroupProductionSequence,
		// The design input groups whose tracking points the management integration (part 153) updates; appended.
		DesignInputGroup,
		// Read by the Management report data provider (part 044), appended.
		Unknown,
		/// <summary>
		/// StructureMetaData is 119, following Unknown at 118 above.
		/// </summary>
		StructureMetaData,
		TransactionGroup,
		TransactionLineItemGroup,
		StructureSubGroup,
		/// <summary>
		/// LineItemGroup is the last member, at 123; inserting any unnumbered member after 86 but
		/// above it shifts its value and the values of the members between.
		/// </summary>
		LineItemGroup
	}
}
