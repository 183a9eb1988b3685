/*
 * Pairs a selection-list item with its facility configuration, if one exists. The active flag
 * starts from that configuration, or true when there is none. Later changes to IsActive stay local
 * to this object and raise no notification.
 */
#region
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
#endregion

namespace LormeNix.Admin.UI.FacilityConfig
{
	public class ConfigurationCategory
	{
		private readonly ApplicationSelectionListItem _item;
		private readonly FacilityConfiguration _config;

		private bool _isActive;

		public ConfigurationCategory(ApplicationSelectionListItem item, FacilityConfiguration config)
		{
			_item = item;
			_config = config;

			if (config != null)
			{
				_isActive = config.IsActive;
			}
			else
			{
				_isActive = true;
			}
		}

		public bool IsActive
		{
			get => _isActive;
			set => _isActive = value;
		}

		public string Value => _item.Value;

		public ApplicationSelectionListItem ReferencedItem => _item;

		public FacilityConfiguration ReferencedConfiguration => _config;
	}
}
