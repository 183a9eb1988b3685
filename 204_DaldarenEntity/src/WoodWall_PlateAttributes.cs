using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces;
using static Daldaren.Entity.Plates;
using Daldaren.Entity.Connections;
using Daldaren.BuildingCode;
using Daldaren.Supporter.Connections.Interfaces;
using Daldaren.Common;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;
using Daldaren.Entity.Utilities;
using System.Windows.Forms;
using Daldaren.FramingModel.Interfaces;
using Daldaren.Supporter.Connections.InternalConnections;
using Daldaren.Shared;
using Daldaren.Member;

namespace Daldaren.Entity
{
	internal partial class WoodWall
	{
		public List<ITiePlates> AssociatedTiePlates( bool onlyWhoseMaterialISupply )
		{
			List<ITiePlates> returnValue = new List<ITiePlates>();

			BribeLio level = ContainingLevel;
			if ( level != null )
			{
				ConnectionObjectList connObjs = new ConnectionObjectList();
				TiePlateConnections( ref connObjs );

				if ( onlyWhoseMaterialISupply )
				{
					// Iterates backwards so RemoveAt does not shift the entries still to be
					// visited.
					for ( int i = connObjs.Count - 1; i >= 0; i-- )
					{
						ConnectionObject connObj = connObjs.GetItem( i );
						bool wereTheEnds = ((object)this == connObj.Supporter);
						IWall otherWall = ((wereTheEnds) ? connObj.Supported : connObj.Supporter) as IWall;
						bool wereTheStarts = (otherWall == GetConnectingWall( WallInputEnd.End ));
						bool meToOtherWallCode = ((object)this == otherWall.GetConnectingWall( WallInputEnd.End ));
						// With onlyWhoseMaterialISupply, connections where the other wall
						// dominates the end-to-end joint are dropped, so only tie plates this wall
						// supplies remain.
						if ( !IsDominantInEndToEndConnection( wereTheStarts, otherWall, meToOtherWallCode ) )
							connObjs.RemoveAt( i );
					}
				}

				if ( connObjs.Count > 0 )
				{
					EntityCollection tiePlates = level.GetAllEntitiesOfType( typeof( TiePlates ), false );
					foreach ( ConnectionObject connObj in connObjs )
					{
						// Each connection adds at most one tie plate, the first whose connections
						// share its supporter; a tie plate matching several connections can be
						// added more than once.
						bool found = false;
						foreach ( ITiePlates tp in tiePlates )
						{
							foreach ( ConnectionObject tpConnObj in tp.ConnectionObjects )
							{
								if ( connObj.Equal( tpConnObj, Compare.Supporter ) )
								{
									found = true;
									returnValue.Add( tp );
									break;
								}
							}
							if ( found ) break;
						}
					}
				}
			}
			return returnValue;
		}

		public bool HasPlateAttribute( ConnectionObject connObj )
		{
			if ( HasOuterPlateAttribute(connObj, GetPlateComponent(true)) ||
				HasOuterPlateAttribute( connObj, GetPlateComponent(false) ) )
				return true;
			return false;
		}

