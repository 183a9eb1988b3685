using System;
using System.Collections.Generic;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Defines the interface for a merge truss paste command.
    /// </summary>
    public abstract class MergeTrussPasteCommand : TrussDesignEngineCommand
	{
        /// <summary>
        /// Gets the current command id
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        { get { return TrussDesignEngineCommandIdentifier.MergeTrussPaste; } }

        /// <summary>
        /// Executes the merge truss paste command.
        /// </summary>
        /// <param name="sourceTruss">The source design truss.</param>
        /// <param name="modeledTrussFrames">The selected truss frames to match.</param>
        /// <returns>true if successful</returns>
        public abstract bool Execute(IDesignTruss sourceTruss, List<IModeledTrussFrame> modeledTrussFrames, Guid jobId);

        /// <summary>
        /// Takes the same truss and frame list as Execute, without the job.
        /// </summary>
        public abstract bool CanExecute(IDesignTruss sourceTruss, List<IModeledTrussFrame> modeledTrussFrames);
    }
}
