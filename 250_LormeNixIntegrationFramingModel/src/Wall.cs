using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.FabricatedItems;
using LormeNix.Geometry;

using LormeNix.TrussBase;

using LormeNix.Defaults;
using LormeNix.EntityManagement.Defaults;

using LormeNix.Integration.FramingModel.MarkupInterfaces;
using System.Drawing;

namespace LormeNix.Integration.FramingModel
{
    #region Wall
    /// <summary>
    /// A wall described by a height and an elevation polygon rather than by individual framing.
    /// </summary>
    [Serializable()]
    public class SolidWall : Wall, ISolidWall
    {
        #region ISolidWall Members

        /// <summary>
        /// Height of the wall measured from the top of the bottom plate and perpendicular to it.
        /// </summary>
        public float Height { get; set; }
        #endregion

        /// <summary>
        /// Stored as given. It is not checked against Height or Length.
        /// </summary>
        public LormeNix.Geometry.Polygon2D WallElevationPolygon { get; set; }
       
       public bool HasSillPlate
       {
           get
           ;set;
       }
    }
    #endregion
    
    #region WoodWall 
    /// <summary>
    /// A WoodWall is a type of structural assembly which defines a planar surface 
    /// with a width, height, and a perpendicular axis called a plane axis.  
    /// Individual studs or other framing members line planes parallel to the plane of 
    /// the wall.  The wall, being a type of structural assembly, recursively contains other 
    /// structures.
    /// </summary>

    [Serializable()]
    public partial class WoodWall : Wall, IWoodWall
    {
        /// <summary>
        /// The name of the level the wall stands on, and where its first stud sits.
        /// </summary>
        public string LevelName { get; set; }
        public float FirstStudLocation { get; set; }

        #region IWallComponent

        public float Height
        {
            get;
            set;
        }

        #endregion

        #region IWall

        public float Weight
        {
            get;
            set;
        }

        public string WallTypeName
        {
            get;
            set;
        }

        public bool IsPanelized
        {
            get;
            set;
        }

        public string ProductionNotes
        {
            get;
            set;
        }

        public int Plies
        {
            get;
            set;
        }

        public bool ContainsStaggeredStuds
        {
            get;
            set;
        }

        public float DefaultStudSpacing
        {
            get;
            set;
        }

        public LormeNix.MaterialManagement.BusinessInterfaces.IMaterial DefaultStudMaterial
        {
            get;
            set;
        }

        public bool IsSheathed
        {
            get;
            set;
        }

        /// <summary>
        /// SheathingFasteners and FastenerList share this list, so fasteners added through
        /// FastenerList appear in SheathingFasteners.
        /// </summary>
        private List<IFastenerSet> fasteners = new List<IFastenerSet>();

        public IEnumerable<IFastenerSet> SheathingFasteners
        {
            get { return this.fasteners; }
        }

        public IStackedPanel PanelInStackingBundle
        {
            get;
            set;
        }

        /// <summary>
        /// Null until assigned, unlike ConnectingEntities on the base class, which starts as an
        /// empty list.
        /// </summary>
        public IEnumerable<ConnectionDetails> ConnectingTrusses
        {
            get;
            set;
        }

        public IEnumerable<IObstruction> Obstructions { get; set; }

        public IList<IFastenerSet> FastenerList
        {
            get
            {
                return this.fasteners;
            }
        }

        #endregion
    }
    #endregion

    /// <summary>
    /// Represents a generic wall.
    /// </summary>
    [Serializable()]
    public abstract class Wall : ModelEntityItem, IWall
    {
        /// <summary>
        /// Defaults to false until set.
        /// </summary>
        private bool _isFirstPlanPolygonPointOnFront = false;

        #region Wall

        public bool IsLoadBearing
        {
            get;
            set;
        }

        public bool IsInterior
        {
            get;
            set;
        }

        /// <summary>
        /// Specified or calculated area of the wall.
        /// </summary>
        public float Area
        {
            get;
            set;
        }

        /// <summary>
        /// Thickness of the wall measured along the length of the wall and its plane axis.
        /// </summary>
        public float Thickness
        {
            get;
            set;
        }

        /// <summary>
        /// Length of the wall measured along the top plate of the wall and along the axis of LengthAxis.
        /// </summary>
        public float Length
        {
            get;
            set;
        }

        /// <summary>
        /// If not zero, angle of the top edge of the wall above horizontal in the global XZ plane.
        /// </summary>
        public float Rake
        {
            get;
            set;
        }

