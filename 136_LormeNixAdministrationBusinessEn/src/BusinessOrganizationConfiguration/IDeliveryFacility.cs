using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// IDeliveryFacility
	/// </summary>
	public interface IDeliveryFacility
	{
		/// <summary>
		/// The delivery costs per area.
		/// </summary>
		IEnumerable<IDeliveryCostToArea> DeliveryCostToAreas { get; }

		/// <summary>
		/// Defines the delivery methods.
		/// </summary>
		DeliveryCostMethod DeliveryCostCalculationMethods { get; }

		/// <summary>
		/// The delivery cost calculation formula Id.
		/// </summary>
		Guid? DeliveryCostCalculationFormulaId { get; set; }

		/// <summary>
		/// The distance value set by the user or automatically calculated (depending on need).
		/// </summary>
		double? MinimumDistanceToSite { get; set; }
	}
}
