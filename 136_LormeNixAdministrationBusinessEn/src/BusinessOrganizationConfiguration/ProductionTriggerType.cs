using System.Xml.Serialization;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Defines the type of procesing triggers for production integration.
	/// </summary>
	public enum ProductionTriggerType
	{
		/// <summary>
		/// The tracking points trigger type.
		/// </summary>
		TrackingPointTrigger,
		/// <summary>
		/// The order transaction status trigger type.
		/// </summary>
		OrderTransactionStatusTrigger,
		/// <summary>
		/// the schedulng units trigger type
		/// </summary>
		SchedulingUnitsTrigger,
		/// <summary>
		/// The group type trigger type.
		/// </summary>
		GroupTypeTrigger,
		/// <summary>
		/// The data trigger type.
		/// </summary>
		DataTrigger,
		/// <summary>
		/// The audit trigger type.
		/// </summary>
		AuditTrigger,
		/// <summary>
		/// The structure category trigger type.
		/// </summary>
		StructureCategoryTrigger,
	}
}
