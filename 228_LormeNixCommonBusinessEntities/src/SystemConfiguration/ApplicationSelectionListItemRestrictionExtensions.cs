/*
 * Flag test for selection list item restrictions.
 */
namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
	public static class ApplicationSelectionListItemRestrictionExtensions
	{
		/// <summary>
		/// None never restricts. Otherwise the result is true when every restriction bit is set, or
		/// when valueToCheck has no bits beyond HidePick, so HidePick alone restricts everything.
		/// </summary>
		public static bool IsRestricted(this ApplicationSelectionListItemRestrictions valueToCheck, ApplicationSelectionListItemRestrictions restriction)
		{
			// If 0, allow all
			return (ApplicationSelectionListItemRestrictions.None != valueToCheck)
				&& ((restriction == (valueToCheck & restriction))
				|| (valueToCheck == (valueToCheck & ApplicationSelectionListItemRestrictions.HidePick)));
		}
	}
}
