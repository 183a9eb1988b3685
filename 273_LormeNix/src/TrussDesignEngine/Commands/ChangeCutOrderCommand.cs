/*
 * Abstract command whose identifier is fixed to ChangeCutOrder and whose check and action are left
 * to subclasses; both take a start flag and an Increase or Decrease choice.
 */
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class ChangeCutOrderCommand : TrussDesignEngineCommand
	{
		public enum CutOrderChangeType
		{
			Increase,
			Decrease
		}

		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.ChangeCutOrder; }
		}

		/// <summary>
		/// CanExecute takes the same four arguments as Execute, so a caller can test the exact
		/// request before running it.
		/// </summary>
		public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember member, bool start, CutOrderChangeType changeType);
		public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, bool start, CutOrderChangeType changeType);
	}
}
