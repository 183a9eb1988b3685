using System;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// IDeliveryCostToArea
	/// </summary>
	public interface IDeliveryCostToArea
	{
		/// <summary>
		/// The ID of the sales delivery area for the given cost.
		/// </summary>
		Guid SalesDeliveryAreaId { get; }

		/// <summary>
		/// The cost to the specified area.
		/// </summary>
		decimal CostToArea { get; }
	}
}
