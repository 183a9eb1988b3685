using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// A command to cut a vertical through a chord of a truss.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class CutVerticalThroughChordCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			// Sealed so that every cut-vertical implementation reports one identifier to the host.
			// Execute receives the same frame and member as CanExecute, so the member should come
			// from the frame being edited.
			get { return TrussDesignEngineCommandIdentifier.CutVerticalThroughChord; }
		}

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether a cut vertical can be added to the modeled truss for this member.
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss which contains the applied connection.</param> 
		/// <param name="member">The member to cut</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, ITrussMember member);

		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss which contains the applied connection.</param> 
		/// <param name="member">The member to cut</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, ITrussMember member);
		#endregion // Methods

	}
}
