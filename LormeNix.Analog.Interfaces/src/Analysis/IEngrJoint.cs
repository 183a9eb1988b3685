using System.Collections.Generic;

namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// A joint of a truss's analysis model: the analog joint it stands for and its results per load case.
	/// </summary>
	public interface IEngrJoint : IJoint2
	{
		IJointType JointType { get; }
		IJoint2 OriginalJoint2 { get; }
		IList<IJntForce> JntForcesLC { get; }
		IList<IJntForces> JntForcesOP { get; }
		IList<IJntForces> JntDeflnsOP { get; }
		// The joint's fixity, its bearing's kind and the analog joints it follows (part 215's
		// analog drawing: bearing and fixity symbols).
		bool IsFixedX { get; }
		bool IsFixedY { get; }
		bool IsFixedZ { get; }
		bool IsGravityBearing { get; }
		IEngrJoint LeadAnalogJoint { get; }
		IEngrJoint MasterJoint { get; }
	}
}
