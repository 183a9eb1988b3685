/*
 * Bundles an item's polygon with the data that goes with it: how many points lie on the first end,
 * a style, a component piece type and two turbo flags. All of it is given to the single
 * constructor. Only NumPointsOnFirstEnd can change afterwards; every other member is read-only.
 */
using LormeNix.Geometry;
using LormeNix.Infrastructure.Entity;
using LormeNix.Pieces;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// Represents the geometry of an Item on the Structure canvas
    /// </summary>
    public class ItemGeometry:IComponentMember,IPolygonMember
    {
        private readonly Polygon2D _polygon;
        private int _numPointsOnFirstEnd;
        /// <summary>
        /// Declared nullable, but the only constructor takes a non-nullable value, so
        /// ComponentPieceType always has a value here.
        /// </summary>
        private readonly ComponentPieceType? _componentPieceType;
        private readonly PosiStyle _posiStyle;

        /// <summary>
        /// Represents the geometry of an Item on the Structure canvas 
        /// </summary>
        public ItemGeometry(Polygon2D polygon, int numPointsOnFirstEnd, PosiStyle posiStyle, ComponentPieceType componentPieceType, int turboLeftFlag, int turboRightFlag)
        {
            _posiStyle = posiStyle;
            _numPointsOnFirstEnd = numPointsOnFirstEnd;
            _componentPieceType = componentPieceType;
            _polygon = polygon;
            _turboLeftFlag = turboLeftFlag;
            _turboRightFlag = turboRightFlag;
        }

        public Polygon2D Polygon
        {
            get { return _polygon; }
        }

        /// <summary>
        /// The one settable member, so the point count on the first end can be adjusted after the
        /// polygon is fixed.
        /// </summary>
        public int NumPointsOnFirstEnd
        {
            get { return _numPointsOnFirstEnd; }
            set { _numPointsOnFirstEnd = value; }
        }

        public PosiStyle PosiStyle
        {
            get { return _posiStyle; }
        }

        public ComponentPieceType? ComponentPieceType
        {
            get { return _componentPieceType; }
        }

        #region Implementation of IComponentInformation

        /// <summary>
        /// Both turbo flags are kept exactly as passed in; no range is checked.
        /// </summary>
        private readonly int _turboLeftFlag;
        private readonly int _turboRightFlag;

        public int TurboLeftFlag
        {
            get
            {
                return _turboLeftFlag;
            }
        }

        public int TurboRightFlag
        {
            get { return _turboRightFlag; }
        }


        #endregion
    }
}
