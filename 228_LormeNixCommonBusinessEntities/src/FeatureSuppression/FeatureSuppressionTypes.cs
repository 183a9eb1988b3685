using System;
namespace LormeNix.Common.BusinessEntities.FeatureSuppression
{
	[Flags]
	public enum FeatureSuppressionTypes : long
	{
		/// <summary>
		/// Each switch is one bit, so several can be combined; new members need the next unused
		/// power of two, 8388608.
		/// </summary>
		None = 0,
		Communication = 1,
		Dashboard = 2,
		Scheduling = 4,
		TrackingPoints = 8,
		DeliveryGroups = 16,
		ProductionGroups = 32,
		InvoiceGroups = 64,
		ReportGroups = 128,
		Aggregates = 256,
		AutoReadReleaseGroups = 512,
		DeliveryCosting = 1024,
		ProductionCommunication = 2048,
		MarkupOnWorkUnits = 4096,
		MultiQuotes = 8192,
		MaterialCostSchemes = 16384,
		SupplierGroups = 32768,
		PreviewTrackingPointDateChangesMadeByAdvancedRules = 65536,
        CheckTrussDesignFailure = 131072,
        CheckStructuralItemDesignFailure = 262144,
        RollupItemCostBreakdowns = 524288,
        ApplyAdvancedRulesBidirectionally = 1048576,
        DataWarehouse = 2097152,
        ExtendedModelProperties = 4194304,
        // The material cost schemes the materials API (part 159) can suppress.
        MaterialCostScheme,
		ImportInvoices = 8388608,
        // The features the admin screens (part 135) suppress that have none above (appended bits; the
        // type is now a long for them).
        Assignment = 1L << 24,
        JobAssignments = 1L << 25,
        ProductionLocation = 1L << 26,
        Packaging = 1L << 27,
        FacilityDelivery = 1L << 28,
        DeliveryManagement = 1L << 29,
        Integration = 1L << 30,
        Production = 1L << 31,
        ReportingFeatures = 1L << 32,
        ScheduleMachine = 1L << 33,
        ScheduleManual = 1L << 34,
        WorkUnitRates = 1L << 35,
        WorkUnitCostingControls = 1L << 36,
        OperationsCostsSettings_InputMarkupCalculationMethod = 1L << 37,
        // The projects shell's (part 182) features that have none above: a delivery group's by the
        // sales order it delivers, and the others it suppresses (bits 38 and up).
        SalesOrderDelivered = 1L << 38,
        TransactionSaveSuppression = 1L << 39,
        Launch3D = 1L << 40,
        Item_EditItemCost = 1L << 41,
        AutoPopulateSdg = 1L << 42,
        ModelDesignInformationImport = 1L << 43,
        PricingCalculationsDuringModelSync = 1L << 44,
        IfLocationAdminSettingIsOn = 1L << 45,
        Blue_6111570_MultiReferenceRoof_RemoveTruss = 1L << 46,
        ControlLineOrLot = 1L << 47,
        MinimumDateOffsetBySchedule = 1L << 48,
        OverwriteFailedDesigns = 1L << 49,
        OverwriteUndesignedDesigns = 1L << 50,
        MergeCommentsFabricationAndShop = 1L << 51,
        Truss_Building_General = 1L << 52,
        Truss_Building_MembersandConnectors = 1L << 53,
        Truss_Building_Accessory = 1L << 54,
        Truss_Building_Service = 1L << 55,
        Revisions = 1L << 56,
        Inventory_PullNewerVersion = 1L << 57,
        DefaultImportPattern = 1L << 58,
        CreateDelivery = 1L << 59,
        Quote = 1L << 60,
        // Read by the Management report data provider (part 044), appended.
        StructureGroups = 1L << 61,
        OrderTransactionGroups = 1L << 62,
        LineItemGroups = 1L << 63
	}
}
