using System;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Defines the interface for a save job as command.
	/// </summary>
	public abstract class JobSaveAsCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// Gets the current command id
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.JobSaveAs; }
		}

		/// <summary>
		/// Saves the original job as the new job.
		/// </summary>
		/// <param name="originalJobID">The original job id</param>
		/// <param name="newJobID">The new job id</param>
		public abstract bool Execute(Guid originalJobID, Guid newJobID);

        /// <summary>
        /// Takes no arguments, so the answer cannot depend on which jobs are passed to Execute.
        /// </summary>
        public abstract bool CanExecute();
    }
}
