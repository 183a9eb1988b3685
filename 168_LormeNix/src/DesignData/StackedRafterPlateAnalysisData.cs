/*
 * Carries the results of one stacked-rafter plate analysis: its type, grip and strength design
 * forces, the upper and lower members, two distances, a border polygon, the main connection
 * segment and line, and a list of covered points. SetData fills everything in one call, Copy
 * overwrites from another instance, and Clone makes a memberwise copy. SetData and Copy both
 * refill CoveredPoints in place rather than replacing the list.
 */
using System;
using System.Collections.Generic;
using LormeNix.Geometry;
using LormeNix.Pieces;
namespace LormeNix.DesignData
{
    [Serializable]
    public class StackedRafterPlateAnalysisData :ICloneable
    {
        #region private markers
        StackedRafterPlateAnalysisType _type;
        float _gripDesignForce;
        float _strengthDesignForce;
        Member _upperMbr;
        Member _lowerMbr;
        float _upper7533Dist;
        float _lower7533Dist;
        Polygon2D _borderPoints;
        LineSeg2D _mainConnectionSegment;
        Line _mainConnectionLine;
        List<Point2D> _coveredPoints;
        #endregion


        #region constructor
        /// <summary>
        /// Starts with an empty polygon and point list. The two members and the connection segment
        /// and line keep their defaults until SetData or their setters give them values.
        /// </summary>
        public StackedRafterPlateAnalysisData()
        {
            _type = StackedRafterPlateAnalysisType.NONE;
            _gripDesignForce = 0.0f;
            _strengthDesignForce = 0.0f;
            _upper7533Dist = 0.0f;
            _lower7533Dist = 0.0f;
            BorderPoints = new Polygon2D();
            CoveredPoints = new List<Point2D>();
        }
        #endregion

        #region public properties

        public StackedRafterPlateAnalysisType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public float GripDesignForce
        {
            get
            {
                return _gripDesignForce;
            }
            set
            {
                _gripDesignForce = value;
            }
        }

        public float StrengthDesignForce
        {
            get
            {
                return _strengthDesignForce;
            }
            set
            {
                _strengthDesignForce = value;
            }
        }

        public Member UpperMbr
        {
            get
            {
                return _upperMbr;
            }
            set
            {
                _upperMbr = value;
            }
        }

        public Member LowerMbr
        {
            get
            {
                return _lowerMbr;
            }
            set
            {
                _lowerMbr = value;
            }
        }

        public float Upper7533Dist
        {
            get
            {
                return _upper7533Dist;
            }
            set
            {
                _upper7533Dist = value;
            }
        }

        public float Lower7533Dist
        {
            get
            {
                return _lower7533Dist;
            }
            set
            {
                _lower7533Dist = value;
            }
        }

        public Polygon2D BorderPoints
        {
            get
            {
                return _borderPoints;
            }
            set
            {
                _borderPoints = value;
            }
        }
       

        public LineSeg2D MainConnectionSegment
        {
            get
            {
                return _mainConnectionSegment; 
            }
            set
            {
                _mainConnectionSegment=value;
            }
        }

        public Line MainConnectionLine
        {
            get
            {
                return _mainConnectionLine;
            }
            set
            {
                _mainConnectionLine= value;
            }
        }
        public List<Point2D> CoveredPoints
        {
            get
            {
                return _coveredPoints;
            }
            set
            {
                _coveredPoints=value;
            }
        }


        #endregion
        #region public methods
        /// <summary>
        /// The grip and metal arguments go to GripDesignForce and StrengthDesignForce. Everything
        /// except the covered points is assigned as given. The covered points are cleared and
        /// re-added into the existing list, so the caller's list is not kept and a null argument
        /// leaves the list empty. Example: passing three points after an earlier call with five
        /// leaves exactly three.
        /// </summary>
        public void SetData(StackedRafterPlateAnalysisType type,float grip,float metal,Member upperMbr,Member lowerMbr,float upper7533,float lower7533,Polygon2D polygon,LineSeg2D mainLineSeg,Line mainLine, List<Point2D> coveredPoints)
        {
            Type = type;
            GripDesignForce = grip;
            StrengthDesignForce = metal;
            UpperMbr = upperMbr;
            LowerMbr = lowerMbr;
            Upper7533Dist = upper7533;
            Lower7533Dist = lower7533;
            BorderPoints = polygon;
            MainConnectionSegment = mainLineSeg;
            MainConnectionLine = mainLine;
            CoveredPoints.Clear();
            if (coveredPoints != null)
            {
                CoveredPoints.AddRange(coveredPoints);
            }

        }

        /// <summary>
        /// A null source or the instance itself leaves this unchanged. The upper and lower members
        /// are copied through Member.Copy into the objects this instance already holds, so both
        /// must be set before the call. The covered points are cleared and re-added as in SetData.
        /// </summary>
        public virtual void Copy(StackedRafterPlateAnalysisData from)
        {
            if (from == null || this == from)
            {
                return;
            }

            Type = from.Type;
            GripDesignForce = from.GripDesignForce;
            StrengthDesignForce = from.StrengthDesignForce;
            UpperMbr.Copy(from.UpperMbr);
            LowerMbr.Copy(from.LowerMbr);
            Upper7533Dist = from.Upper7533Dist;
            Lower7533Dist = from.Lower7533Dist;
            BorderPoints = from.BorderPoints; // copy value
            MainConnectionLine = from.MainConnectionLine;//copy value
            MainConnectionSegment = from.MainConnectionSegment;//copy value
            CoveredPoints.Clear();
            if (from.CoveredPoints != null)
            {
                CoveredPoints.AddRange(from.CoveredPoints);
            }

        }

        /// <summary>
        /// A memberwise copy: the clone shares the members, polygon, connection line and
        /// covered-point list with this instance. Because SetData and Copy clear and refill that
        /// list, calling either one on the clone or the original changes the points both of them
        /// see.
        /// </summary>
        public Object Clone()
        {
            return (StackedRafterPlateAnalysisData)this.MemberwiseClone();
        }
        #endregion

    }
}
