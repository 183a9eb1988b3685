/*
 * Maintains the sheathing-related child entities of a wood wall: the system-generated auto sheet
 * zone, edge sheathing pieces at external corners, and a fake sheathing layer. UpdateAutoSheathing
 * chooses the zone polygon either from material layers that carry templates or from the wall's own
 * sheathing properties, then creates, reshapes or deletes the zone and reports through needRefab
 * whether anything changed. Both polygon calculators get start and end holdbacks from
 * CalcAutoSheathingStartAndEndHoldbacks and build the shape with CalcSheathingPolygon.
 * CalcAutoSheetZonePoly also writes validated values and computed holdbacks back into
 * Properties.SheathingProps, so calling it changes wall state. UpdateEdgeSheathing always discards
 * existing edge sheathing and rebuilds at most one piece per wall end from the connecting walls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared;
using DaldarenDisplayProperties = Daldaren.Shared.DisplayProperties;
using DaldarenEntity = Daldaren.Entity;
using DaldarenGeo = Daldaren.Geometry;
using DaldarenServiceInterfaces = Daldaren.ServiceInterfaces;
using DaldarenShared = Daldaren.Shared;

namespace Daldaren.Entity
{ 
	internal partial class WoodWall : CommonWall, IWoodWall, Daldaren.Interfaces.IInteractiveWoodWall
	{
		/// <summary>
		/// Returns the current auto sheet zone, or null when the wall has no containing level or
		/// the zone was deleted; needRefab is set whenever the zone was created, reshaped, deleted
		/// or is a stepped overlap.
		/// </summary>
		DaldarenEntity.SheetZones.ISheetZone IWoodWall.UpdateAutoSheathing(out bool needRefab, bool formWallEnd)
		{
			needRefab = false;
			DaldarenEntity.SheetZones.ISheetZone szone = null;

			if (ContainingLevel != null)
			{
				szone = AutoSheetZone;
				// A stepped overlap zone forces a refab and an offsets update even when its
				// polygon ends up unchanged.
				if (szone != null && szone.IsSteppedOverlap)
				{
					needRefab = true;
					UpdateMaterialLayerPropertiesOffsets();
				}

				// The zone is kept while auto sheathing is on or any material layer exists; if at
				// least one layer contains a template, its polygon comes from the material layers
				// instead of the wall's own sheathing props.
				if (Properties.SheathingProps.AutoSheathingActive || Properties.MaterialLayersPropertiesList.Count > 0)
				{
					var newPoly = (Properties.MaterialLayersPropertiesList.Any(mlayer => mlayer.ContainsTemplate)) ? CalcMaterialLayerSheetZonePoly(formWallEnd) : CalcAutoSheetZonePoly(formWallEnd);
					if (szone == null)
					{
						szone = DaldarenEntity.SheetZones.SheetZoneFactory.NewInstance(newPoly);
						// The new zone becomes a child entity of this wall.
						base.AddEntity(szone);
						needRefab = true;
					}
					else if (!szone.ZonePolyUserModified && !((IWallComponent)szone).UserModified && !(szone.ZonePolygon.IsCoincident(newPoly)))
					{
						// A zone the user has edited, either in its polygon or as a wall
						// component, is never overwritten; an unedited zone is replaced only when
						// the new polygon is not coincident with the old one.
						szone.ZonePolygon = newPoly;
						szone.ZonePolyUserModified = false;
						needRefab = true;
						// Listeners are told the zone changed so its connections are updated.
						EntityChanged(szone, DaldarenShared.EntityChangeType.UpdateConnections);
					}
				}
				else if (szone != null)
				{
					//User just turned off the automatic sheetzone.
					// Delete it since it is a machine generated entity.
					szone.Delete();
					// Cleared so the caller receives null for a deleted zone.
					szone = null;
					needRefab = true;
				}
			}
			return szone;
		}

		/// <summary>
		/// Reset sheet zones automatically generated auto-label - 'magic' labels
		/// </summary>
		public void ResetAutoZoneLabels()
		{
			// Null when the wall has no system-generated sheet zone, in which case nothing is
			// reset.
			DaldarenEntity.SheetZones.ISheetZone autoZone = this.AutoSheetZone;
			if (autoZone != null)
			{
				autoZone.ResetLabels();
			}
		}

		/// <summary>
		/// Updates the application of edge sheathing on both ends of the wall.
		/// </summary>
		/// <returns>Returns true if the edge sheathing has been added/removed from the wall</returns>
		public bool UpdateEdgeSheathing()
		{
			// Left corresponds to the wall's start end and right to its end end, as the checks
			// against WallStart and WallEnd below show.
			IWoodWall edgeExternalWallLeft = null, edgeExternalWallRight = null;
			// Both ends start as candidates; only a parallel wall overlapping an end segment
			// clears its flag, and once cleared that end stays blocked for the rest of the loop.
			bool isLeftEdgeSheathingCorner = true, isRightEdgeSheathingCorner = true;

			// Deletes edge sheathing associated to this wall.
			foreach (IEdgeSheathing edgeSheathing in DaldarenServiceInterfaces.EntityEnumerableUtilities.GetAllEntitiesOfType(this.Entities, typeof(IEdgeSheathing), false))
			{
				// Existing pieces are removed first, so repeated calls never accumulate duplicates
				// and the return value reflects only what is rebuilt below.
				RemoveEntity(edgeSheathing);
			}

			// Without a containing job the method only removes edge sheathing and returns false.
			if (ContainingJob != null)
			{
				// Iterates through wood walls connected to this wall and with a connection type as an external sheathing corner
				foreach (IWoodWall connectedWall in DaldarenServiceInterfaces.EntityEnumerableUtilities.Filter(ConnectingWalls, false, new Type[] { typeof(IWoodWall) }))
				{
					if (connectedWall.IsParallel(this))
					{
						LineSeg shortenedLineSeg;
						// A parallel connected wall that overlaps one of this wall's end segments
						// marks that end as not an edge sheathing corner and is skipped; walls
						// later in the list are still checked for the other end.
						if (StartSegment.Overlap(connectedWall.StartSegment, Units.ToleranceDistance, out shortenedLineSeg, 0.0025f) ||
						StartSegment.Overlap(connectedWall.EndSegment, Units.ToleranceDistance, out shortenedLineSeg, 0.0025f))
						{
							// This also discards a wall already chosen for the left end by an
							// earlier iteration.
							isLeftEdgeSheathingCorner = false;
							edgeExternalWallLeft = null;
							continue;
						}
						else if (EndSegment.Overlap(connectedWall.StartSegment, Units.ToleranceDistance, out shortenedLineSeg, 0.0025f) ||
						EndSegment.Overlap(connectedWall.EndSegment, Units.ToleranceDistance, out shortenedLineSeg, 0.0025f))
						{
							isRightEdgeSheathingCorner = false;
							edgeExternalWallRight = null;
							continue;
						}
					}

					// Only walls whose own settings ask for edge sheathing at external corners,
					// with auto sheathing active, can supply a corner.
					if (connectedWall.Properties.SheathingProps.ExternalCornerMethod == DaldarenShared.DisplayProperties.ExternalCornerSheathingMethod.EdgeSheathing &&
						connectedWall.Properties.SheathingProps.AutoSheathingActive)
					{
						var connectedWoodWall = connectedWall as WoodWall;

						// Left end of our wall
						if (isLeftEdgeSheathingCorner && IsExternalSheathingCorner(WallInputEnd.WallStart, connectedWoodWall) && IsButtedWallOnSecondarySide(connectedWoodWall))
						{
							// If several connected walls qualify for the same end, the last one in
							// the list wins.
							edgeExternalWallLeft = connectedWall;
						}

						// Right end of our wall
						if (isRightEdgeSheathingCorner && IsExternalSheathingCorner(WallInputEnd.WallEnd, connectedWoodWall) && IsButtedWallOnSecondarySide(connectedWoodWall))
						{
							edgeExternalWallRight = connectedWall;
						}
					}
				}

				// Create edge sheating for left
				if (edgeExternalWallLeft != null)
				{
					// The piece is created from the connected wall; a null result from the factory
					// is silently skipped.
					IEdgeSheathing edgeSheathing = EdgeSheathingFactory.NewInstance(edgeExternalWallLeft);
					if (edgeSheathing != null)
					{
						AddEntity(edgeSheathing);
						edgeSheathing.CreateLabel();
					}
				}

				// Create edge sheating for right
				if (edgeExternalWallRight != null)
				{
					IEdgeSheathing edgeSheathing = EdgeSheathingFactory.NewInstance(edgeExternalWallRight);
					if (edgeSheathing != null)
					{
						AddEntity(edgeSheathing);
						edgeSheathing.CreateLabel();
					}
				}
			}

			// True when a corner wall was found at either end, even if the factory returned null
			// for it.
			return edgeExternalWallLeft != null || edgeExternalWallRight != null;
		}

		/// <summary>
		/// Returns true if the input wall, butts this wall on the secondary plane side.
		/// </summary>
		/// <param name="wall"></param>
		/// <returns></returns>
		private bool IsButtedWallOnSecondarySide(IWoodWall wall)
		{
			// Intersects this wall's secondary sheathing segment (or its secondary line segment
			// when that is null) with the other wall's secondary line segment; the result counts
			// as a butt only when the intersection lies within tolerance of one of the other
			// segment's endpoints in both X and Y. Example: other segment from (0,0) to (0,10); an
			// intersection at (0,0) returns true, one at (0,5) returns false because the wall
			// crosses mid-span.
			FPoint connectedWallLocationOnPrimaryPlane = new FPoint();
			if ((SecondarySheathingSeg ?? SecondaryLineSegment).Intersect(wall.SecondaryLineSegment, out connectedWallLocationOnPrimaryPlane, false))
			{
				if ((Math.Abs(connectedWallLocationOnPrimaryPlane.X - wall.SecondaryLineSegment[0].X) < Units.ToleranceDistance && Math.Abs(connectedWallLocationOnPrimaryPlane.Y - wall.SecondaryLineSegment[0].Y) < Units.ToleranceDistance) ||
					(Math.Abs(connectedWallLocationOnPrimaryPlane.X - wall.SecondaryLineSegment[1].X) < Units.ToleranceDistance && Math.Abs(connectedWallLocationOnPrimaryPlane.Y - wall.SecondaryLineSegment[1].Y) < Units.ToleranceDistance))
					return true;
			}

			return false;
		}

		/// <summary>
		/// With a thickness above tolerance, the first existing fake sheathing is updated or a new
		/// one is added; otherwise the first existing one is removed. Returns null after a removal
		/// or when there is no containing level.
		/// </summary>
		public IFakeSheathing UpdateFakeSheathing(float sheetThickness)
		{
			IFakeSheathing fakeLayer = null;
			if (ContainingLevel != null)
			{
				var entities = DaldarenServiceInterfaces.EntityEnumerableUtilities.GetAllEntitiesOfType(this.Entities, typeof(IFakeSheathing), false);
				if (sheetThickness > Units.ToleranceDistance)
				{
					//add new or update
					if (entities.Count > 0)
					{
						fakeLayer = (IFakeSheathing)entities[0];
						fakeLayer.UpdateThickness(sheetThickness);
					}
					else
					{
						fakeLayer = FakeSheathingFactory.NewInstance(sheetThickness);
						base.AddEntity(fakeLayer);
					}
				}
				else if (entities.Count > 0)
				{
					//delete
					base.RemoveEntity(entities[0]);
				}
			}

			return fakeLayer;
		}

		public DaldarenEntity.SheetZones.ISheetZone AutoSheetZone
		{
			get
			{
				// First sheet zone flagged as system generated, or null when there is none.
				return (from z in DaldarenServiceInterfaces.EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(DaldarenEntity.SheetZones.ISheetZone), false).Cast<DaldarenEntity.SheetZones.ISheetZone>()
						where z.SystemGenerated
						select z).FirstOrDefault();
			}
		}

		/// <summary>
		/// Each template layer contributes its own sheathing properties, and the wall's
		/// SheathingProps is added once at the end if any layer lacks a template. Example: layers
		/// [template A, plain, plain] give [A's props, wall props]; no layers give an empty list.
		/// </summary>
		private List<DaldarenDisplayProperties.AutoSheetZoneProperties> GetSheathingPropsToProcess()
		{
			var normalOverlayFound = false;
			var propsList = new List<DaldarenDisplayProperties.AutoSheetZoneProperties>();
			foreach(var mlayer in Properties.MaterialLayersPropertiesList)
			{
				if (mlayer.ContainsTemplate)
					propsList.Add(mlayer.SheathingProperties);
				else
					normalOverlayFound = true;
			}

			if (normalOverlayFound)
				propsList.Add(Properties.SheathingProps);

			return propsList;
		}

		/// <summary>
		/// Each bound starts at float.MinValue and takes the largest value over all processed
		/// props; the only caller here invokes it when a template layer exists, so the list holds
		/// at least one entry.
		/// </summary>
		DaldarenGeo.PolygonN CalcMaterialLayerSheetZonePoly(bool formWallEnd)
		{
			// Stepping is taken from the wall's own sheathing props, not from the layers.
			var isStepped = Properties.SheathingProps.SteppedPanelEdges == DaldarenDisplayProperties.SheetZoneSteppedPanelEdgesType.Normal;
			float minBelow = float.MinValue, minAbove = float.MinValue;
			CalcAutoSheathingStartAndEndHoldbacks(out float startHoldback, out float endHoldback, formWallEnd);
			foreach(var props in GetSheathingPropsToProcess()){
				switch(props.ZonePlacement){
				default:
				// Any unknown placement is treated as Fillbelow.
				case DaldarenDisplayProperties.SheetZonePlacementType.Fillbelow:
					minBelow = Math.Max(props.BottomEdgePanelHoldback, minBelow);
					minAbove = Math.Max(props.TopEdgePanelHoldback, minAbove);
					break;
				case DaldarenDisplayProperties.SheetZonePlacementType.Custom:
					var sheetBottomOfset = props.ZoneOffset;
					var sheetHeight = props.ZoneHeight;
					var topOfSheet = (sheetBottomOfset + sheetHeight);

					// Example: ZoneOffset 6, ZoneHeight 90, TopHeightLocal 96 give minBelow -6 and
					// minAbove 0; combined with a Fillbelow layer whose holdbacks are 1 and 2, the
					// bounds become 1 and 2.
					minBelow = Math.Max(-props.ZoneOffset, minBelow);
					minAbove = Math.Max(topOfSheet - this.TopHeightLocal(), minAbove);
					break;
				}
			}			

			var polygon = CalcSheathingPolygon(startHoldback, endHoldback, minBelow, minAbove, isStepped);
			return polygon;
		}

		DaldarenGeo.PolygonN CalcAutoSheetZonePoly(bool formWallEnd)
		{
			// Validation runs first so any reset values are in place before holdbacks are read.
			Properties.SheathingProps = VerifyAutoSheetZoneProperties(Properties.SheathingProps);

			DaldarenGeo.PolygonN polygon;
			// Captured after validation but before the holdback write-backs below; only stepping
			// and placement are read from it.
			var props = Properties.SheathingProps;

			float startHoldback, endHoldback;
			CalcAutoSheathingStartAndEndHoldbacks(out startHoldback, out endHoldback, formWallEnd);
			// if the user has modified the panel holdbacks, base the calculated values off of those if possible.
			if (Properties.SheathingProps.LeftEdgePanelHoldbackUserModified)
			{
				// When the wall starts at its right end, the left edge holdback applies to the
				// wall's end rather than its start, and the right edge swaps the same way.
				if (StartsAtRightEnd)
				{
					endHoldback = Properties.SheathingProps.LeftEdgePanelHoldback;
				}
				else
				{
					startHoldback = Properties.SheathingProps.LeftEdgePanelHoldback;
				}
			}
			else
			{
				// An unmodified holdback has the computed value stored back, so the properties
				// show what was actually used.
				if (StartsAtRightEnd)
					Properties.SheathingProps = DaldarenDisplayProperties.AutoSheetZoneProperties.New(Properties.SheathingProps, DaldarenDisplayProperties.AutoSheetZoneProperties.Property.LeftEdgePanelHoldback, endHoldback);
				else
					Properties.SheathingProps = DaldarenDisplayProperties.AutoSheetZoneProperties.New(Properties.SheathingProps, DaldarenDisplayProperties.AutoSheetZoneProperties.Property.LeftEdgePanelHoldback, startHoldback);
			}
			if (Properties.SheathingProps.RightEdgePanelHoldbackUserModified)
			{
				if (StartsAtRightEnd)
				{
					startHoldback = Properties.SheathingProps.RightEdgePanelHoldback;
				}
				else
				{
					endHoldback = Properties.SheathingProps.RightEdgePanelHoldback;
				}
			}
			else
			{
				if (StartsAtRightEnd)
					Properties.SheathingProps = DaldarenDisplayProperties.AutoSheetZoneProperties.New(Properties.SheathingProps, DaldarenDisplayProperties.AutoSheetZoneProperties.Property.RightEdgePanelHoldback, startHoldback);
				else
					Properties.SheathingProps = DaldarenDisplayProperties.AutoSheetZoneProperties.New(Properties.SheathingProps, DaldarenDisplayProperties.AutoSheetZoneProperties.Property.RightEdgePanelHoldback, endHoldback);				
			}

			var isStepped = props.SteppedPanelEdges == DaldarenDisplayProperties.SheetZoneSteppedPanelEdgesType.Normal;
			float minBelow, minAbove;
			switch (props.ZonePlacement)
			{
				case DaldarenDisplayProperties.SheetZonePlacementType.Custom:
					// The custom band is cut from a polygon built with zero top and bottom
					// holdbacks.
					minBelow = minAbove = 0.0f;
					polygon = CalcSheathingPolygon(startHoldback, endHoldback, minBelow, minAbove, isStepped);

					// Example: BottomHeightLocal 0, ZoneOffset 12, ZoneHeight 48 give a band from
					// 12 to 60.
					var sheetBottomOfset = BottomHeightLocal() + Properties.SheathingProps.ZoneOffset;
					var sheetHeight = Properties.SheathingProps.ZoneHeight;
					var topOfSheet = (sheetBottomOfset + sheetHeight);

					bool clipIntersected = true;
					// The bottom is cut only when the band starts above the polygon's bottom by
					// more than tolerance.
					if (sheetBottomOfset > (polygon.Bottom() + Units.ToleranceDistance))
					{
						var bottomClipCutDir = new FPoint(10, sheetBottomOfset);
						var bottomClipCutStart = new FPoint(0, sheetBottomOfset);
						// A horizontal line at the band bottom built from two points ten units
						// apart.
						var bottomClipCut = new LineEq(bottomClipCutDir, bottomClipCutStart);
						polygon = polygon.ClipTo(bottomClipCut, out clipIntersected);
					}

					// The top cut is skipped if the bottom cut did not intersect the polygon.
					if (clipIntersected && topOfSheet < (polygon.Top() - Units.ToleranceDistance))
					{
						var topClipCutDir = new FPoint(10, topOfSheet);
						var topClipCutStart = new FPoint(0, topOfSheet);
						// The two points are passed in the opposite order from the bottom cut, so
						// this line runs the other way.
						var topClipCut = new LineEq(topClipCutStart, topClipCutDir);
						polygon = polygon.ClipTo(topClipCut, out clipIntersected);
					}

					if (!clipIntersected)
					{
						// If a cut missed the polygon, a rectangle is used instead, spanning the
						// elevation's extents widened by the holdbacks. Example: Left 0, Right
						// 120, holdbacks 2 and 3 give x from -2 to 123.
						var minMaxBoundPoly = GetElevPolygonPrimary();
						var left = minMaxBoundPoly.Left() - startHoldback;
						var right = minMaxBoundPoly.Right() + endHoldback;

						polygon = new DaldarenGeo.PolygonN(new DaldarenGeo.Polygon4(left, sheetBottomOfset, left, topOfSheet, right, topOfSheet, right,sheetBottomOfset));
					}

					break;

				case DaldarenDisplayProperties.SheetZonePlacementType.Fillbelow:
				default:
					minBelow = Properties.SheathingProps.BottomEdgePanelHoldback;
					minAbove = Properties.SheathingProps.TopEdgePanelHoldback;
					polygon = CalcSheathingPolygon(startHoldback, endHoldback, minBelow, minAbove, isStepped);
					break;
			}

			return polygon;
		}

		/// <summary>
		/// Wall length minus a sixteenth-inch tolerance; side holdbacks reaching this value are
		/// reset during validation.
		/// </summary>
		public float SheetZoneSideHoldbackLimit { get { return PrimaryLineSegment.Length() - Units.TolSixteenthInchToInternal; } }

		public float SheetZoneHeightHoldbackLimit { get { return WallHeight - Units.TolSixteenthInchToInternal; } }

		public bool IsDualCollinear
		{
			get
			{
				// True only when both ends have a connecting wall and both are collinear; the
				// start is checked first and a failure there returns false at once.
				var startWall = GetConnectingWall(WallInputEnd.WallStart);
				var endWall = GetConnectingWall(WallInputEnd.WallEnd);

				var isStartCollinear = false;
				var isEndCollinear = false;

				WallInputEnd thisIntersectStart = default(WallInputEnd);
				WallInputEnd thisIntersectEnd = default(WallInputEnd);
				if (startWall != null)
				{
					isStartCollinear = IsCollinear(startWall, ref thisIntersectStart, ref thisIntersectEnd);
				}
				else
				{
					return false;
				}

				if (!isStartCollinear)
				{
					return false;
				}

				if (endWall != null)
				{
					// The intersect arguments are passed in reverse order relative to the start
					// check.
					isEndCollinear = IsCollinear(endWall, ref thisIntersectEnd, ref thisIntersectStart);
				}
				else
				{
					return false;
				}

				return isStartCollinear && isEndCollinear;
			}
		}

		/// <summary>
		/// check to see if holdbacks need to be updated due to collinear properties.
		/// </summary>
		/// <param name="props"></param>
		/// <returns></returns>
		private DaldarenDisplayProperties.AutoSheetZoneProperties VerifyAutoSheetZoneProperties(DaldarenDisplayProperties.AutoSheetZoneProperties props)
		{
			// Values that reach the limits are reset to zero. Example: limit 119.94 gives a
			// dual-collinear threshold of 59.97, so a panel holdback of 60 is reset there but kept
			// for a single collinear end.
			var sheathingSideLimit = SheetZoneSideHoldbackLimit;
			if(props.CollinearOverlapDistance >= sheathingSideLimit)
				props = DaldarenDisplayProperties.AutoSheetZoneProperties.New(props, DaldarenDisplayProperties.AutoSheetZoneProperties.Property.CollinearOverlapDistance, 0.0f);

			if (IsDualCollinear)
			{
				if (props.CollinearPanelHoldbackDistance >= (sheathingSideLimit/2f))
					props = DaldarenDisplayProperties.AutoSheetZoneProperties.New(props, DaldarenDisplayProperties.AutoSheetZoneProperties.Property.CollinearPanelHoldbackDistance, 0.0f);
			}
			else
			{
				if (props.CollinearPanelHoldbackDistance >= sheathingSideLimit)
					props = DaldarenDisplayProperties.AutoSheetZoneProperties.New(props, DaldarenDisplayProperties.AutoSheetZoneProperties.Property.CollinearPanelHoldbackDistance, 0.0f);
			}

			// Only user-modified edge holdbacks are summed, since user values may be negative.
			// Example: left -70 and right -60 against a limit of 119.94 total -130, so both are
			// set to zero.
			float panelHoldback = 0f;
			if(props.LeftEdgePanelHoldbackUserModified)
			{
				panelHoldback = props.LeftEdgePanelHoldback;
			}
			if(props.RightEdgePanelHoldbackUserModified)
			{
				panelHoldback += props.RightEdgePanelHoldback;
			}

			// modified holdbackts (since can have negative user value) are >= the limit
			if (panelHoldback < 0f && Math.Abs(panelHoldback) >= sheathingSideLimit)
			{
				// remove modified state
				if (props.LeftEdgePanelHoldbackUserModified)
					props = DaldarenDisplayProperties.AutoSheetZoneProperties.New(props, DaldarenDisplayProperties.AutoSheetZoneProperties.Property.LeftEdgePanelHoldback, 0.0f);
				if(props.RightEdgePanelHoldbackUserModified)
					props = DaldarenDisplayProperties.AutoSheetZoneProperties.New(props, DaldarenDisplayProperties.AutoSheetZoneProperties.Property.RightEdgePanelHoldback, 0.0f);
			}

			return props;
		}

		private void CalcAutoSheathingStartAndEndHoldbacks(out float startHoldback, out float endHoldback, bool formWallEnd)
		{
			// Start holdback is computed before end holdback, both with the same formWallEnd flag.
			CalcAutoSheathingWallEndHoldback(WallInputEnd.WallStart, out startHoldback, formWallEnd);
			CalcAutoSheathingWallEndHoldback(WallInputEnd.WallEnd, out endHoldback, formWallEnd);
		}			
	}
}
