namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// Defines the type of Owner of a setting.  <see cref="SettingsOwnerType"/>.
	/// </summary>
	public enum SettingsOwnerType
	{
		/// <summary>
		/// A setting owned by LormeNix.  For example application version.
		/// </summary>
		LormeNix = 0,

		/// <summary>
		/// A setting owned by the system.  For example... LastUpdatedDate.
		/// </summary>
		System = 1,

		/// <summary>
		/// A setting controlled by the user.  This is the xml node for the setting owned by LormeNix.
		/// </summary>
		User = 2,

		/// <summary>
		/// A setting belonging to a specific configuration block.
		/// </summary>
		ConfigurationBlock = 3,

		/// <summary>
		/// A setting for a Facility... Facility number dropdown index for example.  This should be
		/// modified by the user and will override the system value.
		/// </summary>
		Facility = 4,

		/// <summary>
		/// A setting for an OT
		/// </summary>
		OT = 5,

		/// <summary>
		/// A setting for Operating Company
		/// </summary>
		OperatingCompany = 6,

		/// <summary>
		/// The settings of a truss library block.
		/// </summary>
		TrussLibraryBlock = 7,

		Organization,
		Owner,
		Shell
	}
}
