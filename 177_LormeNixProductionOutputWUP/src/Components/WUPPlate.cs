/*
 * Builds wall-panel plate components for output: each plate carries its own markings, separate
 * zones (gaps, large drill holes, doorways and beam-pocket notches) and wall labels, and writes
 * them after the base component data. GenerateTopPlates and GenerateBottomPlates split a panel's
 * plates into a reference group chosen by panel orientation and the other plates. Reference plates
 * get crossing and miter-cut markings and, depending on scheme flags, doorway or beam-pocket
 * zones. The stock-length helpers pick the shortest fitting stock length. GetMergeTopPlates and
 * GetMergeBottomPlates then join one Y row of plates into a single plate through the list
 * constructor, which shifts every child feature onto the merged plate's origin.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using WUPComponentType = LormeNix.Production.Output.WUP.Enums.WUPComponentType;

namespace LormeNix.Production.Output.WUP.Components
{
	/// <summary>
	/// A plate is a WUPComponent whose extra features are added by the generators and merge helpers
	/// below after construction, and then written out by Write.
	/// </summary>
	public class WUPPlate : WUPComponent
	{
		#region Private Constants

		/// <summary>
		/// Code passed to every WUPPlateMarking built in GeneratePlateMarkings.
		/// </summary>
		private const int CODE = 1122;
		/// <summary>
		/// Cost category value that turns off stock-length lookups: merged plates then use their
		/// own length as stock length.
		/// </summary>
		private const string NONE = "None";

		#endregion

		#region Private Fields

		/// <summary>
		/// Compared in the merge constructor so that consecutive plates from the same panel get no
		/// gap zone between them.
		/// </summary>
		private readonly long _panelId;

		/// <summary>
		/// Markings are replaced wholesale by the generators through the Markings setter, and
		/// appended to when plates are merged.
		/// </summary>
		private List<WUPPlateMarking> _markings = new List<WUPPlateMarking>();
		/// <summary>
		/// Holds gap zones, drill holes too large to drill, doorway zones and beam-pocket zones;
		/// Write emits them sorted by X.
		/// </summary>
		private List<WUPSeparateZone> _separateZoneList = new List<WUPSeparateZone>();

		private List<WUPWallLabel> _wallLabels = new List<WUPWallLabel>();
		private bool _isTouchStud;

		#endregion

		#region Constructors

		/// <summary>
		/// Wraps one member record; base construction fills _drillHoleList, _height and
		/// _stockLength before the steps below run.
		/// </summary>
		public WUPPlate(long panelId, IOutputMemberRecord memberRecord, string marker, WUPComponentType type, double panelMaxZ, double spacing, int index,
						IEnumerable<IOutputAssemblyObstructionRecord> obstructionRecordList, IEnumerable<IOutputAssemblyObstructionRecord> liftingPointList, WUPScheme scheme)
			: base(memberRecord, marker, type, panelMaxZ, spacing, index, obstructionRecordList, liftingPointList)
		{
			_panelId = panelId;

			// Get Wall label for merged plates
			_wallLabels = new List<WUPWallLabel>();

			// Holes are split into a new list, and _drillHoleList is swapped only at the end, so
			// the loop never changes the list it is iterating.
			var drillHoleList = new List<WUPMemberDrillHole>();

			foreach (var drillHole in _drillHoleList)
			{
				// A Y-direction hole at least as wide as the plate height would cut right through
				// it, so it becomes a separate zone instead of a drill hole.
				if (drillHole.Direction == WUP.Enums.WUPDrillDirection.Y && NumericComparisonHelper.IsGreaterThanOrEqual(drillHole.Diameter, _height))
				{
					_separateZoneList.Add(new WUPSeparateZone(drillHole));
				}
				else
				{
					drillHoleList.Add(drillHole);
				}
			}

			var finalMaterialLength = 0.0d;
			// With a cost category, the stock length becomes the smallest scheme length for the
			// material that is at least the member's stock length; if none fits, the base value
			// stays.
			if (scheme.CostCategory != NONE)
			{
				// Get merge panel plate stock length
				if (IsMergePanelPlateLengthAvailable(((IHasPieceMaterial)memberRecord).MaterialId.ToString(), ((IHasPieceMaterial)memberRecord).StockLength, scheme, ref finalMaterialLength))
				{
					_stockLength = finalMaterialLength;
				}
			}

			// From here on only the holes smaller than the plate height remain as drill holes.
			_drillHoleList = drillHoleList;
		}

		/// <summary>
		/// Merge constructor: every entry must be a WUPPlate and the list must not be empty. The
		/// source plates' zone, label, hole and marking objects are shifted in place and reused,
		/// not copied.
		/// </summary>
		public WUPPlate(List<WUPComponent> plateRecords, string marker, int referencePlane)
		{
			// If not sort, there will be a bug if sequence not correct
			plateRecords = plateRecords.OrderBy(p => p.XPosition).ToList();

			// After the X sort, the first plate holds the smallest X, which becomes the merged
			// plate's origin.
			var minX = plateRecords.First().XPosition;
			var minY = plateRecords.First().YPosition;
			var XOffset = 0.0;
			// when there is a plate touch stud prevent it has separate zone
			var isPlateTouchStud = plateRecords.Any(plate => NumericComparisonHelper.IsZero(plate.XPosition));
			// If no plate sits at X zero, child separate zones are shifted by the smallest X;
			// otherwise they keep their own X.
			if (!isPlateTouchStud)
			{
				// Since the list is sorted, this equals minX.
				XOffset = plateRecords.Min(p => p.XPosition);
			}
			var length = 0.0;
			this._wallLabels = new List<WUPWallLabel>();

			for (var index = 0; index < plateRecords.Count; index++)
			{
				// A non-plate entry gives null here, and the next loop would then throw.
				var plate = plateRecords[index] as WUPPlate;

				// Apply merged plate separated zone
				foreach (var separateZone in plate.SeparateZoneList)
				{
					separateZone.X = separateZone.X - XOffset;
					_separateZoneList.Add(separateZone);
				}

				// The new plate's length definition
				var separateZoneStartX = plate.XPosition + plate.Length - minX;
				// The last plate has no next plate, so its start and end are equal and the zone
				// would have zero length.
				var separateZoneEndX = separateZoneStartX;
				var skipZoneAddition = false;
				// Example: plate A at X 0 with length 100 and plate B at X 150 from another panel
				// give a gap zone at 100 with length 50, and length becomes 150.
				if (index < plateRecords.Count - 1)
				{
					// Check before this plate, is this the same member
					var memberGroup = plateRecords[index + 1] as WUPPlate;
					// Plates from the same panel are treated as continuous, so no gap zone is
					// added between them.
					if (plate.PanelId == memberGroup.PanelId)
					{
						skipZoneAddition = true;
					}

					// The end is the next plate's start measured from the merged origin, and it is
					// also where the next plate's holes are offset to.
					separateZoneEndX = memberGroup.XPosition - minX;
				}

				if (!skipZoneAddition)
				{
					var separateZoneLength = separateZoneEndX - separateZoneStartX;
					// Gaps that round to 1 or less are kept as zones of zero length rather than
					// dropped.
					if (NumericComparisonHelper.IsLessThanOrEqual(WUPCommonHelper.RoundNumber(separateZoneLength, false), 1))
					{
						separateZoneLength = 0;
					}
					_separateZoneList.Add(new WUPSeparateZone(separateZoneStartX, separateZoneLength));
				}

				// Merge wall labels
				foreach (var wallLabel in plate.WallLabels)
				{
					// length is this plate's start offset within the merged plate, so the label
					// moves with it; minX and XOffset cancel out when no plate touches a stud.
					wallLabel.X = wallLabel.X + length - minX + XOffset;
					_wallLabels.Add(wallLabel);
				}

				// Merge the drill holes
				foreach (var drillHole in plate.DrillHoleList)
				{
					// Holes are shifted by this plate's start offset, for example by 150 for plate
					// B in the example above.
					drillHole.X += length;
					_drillHoleList.Add(drillHole);
				}

				// The plate definition
				length = separateZoneEndX;
			}

			// The last iteration always adds the zero-length trailing zone last, so this removes
			// exactly that zone.
			_separateZoneList.Remove(_separateZoneList.Last());

			var firstPlate = plateRecords.First();

			// The rest of the merged plate's identity is taken from the leftmost plate, while its
			// length is the end offset of the last plate.
			this._marker = marker;
			this._length = length;
			this._width = firstPlate.Width;
			this._height = firstPlate.Height;
			this._xPosition = minX;
			this._yPosition = minY;
			this._index = firstPlate.Index;
			this._memberName = firstPlate.MemberName;
			this._materialId = firstPlate.MaterialId;

			// Apply merged plate line mark
			foreach (WUPPlate plate in plateRecords)
			{
				foreach (var marking in plate.Markings)
				{
					// Markings move from each plate's own start to the merged origin; for example,
					// a marking at 30 on a plate at X 150 with origin 0 moves to 180.
					marking.StartX = marking.StartX + plate.XPosition - _xPosition;
					marking.EndX = marking.EndX + plate.XPosition - _xPosition;
					_markings.Add(marking);
				}
			}

			//Merged Plate thickness and width
			this._materialName = firstPlate.MaterialName;
			this._nominalThickness = firstPlate.NominalThickness;
			this._nominalWidth = firstPlate.NominalWidth;
		}

		#endregion

		#region Properties

		public long PanelId { get { return _panelId; } }

		/// <summary>
		/// Setters replace the list reference, so anything still holding the old list no longer
		/// sees this plate's changes.
		/// </summary>
		public List<WUPPlateMarking> Markings
		{
			get { return this._markings; }
			set { this._markings = value; }
		}

		public List<WUPWallLabel> WallLabels
		{
			get { return this._wallLabels; }
			set { this._wallLabels = value; }
		}

		public List<WUPSeparateZone> SeparateZoneList
		{
			get { return this._separateZoneList; }
			set { this._separateZoneList = value; }
		}

		public bool IsTouchStud
		{
			get { return this._isTouchStud; }
			set { this._isTouchStud = value; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Order of output: base data, then markings sorted by start and then end, then zones
		/// sorted by X, then wall labels in the order they were added.
		/// </summary>
		public override void Write(StreamWriter writer, bool isIncludeDecimals)
		{
			//Write
			base.Write(writer, isIncludeDecimals);

			foreach (var marking in _markings.OrderBy(m => m.StartX).ThenBy(m => m.EndX))
			{
				marking.Write(writer, isIncludeDecimals);
			}

			foreach (var separateZone in _separateZoneList.OrderBy(m => m.X))
			{
				separateZone.Write(writer, isIncludeDecimals);
			}

			foreach (var wallLabel in _wallLabels)
			{
				wallLabel.Write(writer, isIncludeDecimals);
			}
		}

		/// <summary>
		/// topPlateList must not be empty, since Min and Max throw on an empty sequence. Reference
		/// plates get markings; all non-null components are returned, reference plates first.
		/// </summary>
		public static List<WUPComponent> GenerateTopPlates(IOutputWallPanelRecord panelRecord, IEnumerable<IOutputMemberRecord> topPlateList, double panelMaxZ, double spacing, bool isMultiWall, WUPScheme scheme, IEnumerable<IOutputAssemblyObstructionRecord> obstructionRecordList, IEnumerable<IOutputAssemblyObstructionRecord> liftingPointList)
		{
			var plateListMinY = topPlateList.Min(m => WUPGeometryHelper.MemberMinY(m));
			var plateListMaxY = topPlateList.Max(m => WUPGeometryHelper.MemberMaxY(m));
			var plateListMaxX = topPlateList.Max(m => WUPGeometryHelper.MemberMaxX(m));
			var plateListMinX = topPlateList.Min(m => WUPGeometryHelper.MemberMinX(m));
			// Default split, also used for any orientation string other than the three checked
			// below: plates at the lowest Y are the reference plates.
			var topPlateLP = topPlateList.Where(tp => NumericComparisonHelper.IsEqual(WUPGeometryHelper.MemberMinY(tp), plateListMinY));
			var topPlateOPs = topPlateList.Where(tp => NumericComparisonHelper.IsNotEqual(WUPGeometryHelper.MemberMinY(tp), plateListMinY));

			var panelOrientation = 90.0;
			// Orientation 0 uses the largest max X, 180 the smallest min X, and 270 the largest
			// max Y as the reference edge.
			if (scheme.SelectedPanelOrientation == "0.00°")
			{
				panelOrientation = 0.0;
				topPlateLP = topPlateList.Where(tp => NumericComparisonHelper.IsEqual(WUPGeometryHelper.MemberMaxX(tp), plateListMaxX));
				topPlateOPs = topPlateList.Where(tp => NumericComparisonHelper.IsNotEqual(WUPGeometryHelper.MemberMaxX(tp), plateListMaxX));
			}
			else if (scheme.SelectedPanelOrientation == "180.00°")
			{
				panelOrientation = 180.0;
				topPlateLP = topPlateList.Where(tp => NumericComparisonHelper.IsEqual(WUPGeometryHelper.MemberMinX(tp), plateListMinX));
				topPlateOPs = topPlateList.Where(tp => NumericComparisonHelper.IsNotEqual(WUPGeometryHelper.MemberMinX(tp), plateListMinX));
			}
			else if (scheme.SelectedPanelOrientation == "270.00°")
			{
				panelOrientation = 270.0;
				topPlateLP = topPlateList.Where(tp => NumericComparisonHelper.IsEqual(WUPGeometryHelper.MemberMaxY(tp), plateListMaxY));
				topPlateOPs = topPlateList.Where(tp => NumericComparisonHelper.IsNotEqual(WUPGeometryHelper.MemberMaxY(tp), plateListMaxY));
			}

			// Outlines of the non-reference plates; GeneratePlateMarkings marks where these cross
			// the reference plate's edge.
			var otherTopPlatePolys = topPlateOPs.Select(tp => WUPGeometryHelper.GetMemberPolygon(tp, true)).ToList();
			// Bottom Chords, Wall Jacks and Filler (Top)
			var beamPockets = panelRecord.GetWallTierOneComponentList().Where(assembly => assembly.AssemblyType == LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData.OutputAssemblyType.Buildup);
			var result = new List<WUPComponent>();
			foreach (var topPlate in topPlateLP)
			{
				var newTopPlate = WUPCommonHelper.GetComponent(topPlate, panelMaxZ, spacing, panelRecord.AssemblyId, scheme, obstructionRecordList, liftingPointList);
				if (newTopPlate != null)
				{
					// Calculate distance for plate marking working points
					var plateMaxY = topPlate.Points.Max(p => p.Y);
					var plateMinY = topPlate.Points.Min(p => p.Y);
					var plateMaxX = topPlate.Points.Max(p => p.X);
					var plateMinX = topPlate.Points.Min(p => p.X);

					// Convert to WUP Plate (implement IPlateRecord)
					if (newTopPlate is WUPPlate plate)
					{
						// The int case labels match the double orientation values exactly, because
						// each value is set from a constant above.
						plate.IsTouchStud = true;
						// Orientations 0 and 90 use marking plane 1, and 180 and 270 use plane 3;
						// the edge value passed in is the plate extent on the reference side.
						switch (panelOrientation)
						{
							case 0:
								plate.Markings = WUPPlate.GeneratePlateMarkings(topPlate, plate.YPosition, plateMinX, otherTopPlatePolys, 1, panelOrientation, spacing);
								break;
							case 90:
								plate.Markings = WUPPlate.GeneratePlateMarkings(topPlate, plate.XPosition, plateMaxY, otherTopPlatePolys, 1, panelOrientation, spacing);
								break;
							case 180:
								plate.Markings = WUPPlate.GeneratePlateMarkings(topPlate, plate.YPosition, plateMaxX, otherTopPlatePolys, 3, panelOrientation, spacing);
								break;
							case 270:
								plate.Markings = WUPPlate.GeneratePlateMarkings(topPlate, plate.XPosition, plateMinY, otherTopPlatePolys, 3, panelOrientation, spacing);
								break;
						}
					}

					result.Add(newTopPlate);
				}
			}

			// Get top plates
			foreach (var topPlate in topPlateOPs)
			{
				var newTopPlate = WUPCommonHelper.GetComponent(topPlate, panelMaxZ, spacing, panelRecord.AssemblyId, scheme, obstructionRecordList, liftingPointList);
				if (newTopPlate != null)
				{
					result.Add(newTopPlate);
				}
			}

			// Every result entry is cast to WUPPlate here, so GetComponent must return plates, or
			// the foreach throws.
			if (scheme.TrimTopPlateForBeamPocket)
			{
				var plateMinX = result.Min(plate => plate.XPosition);
				foreach (WUPPlate topPlate in result)
				{
					// In a single wall, zones are measured from the leftmost plate; in a
					// multi-wall row they are measured from zero.
					var originGap = isMultiWall ? 0.0 : plateMinX;
					topPlate.SeparateZoneList.AddRange(GenerateSeparateZones(topPlate, beamPockets, spacing, originGap, isMultiWall));
				}
			}

			return result;
		}

		/// <summary>
		/// Mirrors GenerateTopPlates with the opposite reference edge: the highest Y by default,
		/// the smallest min X at 0, the largest max X at 180 and the smallest min Y at 270.
		/// </summary>
		public static List<WUPComponent> GenerateBottomPlates(IOutputWallPanelRecord panelRecord, IEnumerable<IOutputMemberRecord> bottomPlateList, double panelMaxZ, double spacing, bool isMultiWall, WUPScheme scheme, IEnumerable<IOutputAssemblyObstructionRecord> obstructionRecordList, IEnumerable<IOutputAssemblyObstructionRecord> liftingPointList, bool isBundleRowContainOneWallOnly)
		{
			var doorwayOpenings = WUPCommonHelper.GetDoorOpeningHoles(panelRecord);
			var plateListMaxY = bottomPlateList.Max(m => WUPGeometryHelper.MemberMaxY(m));
			var plateListMinY = bottomPlateList.Min(m => WUPGeometryHelper.MemberMinY(m));
			var plateListMinX = bottomPlateList.Min(m => WUPGeometryHelper.MemberMinX(m));
			var plateListMaxX = bottomPlateList.Max(m => WUPGeometryHelper.MemberMaxX(m));
			var bottomPlateLP = bottomPlateList.Where(p => NumericComparisonHelper.IsEqual(WUPGeometryHelper.MemberMaxY(p), plateListMaxY));
			var bottomPlateOPs = bottomPlateList.Where(p => NumericComparisonHelper.IsNotEqual(WUPGeometryHelper.MemberMaxY(p), plateListMaxY));

			if (scheme.SelectedPanelOrientation == "0.00°")
			{
				bottomPlateLP = bottomPlateList.Where(p => NumericComparisonHelper.IsEqual(WUPGeometryHelper.MemberMinX(p), plateListMinX));
				bottomPlateOPs = bottomPlateList.Where(p => NumericComparisonHelper.IsNotEqual(WUPGeometryHelper.MemberMinX(p), plateListMinX));
			}
			else if (scheme.SelectedPanelOrientation == "180.00°")
			{
				bottomPlateLP = bottomPlateList.Where(p => NumericComparisonHelper.IsEqual(WUPGeometryHelper.MemberMaxX(p), plateListMaxX));
				bottomPlateOPs = bottomPlateList.Where(p => NumericComparisonHelper.IsNotEqual(WUPGeometryHelper.MemberMaxX(p), plateListMaxX));
			}
			else if (scheme.SelectedPanelOrientation == "270.00°")
			{
				bottomPlateLP = bottomPlateList.Where(p => NumericComparisonHelper.IsEqual(WUPGeometryHelper.MemberMinY(p), plateListMinY));
				bottomPlateOPs = bottomPlateList.Where(p => NumericComparisonHelper.IsNotEqual(WUPGeometryHelper.MemberMinY(p), plateListMinY));
			}

			var otherBottomPlatePolys = bottomPlateOPs.Select(tp => WUPGeometryHelper.GetMemberPolygon(tp, true)).ToList();
			var result = new List<WUPComponent>();

			foreach (var bottomPlate in bottomPlateLP)
			{
				var newBottomPlate = WUPCommonHelper.GetComponent(bottomPlate, panelMaxZ, spacing, panelRecord.AssemblyId, scheme, obstructionRecordList, liftingPointList);
				if (newBottomPlate != null)
				{
					var plateMinX = WUPGeometryHelper.MemberMinX(bottomPlate);
					var plateMinY = WUPGeometryHelper.MemberMinY(bottomPlate);
					var plateMaxX = WUPGeometryHelper.MemberMaxX(bottomPlate);
					var plateMaxY = WUPGeometryHelper.MemberMaxY(bottomPlate);

					// Convert to WUP Plate (implement IPlateRecord)
					if (newBottomPlate is WUPPlate plate)
					{
						// If the orientation string matches no case, no markings are set, and
						// doorway zones use orientation 90 with an origin gap of 0.
						var panelOrientation = 90.0;
						var originGap = 0.0;

						plate.IsTouchStud = true;
						// Bottom plates use plane 3 for 0 and 90 and plane 1 for 180 and 270, the
						// reverse of the top plates; originGap is the plate's own start on the
						// panel axis.
						switch (scheme.SelectedPanelOrientation)
						{
							case "0.00°":
								panelOrientation = 0;
								plate.Markings = WUPPlate.GeneratePlateMarkings(bottomPlate, plate.YPosition, plateMaxX, otherBottomPlatePolys, 3, panelOrientation, spacing);
								originGap = plate.YPosition;
								break;
							case "90.00°":
								plate.Markings = WUPPlate.GeneratePlateMarkings(bottomPlate, plate.XPosition, plateMinY, otherBottomPlatePolys, 3, panelOrientation, spacing);
								originGap = plate.XPosition;
								break;
							case "180.00°":
								panelOrientation = 180;
								plate.Markings = WUPPlate.GeneratePlateMarkings(bottomPlate, plate.YPosition, plateMinX, otherBottomPlatePolys, 1, panelOrientation, spacing);
								originGap = plate.YPosition;
								break;
							case "270.00°":
								panelOrientation = 270;
								plate.Markings = WUPPlate.GeneratePlateMarkings(bottomPlate, plate.XPosition, plateMaxY, otherBottomPlatePolys, 1, panelOrientation, spacing);
								originGap = plate.XPosition;
								break;
						}

						// Add View/Edit Notch
						if (isMultiWall)
						{
							// Check for doorways position
							// NB doesn't work with multiwall - as doorways are specifed as the sum of walls, not sperate wall per bottom plate
							if (scheme.IsCutBottomOfDoorways)
							{
								// In a multi-wall row, the plate's own origin is subtracted only
								// when the row holds a single wall; otherwise doorway X values
								// stay absolute.
								if (isBundleRowContainOneWallOnly)
								{
									plate.SeparateZoneList.AddRange(GenerateSeparateZones(plate, doorwayOpenings, spacing, originGap));
								}
								else
								{
									plate.SeparateZoneList.AddRange(GenerateSeparateZones(plate, doorwayOpenings, spacing));
								}
							}
						}
						else
						{
							// Check for doorways position
							if (scheme.IsCutBottomOfDoorways)
							{
								plate.SeparateZoneList.AddRange(GenerateSeparateZones(plate, doorwayOpenings, spacing, originGap, panelOrientation));
							}
						}

						// Only reference bottom plates receive the panel's external name as a wall
						// label.
						plate.WallLabels.Add(new WUPWallLabel(plate, panelRecord.NameExternal));
					}

					// Always add members to panel plate list
					result.Add(newBottomPlate);
				}
			}

			// Get other plates
			foreach (var bottomPlate in bottomPlateOPs)
			{
				var otherPlate = WUPCommonHelper.GetComponent(bottomPlate, panelMaxZ, spacing, panelRecord.AssemblyId, scheme, obstructionRecordList, liftingPointList);
				if (otherPlate != null)
				{
					result.Add(otherPlate);
				}
			}

			return result;
		}

		/// <summary>
		/// Measures from the smallest X of the lowest-Y plates to the far end of those other plates
		/// that share that Y; minY comes only from topPlates.
		/// </summary>
		public static bool IsMergedTopPlateLengthAvailable(List<WUPComponent> topPlates, List<WUPComponent> otherTopPlates, WUPScheme scheme, ref double topPlateStockLength)
		{
			//Plate List
			var minY = topPlates.Min(tp => tp.YPosition);
			var lowestPlates = topPlates.Where(tp => NumericComparisonHelper.IsEqual(minY, tp.YPosition)).ToList();
			var firstPlates = otherTopPlates.Where(tp => NumericComparisonHelper.IsEqual(minY, tp.YPosition)).ToList();
			var firstPlatesMinX = lowestPlates.Min(p => p.XPosition);
			// Max throws if otherTopPlates has no plate at minY.
			var firstPlatesMaxX = firstPlates.Max(p => p.XPosition + p.Length);
			var length = firstPlatesMaxX - firstPlatesMinX;

			// First throws when the scheme has no stock entry for the material of the first lowest
			// plate.
			var stockLength = scheme.StockLengths.First(l => l.MaterialId == lowestPlates.First().MaterialId);

			// Picks the shortest stock length that fits; for example, lengths 3600, 4800 and 6000
			// with a span of 4000 give 4800. The ref value is left unchanged when nothing fits.
			if (stockLength.Lengths.OrderBy(l => l).Any(l => NumericComparisonHelper.IsGreaterThanOrEqual(l, length)))
			{
				topPlateStockLength = stockLength.Lengths.OrderBy(l => l).First(l => NumericComparisonHelper.IsGreaterThanOrEqual(l, length));
				return true;
			}

			return false;
		}

		/// <summary>
		/// Unlike the method above, a missing material entry returns false instead of throwing; the
		/// ref value is written only on success.
		/// </summary>
		public static bool IsMergePanelPlateLengthAvailable(string plateMaterialId, double plateLength, WUPScheme scheme, ref double stockLength)
		{
			// The material must match as a string, since the caller passes the member's MaterialId
			// through ToString.
			var sl = scheme.StockLengths.FirstOrDefault(l => l.MaterialId == plateMaterialId);
			if (sl != null)
			{
				if (sl.Lengths.OrderBy(l => l).Any(l => NumericComparisonHelper.IsGreaterThanOrEqual(l, plateLength)))
				{
					stockLength = sl.Lengths.OrderBy(l => l).First(l => NumericComparisonHelper.IsGreaterThanOrEqual(l, plateLength));
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Only the plates at the lowest Y are merged; the other plates are appended after the
		/// merged plate unchanged.
		/// </summary>
		public static List<WUPComponent> GetMergeTopPlates(List<WUPComponent> topPlates, WUPScheme scheme, double mergePlateStockLength)
		{
			//Plate List
			var minY = topPlates.Min(tp => tp.YPosition);

			var lowestPlates = topPlates.Where(tp => NumericComparisonHelper.IsEqual(minY, tp.YPosition)).ToList();
			var otherPlates = topPlates.Where(tp => NumericComparisonHelper.IsNotEqual(minY, tp.YPosition)).ToList();

			// The merged plates' features are shifted in place, so the same plates must not be
			// merged twice.
			var mergePlate = new WUPPlate(lowestPlates, "OG", 1);
			// Without a cost category, the stock length is simply the merged plate's length.
			if (scheme.CostCategory == NONE)
			{
				mergePlate.StockLength = mergePlate.Length;
			}
			else
			{
				mergePlate.StockLength = mergePlateStockLength;
			}

			var mergePlates = new List<WUPComponent>()
			{
				mergePlate
			};

			mergePlates.AddRange(otherPlates);
			return mergePlates;
		}

		/// <summary>
		/// Same as GetMergeTopPlates, but the plates at the highest Y are merged under the UG
		/// marker.
		/// </summary>
		public static List<WUPComponent> GetMergeBottomPlates(List<WUPComponent> bottomPlates, WUPScheme scheme, double mergePlateStockLength)
		{
			//Plate List
			var maxY = bottomPlates.Max(bp => bp.YPosition);

			var lowestPlates = bottomPlates.Where(bp => NumericComparisonHelper.IsEqual(maxY, bp.YPosition)).ToList();
			var otherPlates = bottomPlates.Where(bp => NumericComparisonHelper.IsNotEqual(maxY, bp.YPosition)).ToList();

			var mergePlate = new WUPPlate(lowestPlates, "UG", 3);
			if (scheme.CostCategory == NONE)
			{
				mergePlate.StockLength = mergePlate.Length;
			}
			else
			{
				mergePlate.StockLength = mergePlateStockLength;
			}

			var mergePlates = new List<WUPComponent>()
			{
				mergePlate
			};

			mergePlates.AddRange(otherPlates);
			return mergePlates;
		}

		/// <summary>
		/// Marks where other plates cross one edge of the given plate, then adds one marking for
		/// each mitered MinZ or MaxZ cut; a side matching furthestPointFromStuds must exist, or
		/// SetDirection throws on null.
		/// </summary>
		public static List<WUPPlateMarking> GeneratePlateMarkings(IOutputMemberRecord plate, double plateLongestSideStartPoint, double furthestPointFromStuds, IEnumerable<PolygonN> upperPlatePolys, int plane, double rotationDegree, double spacing)
		{
			var lowerPlatePoly = WUPGeometryHelper.GetMemberPolygon(plate, true);
			var lowerPlateMinZ = WUPGeometryHelper.MemberMinZ(plate);
			var lowerPlateMaxZ = WUPGeometryHelper.MemberMaxZ(plate);

			// Getting a line from the lower plate, which will extend out across the upper components.
			var eqLine = lowerPlatePoly.Sides.FirstOrDefault(s => (rotationDegree != 0 && rotationDegree != 180) ?
				NumericComparisonHelper.IsEqual(s.StartPoint.Y, furthestPointFromStuds) && NumericComparisonHelper.IsEqual(s.EndPoint.Y, furthestPointFromStuds) : NumericComparisonHelper.IsEqual(s.StartPoint.X, furthestPointFromStuds) && NumericComparisonHelper.IsEqual(s.EndPoint.X, furthestPointFromStuds));
			// For 90 and 270 the chosen side is the one with constant Y equal to the given edge,
			// and for 0 and 180 the one with constant X; orientations from 180 up run the side in
			// the negative direction.
			if (rotationDegree >= 180)
			{
				eqLine.SetDirection(LineSeg.Direction.NEG);
			}
			else
			{
				eqLine.SetDirection(LineSeg.Direction.POS);
			}

			// Intersections use the infinite line through the side, so points are filtered back to
			// the side segment below.
			var eqLineExtended = new LineEq(eqLine);

			var intersectingPoints = new List<FPoint>();

			// Get all the intersecting points of the lower plate and the upper
			// components, if we have one.
			foreach (var polygon in upperPlatePolys)
			{
				var points = polygon.GetIntersectPoints(eqLineExtended, Tolerance.Distance);
				if (points != null && points.Length != 0)
				{
					intersectingPoints.AddRange(polygon.GetIntersectPoints(eqLineExtended, Tolerance.Distance));
				}
			}

			var markings = new List<WUPPlateMarking>();

			// Crossings repeated within tolerance by several outlines give only one marking.
			foreach (var extendedLine in DistinctPoints(intersectingPoints))
			{
				// Points at the side's own ends are not marked, so crossings that only touch the
				// plate's ends add nothing.
				if (eqLine.PointOn(extendedLine)
				   && !extendedLine.Equal(eqLine.StartPoint, Tolerance.Distance)
				   && !extendedLine.Equal(eqLine.EndPoint, Tolerance.Distance))
				{
					// The offset is measured along X, or along Y for 0 and 180; for example, a
					// crossing at X 1250 with start 1000 and spacing 20 gives 270.
					var startX = extendedLine.X - plateLongestSideStartPoint;
					if (rotationDegree == 0 || rotationDegree == 180)
					{
						startX = extendedLine.Y - plateLongestSideStartPoint;
					}

					var marking = new WUPPlateMarking(startX + spacing, lowerPlateMinZ, lowerPlateMaxZ, CODE, plane);
					markings.Add(marking);
				}
			}

			// Get plate cuts marking
			foreach (var cut in ((IHasPieceFeatures)plate).PieceFeatures.OfType<IOutputCut>().Where(c => c.Face == PieceFace.MinZ || c.Face == PieceFace.MaxZ))
			{
				// Square cuts have no miter and get no marking.
				if (!NumericComparisonHelper.IsZero(cut.Miter, Tolerance.Angle))
				{
					var startX = 0.0;
					// Math.Tan treats the miter as radians; the run is the miter's horizontal
					// reach over the plate depth, for example 90 for a 45 degree miter on a 90
					// deep plate.
					var endX = Math.Tan(Math.Abs(cut.Miter)) * (lowerPlateMaxZ - lowerPlateMinZ);
					var cutEndX = endX;

					// A MaxZ cut is measured back from the far end of the plate.
					if (cut.Face == PieceFace.MaxZ)
					{
						startX = plate.OverallLength;
						cutEndX = plate.OverallLength - endX;
					}

					// From 180 up, the plate is read from the other end, so MinZ cuts sit at the
					// far end and MaxZ cuts at the start.
					if (rotationDegree >= 180)
					{
						startX = plate.OverallLength - endX;
						cutEndX = plate.OverallLength;

						if (cut.Face == PieceFace.MaxZ)
						{
							startX = endX;
							cutEndX = 0;
						}
					}

					// Whether start and end are swapped depends on the face together with the
					// miter sign, and the result is inverted when the member is a stud.
					var isOrderByMaxZFirst = (cut.Face == PieceFace.MinZ && NumericComparisonHelper.IsGreaterThan(cut.Miter, 0, Tolerance.Angle)
											  || cut.Face == PieceFace.MaxZ && NumericComparisonHelper.IsLessThan(cut.Miter, 0, Tolerance.Angle));

					var isStudMember = plate.MemberType == OutputMemberType.Stud;
					if (isOrderByMaxZFirst ^ isStudMember)
					{
						// Order by MaxZ first
						markings.Add(new WUPPlateMarking(cutEndX, startX, lowerPlateMinZ, lowerPlateMaxZ, CODE, plane, cut.Face));
					}
					else
					{
						// Order by MinZ first
						markings.Add(new WUPPlateMarking(startX, cutEndX, lowerPlateMinZ, lowerPlateMaxZ, CODE, plane, cut.Face));
					}
				}
			}

			return markings;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Keeps the first of any points equal in X and Y within distance tolerance; the quadratic
		/// scan is fine for the few crossings on one plate.
		/// </summary>
		private static List<FPoint> DistinctPoints(List<FPoint> points)
		{
			var result = new List<FPoint>();
			foreach (var point in points)
			{
				if (!result.Any(p => NumericComparisonHelper.IsEqual(point.X, p.X, Tolerance.Distance) && NumericComparisonHelper.IsEqual(point.Y, p.Y, Tolerance.Distance)))
				{
					result.Add(point);
				}
			}
			return result;
		}

		/// <summary>
		/// Creates a zone for each opening whose near edge falls on the plate; the same spacing is
		/// added to both bounds, so zone length stays the plain opening width.
		/// </summary>
		private static List<WUPSeparateZone> GenerateSeparateZones(WUPComponent newPlate, IEnumerable<IOutputOpeningHole> openingHoleList, double spacing, double originGap = 0, double rotationDegree = 90)
		{
			var separateZoneList = new List<WUPSeparateZone>();

			// Get Doorway
			foreach (var openingHole in openingHoleList)
			{
				// The point is based on Brisbane's doors
				// Adding Spacing for left
				var minX = openingHole.CoordinateList.Min(p => p.X) + spacing;

				// Adding Spacing for right
				var maxX = openingHole.CoordinateList.Max(p => p.X) + spacing;

				// Adding Spacing for top
				var minY = openingHole.CoordinateList.Min(p => p.Y) + spacing;

				// Adding Spacing for bottom
				var maxY = openingHole.CoordinateList.Max(p => p.Y) + spacing;

				// For SinglePlate
				var currentX = newPlate.XPosition;
				// Quad-support plates run along Y, so openings are tested and measured in Y; all
				// other plates use X.
				var currentY = newPlate.YPosition;

				// For Quad Support
				if (newPlate.Marker == "QS")
				{
					// At 180 the test uses the unshifted minY, while the zone start still
					// subtracts originGap.
					var isQsBottom = NumericComparisonHelper.IsBetweenOrEqual(minY - originGap, currentY, currentY + newPlate.Length);
					if (rotationDegree == 180)
					{
						isQsBottom = NumericComparisonHelper.IsBetweenOrEqual(minY, currentY, currentY + newPlate.Length);
					}

					// we want the doorways between the plate
					if (isQsBottom)
					{
						// In For Quad Support situation, X denote to the direction of nail gun moving, Length indicate the length the gun is going
						// Y Indicate the starting postion of nail gun arm, and Width indicate the nail gun arm willing to move
						separateZoneList.Add(new WUPSeparateZone(minY - originGap, maxY - minY));
					}
				}
				else
				{          // we want the doorways between the plate
					// Only the opening's near edge is tested. For example, a door from X 500 to
					// 1400 with spacing 20 and gap 300 is tested at 220 and gives a zone at 220
					// with length 900.
					var isBottomAvaialble = NumericComparisonHelper.IsBetweenOrEqual(minX - originGap, currentX, currentX + newPlate.Length);
					if (rotationDegree == 270)
					{
						isBottomAvaialble = NumericComparisonHelper.IsBetweenOrEqual(minX, currentX, currentX + newPlate.Length);
					}

					if (isBottomAvaialble)
					{
						// If the test at 270 passes, the zone is still placed with originGap
						// subtracted.
						separateZoneList.Add(new WUPSeparateZone(minX - originGap, maxX - minX));
					}
				}
			}

			return separateZoneList;
		}

		/// <summary>
		/// Runs lazily through yield, so the pockets are read when AddRange enumerates the result.
		/// </summary>
		private static IEnumerable<WUPSeparateZone> GenerateSeparateZones(WUPComponent newPlate, IEnumerable<IOutputAssemblyRecord> beamPockets, double spacing, double originGap, bool isMultiWall)
		{
			foreach (var beamPocket in beamPockets)
			{
				var beamPocketMembers = beamPocket.GetAssemblyAllMemberList();
				var beamPocketMaxY = WUPGeometryHelper.MemberListMaxY(beamPocketMembers);

				// We can only notch the stud if the beam pocket is all below the stud.
				if (beamPocketMembers.All(member => NumericComparisonHelper.IsEqual(WUPGeometryHelper.MemberMaxY(member), beamPocketMaxY)))
				{
					// Pockets whose members all end at the same max Y are skipped.
					continue;
				}

				// Pocket bounds are moved onto the plate's axis by adding spacing and removing the
				// origin gap, the same shift applied to jack bounds below.
				var beamPocketMinX = WUPGeometryHelper.MemberListMinX(beamPocket.GetAssemblyAllMemberList()) + spacing - originGap;
				var beamPocketMaxX = WUPGeometryHelper.MemberListMaxX(beamPocket.GetAssemblyAllMemberList()) + spacing - originGap;

				// A jack on either edge of the pocket narrows the zone to its inner face; for
				// example, a jack from 100 to 145 at a pocket edge of 100 moves the edge to 145.
				foreach (var member in beamPocketMembers.Where(member => member.MemberIsOfType(new List<OutputMemberType>() { OutputMemberType.Jack })))
				{
					var jackMinX = WUPGeometryHelper.MemberMinX(member) + spacing - originGap;
					var jackMaxX = WUPGeometryHelper.MemberMaxX(member) + spacing - originGap;
					if (NumericComparisonHelper.IsEqual(jackMinX, beamPocketMinX))
					{
						beamPocketMinX = jackMaxX;
					}

					if (NumericComparisonHelper.IsEqual(jackMaxX, beamPocketMaxX))
					{
						beamPocketMaxX = jackMinX;
					}
				}

				var plateMinX = newPlate.XPosition;
				var plateMaxX = plateMinX + newPlate.Length;

				// A zone needs at least one pocket edge between the plate's ends; a pocket wider
				// than the plate on both sides gives no zone.
				if (NumericComparisonHelper.IsBetween(beamPocketMinX, plateMinX, plateMaxX) || NumericComparisonHelper.IsBetween(beamPocketMaxX, plateMinX, plateMaxX))
				{
					var separateZoneXIntersection = Math.Max(beamPocketMinX, plateMinX);
					var separateZoneYIntersection = Math.Min(plateMaxX, beamPocketMaxX);

					// Multi-wall zones keep panel X; otherwise X is measured from the plate start,
					// and the length is the overlap of pocket and plate.
					var newX = isMultiWall ? separateZoneXIntersection : separateZoneXIntersection - plateMinX;
					yield return new WUPSeparateZone(newX, separateZoneYIntersection - separateZoneXIntersection);
				}
			}
		}

		#endregion
	}
}
