using System.Collections.Generic;
using LormeNix.Analogs;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// A command to move a joint by some offset.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class MoveJointCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			// Sealed identifier for joint moves. Execute reads modifiedPoint differently by
			// moveType: Shift adds it as an offset to the current location, while Drag treats it
			// as the absolute target. For example, a joint at (10, 5) with modifiedPoint (2, 0)
			// lands at (12, 5) under Shift but at (2, 0) under Drag. JointReferencePoint returns
			// null when the joint has no reference point.
			get { return TrussDesignEngineCommandIdentifier.MoveJoint; }
		}

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="trussFrame">The modeled truss to move the joint in.</param>
		///<param name="joint">The joint to move.</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame trussFrame, IJoint2 joint);

		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="trussFrame">The truss entity to perform the procedures upon.</param>
		/// <param name="joint">The joint to modify.</param>
		/// <param name="modifiedPoint">The modified point.</param>
		/// <param name="moveType">The type of joint move</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame trussFrame, IJoint2 joint, Point2D modifiedPoint, JointMoveType moveType);

		/// <summary>
		/// Gets the constraints on the locations where the joint can be moved.
		/// </summary>
		/// <param name="trussFrame">The modeled truss to move the joint in.</param>
		/// <param name="joint">The joint to move.</param>
		/// <returns>An enumeration of lines representing lines and arcs.</returns>
		public abstract IEnumerable<LineSeg2D> MovementConstraints(IModeledTrussFrame trussFrame, IJoint2 joint);

		/// <summary>
		/// Returns a joint's reference point, if it exists.
		/// </summary>
		/// <param name="trussFrame">The modeled truss that contains the joint.</param>
		/// <param name="joint">The joint.</param>
		/// <returns>Returns a joint's reference point, if it exists.</returns>
		public abstract Point2D? JointReferencePoint(IModeledTrussFrame trussFrame, IJoint2 joint);

		#endregion // Methods

		#region Data

		/// <summary>
		/// Types of joint moves
		/// </summary>
		public enum JointMoveType
		{
			/// <summary>Shift joint by adding the input offset to the existing location.</summary>
			Shift,

			/// <summary>Move a joint to the specified modified location.</summary>
			Drag,
		}

		#endregion // Data
	}
}
