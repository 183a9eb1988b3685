/*
 * Builds the top and bottom plate components of a wall panel export and writes them with their
 * markings, separate zones and wall labels. CreateTopPlates and CreateBottomPlates split a panel's
 * plate members into touch-stud plates and the rest, chosen by an extreme coordinate that depends
 * on panel orientation. Only touch-stud plates get intersection and miter-cut markings, plus door
 * zones and labels on the bottom. The merging constructor joins several plate components into one
 * spanning their combined X range, shifting each child's items into the merged frame. ReliefLeft
 * and ReliefRight shorten a plate at one end and re-centre its labels.
 */
namespace LormeNix.Production.Output.WUP.Layers.Components
{
	using LormeNix.ProductionShared.Geometry;
	using LormeNix.Production.Output.WUP.Layers.Components.Processings;
	using LormeNix.Production.Output.WUP.Layers.Components.Templates;
	using LormeNix.Production.Output.WUP.Utilities;
	using LormeNix.ProductionShared.CommonUtilities;
	using LormeNix.ProductionShared.DriverControlInterfaces;
	using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
	using LormeNix.ProductionShared.DriverControlInterfaces.Common;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using LormeNix.Production.Output.WUP.Enums;

	public class WUPPlateComponent : WUPComponent
	{
		#region Fields
		/// <summary>
		/// Plane numbers used by the top-plate (1) and bottom-plate (3) factories; SwapPlane
		/// toggles between these two values.
		/// </summary>
		public static int PLANE_1 = 1;
		public static int PLANE_3 = 3;
		/// <summary>
		/// Marking code given to every plate-intersection and miter-cut marking built in this
		/// class.
		/// </summary>
		private const int CODE = 1122;
		private int _plane;
		private bool _isTouchStud;
		private List<WUPPlateMarking> _markings = new List<WUPPlateMarking>();
		private List<WUPSeparateZone> _separateZones = new List<WUPSeparateZone>();
		private List<WUPWallLabel> _wallLabels = new List<WUPWallLabel>();
		#endregion
		#region Constructors
		/// <summary>
		/// Stores the plane, then swaps it for 180 and 270 degree orientations, so a top plate
		/// requested with plane 1 ends up on plane 3 there.
		/// </summary>
		public WUPPlateComponent(IOutputMemberRecord memberRecord, Guid? panelId, WUPScheme scheme, int plane, List<IOutputAssemblyObstructionRecord> obstructionRecords, List<IOutputAssemblyObstructionRecord> liftingPoints)
			: base(memberRecord, panelId, scheme, obstructionRecords, liftingPoints)
		{
			_plane = plane;
			// Orientation is matched as an exact string; any other text, such as "0.00°" or
			// "90.00°", keeps the plane as passed.
			if (scheme.SelectedPanelOrientation == "180.00°" || scheme.SelectedPanelOrientation == "270.00°")
			{
				SwapPlane();
			}
		}

