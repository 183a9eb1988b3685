/*
 * Describes a tracking definition's editable name, description, list position and predefined flag.
 */
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.BusinessEntities;

namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
	/// <summary>
	/// ITrackingDefinition
	/// </summary>
	public interface ITrackingDefinition 
	{
		string Name { get; set; }
		string Description { get; set; }
		/// <summary>
		/// A byte, so list positions range from 0 to 255.
		/// </summary>
		byte ListOrder { get; set; }
		bool IsPreDefined { get; set; }
	}
}
