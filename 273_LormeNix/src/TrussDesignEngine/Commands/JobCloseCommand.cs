/*
 * Abstract command that closes the job with the given ID, with CommandID sealed to JobClose.
 */
using System;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class JobCloseCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.JobClose;
        public abstract bool Execute(Guid jobID);
        public abstract bool CanExecute();
    }
}