		public WUPPlateComponent(List<WUPPlateComponent> plates, WUPScheme scheme)
			: base(plates, scheme)
		{
			// The X ordering picks the first plate and first template; the loop further down walks
			// the plates in the order they were passed.
			IEnumerable<WUPPlateComponent> orderedPlates = plates.OrderBy((p) => p.MinX);
			IEnumerable<WUPComponentTemplate> templates = orderedPlates.Select((p) => p.Template).OfType<WUPComponentTemplate>();
			// Example: templates at MinX 0 length 1000 and at MinX 1000 length 500 give minX 0,
			// maxX 1500 and a merged length of 1500.
			double minX = templates.Min((c) => c.MinX);
			double maxX = templates.Max((c) => c.MinX + c.Length);
			double length = maxX - minX;

			// First and Min throw on an empty list, so at least one plate is required; the
			// touch-stud flag and plane come from the lowest-X plate.
			WUPPlateComponent first = orderedPlates.First();
			_isTouchStud = first.IsTouchStud;
			_plane = first.Plane;
			WUPComponentTemplate firstTemplate = templates.First();
			Template = new WUPComponentTemplate(length, minX, maxX, firstTemplate);

			_markings = new List<WUPPlateMarking>();
			double previousEndX = 0;
			WUPPlateComponent previousPlate = null;
			foreach (WUPPlateComponent plate in plates)
			{
				// Moves child items from the child's local X into the merged frame; a plate at
				// MinX 1000 with merged minX 0 moves a marking at 200 to 1200.
				double shiftAmount = plate.MinX - minX;
				foreach (WUPPlateMarking plateMarking in plate.Markings)
				{
					plateMarking.TranslateX(shiftAmount);
					_markings.Add(plateMarking);
				}

				foreach (WUPSeparateZone separateZone in plate.SeparateZones)
				{
					separateZone.TranslateX(shiftAmount);
					_separateZones.Add(separateZone);
				}

				// A gap zone is added only where consecutive plates belong to different panels and
				// the previous plate did not end at the merged start. Example: previous ends at
				// 1000, next starts at 1040, minX 0, giving a zone at X 1000 with length 40.
				if (previousPlate != null && plate.PanelId != previousPlate.PanelId && NumericComparisonHelper.IsNotZero(previousEndX - minX, Tolerance.Distance))
				{
					double separateZoneLength = plate.MinX - previousEndX;
					_separateZones.Add(new WUPSeparateZone(previousEndX - minX, separateZoneLength));
				}

				foreach (WUPWallLabel wallLabel in plate.WallLabels)
				{
					wallLabel.TranslateX(shiftAmount);
					_wallLabels.Add(wallLabel);
				}

				// Remembers where this plate ends so the next plate can measure the gap from it.
				previousEndX = plate.MaxX;
				previousPlate = plate;
			}
		}
		#endregion
		#region Properties
		/// <summary>
		/// Read-only; only the constructors and SwapPlane change the plane.
		/// </summary>
		public int Plane
		{
			get { return _plane; }
		}

		public bool IsTouchStud
		{
			get { return _isTouchStud; }
			set { _isTouchStud = value; }
		}

		public List<WUPPlateMarking> Markings
		{
			get { return _markings; }
			set { _markings = value; }
		}

		public List<WUPSeparateZone> SeparateZones
		{
			get { return _separateZones; }
			set { _separateZones = value; }
		}

		public List<WUPWallLabel> WallLabels
		{
			get { return _wallLabels; }
			set { _wallLabels = value; }
		}
		#endregion
		#region Methods
		public override void Write(WUPWriter writer)
		{
			base.Write(writer);

			// Angle components write only the base data, without markings, zones or labels.
			if (!IsAngle)
			{
				// Markings are sorted by StartX then EndX and zones by X then Length, so output
				// order does not depend on insertion order; wall labels keep insertion order.
				foreach (WUPPlateMarking plateMarking in _markings.OrderBy((m) => m.StartX).ThenBy((m) => m.EndX))
				{
					plateMarking.Write(writer);
				}

				foreach (WUPSeparateZone separateZone in _separateZones.OrderBy((m) => m.X).ThenBy((m) => m.Length))
				{
					separateZone.Write(writer);
				}

				foreach (WUPWallLabel wallLabel in _wallLabels)
				{
					wallLabel.Write(writer);
				}
			}
		}

		/// <summary>
		/// Adds nothing to the base translation; markings, zones and labels are not shifted here.
		/// </summary>
		public override void TranslateX(double xAmount)
		{
			base.TranslateX(xAmount);
		}

		/// <summary>
		/// Any value other than PLANE_1, not just PLANE_3, becomes PLANE_1.
		/// </summary>
		private void SwapPlane()
		{
			if (_plane == PLANE_1)
			{
				_plane = PLANE_3;
			}
			else
			{
				_plane = PLANE_1;
			}
		}

