/*
 * Abstract command whose identifier is fixed to PlatingJointResults. Execute gives its product,
 * the plating joint results for a plate, back through an out parameter.
 */
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class PlatingJointResultsCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.PlatingJointResults; }
		}

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, IPlatedConnection plate);
		public abstract bool Execute(IModeledTrussFrame trussFrame, IPlatedConnection plate, out IPlatingJointResults plateResults);
	}
}
