namespace LormeNix.Defaults
{
	/// <summary>
	/// The various analog methods which a preference can be set to use.
	/// </summary>
	public enum AnalogMethod
	{
		SinglePoint,
		MultiPoint,
		Advanced,
		AdvancedWithApplicableSystemEffects,
		AdvancedStiffness,
		/// <summary>
		/// Max sits after the real methods, as the last value.
		/// </summary>
		Max,
	};
}
