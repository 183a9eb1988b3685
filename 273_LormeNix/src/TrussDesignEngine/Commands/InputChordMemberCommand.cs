using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using System.Collections.Generic;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Command used to place a truss chord or stacked chord member using various input constructs.
    /// </summary>
    public abstract class InputChordMemberCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if a chord member can be input based on the passed input modeling style. 
        /// </summary>
        /// <param name="style">Input style flag</param>
        /// <returns>True if a new chord member can be input</returns>
        public abstract bool CanExecuteInputStyle(InputCommandStyles style);
        #region Abstract Overloaded Execute Methods
        /// <summary>
        /// Executes the command to construct a new chord member in the passed
        /// truss frame between two points.
        /// </summary>
        /// <param name="chordMemberType">Enumeration indicating if the member is a top or bottom chord</param>
        /// <param name="trussFrame">Modeled truss frame</param>
        /// <param name="start">The start point</param>
        /// <param name="end">The end point</param>
        /// <param name="location">Location in which the member is to be placed</param>
        /// <param name="inputSettings">
        /// Member input settings leveraged by the added member.
        /// </param>
        /// <returns></returns>
        public virtual bool ExecutePointToPoint(ChordMemberType chordMemberType, IModeledTrussFrame trussFrame, Point2D start, Point2D end, LineLocn location, IMemberInputSettings inputSettings)
        {
            // Default returns false and adds no member. Whether point-to-point input is available
            // depends entirely on a subclass overriding this.
            return false;
        }


        /// <summary>
        /// Executes the command to construct a new chord member in the passed
        /// truss frame parallel to the parallelLine input.
        /// </summary>
        /// <param name="chordMemberType">Enumeration indicating if the member is a top or bottom chord</param>
        /// <param name="trussFrame">Modeled truss frame</param>
        /// <param name="parallelLine">
        /// Non-null line parallel to the member to be constructed and used for
        /// determination of some locational properties of the new member.
        /// </param>
        /// <param name="startCutLines">
        /// Non-null list of lines designating the cut location for the member
        /// being constructed. If the member is to be cut normally, the list will
        /// contain a single line to which the member is to be cut. For a mitered
        /// Once of these members can be passed: start-cut line defining the start
        /// of this member when drawn, but too short to complete the member, or a
        /// extension distance identifying the amount by which to extend this member
        /// to complete the member. The same is true for the end of the member. Any
        /// additional lines will create additional pitchbreaks in the chord
        /// member if there are subsequent chord members; this is true for 
        /// per-cuts and post-cuts.
        /// </param>
        /// <param name="endCutLines">
        /// Same as the startCutLines, but for the end of the placed member.
        /// </param>
        /// <param name="location">Location in which the member is to be placed</param>
        /// <param name="inputSettings">
        /// Member input settings leveraged by the added member.
        /// </param>
        /// <returns></returns>
        public virtual bool ExecuteParallel(ChordMemberType chordMemberType, IModeledTrussFrame trussFrame, IMLine parallelLine, float offset, List<IMLine> startCutLines, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings)
        {
            // Default returns false and adds no member. Note that offset is not described in the
            // doc comment above.
            return false;
        }


        /// <summary>
        /// Executes the command to construct a new chord member in the passed
        /// truss frame parallel to the parallelLine input.
        /// </summary>
        /// <param name="chordMemberType">Enumeration indicating if the member is a top or bottom chord</param>
        /// <param name="trussFrame">Modeled truss frame</param>
        /// <param name="parallelLine">
        /// Non-null line parallel to the member to be constructed and used for
        /// determination of some locational properties of the new member.
        /// </param>
        /// <param name="startCutLines">
        /// Non-null list of lines designating the cut location for the member
        /// being constructed. If the member is to be cut normally, the list will
        /// contain a single line to which the member is to be cut. For a mitered
        /// Once of these members can be passed: start-cut line defining the start
        /// of this member when drawn, but too short to complete the member, or a
        /// extension distance identifying the amount by which to extend this member
        /// to complete the member. The same is true for the end of the member. Any
        /// additional lines will create additional pitchbreaks in the chord
        /// member if there are subsequent chord members; this is true for 
        /// per-cuts and post-cuts.
        /// </param>
        /// <param name="endCutLines">
        /// Same as the startCutLines, but for the end of the placed member.
        /// </param>
        /// <param name="location">Location in which the member is to be placed</param>
        /// <param name="inputSettings">
        /// Member input settings leveraged by the added member.
        /// </param>
        /// <param name="ignoreBackgroundTrussChecks">
        /// Flag indicating whether or not the truss checks should skip checks against the tributary linear members
        /// </param>
        /// <returns></returns>
        public virtual bool ExecuteParallel(ChordMemberType chordMemberType, IModeledTrussFrame trussFrame, IMLine parallelLine, float offset, List<IMLine> startCutLines, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings, bool ignoreBackgroundTrussChecks)
        {
            // The default drops ignoreBackgroundTrussChecks and calls the shorter overload. Unless
            // this overload is overridden, the flag has no effect.
            return ExecuteParallel(chordMemberType, trussFrame, parallelLine, offset, startCutLines, endCutLines, location, inputSettings);
        }


        /// <summary>
        /// Executes the command to construct a new chord member in the passed
        /// truss frame perpendicular to the perpendicularLine input.
        /// </summary>
        /// <param name="chordMemberType">Enumeration indicating if the member is a top or bottom chord</param>
        /// <param name="trussFrame">Modeled truss frame</param>
        /// <param name="start">
        /// A reference point used to determine the angular context for the resulting
        /// placed member and determine the side of the perpendicularLine to be used.
        /// </param>
        /// <param name="perpendicularLine">
        /// Non-null line perpendicular to the member to be constructed and used for
        /// determination of some locational properties of the new member.
        /// </param>
        /// <param name="location">Location in which the member is to be placed</param>
        /// <param name="inputSettings">
        /// Member input settings leveraged by the added member.
        /// </param>
        /// <returns></returns>
        public virtual bool ExecutePerpendicular(ChordMemberType chordMemberType, IModeledTrussFrame trussFrame, Point2D start, IMLine perpendicularLine, LineLocn location, IMemberInputSettings inputSettings)
        {
            // Default returns false and adds no member.
            return false;
        }


        /// <summary>
        /// Executes the command to construct a new chord member in the passed
        /// truss frame perpendicular to the perpendicularLine input.
        /// </summary>
        /// <param name="chordMemberType">Enumeration indicating if the member is a top or bottom chord</param>
        /// <param name="trussFrame">Modeled truss frame</param>
        /// <param name="start">
        /// A reference point used to determine the angular context for the resulting
        /// placed member and determine the side of the perpendicularLine to be used.
        /// </param>
        /// <param name="perpendicularLine">
        /// Non-null line perpendicular to the member to be constructed and used for
        /// determination of some locational properties of the new member.
        /// </param>
        /// <param name="location">Location in which the member is to be placed</param>
        /// <param name="inputSettings">
        /// Member input settings leveraged by the added member.
        /// </param>
        /// <param name="ignoreBackgroundTrussChecks">
        /// Flag indicating whether the placement checks should ignore the non-member truss frame objects or treat them as obstacle
        /// </param>
        /// <returns></returns>
        public virtual bool ExecutePerpendicular(ChordMemberType chordMemberType, IModeledTrussFrame trussFrame, Point2D start, IMLine perpendicularLine, LineLocn location, IMemberInputSettings inputSettings, bool ignoreBackgroundTrussChecks)
        {
            // The default drops ignoreBackgroundTrussChecks and forwards to the shorter overload,
            // so the flag is ignored unless this overload is overridden.
            return ExecutePerpendicular(chordMemberType, trussFrame, start, perpendicularLine, location, inputSettings);
        }


        /// <summary>
        /// Executes the command to construct a new chord member in the passed
        /// truss frame directed at a slope specified by the input angle.
        /// </summary>
        /// <param name="chordMemberType">Enumeration indicating if the member is a top or bottom chord</param>
        /// <param name="trussFrame">Modeled truss frame</param>
        /// <param name="start">A reference point on the to-be-constructed member.</param>
        /// <param name="angle">A angle indicating the intended angle of the member to be input. The angle is IAC.</param>
        /// <param name="endCutLines">
        /// Non-null list of lines designating the cut location for the member
        /// being constructed. The member to be cut normally, the list will
        /// contain a single line to which the member is to be cut. For a mitered
        /// cut, the same defaults are applied as listed in the described earlier,
        /// but any additional lines will create additional pitchbreaks in the chord
        /// member if there are subsequent chord members.
        /// </param>
        /// <param name="location">Location in which the member is to be placed</param>
        /// <param name="inputSettings">
        /// Member input settings leveraged by the added member.
        /// </param>
        /// <returns></returns>
        public virtual bool ExecutePointSlope(ChordMemberType chordMemberType, IModeledTrussFrame trussFrame, Point2D start, float angle, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings)
        {
            // Default returns false and adds no member.
            return false;
        }


        /// <summary>
        /// Executes the command to construct a new chord member in the passed
        /// truss frame with the specified slope and offset.
        /// </summary>
        /// <param name="chordMemberType">Enumeration indicating if the member is a top or bottom chord</param>
        /// <param name="trussFrame">Modeled truss frame</param>
        /// <param name="start">A reference point on the to-be-constructed member.</param>
        /// <param name="angle">A angle indicating the intended angle of the member to be input. The angle is IAC.</param>
        /// <param name="offset">If non-zero, a offset distance for the member to be input. The offset is perpendicular
        /// to the angle.</param>
        /// <param name="endCutLines">
        /// Non-null list of lines designating the cut location for the member
        /// being constructed. The member to be cut normally, the list will
        /// contain a single line to which the member is to be cut. For a mitered
        /// cut, the same defaults are applied as listed in the described earlier,
        /// but any additional lines will create additional pitchbreaks in the chord
        /// member if there are subsequent chord members.
        /// </param>
        /// <param name="location">Location in which the member is to be placed</param>
        /// <param name="inputSettings">
        /// Member input settings leveraged by the added member.
        /// </param>
        /// <returns></returns>
        public virtual bool ExecutePointSlope(ChordMemberType chordMemberType, IModeledTrussFrame trussFrame, Point2D start, float angle, float offset, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings)
        {
            // The default drops offset as well as passing the other arguments through. Unless
            // overridden, a call with any offset behaves like a call with zero.
            return ExecutePointSlope(chordMemberType, trussFrame, start, angle, endCutLines, location, inputSettings);
        }


        /// <summary>
        /// Executes the command to construct a new chord member in the passed
        /// truss frame perpendicular to the perpendicularLine and located at
        /// the specified division along the parallelLine parameters.
        /// </summary>
        /// <param name="chordMemberType">Enumeration indicating if the member is a top or bottom chord</param>
        /// <param name="trussFrame">Modeled truss frame</param>
        /// <param name="parallelLine1">
        /// First parallel line. Supports co-linear geometry and points.
        /// </param>
        /// <param name="parallelLine2">
        /// Second parallel line. Supports co-linear geometry and points.
        /// </param>
        /// <param name="division">
        /// A ratio of 0.0, 1.0, or anywhere between, specifying where the member should
        /// be placed and oriented between the parallelLine1 and the parallelLine2 parameters;
        /// ie, 0.0 is at t parallelLine1, 1.0 at parallelLine2.
        /// </param>
        /// <param name="startCutLines">
        /// Non-null list of lines designating the cut location for the member
        /// being constructed. If the member is to be cut normally, the list will
        /// contain a single line to which the member is to be cut. For a mitered
        /// Once of these members can be passed: start-cut line defining the start
        /// of this member when drawn, but too short to complete the member, or a
        /// extension distance identifying the amount by which to extend this member
        /// to complete the member. The same is true for the end of the member. Any
        /// additional lines will create additional pitchbreaks in the chord
        /// member if there are subsequent chord members; this is true for 
        /// per-cuts and post-cuts.
        /// </param>
        /// <param name="endCutLines">
        /// Same as the startCutLines, but for the end of the placed member.
        /// </param>
        /// <param name="location">Location in which the member is to be placed</param>
        /// <param name="inputSettings">
        /// Member input settings leveraged by the added member.
        /// </param>
        /// <returns></returns>
        public virtual bool ExecuteDivision(ChordMemberType chordMemberType, IModeledTrussFrame trussFrame, IMLine parallelLine1, IMLine parallelLine2, float division, List<IMLine> startCutLines, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings)
        {
            // Default returns false and adds no member.
            return false;
        }


        /// <summary>
        /// Executes the command to construct a new chord member in the passed
        /// truss frame perpendicular to the perpendicularLine and located at
        /// the specified division along the parallelLine parameters.
        /// </summary>
        /// <param name="chordMemberType">Enumeration indicating if the member is a top or bottom chord</param>
        /// <param name="trussFrame">Modeled truss frame</param>
        /// <param name="parallelLine1">
        /// First parallel line. Supports co-linear geometry and points.
        /// </param>
        /// <param name="parallelLine2">
        /// Second parallel line. Supports co-linear geometry and points.
        /// </param>
        /// <param name="division">
        /// A ratio of 0.0, 1.0, or anywhere between, specifying where the member should
        /// be placed and oriented between the parallelLine1 and the parallelLine2 parameters;
        /// ie, 0.0 is at t parallelLine1, 1.0 at parallelLine2.
        /// </param>
        /// <param name="startCutLines">
        /// Non-null list of lines designating the cut location for the member
        /// being constructed. If the member is to be cut normally, the list will
        /// contain a single line to which the member is to be cut. For a mitered
        /// Once of these members can be passed: start-cut line defining the start
        /// of this member when drawn, but too short to complete the member, or a
        /// extension distance identifying the amount by which to extend this member
        /// to complete the member. The same is true for the end of the member. Any
        /// additional lines will create additional pitchbreaks in the chord
        /// member if there are subsequent chord members; this is true for 
        /// per-cuts and post-cuts.
        /// </param>
        /// <param name="endCutLines">
        /// Same as the startCutLines, but for the end of the placed member.
        /// </param>
        /// <param name="location">Location in which the member is to be placed</param>
        /// <param name="inputSettings">
        /// Member input settings leveraged by the added member.
        /// </param>
        /// <param name="ignoreBackgroundTrussChecks">
        /// Flag indicating if the placement checks should ignore the non-member truss objects or treat them as obstacles
        /// </param>
        /// <returns></returns>
        public virtual bool ExecuteDivision(ChordMemberType chordMemberType, IModeledTrussFrame trussFrame, IMLine parallelLine1, IMLine parallelLine2, float division, List<IMLine> startCutLines, List<IMLine> endCutLines, LineLocn location, IMemberInputSettings inputSettings, bool ignoreBackgroundTrussChecks)
        {
            // The default drops ignoreBackgroundTrussChecks and forwards everything else,
            // including division, to the shorter overload.
            return ExecuteDivision(chordMemberType, trussFrame, parallelLine1, parallelLine2, division, startCutLines, endCutLines, location, inputSettings);
        }


        /// <summary>
        /// Snap a selection point to a relevant object.  These objects are hard coded for to keep
        /// from needing to create seperate commands for each context click or snapping flavor of the
        /// chord member.
        /// </summary>
        /// <param name="trussFrame">Modeled truss frame</param>
        /// <param name="selectionPt">Point that has been selected.  It's more of a "near here" point than an
        /// exact point.</param>
        /// <returns>If snappable object is found, return a point that should be used for an execute step</returns>
        public virtual Point2D SnapSelectionPoint(IModeledTrussFrame trussFrame, Point2D selectionPt)
        {
            // Default performs no snapping and returns the selection point unchanged, so callers
            // always get a usable point back.
            return selectionPt;
        }
        #endregion

        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports InputChordMember.
            get { return TrussDesignEngineCommandIdentifier.InputChordMember; }
        }

        /// <summary>
        /// TopChord is the first member, so default(ChordMemberType) is TopChord.
        /// </summary>
        public enum ChordMemberType
        {
            TopChord,
            BottomChord,
        }
    }
}
