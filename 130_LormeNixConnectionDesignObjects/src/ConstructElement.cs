/*
 * Holds one element's outline ring, material, slope and section sizes, and answers depth questions
 * about it. GetElementSegmentAtX crosses the ring's polygon with a vertical scan line and returns
 * the vertical span from the lowest to the highest crossing, keeping a single-entry cache keyed by
 * X that the Ring setter discards. GetFullElementDepth takes the depth from the member material
 * when one is present, using width for flat members, and scales it by the slope. The copy
 * constructor builds a new ring and a new top edge, but keeps the same material reference.
 */
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Defines an element. Has a ring and material properties.
    /// </summary>
    [Serializable]
    [XmlRepresentable]
    public class ConstructElement
    {
        #region Fields

        /// <summary>
        /// OnDeserialized puts the empty string back if deserialization leaves this null, so Label
        /// is not null after loading.
        /// </summary>
        private string _label = string.Empty;
        private Ring _ring = new Ring( );
        private ElementType _type;
        private IMaterial _material;
        private bool _isOnFlat;
        private LineSeg3D _topEdge = new LineSeg3D( );
        private float _slope;
        private int _entityTypeMemberCode;
        private float _thickness;
        private float _depth;
        private float _webThickness;
        private float _webDepth;
        /// <summary>
        /// This exists for the core project to communicate a specific depth override. E.g., cross-chord on copes.
        /// </summary>
        private bool _useAdjustedDepth;
        /// <summary>
        /// These two fields form the cache for GetElementSegmentAtX; a null X means no usable
        /// entry, and a null segment is never served from it.
        /// </summary>
        private float? cachedXLocation = null;
        private LineSeg2D cachedSegmentsAtX = null;
        #endregion

        #region Properties

        /// <summary>
        /// The element label.
        /// </summary>
        [XmlElement]
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
            }
        }

        /// <summary>
        /// Gets/Sets the element ring.
        /// </summary>
        public Ring Ring
        {
            get
            {
                return _ring;
            }
            set
            {
                // Always create as a copy.
                _ring = new Ring( value );
                // The cached segment was computed from the old ring, so both cache fields are
                // cleared whenever a new ring is assigned.
                cachedXLocation = null;
                cachedSegmentsAtX = null;
            }
        }

        public LineSeg3D TopEdge
        {
            get
            {
                return _topEdge;
            }
            set
            {
                _topEdge = value;
            }
        }

        /// <summary>
        /// Element type.
        /// Types are defined in the enumeration LormeNix.ConnectionDesign.Objects.ElementType.
        /// </summary>
        [XmlElement]
        public ElementType Type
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

        public IMaterial Material
        {
            get
            {
                return _material;
            }
            set
            {
                _material = value;
            }
        }

        public bool IsOnFlat
        {
            get
            {
                return _isOnFlat;
            }
            set
            {
                _isOnFlat = value;
            }
        }

        [XmlElement]
        public float Slope
        {
            get
            {
                return _slope;
            }
            set
            {
                _slope = value;
            }
        }

        [XmlElement]
        public float Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                _thickness = value;
            }
        }

        [XmlElement]
        public float Depth
        {
            get
            {
                return _depth;
            }
            set
            {
                _depth = value;
            }
        }

        [XmlElement]
        public float WebThickness
        {
            get
            {
                return _webThickness;
            }
            set
            {
                _webThickness = value;
            }
        }

        [XmlElement]
        public float WebDepth
        {
            get
            {
                return _webDepth;
            }
            set
            {
                _webDepth = value;
            }
        }

        /// <summary>
        /// Gets the flange width.
        /// </summary>
        [XmlElement]
        public float FlangeWidth
        {
            get
            {
                // Half the difference between the overall and web thickness; for example, 3.5 and
                // 1.5 give 1.0, and Abs keeps the result positive if the web is the thicker value.
                return Math.Abs( _thickness - _webThickness ) / 2.0f;
            }
        }

        /// <summary>
        /// Gets the flange depth.
        /// </summary>
        [XmlElement]
        public float FlangeDepth
        {
            get
            {
                // Same rule on depth; for example, 11.25 overall and 9.25 web give a flange depth
                // of 1.0.
                return Math.Abs( _depth - _webDepth ) / 2.0f;
            }
        }

        [XmlElement]
        internal bool UseAdjustedDepth
        {
            get
            {
                return _useAdjustedDepth;
            }
            set
            {
                _useAdjustedDepth = value;
            }
        }

        /// <summary>
        /// Gets or sets the entity type member code.
        /// </summary>
        [XmlElement]
        public int EntityTypeMemberCode
        {
            get
            {
                return _entityTypeMemberCode;
            }
            set
            {
                _entityTypeMemberCode = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new ConstructElement.
        /// </summary>
        public ConstructElement( )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LormeNix.ConnectionDesign.Objects.ConstructElement"/> class.
        /// </summary>
        public ConstructElement( ConstructElement elementCopy )
        {
            // A null source leaves every default in place: empty label, new empty ring and new
            // empty top edge.
            if ( elementCopy == null )
            {
                return;
            }

            // This member will always exist.
            if ( elementCopy.Ring != null )
            {
                _ring = new Ring( elementCopy.Ring );
            }
            else
            {
                _ring = new Ring( );
            }

            if ( elementCopy.TopEdge != null )
            {
                // The top edge is rebuilt as a new segment from the source edge's 2D form, so the
                // copy does not share it with the source.
                _topEdge = new LineSeg3D( LineSeg3DUtils.ToLineSeg2D( elementCopy.TopEdge ) );
            }
            else
            {
                _topEdge = new LineSeg3D( );
            }

            _label = elementCopy.Label;
            _type = elementCopy.Type;

            // Only the reference is copied, so both elements use the same material object.
            _material = elementCopy.Material;
            _slope = elementCopy.Slope;
            _entityTypeMemberCode = elementCopy.EntityTypeMemberCode;

            _thickness = elementCopy.Thickness;
            _depth = elementCopy.Depth;

            _webThickness = elementCopy.WebThickness;
            _webDepth = elementCopy.WebDepth;
        }

        #endregion Constructors

        #region Deserialization

        [OnDeserialized]
        private void OnDeserialized( StreamingContext context )
        {
            if ( _label == null )
            {
                _label = string.Empty;
            }
        }

        #endregion Deserialization

        #region Methods

        public LineSeg2D GetElementSegmentAtX( float xLocation )
        {
            // Recomputes when there is no cached X, when X differs beyond tolerance, or when the
            // cached segment is null or near zero length. An X with no crossing is therefore
            // recalculated on every call.
            if ( !cachedXLocation.HasValue || !( Tolerance.IsNearEqual( xLocation, cachedXLocation.Value ) ) || cachedSegmentsAtX == null || Tolerance.IsNearZero( cachedSegmentsAtX.Length ) )
            {
                try
                {
                    //We need to reset the nullable, in the event this calc fails.
                    cachedXLocation = null;
                    // Clearing both fields first means an exception leaves the cache empty, and
                    // the catch below returns null rather than a segment from an earlier X.
                    cachedSegmentsAtX = null;
                    LineSeg2D segmentAtX = null;

                    Polygon2D polyPoints = RingUtils.Points2D( this.Ring );
                    // With fewer than two points no edge can be formed, so the result stays null
                    // and is stored with this X.
                    if ( polyPoints != null && polyPoints.Count > 1 )
                    {
                        // Establish the vertical line at the given X-location.
                        Line scanLine = Lines.CalcLineVert( xLocation );
                        List<Point2D> intersects = new List<Point2D>( );

                        for ( int pointIndex = 0; pointIndex < polyPoints.Count; pointIndex++ )
                        {
                            Point2D start = polyPoints[pointIndex];
                            // The last index pairs with index 0 to close the ring; with four
                            // points the edges are 0-1, 1-2, 2-3 and 3-0.
                            Point2D end = polyPoints[pointIndex + 1 < polyPoints.Count ? pointIndex + 1 : 0]; // Handle a link that closes the segment
                            Point2D intersect = new Point2D( );

                            // Each edge is tested against the scan line with Tolerance.Point5mm,
                            // and a positive return counts as a crossing.
                            if ( LineSeg2DUtils.iIntersectLineLseg2( out intersect, start, end, scanLine, Tolerance.Point5mm ) > 0 )
                            {
                                intersects.Add( intersect );
                            }
                        }

                        if ( intersects.Count > 0 )
                        {
                            Point2D? minIntersect = null;
                            Point2D? maxIntersect = null;

                            // Keeps only the lowest and highest crossing by Y. A rectangle from Y
                            // 0 to Y 9.25 crossed inside its width gives (x,0) to (x,9.25). A
                            // notched ring with four crossings still yields one span from the
                            // outermost two, gap included.
                            foreach ( Point2D p in intersects )
                            {
                                if ( !minIntersect.HasValue || p.Y < minIntersect.Value.Y )
                                {
                                    minIntersect = p;
                                }
                                if ( !maxIntersect.HasValue || p.Y > maxIntersect.Value.Y )
                                {
                                    maxIntersect = p;
                                }
                            }

                            if ( minIntersect != null && maxIntersect != null )
                            {
                                segmentAtX = new LineSeg2D( minIntersect.Value, maxIntersect.Value );
                            }
                        }
                    }

                    // X is stored even when no segment was found; because of the null check above,
                    // the next call at this X still recomputes.
                    cachedXLocation = xLocation;
                    cachedSegmentsAtX = segmentAtX;
                }
                catch
                {
                    //If the calculation fails, we need to reset the nullable.
                    cachedXLocation = null;
                }
            }

            return cachedSegmentsAtX;
        }

        /// <summary>
        /// Retrieves the full depth of an element by status of UseAdjustedDepth, IsOnFlat, and the element Slope.
        /// </summary>
        public float GetFullElementDepth( )
        {
            // The stored depth is the result when UseAdjustedDepth is set or when the material is
            // not an IMemberMaterial; slope is then ignored.
            float memberDepth = _depth;
            if ( !_useAdjustedDepth && this.Material is IMemberMaterial )
            {
                //Flattened Members have a depth of Width vs. Depth
                memberDepth = _isOnFlat ? ( this.Material as IMemberMaterial ).Width : ( this.Material as IMemberMaterial ).Depth;
                //Divide out the Slope
                float denom = (float)Math.Cos( Math.Abs( Tolerance.DegreesToRadians( _slope ) ) );
                // Near 90 degrees the cosine approaches zero, so the depth is left undivided
                // rather than growing without bound.
                memberDepth = Tolerance.IsNearZero( denom ) ? memberDepth : memberDepth / denom;
            }

            return memberDepth;
        }

        #endregion Methods
    }
}
