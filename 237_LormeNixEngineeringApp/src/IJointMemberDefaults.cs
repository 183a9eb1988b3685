namespace LormeNix.EngineeringApp
{
	/// <summary>
	/// This is a set of values that represent the defaults for a Joint's Member.
	/// </summary>
	public interface IJointMemberDefaults
	{
		/// <summary>
		/// Index on which these settings apply
		/// </summary>
		string Code { get; }
		/// <summary>
		/// Setting that determines if the engine is allowed to reduce the grip area
		/// </summary>
		bool ReduceGripArea { get; }
		/// <summary>
		/// Indicates the preferal orientation to be assigned to perimeter violations.
		/// </summary>
		int PerimeterViolationPreference { get; }
		/// <summary>
		/// Tolerance used with PerimeterViolationPreference when a member's plate may cross the
		/// member perimeter.
		/// </summary>
		float PerimeterViolationTolerance { get; }
	}
}
