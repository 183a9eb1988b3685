/*
 * Picks a new header entity from the runtime type of the header style properties: the plain or the
 * truss wood wall header, else null.
 */
using Daldaren.Shared.DisplayProperties;


namespace Daldaren.Entity
{
	public static class HeaderBaseFactory
	{
		public static HeaderBase CreateHeader(Shared.DisplayProperties.HeaderStylePropertiesBase properties)
		{
			if (properties is HeaderStyleProperties)
			{
				return new WoodWallHeader();
			}
			if (properties is HeaderStylePropertiesTruss)
			{
				return new WoodWallTrussHeader();
			}
			return null;
		}
	}
}
