namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// IFacilityPriceInformation
	/// </summary>
	public interface IFacilityPriceInformation
	{
		/// <summary>
		/// Flag to indicate whether or not to Apply Delivery Markup
		/// </summary>
		bool ApplyDeliveryMarkup { get; }
	}
}
