using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Contract for moving a plated connection by a translation and a rotation angle.
	/// </summary>
	public abstract class MovePlateCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.MovePlate;

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, IPlatedConnection plate);

		/// <summary>
		/// Returns false if the command should skip the secondary step of performing the same operation on the plate's mate.
		/// </summary>
		public virtual bool ShouldUIPerformSymmetricalOperations(IModeledTrussFrame trussFrame) => true;

		/// <summary>
		/// translation is a 2D offset; rotationAngle is applied along with it.
		/// </summary>
		public abstract bool Execute(IModeledTrussFrame trussFrame, IPlatedConnection plate, Point2D translation, float rotationAngle);
	}
}
