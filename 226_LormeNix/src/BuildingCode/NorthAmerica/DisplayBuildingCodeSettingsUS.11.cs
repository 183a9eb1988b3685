/*
 * Declares a private enum of four occupancy categories, each member noted with a roman numeral.
 */
namespace LormeNix.BuildingCode.NorthAmerica
{
	public partial class DisplayBuildingCodeSettingsUS : DisplayBuildingCodeSettingsNA
	{
		private enum USOccupancyCategory
		{
			Agricultural,       // I
			Residential,        // II
			Commercial,         // III
			Essential           // IV
		}
	}
}
