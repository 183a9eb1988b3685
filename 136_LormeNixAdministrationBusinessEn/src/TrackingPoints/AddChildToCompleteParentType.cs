using LormeNix.Foundation.Utilities.Extension;
using LormeNix.Foundation.Utilities.Globalization;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
	/// <summary>
	/// Methods to determine how tracking point parents should be completed once a new child is added to them.
	/// </summary>
	public enum AddChildToCompleteParentType
	{
		/// <summary>
		/// If the tracking point has child tracking points that are complete, and you add a child to it that is not complete
		/// the parent is marked incomplete.
		/// </summary>
		ChildCompleteParentComplete = 0,
		/// <summary>
		/// If the tracking point has child tracking points that are complete, and you add a child to it that is not complete
		/// the parent is still marked complete.
		/// </summary>
		ChildIncompleteParentComplete = 1,
		/// <summary>
		/// If the tracking point has child tracking points that are complete, and you add a child to it that is not complete
		/// the parent is still marked incomplete.
		/// </summary>
		ChildIncompleteParentIncomplete = 2,
	}
}
