using LormeNix.Foundation.Utilities.Extension;
using LormeNix.Foundation.Utilities.Globalization;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
	/// <summary>
	/// Determines how to set parent complete walue when a child tracking point is set complete/set incomplete.
	/// </summary>
	public enum ParentCompleteType
	{
		/// <summary>
		/// Parent tracking point is only complete when all of the children tracking points are marked complete.
		/// Marking the parent as complete will set all children as complete.  Setting the parent as incomplete does 
		/// not affect children tracking points.
		/// </summary>
		OnAllChildrenSet = 0,
		/// <summary>
		/// Parent tracking point is marked as complete when at least one child tracking point is marked complete.
		/// Marking the parent as complete will set all children as complete.  Setting the parent as incomplete does 
		/// not affect children tracking points.
		/// </summary>
		OnFirstChildSet = 1		
	}
}
