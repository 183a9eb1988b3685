using LormeNix.Geometry;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using System.Collections.Generic;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Defines the interface for an input web member command.
	/// </summary>
	public abstract class InputWebMemberCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// Gets the current command id
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.InputWebMember; }
		}

        /// <summary>
        /// Support depends on both the input style and the member type. A style may work for one
        /// member type and not for another.
        /// </summary>
        public abstract bool CanExecuteInputStyle(InputCommandStyles style, TrussMemberType memberType);

        /// <summary>
		/// Executes input point to point style.
		/// </summary>
		/// <param name="trussFrame">The truss frame.</param>
		/// <param name="start">The start point.</param>
		/// <param name="end">The end point.</param>
		/// <returns>true if success</returns>
		public virtual bool ExecutePointToPoint(TrussMemberType memberType, IModeledTrussFrame trussFrame, Point2D start, Point2D end, LineLocn location, IMemberInputSettings inputSettings)
		{
			// The default fails, so a style that is not overridden reports failure without
			// touching the truss.
			return false;
		}

        /// <summary>
        /// The default leaves createdMember null even when the base call returns true. Callers must
        /// not read a created member from a true result unless this overload is overridden.
        /// </summary>
        public virtual bool ExecutePointToPoint(TrussMemberType memberType, IModeledTrussFrame trussFrame, Point2D start, Point2D end, LineLocn location, IMemberInputSettings inputSettings, out ITrussMember createdMember, bool forceAutoCutOff)
        {
			// An out parameter must be assigned before the forwarding call, and null here stands
			// for no member reported.
			createdMember = null;
            return ExecutePointToPoint(memberType, trussFrame, start, end, location, inputSettings);
        }
        /// <summary>
        /// The default ignores ignoreChordSnap and previousCreatedMember and forwards to the
        /// forceAutoCutOff overload. A subclass that needs chaining from the previous member must
        /// override this overload.
        /// </summary>
        public virtual bool ExecutePointToPoint(TrussMemberType memberType, IModeledTrussFrame trussFrame, Point2D start, Point2D end, LineLocn location, IMemberInputSettings inputSettings, out ITrussMember createdMember, bool forceAutoCutOff, bool ignoreChordSnap, ITrussMember previousCreatedMember)
		{
            // This is reassigned by the forwarded call. The assignment is still needed because the
            // language requires out values to be set on every path.
            createdMember = null;
            return ExecutePointToPoint(memberType, trussFrame, start, end, location, inputSettings, out createdMember, forceAutoCutOff);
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
		public virtual bool ExecuteParallel(TrussMemberType memberType, IModeledTrussFrame trussFrame, IMLine parallelLine, float offset,
			List<IMLine> startCutLines, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings)
        {
            return false;
        }

        /// <summary>
        /// The default forwards without a created member, so createdMember stays null whatever the
        /// result.
        /// </summary>
        public virtual bool ExecuteParallel(TrussMemberType memberType, IModeledTrussFrame trussFrame, IMLine parallelLine, float offset,
            List<IMLine> startCutLines, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings, out ITrussMember createdMember)
        {
            createdMember = null;
            return ExecuteParallel(memberType, trussFrame, parallelLine, offset, startCutLines, endCutLines, location, inputSettings);
        }

        /// <summary>
        /// The flag is dropped here. The chain runs from this overload to the out overload and then
        /// to the plain one, so overriding any level takes effect through it.
        /// </summary>
        public virtual bool ExecuteParallel(TrussMemberType memberType, IModeledTrussFrame trussFrame, IMLine parallelLine, float offset,
            List<IMLine> startCutLines, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings, bool ignoreBackgroundTrussChecks, out ITrussMember createdMember)
        {
            // Forwarding to the out overload lets a subclass that reports the created member there
            // also serve callers that pass the flag.
            return ExecuteParallel(memberType, trussFrame, parallelLine, offset, startCutLines, endCutLines, location, inputSettings, out createdMember);
        }

        /// <summary>
        /// Executes input perpendicular style.
        /// </summary>
        /// <param name="trussFrame">The truss frame.</param>
        /// <param name="start">The start point.</param>
        /// <param name="perpendicularLine">The perpnedicular line.</param>
        /// <returns>true if success</returns>
        public virtual bool ExecutePerpendicular(TrussMemberType memberType, IModeledTrussFrame trussFrame, Point2D start, IMLine perpendicularLine, LineLocn location, IMemberInputSettings inputSettings)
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
        public virtual bool ExecutePerpendicular(TrussMemberType memberType, IModeledTrussFrame trussFrame, Point2D start, IMLine perpendicularLine, LineLocn location, IMemberInputSettings inputSettings, out ITrussMember createdMember)
        {
            // Null until a subclass overrides this overload. A true result alone does not mean a
            // member is available here.
            createdMember = null;
            return ExecutePerpendicular(memberType, trussFrame, start, perpendicularLine, location, inputSettings);
        }

        /// <summary>
        /// The default discards ignoreBackgroundTrussChecks and defers to the out overload.
        /// </summary>
        public virtual bool ExecutePerpendicular(TrussMemberType memberType, IModeledTrussFrame trussFrame, Point2D start, IMLine perpendicularLine, LineLocn location, IMemberInputSettings inputSettings, bool ignoreBackgroundTrussChecks, out ITrussMember createdMember)
        {
            return ExecutePerpendicular(memberType, trussFrame, start, perpendicularLine, location, inputSettings, out createdMember);
        }

        /// <summary>
        /// Executes input point slope style.
        /// </summary>
        /// <param name="trussFrame">The truss frame.</param>
        /// <param name="start">The start point.</param>
        /// <param name="angle">The angle.</param>
        /// <returns>true if success</returns>
        public virtual bool ExecutePointSlope(TrussMemberType memberType, IModeledTrussFrame trussFrame, Point2D start, float angle,
            List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings)
        {
            return false;
        }
        /// <summary>
        /// The default drops offset. Both point-slope overloads behave identically unless this one
        /// is overridden.
        /// </summary>
        public virtual bool ExecutePointSlope(TrussMemberType memberType, IModeledTrussFrame trussFrame, Point2D start, float angle, float offset,
          List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings)
        {
            return ExecutePointSlope(memberType, trussFrame, start, angle,  endCutLines, location, inputSettings);
        }
        /// <summary>
        /// The chain runs from this overload to the offset overload and then to the base one.
        /// createdMember stays null unless a subclass fills it in.
        /// </summary>
        public virtual bool ExecutePointSlope(TrussMemberType memberType, IModeledTrussFrame trussFrame, Point2D start, float angle, float offset,
            List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings, out ITrussMember createdMember)
        {
            createdMember = null;
            return ExecutePointSlope(memberType, trussFrame, start, angle, offset, endCutLines, location, inputSettings);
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
        public virtual bool ExecuteDivision(TrussMemberType memberType, IModeledTrussFrame trussFrame, IMLine parallelLine1, IMLine parallelLine2, float division,
            List<IMLine> startCutLines, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings)
        {
            return false;
        }
        /// <summary>
        /// The default forwards to the plain division overload and reports no created member.
        /// </summary>
        public virtual bool ExecuteDivision(TrussMemberType memberType, IModeledTrussFrame trussFrame, IMLine parallelLine1, IMLine parallelLine2, float division,
            List<IMLine> startCutLines, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings, out ITrussMember createdMember)
        {
            createdMember = null;
            return ExecuteDivision(memberType, trussFrame, parallelLine1, parallelLine2, division, startCutLines, endCutLines, location, inputSettings);
        }
        /// <summary>
        /// The flag is ignored and the call forwards to the out overload. This keeps one override
        /// point for created-member reporting.
        /// </summary>
        public virtual bool ExecuteDivision(TrussMemberType memberType, IModeledTrussFrame trussFrame, IMLine parallelLine1, IMLine parallelLine2, float division,
            List<IMLine> startCutLines, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings, bool ignoreBackgroundTrussChecks, out ITrussMember createdMember)
        {
            return ExecuteDivision(memberType, trussFrame, parallelLine1, parallelLine2, division, startCutLines, endCutLines, location, inputSettings, out createdMember);
        }

		/// <summary>
		/// Snaps the selection point to where it should be for specific command input styles.
		/// </summary>
		/// <param name="trussFrame">The current modelled truss.</param>
		/// <param name="selectionPt">The point that was selected.</param>
		/// <returns>The snapped point.</returns>
		public virtual Point2D SnapSelectionPoint(IModeledTrussFrame trussFrame, Point2D selectionPt)
		{
			// The default returns the pick unchanged, so styles with no snapping rule behave as
			// plain point input.
			return selectionPt;
		}
	}
}
