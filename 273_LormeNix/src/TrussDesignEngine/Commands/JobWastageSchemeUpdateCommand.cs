using System;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Defines the interface for modifying a job's wastage schemes.
	/// </summary>
	public abstract class JobWastageSchemeUpdateCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// Gets the current command id
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.JobWastageSchemeUpdate; }
		}

		/// <summary>
		/// Assigns/removes wastage scheme(s) from a job and persists the changes.
		/// (If only Cost wastage scheme is required, just pass it in using <paramref name="costWastageSchemeId"/>.<br/> 
		/// Will be recalculating job costs thereafter.)
		/// </summary>
		/// <param name="jobID">Job to update</param>
		/// <param name="costWastageSchemeId">Cost Wastage Scheme ID. If NULL, removes any applied Cost Wastage Scheme from <paramref name="jobID"/></param>
		/// <param name="lengthRoundingWastageSchemeId">Length Rounding Wastage Scheme ID. If NULL, removes any applied Length Rounding Wastage Scheme from <paramref name="jobID"/></param>
		public abstract bool Execute(Guid jobID, Guid? costWastageSchemeId, Guid? lengthRoundingWastageSchemeId);

        /// <summary>
        /// Takes no arguments, so the answer cannot depend on the job or schemes passed to Execute.
        /// </summary>
        public abstract bool CanExecute();
    }
}
