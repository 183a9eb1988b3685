/*
 * Names the trigger or definition an error item comes from, valued 0 to 11 by position, so
 * inserting a value midway renumbers every later one.
 */
namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Trigger Error Item Type Enum
	/// </summary>
	public enum TriggerErrorItemType
	{
		TrackingPontTrigger,
		OrderTransactionStatusTrigger,
		SchedulingUnitsTrigger,
		GroupTypeTrigger,
		CustomerDataTrigger,
		OTContactsTrigger,
		OTSiteAddressTrigger,
		StructureContactsTrigger,
		StructureSiteAddressTrigger,
		AuditTrigger,
		StructureCategoryTrigger,
		TrackingPointDefinition
	}
}