		private bool RemoveOuterPlateAttribute(ConnectionObject connObj, IEditablePlates plate, ref EntityCollection wallsNeedingRefabrication)
		{
			bool changed = false;
			//this is a direct overload only called from the user's menu
			//when in doubt, clear the holdbacks

            bool isTopPlate = false;
			// Pass 0 handles the outer plate, pass 1 the capping plate; a pass runs only when that
			// plate exists.
			for ( int ind = 0; ind < 2; ind++ )
				if ( (ind == 0 && plate.HasOuterPlate()) || (ind == 1 && plate.HasCappingPlate()) )
				{
                    if (ind == 0)
                        isTopPlate = true;

					Plates.HoldBack startHoldback = null;
					Plates.HoldBack endHoldback = null;

                    if (ind == 0)
					{
                        startHoldback = plate.OuterPlateStartHoldback;
                        endHoldback = plate.OuterPlateEndHoldback;
					}
					else if (ind == 1)
					{
                        if (plate is ITopPlates)
                        {
                            startHoldback = ((ITopPlates)plate).CappingPlateStartHoldback;
                            endHoldback = ((ITopPlates)plate).CappingPlateEndHoldback;

                        }
					}

					if ( plate != null )
					{
						ArrayList connectionsToRemove = null;

						ConnectionObject currentConnection;
						//if we're attached to a single wall, this will dominate, delete the plates
						if ( startHoldback.IsDefinedBy( connObj, out currentConnection ) )
						{
							CollectUniqueConnections( currentConnection, ref connectionsToRemove );
							Plates.HoldBack newStart = GetStartHoldback( WallIntersectionProps );
							changed = !startHoldback.SameFabricationProperties( newStart ) || !startHoldback.SameFabricationProperties( newStart );

                            if (ind == 0)
							{
                                plate.OuterPlateStartHoldback = newStart;
								plate.PlateStartHoldback = newStart;
							}
                            else if (ind == 1)
							{
                                if (plate is ITopPlates)
                                {
                                    ((ITopPlates)plate).CappingPlateStartHoldback = newStart;
                                    // On the capping pass the main plate holdback follows the
                                    // capping one only when no outer plate pass ran before it.
                                    if (isTopPlate == false)
                                        plate.PlateStartHoldback = newStart;
                                }
                            }
						}
						//if we're attached to a single wall, this will dominate, delete the plates
						else if ( endHoldback.IsDefinedBy( connObj, out currentConnection ) )
						{
							CollectUniqueConnections( currentConnection, ref connectionsToRemove );
							Plates.HoldBack newEnd = GetEndHoldback( WallIntersectionProps );
							changed = !endHoldback.SameFabricationProperties( newEnd ) || !endHoldback.SameFabricationProperties( newEnd );

                            if (ind == 0)
							{
                                plate.OuterPlateEndHoldback = newEnd;
								plate.PlateEndHoldback = newEnd;
							}
                            else if (ind == 1)
							{
                                if (plate is ITopPlates)
                                {
                                    ((ITopPlates)plate).CappingPlateEndHoldback = newEnd;
                                    if (isTopPlate == false)
                                        plate.PlateEndHoldback = newEnd;
                                }
							}
						}
						else if ( ind == 0 )
						{
							PlateRow plateRow = ((Plates)plate).GetPlateRow( PlateType.Outer );
							//It's sandwiched in the middle connections, ...be specific here
							for ( int i = plateRow.PlateSplits.Count - 1; i >= 0; i-- )
							{
								if ( plateRow.PlateSplits[i].IsDefinedBy( connObj ) )
								{
									Plates.PlateSplit sm = plateRow.PlateSplits[i]; //save a copy!
									plateRow.PlateSplits.RemoveAt( i );//remove it from the collection
									if ( sm.Connections.Length > 1 )
									{
                                        foreach ( ConnectionObject plateConn  in sm.Connections )
                                        {
                                            if ( !plateConn.Equal( connObj, Compare.Supporter ) )
                                            {
                                                CollectUniqueConnections( plateConn, ref connectionsToRemove );
                                            }
                                        }
									}
														
									changed = true;
									break;
								}
							}
						}

						//now go through the collected connections to remove those from the "wall" - this will be removed in the
						//process of removing shit off of colinear plates.  For the purposes of this exercise, the wall is the connection
						//supporter or supported other than this.  If its not, then its a corner or a split or something - like a colinear plate.
						if ( connectionsToRemove != null )
						{
							foreach ( ConnectionObject removeMe in connectionsToRemove )
							{
								if ( removeMe != null )
								{
									IWoodWall tWall;
                                    // The wall to clean is whichever side of the queued connection
                                    // is neither wall of connObj; when both sides are, the
                                    // connection links the wall to itself and is skipped.
                                    if ((removeMe.Supporter != connObj.Supporter) && (removeMe.Supporter != connObj.Supported))    // unless this is a wall-wall connection?
                                        tWall = removeMe.Supporter as IWoodWall;
                                    else if ((removeMe.Supported != connObj.Supporter) && (removeMe.Supported != connObj.Supported))
                                        tWall = removeMe.Supported as IWoodWall;
                                    else
                                        tWall = null;

									//catch the bad scenario where we essentially connect the wall to itself, either through a double connection or an inadvertant or
									//intentional split.
									if ( tWall != null )
									{
										// Walls that changed and still sit on a level are
										// collected once each for refabrication; the call recurses
										// through their own connections.
										if ( tWall.RemoveOuterPlateAttribute( removeMe, ref wallsNeedingRefabrication ) )
											if ( ((IEntity)tWall).ContainingLevel != null )
												if ( !wallsNeedingRefabrication.Contains( (IEntity)tWall ) )
													wallsNeedingRefabrication.Add( (IEntity)tWall );
									}
								}
							}
						}
					}
				}
			return changed;
		}

		private void CollectUniqueConnections( ConnectionObject conn, ref ArrayList conns )
		{
			if ( conn != null )
			{
				if ( conns == null )
					conns = new ArrayList();
				// Duplicates are skipped so each connected wall is processed only once.
				if ( !conns.Contains( conn ) ) //so we don't collect random shit
					conns.Add( conn );
			}
		}

