/*
 * Abstract command whose identifier is fixed to ToggleRetainedFailedPlate. CanExecute and Execute
 * take only the frame and a plated connection, and subclasses supply all the behaviour.
 */
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class ToggleRetainedFailedPlateCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.ToggleRetainedFailedPlate;

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, IPlatedConnection plate);
		public abstract bool Execute(IModeledTrussFrame trussFrame, IPlatedConnection plate);
	}
}
