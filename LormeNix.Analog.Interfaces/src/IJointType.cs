using System;

namespace LormeNix.Analogs
{
	/// <summary>
	/// The kind of an analog joint, as flags (splice, bearing, physical, …); a joint's copy clones it.
	/// </summary>
	public interface IJointType : ICloneable
	{
		bool IsSplice { get; }
		bool IsBearing { get; }
		bool IsPhysical { get; }
		// Read by the North American truss helper (part 189).
		bool IsFictitious { get; }
	}
}