		//checks to see if the passed in plates are the same as the ones that would be defined by the supplied connectionobject
		//identifies whether or not something is plates and is in the same spot at a split or ends or something...
		private bool IsUpdatedPlateConnectionSame(ConnectionObject connObj, IEditablePlates plate)
		{
			// A null plate counts as unchanged.
			bool same = true;

            if (plate == null)
                return same;

			PlateRow row = plate.GetPlateRow( PlateType.Outer );
			// Pass 0 checks the outer plate row, pass 1 the capping plate row; the first
			// difference found ends the check.
			for ( int i = 0; i < 2; i++ )
			{
				if ( i == 1 )
					row = plate.GetPlateRow( PlateType.CappingPlate );

				if ( row != null && same )
				{//compare both plates

					//check for endholdback connection or not having one
					ConnectionObject removeMe;
					if ( row.StartHoldback.IsDefinedBy( connObj, out removeMe ) )
					{
						// A holdback defined by this connection stays the same only if it matches
						// the connection fully and that connection is a corner at the same end.
						if ( !row.StartHoldback.Connection.Equal( connObj, Compare.Full ) ||
							!IsCornerConnectionAtKnownEnd( WallInputEnd.Start, connObj ) )
							same = false;
					}
					else if ( plate.HasAttachedOuterPlate() && row.StartHoldback.Connection == null && IsCornerConnectionAtKnownEnd( WallInputEnd.Start, connObj ) )
					{//meaning plates attached, remove all this cruft
						same = false;
					}
					else if ( row.EndHoldback.IsDefinedBy( connObj, out removeMe ) )
					{
						if ( !row.EndHoldback.Connection.Equal( connObj, Compare.Full ) ||
							!IsCornerConnectionAtKnownEnd( WallInputEnd.End, connObj ) )
							same = false;
					}
					else if ( plate.HasAttachedOuterPlate() && row.EndHoldback.Connection == null && IsCornerConnectionAtKnownEnd( WallInputEnd.End, connObj ) )
					{//meaning plates attached, remove all this cruft
						same = false;
					}
					else if ( connObj != null && removeMe == null )
					{
						same = false;
					}
					else
					{
						//check for teh same splits or lack thereof
						foreach ( Plates.PlateSplit split in row.PlateSplits )
						{
							if ( split.IsDefinedBy( connObj ) )
							{
                                WallInputEnd end; //this is ignored, the method is sent through to determine whether or not there's a corner connection

                                //check here for a corner connection as I believe its hitting on here in lieu of the
                                //above IsCornerConnectionAtKnownEnd
								if ( IsCornerConnectionAtEitherEnd( connObj, out end ) )
								{
									same = false;
									break;
								}
								if ( split.Connections.Length == 1 )
								{//it just needs to be the same - should check for point identicalness but...?
									if ( !split.Connections[0].Equal( connObj, Compare.Supporter ) )
									{
										same = false;
										break;
									}
								}
								else //it has multiple connections, just check to see that all the division connections are there.
								{
									for ( int j = 0; j < split.Connections.Length; j++ )
									{
										// For a shared split the connection must match fully
										// wherever its supporter matches.
										if ( split.Connections[j].Equal( connObj, Compare.Supporter ) && !split.Connections[j].Equal( connObj, Compare.Full ) )
										{
											same = false;
											break;
										}
									}
								}
							}
						}
					}
				}
				if ( !same )
					return same;
			}

			return same;
		}

		private bool HasOuterPlateAttribute( ConnectionObject connObj, IEditablePlates plate )
		{
			if ( plate == null )
				return false;
			return ((Plates)plate).HasOuterPlateAttribute( connObj );
		}

		#region Wall-wall connection utilit(ies)
		//precondition - wall lengths match.
		//returns, based the current statuses, whether or not the new connection is feasible.  Tie plates are considered extra junk
		//and won't adjust with the new connection.
		public bool CanWeOverlap( int wallEnd, IWoodWall buttingWall, int otherWallEnd, LineSeg connSegment, ref ConnectionObjectList tiePlateConns, out ArrayList interferingSplits )
        {
			interferingSplits = null;
			// The connection segment is brought into this wall's local coordinates so its X
			// matches the wall regions used by HeightAtLoc and SlopedAtLoc.
			PlanViewTransformer transform = PlanViewTransformer; //sets the local coordinate system
			LineSeg transformedConnSegment = transform.Reverse( connSegment );

			//this is likely not an issue anymore, but adding anyway...
			float p1 = HeightAtLoc( true, wallEnd, transformedConnSegment );
			float p2 = buttingWall.HeightAtLoc( true, otherWallEnd, null );
			// Heights are compared at the same end within the distance tolerance; walls whose tops
			// differ cannot be lapped.
			if ( Math.Abs( p1 - p2 ) > Units.ToleranceDistance )
            {
				return false;  //you cannot actually connect walls of different heights.
            }

			//and this is likely not an issue either...
			if (
				SlopedAtLoc( true, wallEnd, transformedConnSegment ) ||
				buttingWall.SlopedAtLoc( true, otherWallEnd, null )
				)
            {
				return false;
            }

			//now see if its a clean "Redo" situation
			return ButtingOverlapDoesNotInterfere( transform, buttingWall, ref tiePlateConns, out interferingSplits );
		}

