/*
 * Gives inventory gypsum sheets the same seven read-only traits, by name, as IGypsumSheetMaterial.
 */
namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IInventoryGypsumSheetMaterial.
	/// </summary>
	public interface IInventoryGypsumSheetMaterial : IInventorySheetMaterial, 
		IInventoryMaterial, IMaterialWeight
	{
        /// <summary>
        /// Keep names matching IGypsumSheetMaterial when adding or renaming traits.
        /// </summary>
        bool WaterResistant { get; }
        bool TypeX { get; }
        bool FoilBack { get; }
        bool SagResistant { get; }
        bool Exterior { get; }
        bool StretchWallBoard { get; }
        bool AbuseResistant { get; }
	}
}
