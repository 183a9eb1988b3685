/*
 * Abstract command whose identifier is fixed to ExtendMember. CanExecute checks only the member
 * and its start flag, while Execute also takes an ExtensionMethod and a float offset.
 */
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class ExtendMemberCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// The choice passed to Execute together with the offset.
		/// </summary>
		public enum ExtensionMethod
		{
			AlongRake,
			Horizontal,
			Vertical
		}

		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.ExtendMember; }
		}

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember member, bool start);
		public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, bool start, ExtensionMethod method, float offset);
	}
}
