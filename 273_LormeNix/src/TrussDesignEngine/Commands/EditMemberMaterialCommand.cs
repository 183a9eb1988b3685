/*
 * Abstract command whose identifier is fixed to EditMemberMaterial. CanExecute returns a member
 * material through an out parameter, and Execute applies a member material to the given member.
 */
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class EditMemberMaterialCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.EditMemberMaterial; }
		}

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember member, out ITrussMemberMaterial memberMaterial);
		public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, ITrussMemberMaterial memberMaterial);
	}
}
