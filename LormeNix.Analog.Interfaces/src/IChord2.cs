using System.Collections.Generic;

namespace LormeNix.Analogs
{
	/// <summary>
	/// A chord of a truss's analog: an ordered run of panels from its start joint to its end joint.
	/// </summary>
	public interface IChord2
	{
		IJoint2 StartJoint { get; }
		IJoint2 EndJoint { get; }
		IEnumerable<IPanel2> Panels { get; }
	}
}
