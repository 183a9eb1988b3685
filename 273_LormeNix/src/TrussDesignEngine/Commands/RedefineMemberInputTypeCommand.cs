/*
 * Abstract command whose identifier is fixed to RedefineMemberInputType that redefines a member
 * line through one of several input styles: point to point, parallel, perpendicular, point and
 * slope, or division between two lines. Each style has a chain of virtual overloads. Each longer
 * overload drops its extra arguments and calls the next shorter one, and the chain ends at a base
 * overload that returns false. A subclass that overrides one overload in a chain is reached by
 * every longer overload of that chain, while the shorter ones still return false.
 * CanExecuteInputStyle lets a caller test a style first.
 */
using System.Collections.Generic;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class RedefineMemberInputTypeCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.RedefineMemberInputType;

		public abstract bool CanExecuteInputStyle(InputCommandStyles style);

		/// <summary>
		/// This is the base of the point-to-point chain. It returns false, so the style fails
		/// unless a subclass overrides this overload or a longer one.
		/// </summary>
		public virtual bool ExecutePointToPoint(ITrussMember member, IModeledTrussFrame trussFrame, Point2D start, Point2D end)
		{
			return false;
		}
		/// <summary>
		/// Ignores location and forwards to the shorter overload.
		/// </summary>
		public virtual bool ExecutePointToPoint(ITrussMember member, IModeledTrussFrame trussFrame, Point2D start, Point2D end, LineLocn location)
		{
			return ExecutePointToPoint(member, trussFrame, start, end);
		}
		/// <summary>
		/// This is the base of the parallel chain and returns false.
		/// </summary>
		public virtual bool ExecuteParallel(ITrussMember member, IModeledTrussFrame trussFrame, IMLine parallelLine, float offset, List<IMLine> startCutLines, List<IMLine> endCutLines)
		{
			return false;
		}
		/// <summary>
		/// Drops location and forwards with the cut lines unchanged.
		/// </summary>
		public virtual bool ExecuteParallel(ITrussMember member, IModeledTrussFrame trussFrame, IMLine parallelLine, float offset, LineLocn location, List<IMLine> startCutLines, List<IMLine> endCutLines)
		{
			return ExecuteParallel(member, trussFrame, parallelLine, offset, startCutLines, endCutLines);
		}
		/// <summary>
		/// Drops ignoreBackgroundTrussChecks and forwards, so the flag has no effect unless a
		/// subclass overrides this overload.
		/// </summary>
		public virtual bool ExecuteParallel(ITrussMember member, IModeledTrussFrame trussFrame, IMLine parallelLine, float offset, LineLocn location, List<IMLine> startCutLines, List<IMLine> endCutLines, bool ignoreBackgroundTrussChecks)
		{
			return ExecuteParallel(member, trussFrame, parallelLine, offset, location, startCutLines, endCutLines);
		}
		/// <summary>
		/// This is the base of the perpendicular chain and returns false. It takes no cut lines.
		/// </summary>
		public virtual bool ExecutePerpendicular(ITrussMember member, IModeledTrussFrame trussFrame, Point2D start, IMLine perpendicularLine)
		{
			return false;
		}
		/// <summary>
		/// Drops location and forwards.
		/// </summary>
		public virtual bool ExecutePerpendicular(ITrussMember member, IModeledTrussFrame trussFrame, Point2D start, IMLine perpendicularLine, LineLocn location)
		{
			return ExecutePerpendicular(member, trussFrame, start, perpendicularLine);
		}
		/// <summary>
		/// Drops both cut line lists and forwards, so the lists are ignored unless this overload or
		/// a longer one is overridden.
		/// </summary>
		public virtual bool ExecutePerpendicular(ITrussMember member, IModeledTrussFrame trussFrame, Point2D start, IMLine perpendicularLine, LineLocn location, List<IMLine> startCutLines, List<IMLine> endCutLines)
		{
			return ExecutePerpendicular(member, trussFrame, start, perpendicularLine, location);
		}
		/// <summary>
		/// Drops ignoreBackgroundTrussChecks and forwards.
		/// </summary>
		public virtual bool ExecutePerpendicular(ITrussMember member, IModeledTrussFrame trussFrame, Point2D start, IMLine perpendicularLine, LineLocn location, List<IMLine> startCutLines, List<IMLine> endCutLines, bool ignoreBackgroundTrussChecks)
		{
			return ExecutePerpendicular(member, trussFrame, start, perpendicularLine, location, startCutLines, endCutLines);
		}
		/// <summary>
		/// This is the base of the point-slope chain and returns false. Only end cut lines appear
		/// at this level.
		/// </summary>
		public virtual bool ExecutePointSlope(ITrussMember member, IModeledTrussFrame trussFrame, Point2D start, float angle, List<IMLine> endCutLines)
		{
			return false;
		}
		/// <summary>
		/// Drops offset and forwards.
		/// </summary>
		public virtual bool ExecutePointSlope(ITrussMember member, IModeledTrussFrame trussFrame, Point2D start, float angle, float offset, List<IMLine> endCutLines)
		{
			return ExecutePointSlope(member, trussFrame, start, angle, endCutLines);
		}
		/// <summary>
		/// Drops location and forwards.
		/// </summary>
		public virtual bool ExecutePointSlope(ITrussMember member, IModeledTrussFrame trussFrame, Point2D start, float angle, float offset, LineLocn location, List<IMLine> endCutLines)
		{
			return ExecutePointSlope(member, trussFrame, start, angle, offset, endCutLines);
		}
		/// <summary>
		/// Drops startCutLines but keeps endCutLines when forwarding.
		/// </summary>
		public virtual bool ExecutePointSlope(ITrussMember member, IModeledTrussFrame trussFrame, Point2D start, float angle, float offset, LineLocn location, List<IMLine> startCutLines, List<IMLine> endCutLines)
		{
			return ExecutePointSlope(member, trussFrame, start, angle, offset, location, endCutLines);
		}
		/// <summary>
		/// This is the base of the division chain and returns false.
		/// </summary>
		public virtual bool ExecuteDivision(ITrussMember member, IModeledTrussFrame trussFrame, IMLine parallelLine1, IMLine parallelLine2, float division, List<IMLine> startCutLines, List<IMLine> endCutLines)
		{
			return false;
		}
		/// <summary>
		/// Drops location and forwards.
		/// </summary>
		public virtual bool ExecuteDivision(ITrussMember member, IModeledTrussFrame trussFrame, IMLine parallelLine1, IMLine parallelLine2, float division, LineLocn location, List<IMLine> startCutLines, List<IMLine> endCutLines)
		{
			return ExecuteDivision(member, trussFrame, parallelLine1, parallelLine2, division, startCutLines, endCutLines);
		}
		/// <summary>
		/// Drops ignoreBackgroundTrussChecks and forwards.
		/// </summary>
		public virtual bool ExecuteDivision(ITrussMember member, IModeledTrussFrame trussFrame, IMLine parallelLine1, IMLine parallelLine2, float division, LineLocn location, List<IMLine> startCutLines, List<IMLine> endCutLines, bool ignoreBackgroundTrussChecks)
		{
			return ExecuteDivision(member, trussFrame, parallelLine1, parallelLine2, division, location, startCutLines, endCutLines);
		}

		/// <summary>
		/// Returns the selection point unchanged unless a subclass overrides it.
		/// </summary>
		public virtual Point2D SnapSelectionPoint(IModeledTrussFrame trussFrame, Point2D selectionPt)
		{
			return selectionPt;
		}
	}
}
