/*
 * Builds the wall's elevation regions, turns them into stud areas, and manages automatic critical
 * studs below openings, beam pockets and manual critical studs. GetWallRegions walks the top and
 * bottom rake segments left to right into contiguous regions, then AdjustedWallRegionsAgainstBeams
 * trims them where non-manual beam pockets cross the wall's top or bottom. CreateCommonStudAreas
 * pairs each region with the components touching it on each side, and UpdateCrippleComponent picks
 * the cripple component. HandleAutoCriticalStudCreationBelowComponent walks a stack of lower
 * walls, creating or removing auto studs through the per-type creators, and collects changed walls
 * in a shared refabrication collection passed by ref.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;

namespace Daldaren.Entity
{
    #region WoodWall

    internal partial class WoodWall : CommonWall, IWoodWall
    {
        /// <summary>
        /// Reuses the first user break whose PitchLocation lies within ToleranceDistance of the
        /// left region's bottom end X; otherwise creates a sloped or stepped break at that X. In
        /// every path the break is added to this wall's entities before it is returned.
        /// </summary>
        private PitchBreak AddPitchBreak( Woodwall.Utilities.Region2D leftRegion, Woodwall.Utilities.Region2D rightRegion, Shared.DisplayProperties.SlopedPitchBreakProperties slopedProps, Shared.DisplayProperties.SteppedPitchBreakProperties steppedProps, List< PitchBreak > userBreaks )
        {        
			PitchBreak brk = null;
			foreach( PitchBreak p in userBreaks )
			{
				if( Math.Abs( p.PitchLocation - leftRegion.BtmEndPt.X ) <= Shared.Units.ToleranceDistance )
				{
					brk = (PitchBreak) p; break;
				}
			}

			// did not find a user break...
			if( brk == null )
			{
				// Both is kept when no parallel edge pair decides which side the break is on.
				PitchBreakLocation loc = PitchBreakLocation.Both;

				// Both corners coincide within 0.001, so the regions join as a slope; e.g.
				// parallel top edges with a bend in the bottom give a Bottom break.
				if( leftRegion.TopEndPt.Equal( rightRegion.TopStartPt, 0.001f )
						&& leftRegion.BtmEndPt.Equal( rightRegion.BtmStartPt, 0.001f ) )
				{
					// two regions which connect at both ends are sloped
					if( leftRegion.TopSeg.IsParallel( rightRegion.TopSeg )) { loc = PitchBreakLocation.Bottom; }
					else if( leftRegion.BtmSeg.IsParallel( rightRegion.BtmSeg ) ) { loc = PitchBreakLocation.Top; }
					brk = new SlopedPitchBreak( leftRegion.BtmEndPt.X, loc );
					AddEntity( (IEntity)brk );
				}
				else 
				{
					// two regions which connect at one end are stepped
					if( leftRegion.TopEndPt.Equal( rightRegion.TopStartPt, 0.001f )
						&& leftRegion.TopSeg.IsParallel( rightRegion.TopSeg ) )
					{
						// Tops meet and stay parallel, so the step is in the bottom edge.
						loc = PitchBreakLocation.Bottom;
					}
					else if( leftRegion.BtmEndPt.Equal( rightRegion.BtmStartPt, 0.001f ) 
						&& leftRegion.BtmSeg.IsParallel( rightRegion.BtmSeg ) )
					{
						// Bottoms meet and stay parallel, so the step is in the top edge; if
						// neither pair qualifies, Both is kept.
						loc = PitchBreakLocation.Top;
					}
					brk = new SteppedPitchBreak( leftRegion.BtmEndPt.X, loc );
					AddEntity( (IEntity)brk );
				}
			}
			else
			{//for user defined pitchbreak, make sure that the pitchbreak is added to the current wall
				// A matching user break still has to be attached to this wall, just like a newly
				// made one.
				AddEntity( (IEntity)brk );
			}
			
			return brk;
        }

        /// <summary>
        /// Returns the first region for StartEnd and the last for any other end value; null when
        /// the collection is null or empty.
        /// </summary>
        private Woodwall.Utilities.Region2D GetRegionAtEnd( Daldaren.Woodwall.Utilities.Region2DCollection coll, WallInputEnd end )
		{
			Woodwall.Utilities.Region2D region = null;
			if( coll != null && coll.IsEmpty() == false )
			{
				if( end == WallInputEnd.StartEnd ) { region = coll.GetItem( 0 ); }
				else { region = coll.GetItem( coll.Count - 1 ); }
			}
			return region;
        }

		/// <summary>
		/// Returns one CommonStudArea per available region, in region order, after filling in the
		/// neighbouring components and any subassembly member-group data.
		/// </summary>
		private static ArrayList CreateCommonStudAreas( WoodWall thisWall, Woodwall.Utilities.Region2DCollection availableRegions )
		{
			ArrayList studAreas = new ArrayList( availableRegions.Count );
			float tolerance = Shared.Units.ToleranceDistance;
			foreach( Woodwall.Utilities.Region2D region in availableRegions )
			{
				Woodwall.Utilities.CommonStudArea studArea = new Woodwall.Utilities.CommonStudArea( region );
				List< IWoodWallComponent > components = new List< IWoodWallComponent >();
				foreach( IEntity ent in thisWall.Entities )
				{
					// Only WoodWallComponentEntity and ShearComponent entities can become
					// neighbours of a stud area.
					if( ent is WoodWallComponentEntity || ent is ShearComponent ) { components.Add( ent as IWoodWallComponent ); }
				}

				foreach( IWoodWallComponent comp in components )
				{
					foreach( Woodwall.Utilities.Region2D compRegion in comp.Regions )
					{
						// Component regions smaller than tolerance squared are treated as
						// degenerate and ignored.
						if( compRegion.Area < tolerance * tolerance ) continue;

						// A component region lying wholly right of the area (start within
						// tolerance of the area's right edge) can only be the right neighbour, and
						// one wholly left can only be the left neighbour; X-overlapping regions
						// become the bottom or top neighbour by adjacency. When several components
						// match one side, the last one seen wins.
						if( compRegion.XStart >= region.XEnd - tolerance )
						{
							if( compRegion.IsStartAdjacentTo( region ) ) { studArea.RightComponent = comp; }
						}
						else if( compRegion.XEnd <= region.XStart + tolerance )
						{
							if( compRegion.IsEndAdjacentTo( region ) ) { studArea.LeftComponent = comp; }
						}
						else if( compRegion.IsTopAdjacentTo( region ) ) { studArea.BottomComponent = comp; }
						else if( compRegion.IsBtmAdjacentTo( region ) ) { studArea.TopComponent = comp; }
					}
				}
				// Runs after all four neighbours are set, because the cripple choice reads top,
				// bottom, left and right.
				UpdateCrippleComponent( ref studArea );
				studAreas.Add( studArea );
			}

			EntityCollection subassemblies = thisWall.GetAllEntitiesOfType( typeof( Subassembly ), false );
			foreach( Woodwall.Utilities.CommonStudArea area in studAreas )
			{
				foreach( Subassembly subassembly in subassemblies )
				{
					foreach( Woodwall.Utilities.CommonStudArea groupArea in subassembly.MemberGroupStudAreas )
					{
						// A matching subassembly group copies its flag and a fresh properties
						// object built from its own; if several groups match, the last one wins.
						if( groupArea.Equals( area ) )
						{
							area.IsSubMemberGroup = groupArea.IsSubMemberGroup;
							area.MemberGroupProperties = new Shared.DisplayProperties.SubassemblyTemplateMemberProperties( groupArea.MemberGroupProperties );
						}
					}
				}
			}
			return studAreas;
		}

		/// <summary>
		/// Bottom neighbour is checked first: a beam pocket or opening below becomes the cripple,
		/// and a portal below does so only when the same OpeningAssembly is both left and right
		/// neighbour; these cases return without looking at the top. Otherwise a top beam pocket, a
		/// low area under a top opening, or a top CustomComponent typed as Opening becomes the
		/// cripple.
		/// </summary>
		private static void UpdateCrippleComponent( ref Woodwall.Utilities.CommonStudArea studArea )
		{
			IWoodWallComponent topComp = studArea.TopComponent;
			IWoodWallComponent btmComp = studArea.BottomComponent;
			if( btmComp != null )
			{
				switch( btmComp.ComponentTypeName )
				{
					case WoodWallComponent.BeamPocket:
					case WoodWallComponent.Opening:
						studArea.SetCrippleComponent( btmComp );
						return;
					case WoodWallComponent.Portal:
						OpeningAssembly portalOpening = studArea.LeftComponent as OpeningAssembly;
						if( portalOpening != null && studArea.LeftComponent == studArea.RightComponent ) { studArea.SetCrippleComponent( portalOpening ); }
						return;
				}
			}

			if( topComp != null )
			{
				if( topComp.ComponentTypeName == WoodWallComponent.BeamPocket )
				{
					studArea.SetCrippleComponent( topComp );
				}
				else if( topComp.ComponentTypeName == WoodWallComponent.Opening )
				{
					OpeningAssembly opening = topComp as OpeningAssembly;
					if( opening != null )
					{
						// Mid height of the rough opening, e.g. top height 80 and height 40 give
						// 60; the area cripples only if its top lies below the parent wall's
						// BottomHeight plus 60.
						float midHeight = opening.ContainedRoughOpening.Properties.RoughOpeningTopHeight - 0.5f * opening.ContainedRoughOpening.Properties.RoughOpeningHeight;
						if( studArea.YTop < opening.ParentWall.WallProperties.BottomHeight + midHeight ) { studArea.SetCrippleComponent( topComp ); }
					}
					else if( topComp is CustomComponent ) { studArea.SetCrippleComponent( topComp ); }
				}
			}
		}
		
        /// <summary>
        /// Cuts the wall at every top or bottom rake segment end, producing one trapezoid region
        /// per span between the bottom and top segments, then trims the result against beams.
        /// </summary>
        public Woodwall.Utilities.Region2DCollection GetWallRegions()
		{
			Woodwall.Utilities.Region2DCollection wallRegions = new Woodwall.Utilities.Region2DCollection();
			float localStartX = LocalStartX;
			float startX = localStartX;
			float localEndX = LocalEndX;

			Woodwall.Utilities.Region2D aRegion;
			float endX;

			int TRCount = 0, BRCount = 0;
			try
			{
				// Example: one top segment 0..100, bottom segments 0..40 and 40..100, local end
				// 100. The first pass ends at 40 and advances only the bottom; the second sees
				// equal ends on the last top segment, ends at 100 and advances both, after which
				// 1+2+1 is not below 3 and the loop stops.
				while( ( TRCount + BRCount ) + 1 < TopRakeSegments.Count + BottomRakeSegments.Count && TRCount < TopRakeSegments.Count && BRCount < BottomRakeSegments.Count )
				{
					Geometry.LineSeg topSeg = (Geometry.LineSeg) TopRakeSegments[ TRCount ];
					// Segments with no usable X length are skipped without producing a region.
					if( topSeg.End.X - topSeg.Start.X < 1.4e-43f )
					{
						TRCount++;
                        continue;
					}

					Geometry.LineSeg bottomSeg = (Geometry.LineSeg) BottomRakeSegments[ BRCount ];

					if( bottomSeg.End.X - bottomSeg.Start.X < 1.4e-43f )
					{
						BRCount++;
                        continue;
					}

					// Both segments run past the wall's local end, so the region is clipped to
					// LocalEndX and both indices advance.
					if( topSeg.End.X > localEndX && bottomSeg.End.X > localEndX )
					{
						endX = localEndX;
						BRCount++;
						TRCount++;
					}
					else if( Math.Abs( topSeg.End.X - bottomSeg.End.X ) < 1.4e-43f )
					{
						// On the last top segment the end is pushed to LocalEndX so the final
						// region reaches the wall end.
						if( TRCount == TopRakeSegments.Count - 1 ) { endX = localEndX; }
						else { endX = topSeg.End.X; }
						BRCount++;
						TRCount++;
					}
					else if( topSeg.End.X < bottomSeg.End.X )
					{
						// Only the segment that ends first advances; the other is reused for the
						// next region.
						endX = topSeg.End.X; TRCount++;
					}
					else 
					{ 
						endX = bottomSeg.End.X; BRCount++; 
					}

					float btmY, topY, btmYEnd, topYEnd;
					GetZs( bottomSeg, startX, endX, out btmY, out btmYEnd );
					GetZs( topSeg, startX, endX, out topY, out topYEnd );


					// Top heights are raised to the bottom heights so a region never has negative
					// height.
					if( topY < btmY ) { topY = btmY; }
					if( topYEnd < btmYEnd ) { topYEnd = btmYEnd; }

					if( startX <= endX && topY - btmY >= -.0001f && topYEnd - btmYEnd >= -.0001f )
					{
						aRegion = new Woodwall.Utilities.Region2D( startX, btmY, topY, endX, btmYEnd, topYEnd );
						wallRegions.Add( aRegion );
					}

					// The next region starts where this one ended, so regions are contiguous from
					// LocalStartX.
					startX = endX;
				}
				wallRegions = AdjustedWallRegionsAgainstBeams( wallRegions );
			}
			catch( System.Exception exc )
			{
				throw new System.Exception( exc.Message );
			}
			return wallRegions;
		}

		/// <summary>
		/// Considers only non-manual beam pockets with at least one connection that passes
		/// GeometryCheck_WallBeam and spans this wall. A beam crossing the wall top keeps only what
		/// lies below its bottom edge; one crossing the wall bottom keeps only what lies above its
		/// top edge. Cuts accumulate on a copy, and the input is returned unchanged when no cut
		/// produced regions.
		/// </summary>
		private Woodwall.Utilities.Region2DCollection AdjustedWallRegionsAgainstBeams( Woodwall.Utilities.Region2DCollection regions )
		{
			bool hasAtLeastOneBeamNotInManualBeamPocket = false;
			Woodwall.Utilities.Region2DCollection newRegion = null;
			Woodwall.Utilities.Region2DCollection reg = null;
			float tolerance = Shared.Units.ToleranceDistance;
			EntityCollection beamPockets = this.Entities.GetAllEntitiesOfType( typeof( BeamPocket ), false);
			foreach( BeamPocket beamPocket in beamPockets )
			{
				if( beamPocket.IsManuallyInputPocket == true ) continue;
				
				bool hasBeam = false;
				foreach( ConnectionObject obj in beamPocket.ConnectionObjects )
				{
					if( ( InterferenceController.GeometryCheck_WallBeam( obj ) == true ) ) continue;
					if ( !InterferenceController.ConnectionSpansWall( obj.Intersection(), this, 0 ) ) continue;
					hasBeam = true;
					break;
				}
				if ( !hasBeam ) continue;

				Woodwall.Utilities.Region2D beamRegion;

				if( beamPocket.ConnectionObjects != null && beamPocket.ConnectionObjects.Count > 0 ) { beamRegion = GetBeamsRegionForBeamPocket( beamPocket ); }
				else { beamRegion = beamPocket.BeamRegion; }

				if( beamRegion == null ) continue;
				
				
				if( newRegion == null ) { newRegion = new Woodwall.Utilities.Region2DCollection( regions ); }
				float beamRegionTopY = Math.Max( beamRegion.TopStartPt.Y, beamRegion.TopEndPt.Y ); // top edge(could be sloped)
				float wallTopY = newRegion.TopMostY;

				float beamRegionBotY = Math.Min( beamRegion.BtmStartPt.Y, beamRegion.BtmEndPt.Y ); // bottom  edge(could be sloped)
				float wallBottomY = newRegion.BottomMostY;


				// Example: wall top 96, beam from 90 to 100; 90 is below 96 and 100 is not, so the
				// wall keeps everything below the beam's bottom line. A beam spanning the whole
				// height takes this branch first.
				if( beamRegionBotY.IsLessThan( wallTopY, tolerance ) && !beamRegionTopY.IsLessThan( wallTopY, tolerance ) ) 
				{
					reg = newRegion.GetEverythingBelow( new Geometry.LineEq( beamRegion.BtmSeg ) );
				}
				else if( beamRegionTopY.IsGreaterThan( wallBottomY, tolerance ) && !beamRegionBotY.IsGreaterThan( wallBottomY, tolerance ) )
				{
					reg = newRegion.GetEverythingAbove( new Geometry.LineEq( beamRegion.TopSeg ) );
				}
				else 
				{
					continue; // The beam is inside wall region. does not affect wall top/bottom cut line since does not cross the boundaries.
				}

				// An empty cut is ignored so a beam cannot wipe out every region.
				if( reg != null && reg.Count > 0 )
				{
					newRegion = reg;
					hasAtLeastOneBeamNotInManualBeamPocket = true;
				}
			}
			if( !hasAtLeastOneBeamNotInManualBeamPocket ) { return regions; }
			return newRegion;
		}

		/// <summary>
		/// This function calculates and returns the start holdback. The holdback is dependent on the intersection.
		/// The hold back is calculated to leave the corner open for an interector wall
		/// </summary>
		public Plates.HoldBack GetStartHoldback( Daldaren.Shared.DisplayProperties.IntersectionJobProperties wallIntersectionProps )
		{
			Geometry.PlanViewTransformer planT = PlanViewTransformer;

			// Fabricated segment start points are converted back through the plan view transformer
			// before HoldBack sees them with StartMostX.
			Geometry.FPoint right = (Geometry.FPoint)planT.Reverse( RightFabricatedSegment.Start );
			Geometry.FPoint left = (Geometry.FPoint)planT.Reverse( LeftFabricatedSegment.Start );
			
			return Plates.HoldBack.NewStartHoldback( StartMostX, right, left, wallIntersectionProps );
		}
		
		/// <summary>
		/// This function calculates and returns the end holdback. The holdback is dependent on the intersection.
		/// The hold back is calculated to leave the corner open for an interector wall
		/// </summary>
		public Plates.HoldBack GetEndHoldback(Daldaren.Shared.DisplayProperties.IntersectionJobProperties wallIntersectionProps)
		{
			Geometry.PlanViewTransformer planT = PlanViewTransformer;

			Geometry.FPoint right = (Geometry.FPoint)planT.Reverse( RightFabricatedSegment.End );
			Geometry.FPoint left = (Geometry.FPoint)planT.Reverse( LeftFabricatedSegment.End );
			
			return Plates.HoldBack.NewEndHoldback( EndMostX, right, left, wallIntersectionProps );
		}

		/// <summary>
		/// Returns the plan quadrilateral of the wall between start and end along the reference
		/// segment, or an empty polygon when the span is below tolerance or misses the wall regions
		/// entirely.
		/// </summary>
		public Geometry.PolygonN PlanPoly( float start, float end )
		{
			if( Math.Abs( start - end ) < Shared.Units.ToleranceDistance ) return new Geometry.PolygonN();
			if( WallRegions.StartMostX > end || WallRegions.EndMostX < start ) return new Geometry.PolygonN();
			Geometry.LineEq Lwall = RefLine;
			Geometry.LineSeg refSeg = RefSegment;

			Geometry.FPoint left1, right1;
			// A range starting before the wall uses the fabricated corners; otherwise the edge
			// comes from a perpendicular to the reference line crossing the left and right lines.
			if( WallRegions.StartMostX > start )
			{
				left1 =  LeftFabricatedSegment.Start;
				right1 = RightFabricatedSegment.Start;
			}
			else
			{
				Geometry.LineEq Lperp1 = Lwall.Perpendicular( refSeg.FindPointDistFromEnd( start, 0 ) );
				left1 = Lperp1.Intersect( LeftLine );
				right1 = Lperp1.Intersect( RightLine );
			}

			Geometry.FPoint left2, right2;
			if( WallRegions.EndMostX < end )
			{
				left2 = LeftFabricatedSegment.End;
				right2 = RightFabricatedSegment.End;
			}
			else
			{
				Geometry.LineEq Lperp2 = Lwall.Perpendicular( refSeg.FindPointDistFromEnd(  end, 0 ) );
				left2 = Lperp2.Intersect( LeftLine );
				right2 = Lperp2.Intersect( RightLine );
			}
			
			// Corners are ordered left, right, right, left so the outline goes around rather than
			// crossing itself.
			return new Geometry.PolygonN( left1, right1, right2, left2 );
		}
		
		/// <summary>
		/// The plate's allowed holdback is limited by the rake segment at the chosen end: a sloped
		/// end segment gives 0, and a horizontal one caps the holdback at its length from the wall
		/// end. Example: StartMostX 0, horizontal first segment to 30, plate value 48 gives 30 with
		/// the x location moved to 30.
		/// </summary>
		public float GetAllowedTiePlateHoldback( bool isTop, bool bStart, out float xLocationInWallPoint, out IEditablePlates plate, out Daldaren.Materials.NonDesignMaterialSelection material )
		{
			plate = GetPlateComponent( isTop );
			float tp = plate.GetAllowedTiePlateHoldback( bStart, out xLocationInWallPoint, out material );
		    ArrayList arr = isTop ? TopRakeSegments : BottomRakeSegments;
            Geometry.LineSeg rakeSeg = bStart ? arr[0] as Geometry.LineSeg : arr[arr.Count - 1] as Geometry.LineSeg;
			if( rakeSeg.IsHorizontal( .0001f ) == false ) return 0.0f;
			float rakePtX = bStart ? rakeSeg[1].X : rakeSeg[0].X;  //if start, use end, if end use first
			
			float endPtDist = bStart ? rakePtX - StartMostX : EndMostX - rakePtX;
			
			if( endPtDist < tp ) { xLocationInWallPoint = rakePtX; return endPtDist; }
					
			return tp;    	
		}

		public Daldaren.Entity.IWoodWallComponent GetComponentOfType( WoodWallComponent typeName )
		{	
			// Returns the first component whose type name matches, or null.
			foreach( IWoodWallComponent comp in this.Components )
			{
				if( comp.ComponentTypeName == typeName )
				{
					return comp;
				}
			}
			return null;
		}
		/// <summary>This method creates critical stud entities at the given location based on the component given.</summary>
		/// <param name="comp">WoodWallComponentEntity (openingassembly or beampocket)</param>
		/// <param name="enforceAutoProps">If true, then removal of the old auto critical studs are performed, else not</param>
		/// <param name="wallsBelow">Walls below includes this wall as well</param>
		/// <param name="wallsNeedingRefabrication">EntityCollection</param>
		/// <param name="removeEntities">bool Flags whether to remove old entities or not</param>
		/// <returns>Returns true if was able to update successfully, false if no updates are performed</returns>
		public bool HandleAutoCriticalStudCreationBelowComponent( IWoodWallComponent comp, bool enforceAutoProps, IList< IWoodWall > wallsBelow, ref EntityCollection wallsNeedingRefabrication, bool removeEntities )
		{	
			bool componentMoved = false;
			bool aPlyExists = false;
			WoodWall currentWall = this;
			foreach( WoodWall nextWall in wallsBelow )
			{
				// aPlyExists is OR-accumulated, so once one wall asks for studs every later wall
				// in the list is treated as asking too.
				if( comp is OpeningAssembly ) { aPlyExists |= nextWall.Properties.AutoStudProps.CreateCriticalStudsBelowOpeningOfWidth( ( (OpeningAssembly)comp ).ContainedRoughOpening.Properties.RoughOpeningWidth ); }
				else if( comp is CriticalStuds ) { aPlyExists |= (int)nextWall.Properties.AutoStudProps.PlyUnderManualStud > 0; }
				else if( comp is BeamPocket ) { aPlyExists |= (int)nextWall.Properties.AutoStudProps.PlyUnderBeampocket > 0; }

				bool toBeRemoved = false,
					bCanOwn = false;
				if( aPlyExists )
				{
					// currentWall tracks the last wall that got studs; e.g. its bottom at 120, the
					// next wall's top at 110 and MaximumDepth 12 give a gap of 10, so studs are
					// created and the gap is then measured from the new wall.
					if( currentWall == nextWall || currentWall.BottomHeight - nextWall.TopHeight <= nextWall.Properties.AutoStudProps.MaximumDepth )
					{
						bool created = nextWall.CreateAutoCriticalStudsBelowComponent( comp );
						if( created )
						{
							componentMoved = bCanOwn = true;
							currentWall = nextWall;
						}
					}
					else
					{
						// not enough room for another ply of studs, remove all autostuds.
						toBeRemoved = true;
					}
				}else{ toBeRemoved = true; }

				// Removal happens only when both flags are set; a wall whose creation simply
				// failed keeps its old studs.
				if( toBeRemoved && removeEntities && enforceAutoProps )
				{
					// Handling removal of critical studs which are not created
					bCanOwn = nextWall.RemoveCriticalStudsBelowComponent( comp );
				}

				// bCanOwn means this wall changed, so it is queued for refabrication once.
				if( bCanOwn && !wallsNeedingRefabrication.Contains( nextWall ) )
				{
					wallsNeedingRefabrication.Add( nextWall );
				}
			}
			return componentMoved;
		}

		/// <summary>
		/// Removes each CriticalStuds entity reported as created below the component and reports
		/// whether any was removed.
		/// </summary>
		public bool RemoveCriticalStudsBelowComponent( IEntity component )
		{
			bool removed = false;
			EntityCollection autoStuds = this.GetAllEntitiesOfType( typeof( CriticalStuds ), false );
			foreach( CriticalStuds s in autoStuds )
			{
				if( s.IsCreatedBelow( component ) ) 
				{ 
					RemoveEntity( s );
					removed = true;
				}
			}
			return removed;
		}
		/// <summary>
		/// This method gets all the created critical studs under a given component
		/// </summary>
		/// <param name="component">Component, can be openingassembly or beampocket</param>
		private List< CriticalStuds > GetCriticalStudsBelowComponent( IWoodWallComponent component )
		{
			List< CriticalStuds > created = new List< CriticalStuds >();
			EntityCollection autoStuds = this.GetAllEntitiesOfType( typeof( CriticalStuds ), false );
			foreach( CriticalStuds s in autoStuds )
			{
				if( s.IsCreatedBelow( component ) )  created.Add( s ); 
			}
			return created;
		}
		/// <summary>
		/// This method checks for cripple components [criticalstud or beampocket]
		/// </summary>
		/// <param name="wwc">Component, can be openingassembly or beampocket</param>
		/// <param name="opening">The opening being affected by the cripple component or null</param>
		/// <returns>True if the component is a cripple component , false if not</returns>
		private bool IsCrippledComponent( IWoodWallComponent wwc, out OpeningAssembly opening )
		{	
			//try scenario where components cuts into BP or CS
			bool isCriticalComponent = false;
			opening = null;
			float minX, maxX;
			// && binds tighter than ||, so the test means a CriticalStuds with plies, or any
			// BeamPocket.
			if( wwc as CriticalStuds != null && ( wwc as CriticalStuds ).Properties.Plies > 0 || wwc as BeamPocket != null )
			{
				wwc.Extents( out minX, out maxX );
				EntityCollection openings = this.GetAllEntitiesOfType( typeof(OpeningAssembly), false );
				foreach( OpeningAssembly open in openings )
				{
					open.Extents( out float openMinX, out float openMaxX );
					if( !open.ShareHeader || open.ContainSharedHeader )
					{
						// The component must lie strictly inside the opening's X extents; with
						// several matches the last one checked is returned.
						if( minX > openMinX && maxX < openMaxX ) { opening = open; isCriticalComponent = true; }
					}
				}
			}
			return isCriticalComponent;
		}

		private void RemoveComponentsByConnectionObject( out IWoodWallComponent oldComponent, ConnectionObject connObj, ref EntityCollection wallsNeedingRefabrication, IList< IWoodWall > wallsBelow )
		{
			// The component is looked up before removal so the caller still gets it afterwards.
			oldComponent = GetComponentByConnectionObject( connObj );
			if( RemoveComponentByConnectionObject( connObj ) ) { if( !wallsNeedingRefabrication.Contains( this ) ) { wallsNeedingRefabrication.Add( this ); } }
			
			foreach( WoodWall wall in wallsBelow ) 
			{
				if( wall.RemoveComponentByConnectionObject( connObj ) ) { if( !wallsNeedingRefabrication.Contains( wall ) ) { wallsNeedingRefabrication.Add( wall ); } }
			}	
		}

		/// <summary>
		/// This method handles the cripple component when its been moved on top of a critical component
		/// After it determines if the component is a critical component it will remove the components below it
		/// then try to make a new ply, else it will simply remove all the components below
		/// </summary>
		/// <param name="wwc">Component that will get moved</param>
		/// <returns>if the component is part of a critical component, false if not</returns>
		private bool HandleComponentsBelowCriticalCripple( WoodWallComponentEntity wwc, ref EntityCollection wallsNeedingRefabrication, IList< IWoodWall > wallsBelow, ConnectionObject connObj )
		{
			if( IsCrippledComponent( wwc, out OpeningAssembly opening ) )
			{
				if( !wallsNeedingRefabrication.Contains( this ) ) { wallsNeedingRefabrication.Add( this ); }
				IList< IWoodWall > autoStudWallsBelow = wallsBelow;
				int index = wallsBelow.IndexOf( this );
				// Only walls after this one take part; e.g. [A, this, B, C] gives [B, C]. The
				// range is taken through a cast to List<IWoodWall>, so the caller's list must have
				// that type.
				if( index >= 0 && index + 1 < wallsBelow.Count ) { autoStudWallsBelow = ( wallsBelow as List< IWoodWall > ).GetRange( index + 1, wallsBelow.Count - (1+index) ); }
				else if( index + 1 >= wallsBelow.Count ) { autoStudWallsBelow = new List< IWoodWall >(); }//Empty list if this wall is last

				// base method which actually makes the cripple disappear
				if( HandleAutoCriticalStudCreationBelowComponent( opening, false, autoStudWallsBelow, ref wallsNeedingRefabrication, true ) 
					&& connObj != null )
				{
					// With enforceAutoProps false the call above only creates or moves studs; the
					// connection's components are then removed from those lower walls.
					foreach( IWoodWall wall in autoStudWallsBelow ) 
					{
						if( wall.RemoveComponentByConnectionObject( connObj ) ) { wallsNeedingRefabrication.AddUnique( wall ); }
					}

				}
				// Returns true for any crippled component, whether or not studs were created.
				return true;

			}
			return false;
		}

		private bool CreateAutoCriticalStudsBelowComponent( IWoodWallComponent comp )
		{
			if( comp.Parent == null ) return false;
			// Openings get studs only when their own parent wall is load bearing; a parentless
			// component or any other type gives false.
			if( comp is OpeningAssembly && ((ISimpleWall)comp.ParentWall).IsLoadBearing )
			{
				return CreateAutoCriticalStudsBelowOpening( comp as OpeningAssembly );
			}
			else if( comp is CriticalStuds ) { return CreateAutoCriticalStudsBelowManualCriticalStud( comp as CriticalStuds ); }
			else if( comp is BeamPocket ) { return CreateAutoCriticalStudsBelowManualBeampocket( comp as BeamPocket ); }
			
			return false;
		}

		// This function creates ALL  autostuds below a critical stud entity should you need to really want to.
		private bool CreateAutoCriticalStudsBelowManualCriticalStud( CriticalStuds manualCS )
		{
			CriticalStuds old = null;
			List< CriticalStuds > autoStudArr = GetCriticalStudsBelowComponent( manualCS );
			// Existing auto studs are removed first, and the first of them is handed on as the old
			// stud.
			if( autoStudArr.Count > 0 ) {  old = autoStudArr[ 0 ]; RemoveCriticalStudsBelowComponent( manualCS ); }
			
			bool created = false;
			if( Properties.LoadBearing )
			{
				Geometry.Polygon4 poly = manualCS.PlanPolygon();
				Geometry.Polygon4 polyInFF = new Geometry.Polygon4();
				for( int i = 0; i < 4; i++ )
				{
					// Each plan corner is converted back before the Left and Right extents are
					// taken.
					polyInFF[i] = (Geometry.FPoint)PlanViewTransformer.Reverse( poly[ i ] );
				}
				created = CreateIndirectLoadTransferStud( polyInFF.Left(), polyInFF.Right(), Shared.DisplayProperties.CriticalStudsCreationType.Bearing, manualCS, old );
			}			
			return created;
		}

		// This function creates ALL  autostuds below a beam pocket.
		private bool CreateAutoCriticalStudsBelowManualBeampocket( BeamPocket beamPocket )
		{
			CriticalStuds old = null;
			List< CriticalStuds > autoStudArr = GetCriticalStudsBelowComponent( beamPocket );
			if( autoStudArr.Count > 0 ) {  old = autoStudArr[ 0 ]; RemoveCriticalStudsBelowComponent( beamPocket ); }
			
			bool created = false;
			// Beam pocket X extents are used directly, without converting plan corners.
			if( Properties.LoadBearing ) { created = CreateIndirectLoadTransferStud( beamPocket.StartMostX, beamPocket.EndMostX, Shared.DisplayProperties.CriticalStudsCreationType.Beampocket, beamPocket, old ); }
			return created;
		}

		// This function creates ALL autostuds below an opening. 
		private bool CreateAutoCriticalStudsBelowOpening( OpeningAssembly o )
		{
			CriticalStuds leftCS= null;
			CriticalStuds rightCS = null;

			List< CriticalStuds > autoStudArr = GetCriticalStudsBelowComponent( o );
			if( autoStudArr.Count > 0 )
			{
				// With one existing stud it serves both sides; with two, the one with the smaller
				// Location becomes the left.
				leftCS = rightCS = autoStudArr[ 0 ];
				if( autoStudArr.Count > 1 )
				{
					rightCS = autoStudArr[ 1 ];

					if( rightCS.Location < leftCS.Location )
					{
						leftCS = autoStudArr[ 1 ];
						rightCS = autoStudArr[ 0 ];
					}
				}
				RemoveCriticalStudsBelowComponent( o );
			}

			bool created = false;
			if( this.Properties.LoadBearing )
			{
				Geometry.Polygon4 polyInWall = o.ContainedRoughOpening.CalcOpeningPlanPolygon( o.Parent as CommonWall );
				Geometry.Polygon4 polyInFF = new Geometry.Polygon4();
				
				for( int i = 0; i < 4; i++ )
				{
					polyInFF[ i ] = (Geometry.FPoint)PlanViewTransformer.Reverse( polyInWall[ i ] );
				}

				Shared.DisplayProperties.OpeningAssemblyProperties OAProps = (Shared.DisplayProperties.OpeningAssemblyProperties)o.OpeningAssemblyProperties;

                // loaded bearing, starter pt and endpt.. calc right and left studs separately
                float start = polyInFF.Left();
                // The left stud range is widened by the startmost king and trimmer plies; e.g.
                // start 50, two 1.5 king plies and one 1.5 trimmer give 45.5.
                float startRefStud = start - ( o.StartmostKingStudPly * Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth( OAProps.KingStudMat.Startmost.SelectedInstanceMaterial ) )
                                        - ( o.StartmostTrimmerPly * Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth( OAProps.TrimmerMat.Startmost.SelectedInstanceMaterial ) );
                
                float end = polyInFF.Right();
				float endRefStud = end + ( o.EndmostTrimmerPly * Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth( OAProps.TrimmerMat.Endmost.SelectedInstanceMaterial ) )
                                        + ( o.EndmostKingStudPly * Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth( OAProps.KingStudMat.Endmost.SelectedInstanceMaterial ) );
				
				// |= does not short-circuit, so both sides are always attempted and the result is
				// true if either succeeds.
				created |= CreateAutoCriticalStudBelowOpening( o, startRefStud, start, leftCS );

				created |= CreateAutoCriticalStudBelowOpening( o, end, endRefStud, rightCS );
			}

			return created;
		}

	}
	#endregion //WoodWall
}