		//precondition - wall openings region count == 1
		// Have to consider both walls at the intersection of interest - try to overlap the wall in question.  
		private bool ButtingOverlapDoesNotInterfere( PlanViewTransformer transform, IWoodWall buttingWall, ref ConnectionObjectList collinearPlateConns, out ArrayList interferingSplits )
        {
			interferingSplits = null;
			float epsilon = Units.ToleranceDistance;//some member overlap tolerance			
            float tempTolerance = Units.TolThreeInchToInternal; //use this as a rough measure of interference to identify if we're dealing with an endholdback issue.
            FPoint ill_PT, ilr_PT, irl_PT, irr_PT; //"left" refers to left of outer plate

            IEditablePlates plate = GetPlateComponent(true); //this is unaffected by the local coordinate system transformation

            ((ISimpleWall)buttingWall).LeftLine.Intersect( RightLine, out ill_PT );//leftallowedoverlap
            ((ISimpleWall)buttingWall).LeftLine.Intersect( LeftLine, out ilr_PT );//rigtallowedOverlap
            ((ISimpleWall)buttingWall).RightLine.Intersect( RightLine, out irl_PT );//leftalloedoverlap
            ((ISimpleWall)buttingWall).RightLine.Intersect( LeftLine, out irr_PT );//rightalloedoverlap

			//reverses the local coordinate system by transforming back into world
            ill_PT = (FPoint)transform.Reverse( ill_PT );
            ilr_PT = (FPoint)transform.Reverse( ilr_PT );
            irl_PT = (FPoint)transform.Reverse( irl_PT );
            irr_PT = (FPoint)transform.Reverse( irr_PT );

			//re-evaluate the points as outermost of the two walls.
            if ( irl_PT.X < ill_PT.X )
            {
                FPoint temp = ill_PT;
                ill_PT = irl_PT;
                irl_PT = temp;

                FPoint temp2 = ilr_PT;
                ilr_PT = irr_PT;
                irr_PT = temp2;
            }

            IEditablePlates _plate = plate;

			//see if there's an issue with the end holdback
            float allowedOverlap = ill_PT.X - WallRegions.StartMostX;//here "StartMostX" is local to this wall.
            float allowedStart = GetStartHoldback(WallIntersectionProps).Holdback - epsilon;
            if ( allowedOverlap < allowedStart )
                return false;
            Plates.HoldBack holdBack = _plate.OuterPlateStartHoldback;
            // A holdback shorter than allowed, with less than the rough interference tolerance of
            // room and no secondary connection, is refused outright rather than resolved through
            // connected walls.
            if ( holdBack.Holdback < allowedStart && allowedOverlap < tempTolerance && holdBack.SecondaryConnection == null ) // major holdback BS, need to consider the 7-ups in the network, here punt for now... be conservative man.
                return false;

            ConnectionObject premierConn = holdBack.Connection;
            // Only a holdback longer than the room left by the butting wall conflicts; one held to
            // a collinear plate is reported through collinearPlateConns and accepted, one tied to
            // a non-user-defined connection refuses the overlap.
            if ( holdBack.Holdback > allowedOverlap + epsilon )
            {
                //if a holdback, whether or not its user-defined, is not compatible, then ignore it.
                if ( premierConn != null || holdBack.UserDefined )
                {
                    if ( holdBack.HeldToCollinearPlate )
                    {
                        if ( premierConn != null && !collinearPlateConns.Contains( premierConn ) )
                        {
                            collinearPlateConns.Add( premierConn );
                        }
                        // This returns before the end holdback and the splits are checked, so a
                        // collinear start holdback short-circuits the rest of the test.
                        return true;
                    }
                    // it should be a buck/jack [user-defined] connection, don't scoot anything and don't add the connection
                    else if (!holdBack.UserDefined)
                    {
                        return false;
                    }
                }
            }

            //same as above, except for the end.
			allowedOverlap = -(irr_PT.X - WallRegions.EndMostX);
			float allowedEnd = GetEndHoldback(WallIntersectionProps).Holdback - epsilon;
            if ( allowedOverlap < allowedEnd )
                return false;
            holdBack = _plate.OuterPlateEndHoldback;
            if ( holdBack.Holdback < allowedEnd && allowedOverlap < tempTolerance && holdBack.SecondaryConnection == null ) // major holdback BS, need to consider the 7-ups in the network, here punt for now... be conservative man.
                return false;

            premierConn = holdBack.Connection;
            if ( holdBack.Holdback > allowedOverlap + epsilon )
            {
                //if a holdback, whether or not its user-defined, is not compatible, then ignore it.
                if ( premierConn != null || holdBack.UserDefined )
                {
                    if ( holdBack.HeldToCollinearPlate )
                    {
                        if ( premierConn != null && !collinearPlateConns.Contains( premierConn ) )
                        {
                            collinearPlateConns.Add( premierConn );
                        }
                        return true;
                    }
                    else if (!holdBack.UserDefined)
                    {
                        return false;
                    }
                 }
            }

            // minX and maxX bound the strip the butting wall covers; any non-temporary split
            // reaching into it must be a valid interference or the overlap fails.
            float minX = ill_PT.X < ilr_PT.X ? ill_PT.X : ilr_PT.X;
			//there is no enclosed area here, thus findlowestpoint costs more.
            float maxX = irl_PT.X > irr_PT.X ? irl_PT.X : irr_PT.X;

            //now test all the splits in the outer plate.
            PlateRow splitRow = _plate.GetPlateRow( PlateType.Outer );
            if ( splitRow != null )
                foreach ( Plates.PlateSplit split in splitRow.PlateSplits )
                {
                    if ( !split.Temporary )
                    {
                        // A split starting before the strip only interferes when it extends past
                        // minX; one starting inside the strip always interferes.
                        if ( split.XStart < minX )
                        {
                            if ( split.XEnd > minX )
                            {
                                // Ok, simple validity check, may be an active division connection, 7-up, endu plates etc...
                                if ( !IsValidSplitInterference( split, buttingWall, ref interferingSplits ) )
                                    return false;
                            }
                        }
                        else if ( split.XStart < maxX )
                        {
                            if ( !IsValidSplitInterference( split, buttingWall, ref interferingSplits ) )
                                return false;
                        }
                    }
                }

            return true;
        }

