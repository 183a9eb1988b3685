using LormeNix.Geometry;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using System.Collections.Generic;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Base contract for drawing an attic member on a modeled truss frame. Every input style
    /// defaults to doing nothing and returning false, so a subclass only overrides the styles it
    /// supports and reports them through CanExecuteInputStyle.
    /// </summary>
    public abstract class InputAtticMemberCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Selects which kind of attic member an Execute call draws. The same input styles serve
        /// both kinds.
        /// </summary>
        public enum AtticMemberType
        {
            CollarTie,
            AtticWall
        }

        /// <summary>
        /// Sealed so every subclass reports the same identifier. The caller can then map the
        /// identifier back to this contract.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.InputAtticMember;

        /// <summary>
        /// Callers should check this before calling an Execute method. A style that is not
        /// overridden still compiles and runs, but it returns false.
        /// </summary>
        public abstract bool CanExecuteInputStyle(InputCommandStyles style);

        /// <summary>
        /// Executes input point to point style.
        /// </summary>
        /// <param name="trussFrame">The truss frame.</param>
        /// <param name="start">The start point.</param>
        /// <param name="end">The end point.</param>
        /// <returns>true if success</returns>
        public virtual bool ExecutePointToPoint(AtticMemberType atticMemberType, IModeledTrussFrame trussFrame, Point2D start, Point2D end, LineLocn location, IMemberInputSettings inputSettings)
        {
            // The default fails so that an unsupported style reports failure instead of silently
            // changing the truss.
            return false;
        }

        /// <summary>
        /// Executes input parallel style.
        /// </summary>
        /// <param name="trussFrame">The truss frame.</param>
        /// <param name="parallelLine">The parallel line.</param>
        /// <param name="offset">The offset distance.</param>
        /// <param name="startCutLines">the collection of cut lines to cut the start.</param>
        /// <param name="endCutLines">the collection of cut lines to cut the end.</param>
        /// <returns>true if success</returns>
        public virtual bool ExecuteParallel(AtticMemberType atticMemberType, IModeledTrussFrame trussFrame, IMLine parallelLine, float offset,
            List<IMLine> startCutLines, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings)
        {
            return false;
        }
        /// <summary>
        /// The default drops ignoreBackgroundTrussChecks and forwards to the shorter overload. A
        /// subclass that honours the flag must override this overload itself.
        /// </summary>
        public virtual bool ExecuteParallel(AtticMemberType atticMemberType, IModeledTrussFrame trussFrame, IMLine parallelLine, float offset,
           List<IMLine> startCutLines, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings, bool ignoreBackgroundTrussChecks)
        {
            // Forwarding to the shorter overload means a subclass that overrides only that
            // overload still works through this entry point.
            return ExecuteParallel(atticMemberType, trussFrame, parallelLine, offset, startCutLines, endCutLines, location, inputSettings);
        }

        /// <summary>
        /// Executes input perpendicular style.
        /// </summary>
        /// <param name="trussFrame">The truss frame.</param>
        /// <param name="start">The start point.</param>
        /// <param name="perpendicularLine">The perpnedicular line.</param>
        /// <returns>true if success</returns>
        public virtual bool ExecutePerpendicular(AtticMemberType atticMemberType, IModeledTrussFrame trussFrame, Point2D start, IMLine perpendicularLine, LineLocn location, IMemberInputSettings inputSettings)
        {
            return false;
        }

        /// <summary>
        /// Executes input perpendicular style.
        /// </summary>
        /// <param name="trussFrame">The truss frame.</param>
        /// <param name="start">The start point.</param>
        /// <param name="perpendicularLine">The perpnedicular line.</param>
        /// <returns>true if success</returns>
        public virtual bool ExecutePerpendicular(AtticMemberType atticMemberType, IModeledTrussFrame trussFrame, Point2D start, IMLine perpendicularLine, LineLocn location, IMemberInputSettings inputSettings, bool ignoreBackgroundTrussChecks)
        {
            // The flag is discarded here, so background truss checks run or not exactly as the
            // shorter overload decides.
            return ExecutePerpendicular(atticMemberType, trussFrame, start, perpendicularLine, location, inputSettings);
        }

        /// <summary>
        /// Executes input point slope style.
        /// </summary>
        /// <param name="trussFrame">The truss frame.</param>
        /// <param name="start">The start point.</param>
        /// <param name="angle">The angle.</param>
        /// <param name="endCutLines">the collection of cut lines to cut the end.</param>
        /// <returns>true if success</returns>
        public virtual bool ExecutePointSlope(AtticMemberType atticMemberType, IModeledTrussFrame trussFrame, Point2D start, float angle,
            List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings)
        {
            return false;
        }
        /// <summary>
        /// The default ignores offset. With offset 12 and offset 0 it draws the same member unless
        /// a subclass overrides this overload.
        /// </summary>
        public virtual bool ExecutePointSlope(AtticMemberType atticMemberType, IModeledTrussFrame trussFrame, Point2D start, float angle, float offset,
          List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings)
        {
            return ExecutePointSlope(atticMemberType, trussFrame, start, angle, endCutLines, location, inputSettings);
        }

        /// <summary>
        /// Executes input division style.
        /// </summary>
        /// <param name="trussFrame">The truss frame.</param>
        /// <param name="parallelLine1">The first parallel line.</param>
        /// <param name="parallelLine2">The second parallel line.</param>
        /// <param name="division">The division.</param>
        /// <param name="startCutLines">the collection of cut lines to cut the start of the member.</param>
        /// <param name="endCutLines">the collection of cut lines to cut the end of the member.</param>
        /// <returns>true if success</returns>
        public virtual bool ExecuteDivision(AtticMemberType atticMemberType, IModeledTrussFrame trussFrame, IMLine parallelLine1, IMLine parallelLine2, float division,
            List<IMLine> startCutLines, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings)
        {
            return false;
        }
        /// <summary>
        /// Same forwarding rule as the other overloads: the flag is dropped unless this overload is
        /// overridden.
        /// </summary>
        public virtual bool ExecuteDivision(AtticMemberType atticMemberType, IModeledTrussFrame trussFrame, IMLine parallelLine1, IMLine parallelLine2, float division,
            List<IMLine> startCutLines, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings, bool ignoreBackgroundTrussChecks)
        {
            return ExecuteDivision(atticMemberType, trussFrame, parallelLine1, parallelLine2, division, startCutLines, endCutLines, location, inputSettings);
        }

        /// <summary>
        /// Snaps the selection point to where it should be for specific command input styles.
        /// </summary>
        /// <param name="trussFrame">The current modelled truss.</param>
        /// <param name="selectionPt">The point that was selected.</param>
        /// <returns>The snapped point.</returns>
        public virtual Point2D SnapSelectionPoint(IModeledTrussFrame trussFrame, Point2D selectionPt)
        {
            // By default the selected point is returned unchanged. Input styles with no snapping
            // rule therefore use the raw pick.
            return selectionPt;
        }
    }
}
