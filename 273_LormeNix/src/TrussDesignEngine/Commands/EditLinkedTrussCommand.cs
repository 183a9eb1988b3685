/*
 * Abstract command whose identifier is fixed to EditLinkedTruss. CanExecute reports a
 * trussUnlinked flag through an out parameter, and Execute takes that flag back.
 */
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class EditLinkedTrussCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.EditLinkedTruss; }
		}

		public abstract bool CanExecute(IModeledTrussFrame truss, out bool trussUnlinked);
		public abstract bool Execute(IModeledTrussFrame truss, bool trussUnlinked);
	}
}
