using System.Collections.Generic;
using LormeNix.Geometry;
using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems;
using LormeNix.TrussBase.Interfaces;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Defines the interface for an input web zone command.
    /// </summary>
    public abstract class InputWoodenWebbingZoneCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Webbing zone commands accept either X values or points. The point overloads use only X,
        /// so a point's Y has no effect unless a subclass overrides them.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.InputWoodenWebbingZone;
        /// <summary>
        /// Callers should check this before using any zone, vertical, diagonal or polygon member.
        /// </summary>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame);

        public abstract bool ExecuteZone(IModeledTrussFrame trussFrame, IWoodWebbingZoneProperties webbingProperties, float startX, float endX);
        /// <summary>
        /// Only start.X and end.X are used, so two points at different heights with the same X give
        /// the same zone.
        /// </summary>
        public virtual bool ExecuteZone(IModeledTrussFrame trussFrame, IWoodWebbingZoneProperties webbingProperties, Point2D start, Point2D end)
        { return ExecuteZone(trussFrame, webbingProperties, start.X, end.X); }

        public abstract bool ExecuteVertical(IModeledTrussFrame trussFrame, float x, float tcOffset, float bcOffset, ITrussMemberMaterial material);
        /// <summary>
        /// Only location.X is forwarded. tcOffset and bcOffset are passed through unchanged.
        /// </summary>
        public virtual bool ExecuteVertical(IModeledTrussFrame trussFrame, Point2D location, float tcOffset, float bcOffset, ITrussMemberMaterial material)
        { return ExecuteVertical(trussFrame, location.X, tcOffset, bcOffset, material); }

        /// <summary>
        /// Square input is optional. It returns false unless overridden.
        /// </summary>
        public virtual bool ExecuteSquare(IModeledTrussFrame trussFrame, Point2D location, float tcOffset, float bcOffset, ITrussMemberMaterial material)
        { return false; }

        public abstract bool ExecuteDiagonal(IModeledTrussFrame trussFrame, float startX, WebbingInputStartingChord chord, DiagonalWebInputDirection direction, float panelLength, ITrussMemberMaterial material, bool useSquareCutWebs, float squareCutLength, LormeNix.ModeledTruss.SquareCutWebMethodEnum squareCutWebMethod);
        /// <summary>
        /// Only start.X is forwarded. The chord argument decides which chord the diagonal starts
        /// from, not the point's Y.
        /// </summary>
        public virtual bool ExecuteDiagonal(IModeledTrussFrame trussFrame, Point2D start, WebbingInputStartingChord chord, DiagonalWebInputDirection direction, float panelLength, ITrussMemberMaterial material, bool useSquareCutWebs, float squareCutLength, LormeNix.ModeledTruss.SquareCutWebMethodEnum squareCutWebMethod)
        { return ExecuteDiagonal(trussFrame, start.X, chord, direction, panelLength, material, useSquareCutWebs, squareCutLength, squareCutWebMethod); }

        /// <summary>
        /// On failure both outputs are 0 and false is returned. Callers must test the result before
        /// using the range, because 0 to 0 looks like a valid empty range.
        /// </summary>
        public virtual bool GetWebbingRange(IModeledTrussFrame trussFrame, float zoneCenter, out float startX, out float endX)
        {
            startX = 0.0f;
            endX = 0.0f;
            return false;
        }

        /// <summary>
        /// On failure both points are at the origin and false is returned, which is the same rule
        /// as the float overload.
        /// </summary>
        public virtual bool GetWebbingRange(IModeledTrussFrame trussFrame, Point2D location, out Point2D start, out Point2D end)
        {
            start = new Point2D(0.0f, 0.0f);
            end = new Point2D(0.0f, 0.0f);
            return false;
        }

        /// <summary>
        /// Gets the list of potential reference lines to create websing zone against.
        /// May yield null items, so check them before using them.
        /// </summary>
        public virtual IEnumerable<ITrussMember> GetReferenceLinesForSnaps(IModeledTrussFrame trussFrame)
        {
            // Unlike most defaults, this one reads from the frame. A null frame or design
            // therefore throws here instead of returning false.
            return trussFrame.TrussDesign.NonFabricatedMembers.ReferenceLines();
        }

        public virtual bool ExecuteStrongback(IModeledTrussFrame trussFrame, float x, ITrussMemberMaterial material)
        { return false; }

        /// <summary>
        /// This is a preview that builds the polygon a diagonal input would produce, without
        /// changing the truss. By default polygon is null and the result is false.
        /// </summary>
        public virtual bool GetDiagonalPolygon(IModeledTrussFrame trussFrame, float startX, 
            WebbingInputStartingChord chord, DiagonalWebInputDirection direction, float panelLength, 
            ITrussMemberMaterial material, bool useSquareCutWebs, float squareCutLength, LormeNix.ModeledTruss.SquareCutWebMethodEnum squareCutWebMethod,
            out Polygon2D polygon)
        {
            polygon = null;
            return false;
        }

        public virtual bool GetVerticalPolygon(IModeledTrussFrame trussFrame, float x, 
            float tcOffset, float bcOffset, ITrussMemberMaterial material, 
            out Polygon2D polygon)
        {
            polygon = null;
            return false;
        }

        public virtual bool GetSquarePolygon(IModeledTrussFrame trussFrame, Point2D location, 
            float tcOffset, float bcOffset, ITrussMemberMaterial material, 
            out Polygon2D polygon)
        {
            polygon = null;
            return false;
        }

        /// <summary>
        /// Strongback input and its preview both fail by default. A subclass adding one should add
        /// the other.
        /// </summary>
        public virtual bool GetStrongbackPolygon(IModeledTrussFrame trussFrame, float x, ITrussMemberMaterial material, out Polygon2D polygon)
        {
            polygon = null;
            return false;
        }

        /// <summary>
        /// Get the zone boundaries for a webbing zone.
        /// </summary>
        public virtual bool GetZoneBoundaries(IModeledTrussFrame trussFrame, Point2D location,
        out LineSeg2D leftSide, out LineSeg2D top, out LineSeg2D rightSide, out LineSeg2D bottom)
        {
            // All four sides are null when false is returned.
            leftSide = null;
            rightSide = null;
            top = null;
            bottom = null;

            return false;
        }

        /// <summary>
        /// Gets the zone polygon for the point within the zone.
        /// </summary>
        /// <param name="trussFrame">The truss frame.</param>
        /// <param name="pointInZone">The point that is inside the zone.</param>
        /// <returns>The zone polygon.</returns>
        public virtual Polygon2D GetZonePolygon(IModeledTrussFrame trussFrame, Point2D pointInZone)
        {
            // Null means no zone was found at the point. Callers must handle null as well as a
            // polygon.
            return null;
        }

        #region Speed Web Algorythm
        ///<summary> Creates a speedweb zone at a point</summary>
        ///<returns> true if successful</returns>
        public virtual bool CreateSpeedWebZoneAt(IModeledTrussFrame trussFrame, Point2D zoneCenter, ISpeedWebZoneProperties zoneProperties) 
        { 
            // SpeedWeb zones are optional. Create, update and delete all return false unless
            // overridden.
            return false; 
        }

        ///<summary> Updates an existing zone's properites </summary>
        ///<returns> true if successful</returns>
        public virtual bool UpdateSpeedWebZoneProperties(IModeledTrussFrame trussFrame, IFloorZone zone, ISpeedWebZoneProperties zoneProperties)
        { 
            return false; 
        }

        ///<summary> Deletes an existing speedweb zone </summary>
        ///<returns> true if successful</returns>
        public virtual bool DeleteSpeedWebZoneAt(IModeledTrussFrame trussFrame, IFloorZone zone) 
        { 
            return false; 
        }
        
        ///<summary> Gets all the speedweb zones </summary>
        ///<returns>list of speedweb zones; may be empty but non-null </returns>
        public virtual IEnumerable<IFloorZone> GetSpeedWebZones(IModeledTrussFrame trussFrame)
        {
            // This is an iterator, so the default yields an empty sequence rather than null, which
            // matches the documented non-null return.
            yield break;
        }

        ///<summary> Gets all the speedweb zones </summary>
        ///<returns>list of speedweb zones; may be empty but non-null </returns>
        public virtual IEnumerable<IFloorZone> GetSpeedWebZones(IModeledTrussFrame trussFrame, bool skipPotentialZones)
        {
            // The default ignores skipPotentialZones and is always empty.
            yield break;
        }
        ///<summary> Gets all the active speedweb zones </summary>
        ///<returns>list of active speedweb zones; may be empty but non-null </returns>
        public virtual IEnumerable<IFloorZone> GetActiveSpeedWebZones(IModeledTrussFrame trussFrame)
        {
            yield break;
        }
        ///<summary> Gets all the potential speedweb zones </summary>
        ///<returns>list of potential speedweb zones; may be empty but non-null </returns>
        public virtual IEnumerable<IFloorZone> GetPotentialSpeedWebZones(IModeledTrussFrame trussFrame)
        {
            yield break;
        }

        ///<summary> Gets all Potential the speedweb zones </summary>
        ///<returns>list of potential speedweb zones; may be empty but non-null </returns>
        public virtual IEnumerable<IFloorZone> GetPotentialSpeedWebZones(IModeledTrussFrame trussFrame, bool skipPotentialZones)
        {
            // The default ignores skipPotentialZones as well.
            yield break;
        }
        #endregion
    }
}
