/*
 * Abstract command whose identifier is fixed to EditMaterial. CanExecute supplies a consider list
 * for a piece through an out parameter, and Execute assigns a chosen material to that piece.
 */
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class EditMaterialCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.EditMaterial; }
		}

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, IPiece materialEntity, out IConsiderList considerList);
		public abstract bool Execute(IModeledTrussFrame trussFrame, IPiece materialEntity, IMaterial material);
	}
}
