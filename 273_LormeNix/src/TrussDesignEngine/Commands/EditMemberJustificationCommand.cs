/*
 * Abstract command whose identifier is fixed to EditMemberJustification. The increaseJustification
 * flag picks the direction of the change, and CanExecute and Execute both receive it.
 */
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class EditMemberJustificationCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.EditMemberJustification; }
		}

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember member, bool increaseJustification);
		public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, bool increaseJustification);
	}
}