        //for IsValidSplitInterference(), it checks for an endu/unsegmented plate in addition to a normal division connection or 7up.
		private bool IsValidSplitInterference(Plates.PlateSplit split, IWoodWall buttingWall, ref ArrayList validInterferences)
        {//since we'll get here with objects that span the same spots
            // User-defined splits, and splits with no connections, can never be moved by a new
            // overlap, so they block it.
            if ( split.UserDefined || split.Connections == null ) return false;
            foreach ( ConnectionObject conn in split.Connections )
            {
                // A split already made by a connection between these two walls is the connection
                // being redone, so it is not counted as a valid interference.
                if ( (conn.Supporter == buttingWall && conn.Supported == this) ||
                    (conn.Supported == buttingWall && conn.Supporter == this) )
                    return false;
            }
			if ( validInterferences == null )
				validInterferences = new ArrayList();
            // Valid interferences accumulate across calls; the list is created lazily so callers
            // see null when none were found.
            validInterferences.Add( split );
            return true;
        }

		public float HeightAtLoc( bool atTop, int end, LineSeg locSeg )
        {
			Region2DCollection regions = WallRegions;
			// end selects the wall end: 0 is the first region, 1 the last, -1 means the midpoint
			// of locSeg; any other value, an empty region set, or -1 without a segment gives 0
			// rather than a height.
			if ( end <= -2 || end >= 2 || regions == null || regions.Count <= 0 || (end == -1 && locSeg == null) ) return 0f;

            // Region heights are relative to the level, so the level height is added to give an
            // absolute height.
            float heightOffPlate = LevelHeight;

			float spotX;
			if ( end == -1 )
			{
				spotX = (locSeg[0].X + locSeg[1].X) / 2f;
				return heightOffPlate + (atTop ? regions.GetTopMostPoint(spotX).Y : regions.GetBtmMostPoint(spotX).Y);
			}
			else
			{
				Region2D office = end == 0 ? regions.GetItem(0) : regions.GetItem(regions.Count - 1);
				return heightOffPlate + (atTop ? office.TopSeg[end].Y : office.BtmSeg[end].Y);
			}
        }

