namespace LormeNix.Geometry.Utilities
{
	/// <summary>
	/// Values start at 1, so a default-initialised AngleUnit (0) matches neither member.
	/// </summary>
	public enum AngleUnit
	{
		/// <summary>
		/// The measurement of the angle is in degrees.
		/// </summary>
		Degrees = 1,

		/// <summary>
		/// The measurement of the angle is in radians.
		/// </summary>
		Radians = 2
	}
}
