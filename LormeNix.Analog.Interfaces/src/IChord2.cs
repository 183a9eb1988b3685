using System.Collections.Generic;

namespace LormeNix.Analogs
{
	/// <summary>
	/// A chord of a truss's analog: the line of panels along a top or bottom chord, from its start
	/// joint to its end joint.
	/// </summary>
	public interface IChord2
	{
		IJoint2 StartJoint { get; }
		IJoint2 EndJoint { get; }
		IEnumerable<IPanel2> Panels { get; }
	}
}