		/// <summary>
		/// The list must be non-empty because Max and Min throw on an empty sequence. Extents are
		/// taken over all plates so the touch-stud test can compare each plate with the outermost
		/// edge.
		/// </summary>
		public static List<WUPPlateComponent> CreateTopPlates(IEnumerable<IOutputMemberRecord> topPlateList, IOutputWallPanelRecord panelRecord, WUPScheme scheme, List<IOutputAssemblyObstructionRecord> obstructionRecords, List<IOutputAssemblyObstructionRecord> liftingPoints)
		{
			// Get plate list details for calculation
			double maxY = topPlateList.Max((m) => m.GetMemberMaxY());
			double minY = topPlateList.Min((m) => m.GetMemberMinY());
			double maxX = topPlateList.Max((m) => m.GetMemberMaxX());
			double minX = topPlateList.Min((m) => m.GetMemberMinX());

			// Seperate plates list into touch stud plates and not touch stud plates
			List<IOutputMemberRecord> touchStudPlateList = new List<IOutputMemberRecord>();
			List<IOutputMemberRecord> notTouchStudPlateList = new List<IOutputMemberRecord>();
			// Every plate within tolerance of the chosen extreme counts as touch stud, so several
			// plates can land in that group.
			foreach (IOutputMemberRecord topPlate in topPlateList)
			{
				if (IsTouchStudTopPlate(topPlate, maxX, minX, maxY, minY, scheme))
				{
					touchStudPlateList.Add(topPlate);
				}
				else
				{
					notTouchStudPlateList.Add(topPlate);
				}
			}

			// Create other plate polygons for intersection checks
			var otherPlatePolys = notTouchStudPlateList.Select((p) => p.GetMemberPolygon(true)).ToList();

			List<WUPPlateComponent> allPlates = new List<WUPPlateComponent>();
			foreach (IOutputMemberRecord touchStudPlate in touchStudPlateList)
			{
				// Touch-stud plates get intersection and miter-cut markings; the other plates are
				// built with no markings.
				var component = WUPComponent.GetComponent(touchStudPlate, panelRecord.PanelId, scheme, obstructionRecords, liftingPoints, WUPPlateComponent.PLANE_1) as WUPPlateComponent;
				component.IsTouchStud = true;
				component.Markings.AddRange(CreatePlateMarkings(component, otherPlatePolys));
				component.Markings.AddRange(CreateMiterCutMarkings(component, scheme));
				allPlates.Add(component);
			}

			foreach (IOutputMemberRecord notTouchStudPlate in notTouchStudPlateList)
			{
				allPlates.Add(WUPComponent.GetComponent(notTouchStudPlate, panelRecord.PanelId, scheme, obstructionRecords, liftingPoints, WUPPlateComponent.PLANE_1) as WUPPlateComponent);
			}

			if (scheme.TrimTopPlateForBeamPocket)
			{
				// First throws if the panel has no wall column component assembly; beam pockets
				// are its trim member assemblies.
				IEnumerable<IOutputAssemblyRecord> beampockets = panelRecord.GetWallTierOneComponentList().First((a) => a.AssemblyType == OutputAssemblyType.WALLCOLUMNCOMPONENT).AssemblyList.Where((a) => a.AssemblyType == OutputAssemblyType.TRIMMEMBERASSEMBLY);
				foreach (WUPPlateComponent plate in allPlates)
				{
					plate.SeparateZones.AddRange(CreateSeparateZoneForBeampocket(plate, beampockets));
				}
			}

			// Runs after both groups are built, so lifting-point holes can be copied onto plates
			// from either group.
			ReplicateLiftingPointsToParallelPlates(allPlates);

			return allPlates;
		}

