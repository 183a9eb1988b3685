namespace LormeNix.EngineeringApp
{
	/// <summary>
	/// This is a set of rules used to configure the connector engine.
	/// </summary>
	public interface IJointMemberRules
	{
		/// <summary>
		/// Rules for one member of a joint, identified by MemberCode.
		/// </summary>
		string MemberCode { get; }
		bool ReduceGripArea { get; }
		/// <summary>
		/// Numbers select the engine routines used for setup, grip and plate metal checks of this
		/// member.
		/// </summary>
		short SetupRoutineNumber { get; }
		short GripRoutineNumber { get; }
		short MetalRoutineNumber { get; }
		/// <summary>
		/// This is a set of values that represent the configuration that allows us to determine what plates can be used and how much interference we can allow,
		/// in placing different plates for a particular connection, applied when the force is calculated in tension.
		/// </summary>
		IForceAndCoverageFactors TensionFactors { get; }
		/// <summary>
		/// This is a set of values that represent the configuration that allows us to determine what plates can be used and how much interference we can allow,
		/// in placing different plates for a particular connection, applied when the force is calculated in compression.
		/// </summary>
		IForceAndCoverageFactors CompressionFactors { get; }
	}
}
