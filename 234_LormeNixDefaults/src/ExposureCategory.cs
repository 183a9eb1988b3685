namespace LormeNix.Defaults
{
	/// <summary>
	/// Determines shed height based on building characteristics.
	/// </summary>
	public enum ExposureCategory
	{
		/// <summary>Snow loading only</summary>
		SnowLoadingOnly = 0,
		/// <summary>Suburban areas and less than 15 feet from grade</summary>
		SuburbanAreas = 1,
		/// <summary>Scattered obstructions other than trees</summary>
		ScatteredObstructions = 2,
		/// <summary>Flat and relatively open areas</summary>
		FlatOpenTerrain = 3,
		/// <summary>Radical change from lower terrain due to hills or topographical variations</summary>
		AboveTreeline = 4,
		/// <summary>For Alaska Building Code only, open field, meadow, and lake</summary>
		AlaskaOpenField = 5,
	}
}
