/*
 * Abstract command whose identifier is fixed to ChangeJointLockStatus. CanExecute hands back a
 * nullable lock status through an out parameter, while Execute needs a concrete, non-null status.
 */
using LormeNix.Analogs;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class ChangeJointLockStatusCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.ChangeJointLockStatus;

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, IJoint2 joint, out JointLockStatus? lockStatus);
		public abstract bool Execute(IModeledTrussFrame trussFrame, IJoint2 joint, JointLockStatus lockStatus);
	}
}
