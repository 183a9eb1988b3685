using System.Collections.Generic;
using LormeNix.Analogs;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Sets a joints cut type if applicable.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class ChangeJointCutTypeCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.ChangeJointCutType; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the joint upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="trussFrame">The truss frame which contains the joint.</param> 
		/// <param name="joint">The joint to apply the cut type to.</param>
		/// <param name="cutType">The current cut type of the joint.</param>
		/// <param name="cutTypes">The list of cut types that can be applied to this joint.</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame trussFrame, IJoint2 joint, out string cutType, out IEnumerable<string> cutTypes);

		/// <summary>
		/// Executes the command
		/// </summary>
		///  <param name="trussFrame">The truss frame which contains the joint.</param> 
		/// <param name="joint">The joint to apply the cut type to.</param>
		/// <param name="cutType">The cut type to apply.</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame trussFrame, IJoint2 joint, string cutType);

		#endregion // Methods
	}
}
