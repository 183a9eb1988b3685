using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// The first element is treated as the main member. Results for the last X position are cached,
    /// and adding or clearing elements through this type resets the depth and segment caches.
    /// </summary>
    [Serializable]
    public class ConstructElementCollection : List<ConstructElement>
    {
        #region Fields

        //Cache of elements at a specific x-location.
        private ConstructElementCollection _cachedElementsAtX;
        //Last cached X-location for subsequent inquiries.
        private float? _cachedXLocation;

        //Last cached depth of elements at x-location for subsequent inquiries.
        private float? _cachedTotalElementDepthAtX;

        //Last cached reduced depth of elements at x-location for subsequent inquiries.
        private float? _cachedReducedElementDepthAtX;

        //Last cached total connection segment at x-location for subsequent inquiries.
        private LineSeg2D _cachedTotalConnectionSegmentAtX;

        //Last cached reduced connection segment at x-location for subsequent inquiries.
        private LineSeg2D _cachedReducedConnectionSegmentAtX;

        //Last cached list of invalid member types for subsequent inquiries.
        private IEnumerable<ElementType> _cachedInvalidTypes;

        //Cache of continuous depth at a location
        private Dictionary<float, float> _continuousDepthCache = new Dictionary<float, float>();

        //Invalid member types the continuous depth cache was built with.
        [NonSerialized]
        private List<ElementType> _continuousDepthInvalidTypes;

        //Distance tolerance the continuous depth cache was built with.
        [NonSerialized]
        private float? _continuousDepthTol;

        #endregion

        #region Properties

        public ConstructElement First
        {
            get
            {
                if ( Count > 0 )
                {
                    return this[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Determines if the collection has any elements.
        /// </summary>
        public bool Any
        {
            get
            {
                return Count > 0;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a new ConstructElementCollection
        /// </summary>
        public ConstructElementCollection( )
            : base( )
        {
            //Do nothing
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears extra cached data.
        /// </summary>
        public void ClearCache()
        {
            _cachedElementsAtX = null;
            _cachedTotalElementDepthAtX = null;
            _cachedReducedElementDepthAtX = null;
            _cachedTotalConnectionSegmentAtX = null;
            _cachedReducedConnectionSegmentAtX = null;
            _continuousDepthCache.Clear();
        }

        /// <summary>
        ///Removes all members of this and clears cache
        /// </summary>
        public new void Clear()
        {
            ClearCache();
            base.Clear();
        }

        public new void Add(ConstructElement constructElement)
        {
            ClearCache();
            base.Add(constructElement);
        }

        public new void AddRange(IEnumerable<ConstructElement> constructElementCollection)
        {
            ClearCache();
            if(constructElementCollection != null)
                base.AddRange(constructElementCollection);
        }

        /// <summary>
        /// Determines if we need to update the element depth cache.
        /// </summary>
        private bool DepthCacheRequiresUpdate( float xLocation, bool reduceDepth, IEnumerable<ElementType> invalidTypes )
        {
            // A cached depth of null or near zero always counts as stale, so an empty result is
            // recomputed on every call. The invalid-type list must also match in content and
            // order.
            return !_cachedXLocation.HasValue || !( Tolerance.IsNearEqual( xLocation, _cachedXLocation.Value ) ) ||
                   ( !reduceDepth && ( !_cachedTotalElementDepthAtX.HasValue || Tolerance.IsNearZero( _cachedTotalElementDepthAtX.Value ) ) ) ||
                   ( reduceDepth && ( !_cachedReducedElementDepthAtX.HasValue || Tolerance.IsNearZero( _cachedReducedElementDepthAtX.Value ) ) ) ||
                   !CachedSequenceEqual( invalidTypes );
        }

        /// <summary>
        ///  Updates cached element depth values.
        /// </summary>
        private void UpdateDepthCache( float xLocation, bool reduceDepth, IEnumerable<ElementType> invalidTypes, float? depth )
        {
            // Depth and segment caches share one X. Saving the depth at a new X drops the
            // values cached for the old X.
            ResetCachesOnMove( xLocation );
            _cachedXLocation = xLocation;
            if ( reduceDepth )
            {
                _cachedReducedElementDepthAtX = depth;
            }
            else
            {
                _cachedTotalElementDepthAtX = depth;
            }

            // The invalid types are copied into a new list so later changes to the caller's
            // sequence do not alter the cache key.
            _cachedInvalidTypes = ( invalidTypes != null ) ? new List<ElementType>( invalidTypes ) : null;
        }

        /// <summary>
        /// Determines if we need to update the connection segment cache.
        /// </summary>
        private bool SegmentCacheRequiresUpdate( float xLocation, bool reduceSegment, IEnumerable<ElementType> invalidTypes )
        {
            return !_cachedXLocation.HasValue || !( Tolerance.IsNearEqual( xLocation, _cachedXLocation.Value ) ) ||
                   ( !reduceSegment && ( _cachedTotalConnectionSegmentAtX == null || Tolerance.IsNearZero( _cachedTotalConnectionSegmentAtX.Length ) ) ) ||
                   ( reduceSegment && ( _cachedReducedConnectionSegmentAtX == null || Tolerance.IsNearZero( _cachedReducedConnectionSegmentAtX.Length ) ) ) ||
                   !CachedSequenceEqual( invalidTypes );
        }

        /// <summary>
        ///  Updates cached connection segment values.
        /// </summary>
        private void UpdateSegmentCache( float xLocation, bool reduceSegment, IEnumerable<ElementType> invalidTypes, LineSeg2D segment )
        {
            ResetCachesOnMove( xLocation );
            _cachedXLocation = xLocation;
            if ( reduceSegment )
            {
                _cachedReducedConnectionSegmentAtX = segment;
            }
            else
            {
                _cachedTotalConnectionSegmentAtX = segment;
            }

            _cachedInvalidTypes = ( invalidTypes != null ) ? new List<ElementType>( invalidTypes ) : null;
        }

        /// <summary>
        /// Drops the values cached at X when the given X differs from the cached one.
        /// </summary>
        private void ResetCachesOnMove( float xLocation )
        {
            if ( !_cachedXLocation.HasValue || !( Tolerance.IsNearEqual( xLocation, _cachedXLocation.Value ) ) )
            {
                _cachedElementsAtX = null;
                _cachedTotalElementDepthAtX = null;
                _cachedReducedElementDepthAtX = null;
                _cachedTotalConnectionSegmentAtX = null;
                _cachedReducedConnectionSegmentAtX = null;
            }
        }

        public bool CachedSequenceEqual( IEnumerable<ElementType> invalidTypes )
        {
            // Two null sequences match, and a null never matches a non-null sequence, even an
            // empty one.
            bool result = false;

            if ( _cachedInvalidTypes != null && invalidTypes != null )
            {
                result = _cachedInvalidTypes.SequenceEqual( invalidTypes );
            }
            else
            {
                result = _cachedInvalidTypes == null && invalidTypes == null;
            }

            return result;
        }

        /// <summary>
        /// Returns the main member together with the members found directly above or below it at X.
        /// Returns null when the main member does not reach its full depth there.
        /// </summary>
        public ConstructElementCollection GetElementsConsideredForTimberGroup( float xLocation, float connectorHeight )
        {
            // This check shares its X with the depth and segment caches, so a depth call at
            // another X forces this list to be rebuilt.
            if ( !_cachedXLocation.HasValue || !( Tolerance.IsNearEqual( xLocation, _cachedXLocation.Value ) ) || _cachedElementsAtX == null || _cachedElementsAtX.Count == 0 )
            {
                try
                {
                    ResetCachesOnMove( xLocation );
                    //We need to reset the nullable, in the event this calc fails.
                    _cachedXLocation = null;
                    _cachedElementsAtX = null;
                    ConstructElementCollection result = null;
                    float depth = 0.0f;
                    LineSeg2D segmentAtX = null;

                    // Don't really know a good way to overlap-check a vertical segment against other
                    // lines, so this is going to check for the main member to "share" a considerable portion
                    // of its edge, going "up" and "down." (Note that for this next foreach loop, the elements
                    // starting with index [1] are expected to all share the same distance from the main member
                    // on one of those sides, so we don't have to repeat the same sanity check twice.)

                    foreach ( ConstructElement element in this )
                    {
                        // The comparison is by reference, so an element equal to First that
                        // appears later is still taken as the main member.
                        if ( element == this.First )
                        {
                            result = new ConstructElementCollection( );
                            result.Add( this.First );
                            segmentAtX = element.GetElementSegmentAtX( xLocation );
                            depth = element.GetFullElementDepth( );

                            //Make sure we found our main member at our given location, otherwise, carry on.
                            if ( segmentAtX == null || segmentAtX.Length < depth )
                            {
                                result = null;
                                continue;
                            }

                            // Once the main member is established at X, the loop goes on to
                            // check the other members.
                            continue;
                        }
                        else
                        {
                            if ( result == null )
                            {
                                continue;
                            }

                            LineSeg2D otherFramingAtX = element.GetElementSegmentAtX( xLocation );
                            //Check the other element.
                            if ( otherFramingAtX != null && segmentAtX != null )
                            {
                                bool added = false;
                                LineSeg2D overlappingSegment = new LineSeg2D( );
                                // The lower-Y end is called the top here; the up check extends
                                // toward larger Y by the greater of depth and connector height.
                                // For example, depth 200 and connector height 250 give a 250-long
                                // window.
                                Point2D? topPoint = segmentAtX.Start.Y <= segmentAtX.End.Y ? segmentAtX.Start : segmentAtX.End;
                                LineSeg2D upCheck = new LineSeg2D( topPoint.Value, new Point2D( topPoint.Value.X, topPoint.Value.Y + Math.Max( depth, connectorHeight ) ) );
                                // A member counts as adjacent only if it overlaps the check window
                                // by more than 1 mm; a member that merely touches the window is
                                // left out.
                                if ( LineSeg2DUtils.LineSegmentsOverlap( upCheck.Start, upCheck.End, otherFramingAtX.Start, otherFramingAtX.End, Tolerance.Distance, overlappingSegment ) &&
                                     overlappingSegment != null && overlappingSegment.Length > Tolerance.Onemm )
                                {
                                    result.Add( element );
                                    added = true;
                                }

                                //Since building the lists is broken out, we need to do the same set of checks twice. Most stringer-like members will
                                //always fail the "up" check, having "down" as their preference.
                                if ( !added )
                                {
                                    Point2D? bottomPoint = segmentAtX.Start.Y >= segmentAtX.End.Y ? segmentAtX.Start : segmentAtX.End;
                                    LineSeg2D downCheck = new LineSeg2D( bottomPoint.Value, new Point2D( bottomPoint.Value.X, bottomPoint.Value.Y + ( -1.0f * Math.Max( depth, connectorHeight ) ) ) );
                                    if ( LineSeg2DUtils.LineSegmentsOverlap( downCheck.Start, downCheck.End, otherFramingAtX.Start, otherFramingAtX.End, Tolerance.Distance, overlappingSegment ) &&
                                         overlappingSegment != null && overlappingSegment.Length > Tolerance.Onemm )
                                    {
                                        result.Add( element );
                                        added = true;
                                    }
                                }
                            }
                        }
                    }

                    _cachedXLocation = xLocation;
                    // An empty or null result is cached but is treated as stale on the next call.
                    _cachedElementsAtX = result;
                }
                catch
                {
                    //If the calculation fails, we need to reset the nullable.
                    _cachedXLocation = null;
                }
            }

            return _cachedElementsAtX;
        }

        /// <summary>
        /// Gets the depth of rings at an X location.
        /// </summary>
        public float GetElementDepthAtX( float xLocation, bool reduceDepth = false, IEnumerable<ElementType> invalidTypes = null )
        {
            float? elementDepth = null;
            if ( DepthCacheRequiresUpdate( xLocation, reduceDepth, invalidTypes ) )
            {
                // When the main member carries an adjusted depth, that value replaces the
                // geometric depth, though only for the total depth.
                if ( !reduceDepth && First != null && First.UseAdjustedDepth )
                {
                    elementDepth = First.Depth;
                }
                else
                {
                    LineSeg2D connectionSegment = GetConnectionSegmentAtX( xLocation, reduceDepth, invalidTypes );
                    if ( connectionSegment != null )
                    {
                        elementDepth = Math.Abs( connectionSegment.End.Y - connectionSegment.Start.Y );
                    }
                }

                UpdateDepthCache( xLocation, reduceDepth, invalidTypes, elementDepth );
            }
            else if ( reduceDepth )
            {
                // A cached depth of null is returned as 0.
                elementDepth = ( _cachedReducedElementDepthAtX.HasValue ) ? _cachedReducedElementDepthAtX.Value : 0.0f;
            }
            else
            {
                elementDepth = ( _cachedTotalElementDepthAtX.HasValue ) ? _cachedTotalElementDepthAtX.Value : 0.0f;
            }

            return ( !elementDepth.HasValue ) ? 0.0f : elementDepth.Value;
        }

        /// <summary>
        /// Gets the connection segment of rings at an X location.
        /// </summary>
        private LineSeg2D GetConnectionSegmentAtX( float xLocation, bool reduceSegment, IEnumerable<ElementType> invalidTypes )
        {
            LineSeg2D connectionSegmentAtX = null;
            if ( SegmentCacheRequiresUpdate( xLocation, reduceSegment, invalidTypes ) )
            {
                Point2D? minIntersect = null;
                Point2D? maxIntersect = null;

                // With a top plate present, a reduced query stops at the first invalid type or
                // wall, so only the members ahead of it in list order count.
                bool hasTopPlate = ( Find( delegate( ConstructElement e ) { return e.Type == ElementType.TopPlate; } ) != null );
                foreach ( ConstructElement element in this )
                {
                    // If we want the reduced segment, stop the iteration if we hit an invalid type or a wall.
                    if ( reduceSegment && hasTopPlate && invalidTypes != null )
                    {
                        if ( invalidTypes.Contains( element.Type ) ||
                             element.Type == ElementType.Wall )
                        {
                            break;
                        }
                    }

                    // If we want just the reduced segment, break if the slope is 90
                    if ( reduceSegment && Tolerance.IsNearEqual( element.Slope, 90.0 ) )
                    {
                        break;
                    }

                    if ( invalidTypes == null || !invalidTypes.Contains( element.Type ) )
                    {
                        LineSeg2D segmentAtX = element.GetElementSegmentAtX( xLocation );
                        if ( segmentAtX != null )
                        {
                            // Each end is tested against both the minimum and the maximum because
                            // a segment's start is not always its lower end.
                            if ( minIntersect == null || segmentAtX.Start.Y < minIntersect.Value.Y )
                            {
                                minIntersect = segmentAtX.Start;
                            }

                            if ( segmentAtX.End.Y < minIntersect.Value.Y )
                            {
                                minIntersect = segmentAtX.End;
                            }

                            if ( maxIntersect == null || segmentAtX.Start.Y > maxIntersect.Value.Y )
                            {
                                maxIntersect = segmentAtX.Start;
                            }

                            if ( segmentAtX.End.Y > maxIntersect.Value.Y )
                            {
                                maxIntersect = segmentAtX.End;
                            }
                        }
                    }
                }

                if ( minIntersect.HasValue && maxIntersect.HasValue )
                {
                    connectionSegmentAtX = new LineSeg2D( minIntersect.Value, maxIntersect.Value );
                }

                UpdateSegmentCache( xLocation, reduceSegment, invalidTypes, connectionSegmentAtX );
            }
            else if ( reduceSegment )
            {
                connectionSegmentAtX = _cachedReducedConnectionSegmentAtX;
            }
            else
            {
                connectionSegmentAtX = _cachedTotalConnectionSegmentAtX;
            }

            return connectionSegmentAtX;
        }

        /// <summary>
        /// Get the depth of the timber segment at X, joining the rings if two or more are found. Only checks the main member.
        /// </summary>
        public float ContinuousDepthAtX( float x, IEnumerable<ElementType> invalidTypes, float distTol )
        {
            float? depth = null;

            bool sameKey = _continuousDepthTol.HasValue && _continuousDepthTol.Value == distTol &&
                           ( ( _continuousDepthInvalidTypes == null && invalidTypes == null ) ||
                             ( _continuousDepthInvalidTypes != null && invalidTypes != null && _continuousDepthInvalidTypes.SequenceEqual( invalidTypes ) ) );
            if ( !sameKey )
            {
                _continuousDepthCache.Clear();
                _continuousDepthInvalidTypes = ( invalidTypes != null ) ? new List<ElementType>( invalidTypes ) : null;
                _continuousDepthTol = distTol;
            }

            foreach (var k in _continuousDepthCache.Keys.Where(key => Tolerance.IsNearEqual(x, key, Tolerance.Distance)))
            {
                depth = _continuousDepthCache[k];
                break;
            }

            if ( First != null && First.UseAdjustedDepth )
            {
                depth = First.Depth;
            }

            if ( !depth.HasValue && Count > 0 )
            {
                // Establish the vertical line at the given X-location.
                Line scanLine = Lines.CalcLineVert( x );

                // Gather all the intersect points.
                List<List<float>> allIntersections = new List<List<float>>( );

                // Track the first intersect for later comparison.
                List<float> firstIntersects = null;

                foreach ( ConstructElement rColl in this )
                {
                    // Build items and check for invalid elements.
                    if ( invalidTypes != null && invalidTypes.Contains( rColl.Type ) )
                    {
                        continue;
                    }

                    Polygon2D polyPoints = RingUtils.Points2D( rColl.Ring );

                    if ( polyPoints.Count > 0 )
                    {
                        // Gather all intersects as floats.
                        List<float> intersects = new List<float>( );

                        // Every ring edge is tested against the vertical line within distTol,
                        // unlike GetElementSegmentAtX, which uses a fixed half millimetre.
                        foreach ( LineSeg2D ring in polyPoints.ClosedSegments )
                        {
                            Point2D intersect = new Point2D( );
                            if ( LineSeg2DUtils.iIntersectLine2( out intersect, ring, scanLine, distTol ) > 0 )
                            {
                                intersects.Add( intersect.Y );
                            }
                        }

                        // Sort the list.
                        if ( intersects.Count > 0 )
                        {
                            intersects.Sort( delegate( float a, float b ) { return a.CompareTo( b ); } );

                            // Only add the new info if there's new info in the intersection list.
                            if ( !allIntersections.Any( y => y.SequenceEqual( intersects ) ) )
                            {
                                allIntersections.Add( intersects );
                            }

                            if ( firstIntersects == null )
                            {
                                firstIntersects = intersects;
                            }
                        }
                    }
                }

                // In the cases where we were given an invalid ring, there may not be reference.
                if ( allIntersections.Count > 0 && firstIntersects != null )
                {
                    // Sort the intersects hierarchically so we can find max and min in decent order.
                    allIntersections.Sort( delegate( List<float> a, List<float> b ) { return a.Last( ).CompareTo( b.Last( ) ); } );

                    float depthMin = allIntersections.First( ).First( );
                    float depthMax = allIntersections.Last( ).Last( );
                    float overlapTolerance = Tolerance.SixteenthInch / 2.0f;

                    // Make sure we start out around the first intersect.
                    int firstPoint = allIntersections.IndexOf( firstIntersects );
                    for ( int index = firstPoint; index > 0; index-- )
                    {
                        // The first gap below the main member fixes the bottom of the span. For
                        // example, lists [0,10], [10,20] and [25,30] with the main member at
                        // [10,20] give a span from 0 to 20, so a depth of 20.
                        if ( !Tolerance.IsNearEqual( allIntersections[index - 1].Last( ), allIntersections[index].First( ), overlapTolerance ) )
                        {
                            depthMin = allIntersections[index].First( );
                            break;
                        }
                    }

                    // Make sure we end up around the first intersect.
                    for ( int index = firstPoint; index < allIntersections.Count - 1; index++ )
                    {
                        if ( !Tolerance.IsNearEqual( allIntersections[index + 1].First( ), allIntersections[index].Last( ), overlapTolerance ) )
                        {
                            depthMax = allIntersections[index].Last( );
                            break;
                        }
                    }

                    depth = Math.Abs( depthMax - depthMin );
                }

                if ( depth.HasValue )
                {
                    _continuousDepthCache[x] = depth.Value;
                }
            }

            return !depth.HasValue ? 0.0f : depth.Value;
        }

        /// <summary>
        /// Null elements and void rings are left out; the rings are returned by reference, not
        /// copied.
        /// </summary>
        public IEnumerable<Ring> GetRingCollection( )
        {
            List<Ring> ringCollection = new List<Ring>();
            foreach ( ConstructElement element in this )
            {
                if ( element == null )
                {
                    continue;
                }
                else if ( element.Ring != null )
                {
                    if ( !element.Ring.IsVoid )
                    {
                        ringCollection.Add( element.Ring );
                    }
                }
            }

            return ringCollection;
        }

        /// <summary>
        /// Gets the lable for all elements as string.
        /// </summary>
        public string GetElementCollectionLabels( )
        {
            string result = string.Empty;
            foreach ( ConstructElement element in this )
            {
                if ( element == null )
                {
                    continue;
                }

                // Labels are joined with commas and no spaces. A null element is skipped, but an
                // empty label still takes its own slot.
                if ( !string.IsNullOrEmpty( result ) )
                {
                    result += ",";
                }

                result += string.Format( "{0}", element.Label );
            }

            return result;
        }

        /// <summary>
        /// Clones a collection as a deep copy
        /// </summary>
        public virtual void Copy( ConstructElementCollection from )
        {
            if ( from != this && from != null )
            {
                // Clear already resets the cache, so the ClearCache call that follows does nothing
                // extra.
                Clear( ); //however, this also clears the cache, which must happen
                ClearCache();             

                foreach ( ConstructElement element in from )
                {
                    // Each element is copied through the copy constructor, which copies the ring
                    // but shares the material.
                    Add( new ConstructElement( element ) );
                }
            }
        }
        #endregion
    }
}
