using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines a set of flags providing specific behavior to the management of persisted properties.
	/// </summary>
	[Flags]
	public enum PersistedPropertiesFlags
	{
		/// <summary>
		/// Indicates the persisted property does not have any access behavior defined for it.
		/// </summary>
		None = 0,
		/// <summary>
		/// Indicates the persisted property is write protected for all users of the system.
		/// </summary>
		System = 1 << 0,
		/// <summary>
		/// Indicates the persisted property is write protected for specific users of the system.
		/// </summary>
		User = 1 << 1,
		/// <summary>
		/// Indicates the persisted property may be displayed for users for comparison purposes to
		/// other settings, but may not be modified.
		/// </summary>
		ReadOnly = 1 << 2,
		/// <summary>
		/// Indicates the persisted property may not be displayed or changed.
		/// </summary>
		Hidden = 1 << 3
	}
}
