using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;

namespace LormeNix.EntityTypes.Utility
{
    /// <summary>
    ///     Helper utility class for Comparer functions.
    /// </summary>
    internal class ComparerHelper
    {
        #region "Make This Project StyleCop Compliant"

        /// <summary>
        /// Gets a value indicating whether or not the truss is mostly supported.
        /// </summary>
        /// <param name="data">An <see cref="ITrussTypeData"/> that has the look and feel of the current member data.</param>
        /// <param name="span">The span of the truss</param>
        /// <param name="minSupportedPercentage">The lowest support percentage required to call the truss mostly supported.</param>
        /// <returns>Returns true if truss is mostly supported, false otherwise.</returns>
        public static bool IsTrussMostlySupported( ITrussTypeData data, float span, float minSupportedPercentage )
        {
            if( data == null )
            {
                throw new ArgumentNullException( "data", "The Entity Type Data cannot be null." );
            }

            // The span is a divisor below, so values at or near zero are rejected.
            if( span <= 0.00001f )
            {
                throw new ArgumentOutOfRangeException( "span", span, "Span must be greater than zero." );
            }

            // Default return value is false.
            if( data.SupportingEntityData == null || data.SupportingEntityData.Count <= 0 )
            {
                return false;
            }

            float totalSupportingWidth = 0.00f;
            // Only supports on top with a non-null entity count toward the width.
            foreach( IEntityConnection connection in data.SupportingEntityData )
            {
                // If the entity is null
                if( connection.ConnectedEntity == null )
                    continue;

                // We are only concerned with supports that are on top of the truss.
                if( connection.OnTop == false )
                    continue;

                totalSupportingWidth += connection.Width;
            }

            if( totalSupportingWidth <= 0.00f )
            {
                // Default is not supported.
                return false;
            }

            // Support is measured as a fraction of the span. For example, supports 6 wide on a
            // span of 20 give 0.3, which passes if the minimum is 0.3.
            return ( totalSupportingWidth / span ) >= minSupportedPercentage;
        }

        /// <summary>
        /// Gets a value indicating whether or not the truss is mostly supported by internal walls.
        /// </summary>
        /// <param name="data">An <see cref="ITrussTypeData"/> that has the look and feel of the current member data.</param>
        /// <param name="span">The span of the truss</param>
        /// <returns>Returns true if truss is mostly supported, false otherwise.</returns>
        public static bool IsTrussMostlySupportedByInternalWall( ITrussTypeData data, float span )
        {
            if( data == null )
            {
                throw new ArgumentNullException( "data", "The Entity Type Data cannot be null." );
            }

            if( span <= 0.00001f )
            {
                throw new ArgumentOutOfRangeException( "span", span, "Span must be greater than zero." );
            }

            // Default return value is false.
            bool retValue = false;

            if( data.SupportingEntityData == null || data.SupportingEntityData.Count <= 0 )
            {
                return retValue;
            }

            float totalExteriorWallWidth = 0.00f;
            float totalInternalWallWidth = 0.00f;

            // Any support that is not an internal wall is counted as exterior, including entities
            // that are not walls at all.
            foreach( IEntityConnection connection in data.SupportingEntityData )
            {
                // If the entity is null
                if( connection.ConnectedEntity == null )
                    continue;

                // If is Wall, check to see if is Internal or External.
                WallTypeBasicData wallBasicData = connection.ConnectedEntity as WallTypeBasicData;
                if( wallBasicData != null &&
                    wallBasicData.IsWall == true &&
                    wallBasicData.Location == WallLocationType.Internal )
                {
                    totalInternalWallWidth += connection.Width;
                }
                else
                {
                    totalExteriorWallWidth += connection.Width;
                }
            }

            // The internal walls support at least as much as all the other supports.
            if( totalInternalWallWidth > 0.00f &&
                totalInternalWallWidth >= totalExteriorWallWidth )
            {
                retValue = true;
            }

            return retValue;
        }