		/// <summary>
		/// Copies lifting-point drill holes from plates that have them onto parallel plates that
		/// have none, projecting each hole onto the receiving plate's reference segment.
		/// </summary>
		private static void ReplicateLiftingPointsToParallelPlates(List<WUPPlateComponent> wupPlates)
		{
			List<WUPPlateComponent> plateComponentsWithLiftingPoints = wupPlates.Where((w) => w.LiftingPointsDrillHoles.Any()).ToList();
			List<WUPPlateComponent> plateComponentsWithoutLiftingPoints = wupPlates.Except(plateComponentsWithLiftingPoints).ToList();

			// Nothing to copy when no plate has lifting points or every plate already has some.
			if (!plateComponentsWithLiftingPoints.Any() || !plateComponentsWithoutLiftingPoints.Any())
			{
				return;
			}

			foreach (var liftingPointPlate in plateComponentsWithLiftingPoints)
			{
				var parallelPlates = plateComponentsWithoutLiftingPoints.Where((p) => p.RefSegment.IsParallel(liftingPointPlate.RefSegment)).ToList();
				foreach (var parallelPlate in parallelPlates)
				{
					double width = parallelPlate.BaseRecord.GetComponentPerpRefSegment().Length();
					foreach (var liftingPointDrillHole in liftingPointPlate.LiftingPointsDrillHoles)
					{
						// Example: target segment from (0,0) along X and a hole at (500,90)
						// project to (500,0), giving x 500; the hole is drilled along Y across the
						// full plate width at y 0, keeping its z and diameter.
						var projectionPoint = parallelPlate.RefSegment.PerpPoint(liftingPointDrillHole.ReferencePoint);
						double x = parallelPlate.RefSegment.StartPoint.Distance(projectionPoint);
						double z = liftingPointDrillHole.Z;
						double diameter = liftingPointDrillHole.Diameter;
						var projectedLiftingPointDrillHole = new WUPMemberLiftingPointDrillHole(projectionPoint, WUPDrillDirection.Y, diameter, width, x, y: 0, z);
						parallelPlate.DrillHoles.Add(projectedLiftingPointDrillHole);
					}
				}
			}
		}

		/// <summary>
		/// Mirrors CreateTopPlates with plane 3 and the opposite touch-stud extreme. Touch-stud
		/// plates also get a wall label with the panel's external name and, when the scheme asks,
		/// door separate zones. No beam-pocket zones or lifting-point copying happen here.
		/// </summary>
		public static List<WUPPlateComponent> CreateBottomPlates(IEnumerable<IOutputMemberRecord> bottomPlateList, IOutputWallPanelRecord panelRecord, WUPScheme scheme, List<IOutputAssemblyObstructionRecord> obstructionRecords, List<IOutputAssemblyObstructionRecord> liftingPoints)
		{
			double maxY = bottomPlateList.Max((m) => m.GetMemberMaxY());
			double minY = bottomPlateList.Min((m) => m.GetMemberMinY());
			double minX = bottomPlateList.Min((m) => m.GetMemberMinX());
			double maxX = bottomPlateList.Max((m) => m.GetMemberMaxX());

			List<IOutputMemberRecord> touchStudPlateList = new List<IOutputMemberRecord>();
			List<IOutputMemberRecord> notTouchStudPlateList = new List<IOutputMemberRecord>();
			foreach (IOutputMemberRecord bottomPlate in bottomPlateList)
			{
				if (IsTouchStudBottomPlate(bottomPlate, maxX, minX, maxY, minY, scheme))
				{
					touchStudPlateList.Add(bottomPlate);
				}
				else
				{
					notTouchStudPlateList.Add(bottomPlate);
				}
			}
			var otherPlatePolys = notTouchStudPlateList.Select((p) => p.GetMemberPolygon(true)).ToList();

			// Door openings are read once and reused for every touch-stud plate.
			var openingHoles = panelRecord.GetDoorOpeningHoles().ToList();

			List<WUPPlateComponent> allPlates = new List<WUPPlateComponent>();
			foreach (IOutputMemberRecord touchStudPlate in touchStudPlateList)
			{
				var component = WUPComponent.GetComponent(touchStudPlate, panelRecord.PanelId, scheme, obstructionRecords, liftingPoints, WUPPlateComponent.PLANE_3) as WUPPlateComponent;
				component.IsTouchStud = true;
				component.Markings.AddRange(CreatePlateMarkings(component, otherPlatePolys));
				component.Markings.AddRange(CreateMiterCutMarkings(component, scheme));
				component.WallLabels.Add(new WUPWallLabel(component, panelRecord.NameExternal));

				if (scheme.IsCutBottomOfDoorways)
				{
					component.SeparateZones.AddRange(CreateBottomDoorSeparateZones(component, openingHoles));
				}

				allPlates.Add(component);
			}

			foreach (IOutputMemberRecord notTouchStudPlate in notTouchStudPlateList)
			{
				allPlates.Add(WUPComponent.GetComponent(notTouchStudPlate, panelRecord.PanelId, scheme, obstructionRecords, liftingPoints, WUPPlateComponent.PLANE_3) as WUPPlateComponent);
			}

			return allPlates;
		}
		
