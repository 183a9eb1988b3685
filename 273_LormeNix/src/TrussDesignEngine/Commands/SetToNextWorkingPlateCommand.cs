/*
 * Abstract command whose identifier is fixed to SetToNextWorkingPlate. CanExecute and Execute take
 * only the frame and a plated connection.
 */
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class SetToNextWorkingPlateCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.SetToNextWorkingPlate; }
		}

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, IPlatedConnection plate);
		public abstract bool Execute(IModeledTrussFrame trussFrame, IPlatedConnection plate);
	}
}
