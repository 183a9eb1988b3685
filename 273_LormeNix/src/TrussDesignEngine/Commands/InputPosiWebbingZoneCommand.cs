/*
 * Defines an abstract command for adding Posi strut webbing to a modeled truss frame, either as a
 * zone between two X positions or as a single strut starting at one X position. Each Point2D
 * overload keeps only the X coordinate and forwards to its float overload, so a derived class that
 * overrides just the float forms gets the same behaviour from both. GetPosiPolygons returns
 * polygons for the same arguments as ExecuteSingle. Its default returns false and gives no
 * polygons. CommandID is sealed to InputPosiWebbingZone.
 */
using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Defines the interface for an input posi web zone command.
	/// </summary>
	public abstract class InputPosiWebbingZoneCommand : TrussDesignEngineCommand
    {
        public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.InputPosiWebbingZone;
        public abstract bool CanExecute(IModeledTrussFrame trussFrame);

        /// <summary>
        /// Abstract, so every concrete command must supply this X-range form, which the Point2D
        /// overload below calls.
        /// </summary>
        public abstract bool ExecuteZone(IModeledTrussFrame trussFrame, IPosiStrutWebbingZoneProperties webbingProperties, float startX, float endX);
        /// <summary>
        /// The Y coordinates are discarded; for example, start (12, 3) and end (48, 7) run
        /// ExecuteZone with 12 and 48.
        /// </summary>
        public virtual bool ExecuteZone(IModeledTrussFrame trussFrame, IPosiStrutWebbingZoneProperties webbingProperties, Point2D start, Point2D end)
        { return ExecuteZone(trussFrame, webbingProperties, start.X, end.X); }

        public abstract bool ExecuteSingle(IModeledTrussFrame trussFrame, 
                                            float startX, WebbingInputStartingChord chord, DiagonalWebInputDirection direction,
                                            ApplicationFace applicationFace, IMaterial material, PosiPatternTypeEnum patternType, int ply);

        /// <summary>
        /// Only start.X reaches the abstract overload, so two start points with equal X produce the
        /// same strut.
        /// </summary>
        public virtual bool ExecuteSingle(IModeledTrussFrame trussFrame, 
                                            Point2D start, WebbingInputStartingChord chord, DiagonalWebInputDirection direction,
                                            ApplicationFace applicationFace, IMaterial material, PosiPatternTypeEnum patternType, int ply) 
        { return ExecuteSingle(trussFrame, start.X, chord, direction, applicationFace, material, patternType, ply); }

        #region Helpers

        /// <summary>
        /// The default sets polygons to null and returns false, so callers must check the result
        /// before using the list.
        /// </summary>
        public virtual bool GetPosiPolygons(IModeledTrussFrame trussFrame, 
                                            float startX, WebbingInputStartingChord chord, DiagonalWebInputDirection direction,
                                            ApplicationFace applicationFace, IMaterial material, PosiPatternTypeEnum patternType, int ply,
                                            out IList<Polygon2D> polygons)
        { polygons = null; return false; }

        /// <summary>
        /// Drops start.Y like the other point overloads and passes the out parameter through
        /// unchanged.
        /// </summary>
        public virtual bool GetPosiPolygons(IModeledTrussFrame trussFrame, 
                                            Point2D start, WebbingInputStartingChord chord, DiagonalWebInputDirection direction,
                                            ApplicationFace applicationFace, IMaterial material, PosiPatternTypeEnum patternType, int ply,
                                            out IList<Polygon2D> polygons)
        { return GetPosiPolygons(trussFrame, start.X, chord, direction, applicationFace, material, patternType, ply, out polygons); }

        #endregion

        #region Enums & Statics

        public enum ApplicationFace
        {
            Front,
            Back,
            Both,
        }

        #endregion

        #region PosiPatternTypeEnum
        /// <summary>
        /// The Type of pattern of Posi.
        /// </summary>
        public enum PosiPatternTypeEnum
        {
            /// <summary> Full Length Posi </summary>
            Full = 0,
            /// <summary> Half Length Posi </summary>                
            Half = 1,
        }
        #endregion
    }
}
