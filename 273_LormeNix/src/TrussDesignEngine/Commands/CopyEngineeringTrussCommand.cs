using System;

using LormeNix.ModeledTruss;


namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// This command copies a new engineering truss or other non-modeled truss type.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class CopyEngineeringTrussCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.CopyEngineeringTruss; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="existingTruss">The existing truss that is about to be altered (or that was just altered). Causes it to be on the undo stack if the command is successful.</param>
		/// <param name="newName">The new name of the truss to copy.</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IDesignTruss existingTruss, string newName);

		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="existingTruss">The truss entity to copy.</param>
		/// <param name="newName">The new name of the truss to copy.</param>
		/// <param name="jobId">The id of the job that truss resides in.</param>
		/// <param name="copyOfTruss">(OUT) The copy of the truss that was created</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public virtual bool Execute(IDesignTruss existingTruss, string newName, Guid jobId, out IDesignTruss copyOfTruss)
		{
			// The out parameter must be assigned before returning, so this base version sets it to
			// null; callers must check the result before using the copy.
			copyOfTruss = null;

			// A subclass that does not override this overload makes every copy attempt fail rather
			// than throw.
			return false;
		}

		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="existingTruss">The truss entity to copy.</param>
		/// <param name="newName">The new name of the truss to copy.</param>
		/// <param name="jobId">The id of the job that truss resides in.</param>
		/// <param name="trussID">The desired new ID of the truss</param>
		/// <param name="copyOfTruss">(OUT) The copy of the truss that was created</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public virtual bool Execute(IDesignTruss existingTruss, string newName, Guid jobId, Guid trussID, out IDesignTruss copyOfTruss)
		{
			// The desired ID is dropped here and the ID-less overload runs, so a subclass must
			// override this overload itself for trussID to have any effect.
			return Execute(existingTruss, newName, jobId, out copyOfTruss);
		}

		#endregion // Methods
	}
} // LormeNix.TrussDesignEngine.Commands
