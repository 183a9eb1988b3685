using System.Collections.Generic;

using LormeNix.Analogs;
using LormeNix.DisplayProperties;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.Foundation.Utilities;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// A command to add or remove panel points on a chord segment.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class ChangePanelPointsCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			// Sealed so every subclass reports the same identifier; the host maps this value back
			// to the command type, so two commands sharing one identifier would be
			// indistinguishable. The panel point overloads that also take a location are virtual
			// and return false here, so a subclass that overrides only the abstract members
			// reports them as unavailable rather than throwing. CanAddVerticalAtJoint gives
			// isVerticalDown through an out parameter, so an implementation must assign it on
			// every path, including a false return, and callers should read it only after a true
			// result.
			get { return TrussDesignEngineCommandIdentifier.ChangePanelPoints; }
		}

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss frame.</param> 
		/// <param name="chordSegment">Chord Segment.</param>
		/// <param name="addPanelPoint">Add Panel Point.</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, IChordSegment chordSegment, bool addPanelPoint);

		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="modeledTrussFrame">The truss entity to perform the procedures upon.</param>
		/// <param name="chordSegment">Chord Segment.</param>
		/// <param name="addPanelPoint">Add Panel Point.</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, IChordSegment chordSegment, bool addPanelPoint);

		/// <summary>
		/// Determines whether the vertical points at the joint can be changed or not
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss frame.</param>
		/// <param name="chordSegments">Chord Segments that at the joint in question.</param>
		/// <param name="joint">The joint at which a panel point needs to be changed.</param>
		/// <param name="isVerticalDown">Whether the panel point is to be added above or below.</param>
		/// <returns>True if the vertical points can be changed; otherwise false.</returns>
		public abstract bool CanAddVerticalAtJoint(IModeledTrussFrame modeledTrussFrame, List<IChordSegment> chordSegments, IJoint2 joint, out bool isVerticalDown);

		/// <summary>
		/// Adds a verticals at the point if possible
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss frame.</param>
		/// <param name="chordSegments">Chord Segments that at the joint in question.</param>
		/// <param name="joint">The joint at which a panel point needs to be changed.</param>
		/// <returns>True if the vertical points were successfully added; otherwise false.</returns>
		public abstract bool AddVerticalAtJoint(IModeledTrussFrame modeledTrussFrame, List<IChordSegment> chordSegments, IJoint2 joint);

		#endregion // Methods

		#region Deprecated

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss frame.</param> 
		/// <param name="chordSegment">Chord Segment.</param>
		/// <param name="addPanelPoint">Add Panel Point.</param>
		/// <param name="location">Location.</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public virtual bool CanExecute(IModeledTrussFrame modeledTrussFrame, IChordSegment chordSegment, bool addPanelPoint, Point2D location) { return false; }

		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="modeledTrussFrame">The truss entity to perform the procedures upon.</param>
		/// <param name="chordSegment">Chord Segment.</param>
		/// <param name="addPanelPoint">Add Panel Point.</param>
		/// <param name="location">Location.</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public virtual bool Execute(IModeledTrussFrame modeledTrussFrame, IChordSegment chordSegment, bool addPanelPoint, Point2D location) { return false; }

		#endregion

		#region Interface

		/// <summary>
		/// Defines a chord Segment
		/// </summary>
		public interface IChordSegment
		{
			/// <summary>
			/// Start Point
			/// </summary>
			Point2D Start { get; }

			/// <summary>
			/// End Point
			/// </summary>
			Point2D End { get; }
		}

		/// <summary>
		/// Gets the chord Segments that are available at a joint or at a point directly
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss frame.</param> 
		/// <returns>Chord Segments in the region.</returns>
		public abstract List<IChordSegment> GetChordSegments(IModeledTrussFrame modeledTrussFrame);
		#endregion
	}
}
