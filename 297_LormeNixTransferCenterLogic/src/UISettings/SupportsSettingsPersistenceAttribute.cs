using System;

namespace LormeNix.TransferCenter.Logic.UISettings
{
	/// <summary>
	/// This is a base attribute which classes can specify so that UI settings information
	/// can be persisted for controls which are members of the class.  Normally, you should
	/// use a derived class, e.g. <see cref="SupportsAddressViewSettingsPersistenceAttribute"/>.
	/// </summary>
	abstract class SupportsSettingsPersistenceAttribute : Attribute
	{
		/// <summary>
		/// Each view's attribute registers its sub-groups and items here;
		/// RegisterKnownGroupsAndItems calls this on every view type it lists.
		/// </summary>
		internal abstract void RegisterUISettings(SettingsGroup group);
	}
}