		/// <summary>
		/// Shortens the plate at its start by halfAmount, which moves the local origin, so markings
		/// and zones shift back by the same amount. Example: a 3000 plate relieved by 20 becomes
		/// 2980, a marking at 500 moves to 480, and labels sit at 1490.
		/// </summary>
		public void ReliefLeft(double halfAmount)
		{
			RefSegment = RefSegment.ExtendStartByLength(-((float)halfAmount));
			Template.UpdateData(RefSegment);
			foreach (WUPPlateMarking plateMarking in _markings)
			{
				plateMarking.TranslateX(-halfAmount);
			}

			foreach (WUPSeparateZone separateZone in _separateZones)
			{
				separateZone.TranslateX(-halfAmount);
			}

			foreach (WUPWallLabel wallLabel in _wallLabels)
			{
				wallLabel.X = RefSegment.Length() / 2;
			}
		}

		/// <summary>
		/// Shortening the end leaves the origin in place, so markings and zones keep their X and
		/// only the labels are re-centred.
		/// </summary>
		public void ReliefRight(double halfAmount)
		{
			RefSegment = RefSegment.ExtendEndByLength(-((float)halfAmount));
			Template.UpdateData(RefSegment);

			foreach (WUPWallLabel wallLabel in _wallLabels)
			{
				wallLabel.X = RefSegment.Length() / 2;
			}
		}

		private static List<WUPPlateMarking> CreatePlateMarkings(WUPPlateComponent plateComponent, List<PolygonN> otherPlatePolys)
		{
			PolygonN platePolygon = plateComponent.BaseRecord.GetMemberPolygon(true);
			// The inflated polygon lets plates that only abut within tolerance count as touching;
			// the exact points come from the uninflated polygon.
			platePolygon.Inflate(Tolerance.Distance, out PolygonN inflatedPlatePolygon);

			List<FPoint> intersectPoints = new List<FPoint>();
			foreach (PolygonN otherPlatePolygon in otherPlatePolys)
			{
				if (inflatedPlatePolygon.Intersect(otherPlatePolygon))
				{
					// Get intersect points
					List<FPoint> intersectPointList = platePolygon.GetIntersectPoints(otherPlatePolygon);
					if (intersectPointList.Any())
					{
						// Filter points
						foreach (var point in intersectPointList.Where((i) => platePolygon.Points.All((p) => !p.Equal(i, Tolerance.Distance))))
						{
							if (platePolygon.Sides.FirstOrDefault((s) => s.PointOn(point, Tolerance.Distance)) != null)
							{
								intersectPoints.Add(point);
							}
						}
					}
				}
			}

			// Create plate markings
			List<WUPPlateMarking> platePlateMarkings = new List<WUPPlateMarking>();
			// Duplicate points, for example from two neighbouring plates meeting at one spot,
			// yield a single marking each.
			foreach (FPoint point in intersectPoints.DistinctPoints())
			{
				var lineSeg = platePolygon.Sides.FirstOrDefault((s) => s.PointOn(point, Tolerance.Distance));
				// The side is set to the default direction before measuring, so X is the distance
				// from that side's start point; the marking spans the plate's full Z range.
				lineSeg.SetDirection(default(LineSeg.Direction));
				platePlateMarkings.Add(new WUPPlateMarking((double)lineSeg.StartPoint.Distance(point), plateComponent.MinZ, plateComponent.MaxZ, CODE, plateComponent.Plane));
			}

			return platePlateMarkings;
		}

