using System.Xml.Serialization;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// The level where the binning process is split.
	/// </summary>
	[PersistentlySerializable(Namespace = SystemConfigurationSerializationHelper.Namespace)]
	public enum DistributionLevel
	{
		/// <summary>
		/// XmlSerializer writes "0" or "1", not the member name, so renaming leaves XML unchanged.
		/// </summary>
		[XmlEnum("0")]
		[LocalizableDescription("DistributionLevel_Structure", typeof(Resource))]
		Structure,
		[XmlEnum("1")]
		[LocalizableDescription("DistributionLevel_Item", typeof(Resource))]
		Item,
		// No distribution: the delivery is hidden (part 179); appended.
		[XmlEnum("2")]
		None,
		ByIndividualStructure,
		GroupItem,
		Project,
		// Over the whole transaction, which the simple projects shell's pricing view (part 156) reads; appended.
		Transaction
	}
}
