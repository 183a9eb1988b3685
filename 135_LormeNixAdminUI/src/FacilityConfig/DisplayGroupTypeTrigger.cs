/*
 * Offers a choice of group type from a given list, and the choice starts at the list's first item,
 * or null when the list is empty. The two-argument constructor then replaces that default through
 * the setter, which raises change notification.
 */
#region
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
#endregion

namespace LormeNix.Admin.UI.FacilityConfig
{
	public class DisplayGroupTypeTrigger :
		DisplayTrigger
	{
		private ApplicationSelectionListItem _groupType;
		/// <summary>
		/// The initializer is always replaced in the constructor, and GroupTypes returns the
		/// sequence exactly as it was passed in.
		/// </summary>
		private readonly IEnumerable<ApplicationSelectionListItem> _groupTypes = new List<ApplicationSelectionListItem>();

		public DisplayGroupTypeTrigger(IEnumerable<ApplicationSelectionListItem> groupTypes)
		{
			_groupTypes = groupTypes;
			_groupType = _groupTypes.FirstOrDefault();
		}

		public DisplayGroupTypeTrigger(IEnumerable<ApplicationSelectionListItem> groupTypes,
			ApplicationSelectionListItem groupType)
			: this(groupTypes)
		{
			GroupType = groupType;
		}

		public ApplicationSelectionListItem GroupType
		{
			get => _groupType;
			set => Set(ref _groupType, value);
		}

		public IEnumerable<ApplicationSelectionListItem> GroupTypes => _groupTypes;
	}
}
