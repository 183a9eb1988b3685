/*
 * Abstract command whose identifier is fixed to ChangePlateTolerance. CanExecute reports three
 * nullable tolerances for a plate.
 */
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class ChangePlateToleranceCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.ChangePlateTolerance;

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, IPlatedConnection plate, out float? fabricationTol, out float? flatPlateFabricationTol, out float? rotationalTol);
		/// <summary>
		/// Execute takes only the fabrication and rotational values; no flat-plate value is passed
		/// here.
		/// </summary>
		public abstract bool Execute(IModeledTrussFrame trussFrame, IPlatedConnection plate, float fabricationTol, float rotationalTol);
	}
}
