namespace LormeNix.Defaults
{
	/// <summary>
	/// Exposure to the elements.
	/// </summary>
	public enum ThermalFactor
	{
		/// <summary>Other snow loadings</summary>
		ASCE_Other = 0,
		/// <summary>For locations where the temperature is just below freezing and no alternate temperature data is available</summary>
		ASCE_JustBelowFreezing = 2,
		/// <summary>For locations where the temperature is just above freezing and no alternate temperature data is available</summary>
		ASCE_JustAboveFreezing = 1,
		/// <summary>Continuously heated buildings</summary>
		ASCE_ContinuouslyHeated = 3,
		/// <summary>For locations where the temperature is intentionally kept below freezing</summary>
		ASCE_IntentionallyBelowFreezing = 4
	}
}
