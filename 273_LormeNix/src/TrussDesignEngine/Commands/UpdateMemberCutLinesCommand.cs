/*
 * Abstract command whose identifier is fixed to UpdateMemberCutLines that replaces the cut lines
 * at a member end. Two overloads wrap the abstract Execute: one adds a guard against an empty
 * list, and the other adds a background-check flag.
 */
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using System.Collections.Generic;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class UpdateMemberCutLinesCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.UpdateMemberCutLines; }
		}

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember member, bool start);
		public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, bool start, List<IMLine> updatedCutLines);

		/// <summary>
		/// An empty list is rejected unless permitNoCutLines is true. Because &amp;&amp;
		/// short-circuits, a list of 0 lines with the flag false gives false, and the abstract
		/// Execute is never called. A null list throws on Count.
		/// </summary>
		public virtual bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, bool start, List<IMLine> updatedCutLines, bool permitNoCutLines)
		{
			return ((updatedCutLines.Count > 0) || permitNoCutLines) && Execute(trussFrame, member, start, updatedCutLines);
		}

		/// <summary>
		/// Drops ignoreBackgroundTrussChecks and forwards to the guarded overload, so the
		/// empty-list rule still applies.
		/// </summary>
		public virtual bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, bool start, List<IMLine> updatedCutLines, bool permitNoCutLines, bool ignoreBackgroundTrussChecks)
		{
			return Execute(trussFrame, member, start, updatedCutLines, permitNoCutLines);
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