		private static List<WUPPlateMarking> CreateMiterCutMarkings(WUPPlateComponent plate, WUPScheme scheme)
		{
			var outputMemberRecord = plate.BaseRecord;
			var miterCuts = plate.BaseRecord.PieceFeatures.OfType<IOutputCut>().Where((c) => c.Face == PieceFace.Start || c.Face == PieceFace.End).ToList();
			// For 180 and 270 degree orientations start and end cuts are exchanged, matching the
			// plane swap in the constructor.
			if (scheme.SelectedPanelOrientation == "180.00°" || scheme.SelectedPanelOrientation == "270.00°")
			{
				miterCuts = miterCuts.SwapCutsEnd();
			}

			List<WUPPlateMarking> platePlateMarkings = new List<WUPPlateMarking>();
			foreach (IOutputCut miterCut in miterCuts)
			{
				// Square cuts, with zero miter within tolerance, produce no marking.
				if (!miterCut.Miter.IsZero(Tolerance.Angle))
				{
					var x = 0.0;
					// The offset is the run of the miter across the plate depth (Math.Tan takes
					// radians). Example: 45 degrees over depth 90 gives offset 90, so a start cut
					// spans 0 to 90 and an end cut on a 3000 plate spans 3000 to 2910.
					var offset = Math.Tan(Math.Abs(miterCut.Miter)) * (plate.MaxZ - plate.MinZ);
					var endX = offset;
					if (miterCut.Face == PieceFace.End)
					{
						x = outputMemberRecord.OverallLength;
						endX = outputMemberRecord.OverallLength - offset;
					}

					// The cut's sign, a valley angle member and the scheme flip each toggle the
					// marking direction through XOR. Example: start face, positive miter, not a
					// valley, no flip: true XOR false gives (endX, x), that is (90, 0).
					var shouldMarkCutFromZero = ((miterCut.Face == PieceFace.Start && miterCut.Miter.IsGreaterThan(0, Tolerance.Angle)) || (miterCut.Face == PieceFace.End && miterCut.Miter.IsLessThan(0, Tolerance.Angle)));
					bool flag = outputMemberRecord.MemberType == OutputMemberType.ANGLEVALLEYMEMBER ^ scheme.IsFlip;

					if (shouldMarkCutFromZero ^ flag)
					{
						platePlateMarkings.Add(new WUPPlateMarking(endX, x, plate.MinZ, plate.MaxZ, CODE, plate.Plane));
					}
					else
					{
						platePlateMarkings.Add(new WUPPlateMarking(x, endX, plate.MinZ, plate.MaxZ, CODE, plate.Plane));
					}
				}
			}

			return platePlateMarkings;
		}

		/// <summary>
		/// Projects each beam pocket's cover polygon onto the plate reference segment. The zone
		/// starts at the nearest projection and its length is the distance from the nearest to the
		/// farthest projection. Pockets with no cover polygon for this plate are skipped.
		/// </summary>
		private static List<WUPSeparateZone> CreateSeparateZoneForBeampocket(WUPPlateComponent plate, IEnumerable<IOutputAssemblyRecord> beampockets)
		{
			MemberUtils.GetMemberPolygon(plate.BaseRecord, true).Inflate(Tolerance.Distance, out PolygonN inflatedPlatePolygon);

			List<WUPSeparateZone> separateZones = new List<WUPSeparateZone>();
			foreach (var beampocket in beampockets)
			{
				var beampocketPoly = beampocket.CalculateBeampocketCoverPoly(plate);
				if (beampocketPoly == null)
				{
					continue;
				}

				var perpExtensions = beampocketPoly.Points.Select((p) => plate.RefSegment.PerpPoint(p)).ToList();
				var closestDistance = perpExtensions.Min((p) => (double)plate.RefSegment.StartPoint.Distance(p));
				var closestPoint = perpExtensions.First((p) => ((double)plate.RefSegment.StartPoint.Distance(p)).IsEqual(closestDistance, Tolerance.Distance));
				var furthestDistance = perpExtensions.Max((p) => (double)plate.RefSegment.StartPoint.Distance(p));
				var furthestPoint = perpExtensions.First((p) => ((double)plate.RefSegment.StartPoint.Distance(p)).IsEqual(furthestDistance, Tolerance.Distance));
				separateZones.Add(new WUPSeparateZone(closestDistance, (double)closestPoint.Distance(furthestPoint)));
			}

			return separateZones;
		}

