/*
 * Abstract command whose identifier is fixed to EditPlateMaterial. CanExecute returns a consider
 * list and a minimum size as a pair of floats, and Execute assigns a plate material to the plated
 * connection.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class EditPlateMaterialCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.EditPlateMaterial; }
		}

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, IPlatedConnection plate, out IConsiderList considerList, out Tuple<float, float> minSize);
		public abstract bool Execute(IModeledTrussFrame trussFrame, IPlatedConnection plate, IPlate material);
	}
}
