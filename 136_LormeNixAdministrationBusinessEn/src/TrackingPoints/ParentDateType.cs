using LormeNix.Foundation.Utilities.Extension;
using LormeNix.Foundation.Utilities.Globalization;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
	/// <summary>
	/// Methods to determine how to set the parent's date when a child date is added.
	/// </summary>
	public enum ParentDateType
	{
		/// <summary>
		///  Parent date equals the last child to be set dates.
		/// </summary>
		LastChildSelected = 0,
		/// <summary>
		/// Parent date equals the earliest date of children.
		/// </summary>
		EarliestDateOfChildren = 1,
		/// <summary>
		/// Parent date equals the latest date of children.
		/// </summary>
		LatestDateOfChildren = 2
	}
}