		public float HeightAtLoc( bool atTop, float locLeft, float locRight )
		{
			Region2DCollection regions = WallRegions;
			// The top uses the taller of the two edges and the bottom the lower, so the result
			// covers the whole span.
			float wallHeight = atTop ? Math.Max(regions.GetTallestYFromX(locLeft), regions.GetTallestYFromX(locRight)) :
                Math.Min( regions.GetBtmMostPoint(locLeft).Y, regions.GetBtmMostPoint(locRight).Y);
			
			if (GetPlateComponent(atTop) is Plates plate)
			{
				PlateRow plateRow = plate.GetPlateRow( PlateType.Outer );
				if ( plateRow != null )
				{//with attached plate, offset the height off the outer plate material
					// Added condition here to account for dormers.  When dormers are present, either for walls that
					// are not designed to have dormers or walls that are designed to have dormers and have dormers,
					// if there is a holdback applied, the next if condition (IsGreaterThan(--) will be true and cause
					// the function to offset the wall height off the outer plate material.  For dormer situations, the
					// second condition will be false because all the attached members will have been removed.
					bool offset = !plate.HasAttachedOuterPlate();
					// With attached outer plate material the offset applies only where that
					// material is absent: for user-modified plates, where neither edge falls
					// inside an attached member; otherwise, where the span lies entirely within a
					// holdback.
					if ( !offset )
					{
						if ( plate.UserModified )
						{
							offset = true;
							foreach ( IWoodWallMember member in plateRow.Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), false) )
							{
								float memL = member.Poly.Left();
								float memR = member.Poly.Right();
								if ((locLeft.IsLessThan(memR, Units.ToleranceDistance) && locLeft.IsGreaterThan(memL, Units.ToleranceDistance)) || (locRight.IsLessThan(memR, Units.ToleranceDistance) && locRight.IsGreaterThan(memL, Units.ToleranceDistance)))
								{
									offset = false;
									break;
								}
							}
						}
						else if ( ( locRight.IsLessThan(regions.StartMostX + plate.OuterPlateLeftHoldBack.Holdback, Units.ToleranceDistance)) ||
							( locLeft.IsGreaterThan(regions.EndMostX - plate.OuterPlateRightHoldBack.Holdback, Units.ToleranceDistance)))
							   offset = true;
					}
					if ( offset )
					{
						LineSeg topRakeSeg = GetTopRakeSegAtLocalX( (locLeft + locRight)/2 );
						if ( topRakeSeg != null )
						{
							float materialInches = plate.OuterPlateMaterialWidth;
							float ang = topRakeSeg.FindAngleToHorizontal();
							if ( !ang.IsZero(Units.ToleranceAngle) )
								materialInches = materialInches / (float)Math.Cos( ang );

							wallHeight = atTop ? wallHeight - materialInches : wallHeight + materialInches;
						}
					}
				}
			}

			// Unrealistic or float extreme results, such as from a lookup finding no region, fall
			// back to the overall top or bottom of the regions.
			if (!wallHeight.IsRealisticValue() || wallHeight == float.MaxValue || wallHeight == float.MinValue)
			{
				wallHeight = atTop ? regions.TopMostY : regions.BottomMostY;
            }

