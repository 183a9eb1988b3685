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
		// The multi-point and advanced methods the general preferences tell apart.
		True,
		Multi3_60,
		Multi4_45,
		Multi5_36,
		HankinsonAndSegment,
		Segment,
		Bound2,
		/// <summary>
		/// Max sits after the real methods, as the last value.
		/// </summary>
		Max,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		OFF,
	};
}
