using System;
namespace LormeNix.Common.BusinessEntities.FeatureSuppression
{
	[Flags]
	public enum FeatureSuppressionTypes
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
		ImportInvoices = 8388608
	}
}
