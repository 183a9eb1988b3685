/*
 * Abstract command whose identifier is fixed to SingleCut. CanExecute and Execute take identical
 * arguments, a start flag and a Left or Right Direction, so a caller can test the exact request
 * first.
 */
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class SingleCutCommand : TrussDesignEngineCommand
	{
		public enum Direction
		{
			Left,
			Right
		}

		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.SingleCut; }
		}

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember member, bool start, Direction direction);
		public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, bool start, Direction direction);
	}
}