            return wallHeight;
        }

        public bool SlopedAtLoc( bool atTop, int end, LineSeg locSeg )
        {
            Region2DCollection regions = WallRegions;
            // Same end convention as HeightAtLoc, but unusable input reports sloped (true) so
            // callers such as CanWeOverlap refuse the connection instead of proceeding.
            if ( end <= -2 || end >= 2 || regions == null || regions.Count <= 0 || (end == -1 && locSeg == null) ) return true;

			Region2D targetOffice;
            if ( end == -1 )
            {
				Region2DCollection temp = locSeg[0].X < locSeg[1].X ? regions.GetEverythingBetween(locSeg[0].X, locSeg[1].X) :
					regions.GetEverythingBetween( locSeg[1].X, locSeg[0].X );
                // A segment spanning more or fewer than one region cannot be judged by a single
                // top or bottom segment, so it is treated as sloped.
                if ( temp.Count != 1 )
                    return true;
                //collinear
                targetOffice = temp.GetItem(0);
            }
            else
                targetOffice = end == 0 ? regions.GetItem(0) : regions.GetItem(regions.Count-1);

            if ( !atTop )
                return !targetOffice.BtmSeg.IsHorizontal(0.0001f);
            return !targetOffice.TopSeg.IsHorizontal(0.0001f);
        }

        #endregion

		#region Corner detection for plate holdback junk
		/// <summary>
		/// Returns true when the plate end cannot be redefined by otherWall: no plate, an end other
		/// than 0 or 1, a user-defined holdback, or a holdback tied to a different wall; false when
		/// that end has no defining connection or is held to otherWall.
		/// </summary>
		public bool DefinedPlatesAtEnd( bool atTop, int end, IWall otherWall )
        {
            IEditablePlates plate = GetPlateComponent(atTop);
			bool isStillOkay = false;
			//see if the passed in wall is actually connected to this one...just silly verification.
			if ( plate == null || (end != 0 && end != 1 ) )
				isStillOkay = true;
			else if ( end == 0 )
			{
				//is it user-defined?
				if ( plate.IsStartUserDefined() )
					isStillOkay = true;
				else if ( plate is ITopPlates && ((ITopPlates)plate).IsCappingPlateStartUserDefined())
					isStillOkay = true;
				else if ( plate.IsStartConnectionDefined() ) //has a connection
				{
				    {
				        ConnectionObject connObj = plate.OuterPlateStartHoldback.Connection;
				        IStructural s1 = (connObj.Supported == this) ? connObj.Supporter : connObj.Supported;
				        isStillOkay = otherWall != s1;
				    }
                }
				else if ( plate is ITopPlates && ((ITopPlates)plate).IsCappingPlateStartConnectionDefined() )
				{
					ConnectionObject connObj = ((ITopPlates)plate).CappingPlateStartHoldback.Connection;
					IStructural s1 = ( connObj.Supported == this ) ? connObj.Supporter : connObj.Supported;
					isStillOkay = otherWall != s1;
				}
                else
                {
                        isStillOkay = false;
                }
			}
			else
			{
				//is it user-defined?
				if ( plate.IsEndUserDefined() )
					isStillOkay = true;
				else if ( plate is ITopPlates && ((ITopPlates)plate).IsCappingPlateEndUserDefined())
					isStillOkay = true;
				else if ( plate.IsEndConnectionDefined() ) //has a connection
				{
                    {
                        ConnectionObject connObj = plate.OuterPlateEndHoldback.Connection;
                        IStructural s1 = ( connObj.Supported == this ) ? connObj.Supporter : connObj.Supported;
                        isStillOkay = otherWall != s1;
                    }
				}
				else if ( plate is ITopPlates && ((ITopPlates)plate).IsCappingPlateEndConnectionDefined() )
				{
					ConnectionObject connObj = ((ITopPlates)plate).CappingPlateEndHoldback.Connection;
					IStructural s1 = ( connObj.Supported == this ) ? connObj.Supporter : connObj.Supported;
					isStillOkay = otherWall != s1;
				}
                else
                {
                        isStillOkay = false;
                }
			}
			return isStillOkay;
        }
		#endregion

		public Subassembly CreateSubassembly( SubassemblyProperties props, ISubassemblyTemplate t )
		{
			// The subassembly is built from the wall regions with the plates removed and becomes a
			// child of this wall.
			Subassembly sa = new Subassembly( GetWallRegionsMinusPlates(), props, t );
			AddEntity( sa );
			return sa;
		}

        /// <summary>
        /// Get the nearest location of a start stud from the passed in location.
        /// </summary>
        /// <param name="xLocation">The location to start looking at and work backwards.</param>
        /// <returns></returns>
        public float GetNearestStartStudLocation(float xLocation)
        {
            GetNearestStartStudLocation(xLocation, null, out float studLoc);
            return studLoc;
        }

        public float GetNearestStartStudLocation(float xLocation, out IWoodWallMember nearestMember)
        {
            GetNearestStartStudLocation(xLocation, null, out float studLoc, out nearestMember);
            return studLoc;
        }

        /// <summary>
        /// Get the nearest location of a start stud from the passed in location.
        /// </summary>
        /// <param name="xLocation">The location to start looking at and work backwards.</param>
        /// <param name="studLoc">The [out] value for the returned corner.</param>
        /// <returns>True if a greater than negative infinity value was found.</returns>
        public bool GetNearestStartStudLocation(float xLocation, out float studLoc)
        {
            return GetNearestStartStudLocation(xLocation, null, out studLoc);
        }

        /// <summary>
        /// Get the nearest location of a start stud from the passed in location.
        /// </summary>
        /// <param name="xLocation">The location to start looking at and work backwards.</param>
        /// <param name="ignoreMe">Any component to ignore.</param>
        /// <returns></returns>
        public float GetNearestStartStudLocation(float xLocation, IWoodWallComponent ignoreMe)
        {
            GetNearestStartStudLocation(xLocation, ignoreMe, out float returnValue);
            return returnValue;
        }

        /// <summary>
        /// Get the nearest location of a start stud from the passed in location.
        /// </summary>
        /// <param name="xLocation">The location to start looking at and work backwards.</param>
        /// <param name="ignoreMe">Any component to ignore.</param>
        /// <param name="studLoc">The [out] value for the returned corner.</param>
        /// <returns>True if a greater than negative infinity value was found.</returns>
        public bool GetNearestStartStudLocation(float xLocation, IWoodWallComponent ignoreMe, out float studLoc)
        {
            return GetNearestStartStudLocation(xLocation, ignoreMe, out studLoc, out _);
        }

        public bool GetNearestStartStudLocation(float xLocation, IWoodWallComponent ignoreMe, out float studLoc, out IWoodWallMember nearestMember, PolygonN region = null)
        {
            // Starts at negative infinity so any qualifying member wins; if none lies at or left
            // of xLocation the value stays negative infinity and false is returned.
            studLoc = float.NegativeInfinity;
            nearestMember = null;
            foreach (WoodWallMember member in Entities.Filter(true, typeof(WoodWallMember)))
            {
                if (ignoreMe == null || member.ParentComponent != ignoreMe)
                {
                    // Start corners, knee wall ledgers, right corner inserts and vertical members
                    // are candidates, but staggered studs are always excluded.
                    if (member.Type == MemberType._PlateStartWallCorner || member.Type == MemberType._KneeWallLedger ||
                        member.Type == MemberType._CornerInsertRight || member.IsVertical)
                    {
                        // filter out staggers
                        if (member.Type != MemberType._StaggeredStud) 
                        {
                            FPoint memberTopLeft = member.LeftSegment[0];
                            if (memberTopLeft.X.IsLessThanOrEqual(xLocation, Units.ToleranceDistance))
                            {
                                // The reported location is the member's right face projected level
                                // with its top left corner, so the result is where framing may
                                // start after that stud.
                                float memberRight = member.RightLine.Project(memberTopLeft).X;
                                if (memberRight > studLoc && RegionContainsMember(region, member))
                                {
                                    studLoc = memberRight;
                                    nearestMember = member;
                                }
                            }
                        }
                    } 
                }
            }
            return nearestMember != null;
        }

        private bool RegionContainsMember(PolygonN region, WoodWallMember member)
        {
            if (region != null)
            {
                FPoint leftMid = member.LeftSegment.MidPoint;
                FPoint rightMid = member.RightSegment.MidPoint;
                // A member counts as inside the region when the midpoint of either side face is
                // inside; a null region accepts every member.
                return region.IsPointInside(leftMid) || region.IsPointInside(rightMid);
            }
            else
                return true;
        }

        /// <summary>
        /// Get the nearest location of an end stud from the passed in location.
        /// </summary>
        /// <param name="xLocation">The location to start looking at and work backwards.</param>
        /// <returns></returns>
        public float GetNearestEndStudLocation(float xLocation)
        {
            GetNearestEndStudLocation(xLocation, null, out float studLoc);
            return studLoc;
        }

        public float GetNearestEndStudLocation(float xLocation, out IWoodWallMember nearestMember)
        {
            GetNearestEndStudLocation(xLocation, null, out float studLoc, out nearestMember);
            return studLoc;
        }

        /// <summary>
        /// Get the nearest location of an end stud from the passed in location.
        /// </summary>
        /// <param name="xLocation">The location to start looking at and work backwards.</param>
        /// <param name="studLoc">The [out] value for the returned corner.</param>
        /// <returns>True if a greater than negative infinity value was found.</returns>
        public bool GetNearestEndStudLocation(float xLocation, out float studLoc)
        {
            return GetNearestEndStudLocation(xLocation, null, out studLoc);
        }

        /// <summary>
        /// Get the nearest location of an end stud from the passed in location.
        /// </summary>
        /// <param name="xLocation">The location to start looking at and work backwards.</param>
        /// <param name="ignoreMe">Any component to ignore.</param>
        /// <returns></returns>
        public float GetNearestEndStudLocation(float xLocation, IWoodWallComponent ignoreMe)
        {
            GetNearestEndStudLocation(xLocation, ignoreMe, out float returnValue);
            return returnValue;
        }

        /// <summary>
        /// Get the nearest location of an end stud from the passed in location.
        /// </summary>
        /// <param name="xLocation">The location to start looking at and work backwards.</param>
        /// <param name="ignoreMe">Any component to ignore.</param>
        /// <param name="studLoc">The [out] value for the returned corner.</param>
        /// <returns>True if a greater than negative infinity value was found.</returns>
        public bool GetNearestEndStudLocation(float xLocation, IWoodWallComponent ignoreMe, out float studLoc)
        {
            return GetNearestEndStudLocation(xLocation, ignoreMe, out studLoc, out _);
        }
    }
}