		private static List<WUPSeparateZone> CreateBottomDoorSeparateZones(WUPPlateComponent bottomPlate, IEnumerable<IOutputOpeningHole> openingHoles)
		{
			PolygonN plateMemberPolygon = MemberUtils.GetMemberPolygon(bottomPlate.BaseRecord, true);
			plateMemberPolygon.Inflate(Tolerance.Distance, out PolygonN inflatedBottomPlatePolygon);
			List<WUPSeparateZone> separateZoneList = new List<WUPSeparateZone>();
			foreach (IOutputOpeningHole openingHole in openingHoles)
			{
				var polyArray = openingHole.CoordinateList.Select((p) => new FPoint((float)p.X, (float)p.Y)).ToArray();
				var openingPoly = new PolygonN(polyArray);
				// Openings that do not touch the inflated plate are skipped.
				if (!openingPoly.Intersect(inflatedBottomPlatePolygon))
				{
					continue;
				}

				var intersectLineSegments = plateMemberPolygon.GetIntersectLineSegments(openingPoly);
				// Only overlap edges parallel to the plate count. The longest one is used: its
				// start, after direction normalising, is projected onto the reference segment to
				// give the zone X, and its length becomes the zone length.
				if (intersectLineSegments != null && intersectLineSegments.Where((s) => s.IsParallel(bottomPlate.RefSegment, Tolerance.Distance)).Any())
				{
					var parallelIntersectSegments = intersectLineSegments.Where((s) => s.IsParallel(bottomPlate.RefSegment, Tolerance.Distance)).ToList();
					double maxSegmentLength = parallelIntersectSegments.Max((s) => s.Length());
					LineSeg cutSegment = parallelIntersectSegments.First((s) => ((double)s.Length()).IsEqual(maxSegmentLength, Tolerance.Distance));
					cutSegment.SetDirection(default(LineSeg.Direction));
					FPoint projectedPoint = bottomPlate.RefSegment.PerpPoint(cutSegment.StartPoint);
					separateZoneList.Add(new WUPSeparateZone((double)bottomPlate.RefSegment.StartPoint.Distance(projectedPoint), (double)cutSegment.Length()));
				}
			}

			return separateZoneList;
		}

		/// <summary>
		/// The touch-stud top plate is the one at the orientation's extreme: max X for "0.00°", min
		/// X for "180.00°", max Y for "270.00°", and min Y for any other string, including
		/// "90.00°".
		/// </summary>
		private static bool IsTouchStudTopPlate(IOutputMemberRecord topPlate, double plateListMaxX, double plateListMinX, double plateListMaxY, double plateListMinY, WUPScheme scheme)
		{
			if (scheme.SelectedPanelOrientation == "0.00°")
			{
				return topPlate.GetMemberMaxX().IsEqual(plateListMaxX, Tolerance.Distance);
			}
			else if (scheme.SelectedPanelOrientation == "180.00°")
			{
				return topPlate.GetMemberMinX().IsEqual(plateListMinX, Tolerance.Distance);
			}
			else if (scheme.SelectedPanelOrientation == "270.00°")
			{
				return topPlate.GetMemberMaxY().IsEqual(plateListMaxY, Tolerance.Distance);
			}
			else
			{
				return topPlate.GetMemberMinY().IsEqual(plateListMinY, Tolerance.Distance);
			}
		}

		/// <summary>
		/// Uses the opposite extreme to the top-plate test in each orientation: min X, max X, min
		/// Y, and max Y otherwise.
		/// </summary>
		private static bool IsTouchStudBottomPlate(IOutputMemberRecord bottomPlate, double plateListMaxX, double plateListMinX, double plateListMaxY, double plateListMinY, WUPScheme scheme)
		{
			if (scheme.SelectedPanelOrientation == "0.00°")
			{
				return bottomPlate.GetMemberMinX().IsEqual(plateListMinX, Tolerance.Distance);
			}
			else if (scheme.SelectedPanelOrientation == "180.00°")
			{
				return bottomPlate.GetMemberMaxX().IsEqual(plateListMaxX, Tolerance.Distance);
			}
			else if (scheme.SelectedPanelOrientation == "270.00°")
			{
				return bottomPlate.GetMemberMinY().IsEqual(plateListMinY, Tolerance.Distance);
			}
			else
			{
				return bottomPlate.GetMemberMaxY().IsEqual(plateListMaxY, Tolerance.Distance);
			}
		}
		#endregion
	}
}
