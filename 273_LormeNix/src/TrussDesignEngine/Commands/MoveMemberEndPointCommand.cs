/*
 * Abstract command whose identifier is fixed to MoveMemberEndPoint. Execute receives the member, a
 * start flag and the new point.
 */
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class MoveMemberEndPointCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.MoveMemberEndPoint; }
		}

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember member, bool start);
		public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, bool start, Point2D modifiedPoint);

		/// <summary>
		/// The base version returns the selection point unchanged. Subclasses can override it to
		/// adjust the point.
		/// </summary>
		public virtual Point2D SnapSelectionPoint(IModeledTrussFrame trussFrame, Point2D selectionPt)
		{
			return selectionPt;
		}
	}
}
