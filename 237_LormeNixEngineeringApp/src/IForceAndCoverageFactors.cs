namespace LormeNix.EngineeringApp
{
	/// <summary>
	/// This is a set of values that represent the configuration that allows us to determine what plates can be used and how much interference we can allow,
	/// in placing different plates for a particular connection.
	/// </summary>
	public interface IForceAndCoverageFactors
	{
		/// <summary>
		///	Minimum grip force percentage
		/// </summary>
		float Grip { get; }
		/// <summary>
		///	Minimum plate steel force percentage
		/// </summary>
		float Metal { get; }
		/// <summary>
		/// Minimum coverage percentage
		/// </summary>
		float Coverage { get; }
		/// <summary>
		///	Coverage Override (CFCI Flag aka Controlling Factor Coverage Ignore). (Should minimum coverage percentage be applied for this member - even if it is bigger then the controlling grip length?)
		/// </summary>
		float CSICoverage { get; }
	}
}
