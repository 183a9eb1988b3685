using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// Indicates the level a group can be managed at.
	/// </summary>
	public enum GroupManageLevel
	{
		/// <summary>
		/// None is zero, the value of an unset level.
		/// </summary>
		None,
		External,
		OrderTransaction,
		Structure,
		// The level from which an invoice group is system managed (part 179); appended.
		Assembly,
		// The level at which a group belongs to a system owner, not its order transaction
		// (part 119's invoice group data); appended.
		System,
		Full,
		Quote,
		SchedulingLevel
	}
}