        /// <summary>
        /// Takes the current collection of IWallPlateData and removes the redundant/
        /// duplicate data that can be generated by overlapping truss and wall data.
        /// </summary>
        /// <param name="originalPlates">A <see cref="List{IWallPlate}"/> that has the same contents that the InventorDataManager returns.</param>
        /// <param name="isTopPlates">true if the plates are top plates; false otherwise.</param>
        /// <returns>Returns a consolidated collection of the plates passed in as the originalPlates parameter.</returns>
        public static List<IWallPlateData> ConsolidateWallPlateData( List<IWallPlateData> originalPlates, bool isTopPlates )
        {
            if( originalPlates == null )
            {
                throw new ArgumentNullException( "originalPlates", "The Entity Type Data cannot be null." );
            }

            List<IWallPlateData> retValue = new List<IWallPlateData>();

            // Early return. If the data passed in is empty, return
            // an empty data store.
            if( originalPlates.Any() == false )
            {
                return retValue;
            }

            // An itermediate step should happen to consolidate all
            // plates that are in the same plane but may have broken lines.
            List<IWallPlateData> fusedPlates = new List<IWallPlateData>();
            // Parallel flags, one per input plate, that mark plates already taken into a cluster.
            List<bool> hasBeenFused = new List<bool>();

            foreach( IWallPlateData wp in originalPlates )
            {
                hasBeenFused.Add( false );
            }

            // Start at top position of the list and iterate downwards from there.
            for( int topWallPlateIx = 0; topWallPlateIx < originalPlates.Count; topWallPlateIx++ )
            {
                // is top not fused with another plane already. (Indexed by int.)
                if( hasBeenFused[topWallPlateIx] == false )
                {
                    List<int> fusedNeighboursIxs = new List<int>();

                    // Mark the top as the base unit for plane creation.
                    fusedNeighboursIxs.Add( topWallPlateIx );
                    hasBeenFused[topWallPlateIx] = true;

                    LineSeg2D topWallPlateLSeg = new LineSeg2D( originalPlates[topWallPlateIx].StartPoint, originalPlates[topWallPlateIx].EndPoint );

                    // Do remainder below the row doing the check.
                    for( int bottomWallPlateIx = topWallPlateIx + 1; bottomWallPlateIx < originalPlates.Count; bottomWallPlateIx++ )
                    {
                        // Has an option to fuse yet.
                        if( hasBeenFused[bottomWallPlateIx] == false )
                        {
                            // Fusion requires the same plane only. If they are in the same plane, this
                            // option to fuse will exist.
                            LineSeg2D bottomWallPlateLSeg = new LineSeg2D( originalPlates[bottomWallPlateIx].StartPoint, originalPlates[bottomWallPlateIx].EndPoint );
                            if( LineSeg2DUtils.AreLsegsColinear( topWallPlateLSeg, bottomWallPlateLSeg, Tolerance.SmallAngle, Tolerance.SmallDistance ) == true )
                            {
                                fusedNeighboursIxs.Add( bottomWallPlateIx );
                                hasBeenFused[bottomWallPlateIx] = true;
                            }
                        }
                    }

                    // Starts the merged extent at the first plate, then widens it using each plate
                    // in the cluster.
                    Point2D start = originalPlates[fusedNeighboursIxs[0]].StartPoint;
                    Point2D end = originalPlates[fusedNeighboursIxs[0]].EndPoint;

                    // We have established the cluster of things to FUSE together
                    // to create a single wall plate, by no doing this, we can create
                    // a considerable amount of wall plates
                    for( int ix = 1; ix < fusedNeighboursIxs.Count; ix++ )
                    {
                        Point2D start2 = originalPlates[fusedNeighboursIxs[ix]].StartPoint;
                        Point2D end2 = originalPlates[fusedNeighboursIxs[ix]].EndPoint;

                        // ArrangePoints is called with start first and end second, so the
                        // cluster's extent is widened toward the outermost start and end points.
                        Point2DUtils.ArrangePoints( ref start, ref start2 );
                        Point2DUtils.ArrangePoints( ref end2, ref end );
                    }

                    fusedPlates.Add( new WallPlateData( start, end ) );
                }
            }

            // Order the fused bunch by Pitch so that we can process the
            // same pitch together.
            // The version should be changed, if the enumeration re-orders the contents of the
            // data structure being passied in. Changes the behaviour of QuickRemove or Sort algorthims.
            foreach( IGrouping<float, IWallPlateData> grouping in fusedPlates.GroupBy( p => p.Pitch, new PitchComparer() ) )
            {
                // Start with a clean slate for each grouping.
                List<IWallPlateData> interimStorage = new List<IWallPlateData>();

                // Check to see if multiple overlaps are occuring - within a given grouping.
                // Order the walls in the reverse order of checking for walls to remove
                // ordering by Pitch, and minimum height (top chords) or maximum height (bottom chords).
                // The version should be changed, if the enumeration re-orders the contents of the
                // data structure being passied in. Changes the behaviour of QuickRemove or Sort algorthims.
                foreach( IWallPlateData wallPlate in grouping.OrderBy( wp => wp, new WallPlateHeightComparer( isTopPlates ) ) )
                {
                    // Add the base item to the interim storage. This is a clean list, so we
                    // are assured that this will run only the first element in.
                    if( interimStorage.Any() == false )
                    {
                        interimStorage.Add( new WallPlateData( wallPlate.StartPoint, wallPlate.EndPoint ) );
                    }
                    else
                    {
                        bool wallPlateDuplicates = false;

                        // Do we overlap with any of the current entries in the Interim Storage.
                        // If so, mark as a duplicate.
                        foreach( IWallPlateData data in interimStorage )
                        {
                            // A plate counts as a duplicate only when both of its endpoints lie on
                            // a plate already kept. Partial overlaps are kept as separate plates.
                            if( GeometryHelper.IsPointBetweenPoints( wallPlate.StartPoint, data.StartPoint, data.EndPoint ) &&
                                GeometryHelper.IsPointBetweenPoints( wallPlate.EndPoint, data.StartPoint, data.EndPoint ) )
                            {
                                wallPlateDuplicates = true;
                                break;
                            }
                        }

                        // if it doesn't lineup with any of the ones already pesent, then - add it.
                        if( wallPlateDuplicates == false )
                        {
                            interimStorage.Add( new WallPlateData( wallPlate.StartPoint, wallPlate.EndPoint ) );
                        }
                    }
                }

                // Take the interim storage system, and add it to the final return collection.
                retValue.AddRange( interimStorage );
            }

            return retValue;
        }
        #endregion
    }
}
