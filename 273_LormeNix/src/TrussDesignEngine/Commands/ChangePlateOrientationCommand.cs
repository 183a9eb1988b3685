/*
 * Abstract command whose identifier is fixed to ChangePlateOrientation. CanExecute fills out a
 * nullable orientation, a sequence of orientations and a list of float angles, and Execute applies
 * one chosen orientation to the plate.
 */
using System.Collections.Generic;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class ChangePlateOrientationCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.ChangePlateOrientation; }
		}

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, IPlatedConnection plate, out PlateOrientation? orientation, out IEnumerable<PlateOrientation> orientations, out IList<float> orientationAngles);
		public abstract bool Execute(IModeledTrussFrame trussFrame, IPlatedConnection plate, PlateOrientation orientation);
	}
}
