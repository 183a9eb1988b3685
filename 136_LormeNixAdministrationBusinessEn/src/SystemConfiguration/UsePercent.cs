/*
 * Picks markup or margin percent; XmlEnum writes them to XML as the text "0" and "1", matching
 * their numbers.
 */
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	[PersistentlySerializable(Namespace = SystemConfigurationSerializationHelper.Namespace)]
	public enum UsePercent
	{
		[XmlEnum("0")]
		Markup_Percent = 0,
		[XmlEnum("1")]
		Margin_Percent = 1
	}
}
