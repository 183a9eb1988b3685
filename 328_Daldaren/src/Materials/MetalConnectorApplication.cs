/*
 * Connector application kinds with explicit values 0 to 4. DisplayConnectorString tags each one
 * with the Strings.ID of its localized label, and the Strings alias points at
 * Daldaren.LocalizedStrings.Strings.
 */
using Daldaren.Objects.AttributeObjects;
using Daldaren.LocalizedStrings;
using Strings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Materials
{
	public enum MetalConnectorApplication
	{
		[DisplayConnectorString(Strings.ID.MM_Text_StrapTies)]
		Strap = 0,
		[DisplayConnectorString(Strings.ID.MM_Text_FaceMount)]
		FaceMount = 1,
		[DisplayConnectorString(Strings.ID.MM_Text_TopFlange)]
		TopFlange = 2,
		[DisplayConnectorString(Strings.ID.MM_Text_Miscellaneous)]
		Miscellaneous = 3,
		[DisplayConnectorString(Strings.ID.MM_Text_WallBracing)]
		WallStripBracing = 4
	}
}
