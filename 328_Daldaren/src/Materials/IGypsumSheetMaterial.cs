/*
 * Adds seven read-only board traits to a gypsum sheet material.
 */
namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IGypsumSheetMaterial.
	/// </summary>
	public interface IGypsumSheetMaterial : ISheetMaterial, IMaterial, IMaterialWeight
	{
        /// <summary>
        /// Each trait is a separate flag, so several may be true together.
        /// </summary>
        bool WaterResistant { get; }
        bool TypeX { get; }
        bool FoilBack { get; }
        bool SagResistant { get;  }
        bool Exterior { get; }
        bool StretchWallBoard { get; }
        bool AbuseResistant { get;  }
	}
}
