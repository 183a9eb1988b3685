/*
 * Abstract base for a single piece of a component as loaded for reporting, holding its id,
 * material category, quantity, board feet, unit cost, piece type, outline polygon and style. Every
 * value except the first-end point count is readonly and set once by the constructor, which
 * derived piece classes such as MemberPieceData call through to. The point count starts at 0 and
 * is filled in afterwards through its setter.
 */
using System;
using LormeNix.Reporting;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Pieces;

namespace LormeNix.Management.Reporting.Entities
{
    /// <summary>
    /// A poco entity loaded from the database.
    /// </summary>
    public abstract class ComponentPieceData
    {
        private readonly long _componentPieceId;

        // NOTE: Private variables go here.
        private readonly float _quantity;
        private readonly float _boardFeet;
        private readonly float _unitCost;
        private readonly Guid _materialCategoryId;
        private readonly ComponentPieceType _componentPieceType;
        private readonly PosiStyle _posiStyle;

       
        private readonly Vector2Collection _polygon;
        /// <summary>
        /// The only mutable field; the constructor does not take it, so it stays 0 until a caller
        /// assigns NumPointsOnFirstEnd.
        /// </summary>
        private int _numPointsOnFirstEnd;


        /// <summary>
        /// Copies each argument into its field with no range or null checks, so a null polygon is
        /// stored and later returned as null.
        /// </summary>
        public ComponentPieceData(long componentPieceId, Guid materialCategoryId, float quantity, float boardFeet, float unitCost, 
                                  ComponentPieceType componentPieceType, Vector2Collection polygon, PosiStyle posiStyle)
        {
            this._componentPieceId = componentPieceId; 
            this._quantity = quantity;
            this._boardFeet = boardFeet;
            this._unitCost = unitCost;
            this._materialCategoryId = materialCategoryId;
            this._componentPieceType = componentPieceType;
            this._posiStyle = posiStyle;
            this._polygon = polygon;
        }
        #region Properties

        public long ComponentPieceId
        {
            get { return _componentPieceId; }
        }

        public float Quantity 
        {
            get { return _quantity; }
        }

        public float BoardFeet 
        {
            get { return _boardFeet; } 
        }

        public float UnitCost 
        {
            get { return _unitCost; }
        }

        public Guid MaterialCategoryId 
        {
            get { return _materialCategoryId; }
        }

        public ComponentPieceType ComponentPieceType 
        {
            get { return _componentPieceType; }
        }

        public Vector2Collection Polygon 
        {
            get { return _polygon; }
        }

        public int NumPointsOnFirstEnd 
        {
            get { return _numPointsOnFirstEnd; }
            set { _numPointsOnFirstEnd = value; } 
        }
        

        public PosiStyle PosiStyle {
            get{ return _posiStyle; }
        }

        #endregion

    }

}