        public bool IsGrounded
        {
            get;
            set;
        }

        public LormeNix.Geometry.Polygon2D WallPlanPolygon
        {
            get;
            set;
        }

        private List<ITextAnnotation> textAnnotationsList = new List<ITextAnnotation>();
        
        /// <summary>
        /// TextAnnotations and TextAnnotationsList share one list. The same goes for UserDimensions
        /// and UserDimensionsList.
        /// </summary>
        public IEnumerable<ITextAnnotation> TextAnnotations
        {
            get { return this.textAnnotationsList; }
        }

        public List<ITextAnnotation> TextAnnotationsList
        {
            get { return this.textAnnotationsList; }
        }

        private List<ISimpleDimension> userDimensionsList = new List<ISimpleDimension>();


        public IEnumerable<ISimpleDimension> UserDimensions
        {
            get { return this.userDimensionsList; }
        }

        public List<ISimpleDimension> UserDimensionsList
        {
            get { return this.userDimensionsList; }
        }

        public bool IsFirstPlanPolygonPointOnFront
        {
            get { return this._isFirstPlanPolygonPointOnFront; }
            set { this._isFirstPlanPolygonPointOnFront = value; }
        }

        public bool IsRaked { get; set; }

        /// <summary>
        /// The adjust methods below read this point, so it must be set before any of them is
        /// called.
        /// </summary>
        public LormeNix.Geometry.Point2D ElevationLeftEndPoint { get; set; }

        /// <summary>
        /// Set X with respect to elevation left end.
        /// </summary>
        /// <param name="X"></param>
        /// <returns>X relative to elevation left end.</returns>
        public float AdjustXRelativeToLeftEnd(float X)
        {
                // Shifts X so that the left end becomes zero. With X = 120 and the left end at X =
                // 20, the result is 100.
                return (X - this.ElevationLeftEndPoint.X);
        } // end of AdjustXRelativeToLeftEnd

        /// <summary>
        /// Adjusts X of point relative to the elevation left end.
        /// </summary>
        /// <param name="point"></param>
        /// <returns>Point adjusted with respect to elevation left end.</returns>
        public LormeNix.Geometry.Point2D AdjustRelativeToLeftEnd(Point2D point)
        {
            // Only X is shifted. Y is passed through unchanged.
            return new Point2D(this.AdjustXRelativeToLeftEnd(point.X), point.Y);
        }

        /// <summary>
        /// Adjusts X of each point relative to the elevation left end.
        /// </summary>
        /// <param name="poly"></param>
        /// <returns>Poly with each point adjusted with respect to elevation left end.</returns>
        public LormeNix.Geometry.Polygon2D AdjustRelativeToLeftEnd(Polygon2D poly)
        {
            // Builds a new polygon with the same point count. The input polygon is left as it was.
            Polygon2D resultPoly = new Polygon2D(poly.Count);
            for (int ii = 0; ii < poly.Count; ++ii)
            {
                resultPoly[ii] = this.AdjustRelativeToLeftEnd(poly[ii]);
            }
            return resultPoly;
        }

        /// <summary>
        /// Adjusts X of point relative to the elevation left end.
        /// </summary>
        /// <param name="point"></param>
        /// <returns>Point adjusted with respect to elevation left end.</returns>
        public System.Drawing.PointF AdjustRelativeToLeftEnd(PointF point)
        {
            // Same shift as the Point2D overload, for System.Drawing points.
            return new PointF(this.AdjustXRelativeToLeftEnd(point.X), point.Y);
        }

        /// <summary>
        /// The junction labels are null until assigned.
        /// </summary>
        private string _leftJunctionLabel = null;
        /// <summary>
        /// The label saved for the left end of the wall.
        /// </summary>
        public string LeftJunctionLabel
        {
            get { return this._leftJunctionLabel; }
            set { this._leftJunctionLabel = value; }
        }

        private string _rightJunctionLabel = null;
        /// <summary>
        /// The label saved for the right end of the wall.
        /// </summary>
        public string RightJunctionLabel
        {
            get { return this._rightJunctionLabel; }
            set { this._rightJunctionLabel = value; }
        }

        #endregion

        /// <summary>
        /// The name of the level the wall stands on (part 185 copies it from the job's wall).
        /// </summary>
        public string LevelName
        {
            get;
            set;
        }
    }
}
