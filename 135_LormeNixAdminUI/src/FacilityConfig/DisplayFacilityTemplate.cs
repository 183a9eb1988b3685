/*
 * Shows a management scheme as a template linked to a facility, with in-use and default flags.
 * Both flags raise change notification.
 */
#region
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Infrastructure.Entity;
#endregion

namespace LormeNix.Admin.UI.FacilityConfig
{
	public class DisplayFacilityTemplate :
		BaseEntity
	{
		private MgmtScheme _template;
		private Facility _facility;
		private bool _inUse;
		private bool _isDefault;

		public DisplayFacilityTemplate()
		{
		}

		public DisplayFacilityTemplate(MgmtScheme template, Facility facility, bool inUse)
			: this(template, facility, inUse, false)
		{
		}

		public DisplayFacilityTemplate(MgmtScheme template, Facility facility, bool inUse, bool isDefault)
		{
			_template = template;
			_facility = facility;
			_inUse = inUse;
			_isDefault = isDefault;
		}

		public MgmtScheme Template => _template;

		public Facility Facility => _facility;

		public bool InUse
		{
			get => _inUse;
			set
			{
				// Set returns true only on a real change, so only switching from true to false
				// clears IsDefault; switching to true leaves IsDefault as it was.
				if (Set(ref _inUse, value) && !value)
				{
					// isDefault can't be true if inUse is false
					IsDefault = false;
				}
			}
		}

		public bool IsDefault
		{
			get => _isDefault;
			set => Set(ref _isDefault, value);
		}
	}
}
