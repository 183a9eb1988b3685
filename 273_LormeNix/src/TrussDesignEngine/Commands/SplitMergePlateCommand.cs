/*
 * Abstract command whose identifier is fixed to SplitMergePlate. CanExecute and Execute both take
 * only the frame and a plated connection, and subclasses supply all the behaviour.
 */
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class SplitMergePlateCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.SplitMergePlate;

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, IPlatedConnection plate);
		public abstract bool Execute(IModeledTrussFrame trussFrame, IPlatedConnection plate);
	}
}
