/*
 * Splits bundled wall panel records into multi-wall groups and supplies polygon and member
 * geometry helpers for them. GetMultiWallGroups divides records by bundle name, then by bundle
 * row, orders each row by bundle position and walks it. A wall joins the open group only when
 * CanWallsMerge accepts it, otherwise the group is closed. CanWallsMerge checks, in order, plate
 * mergeability, matching stud-touching plate materials, stud height and stock length, and reports
 * most refusals to the validator as warnings.
 */
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.Sections.Members;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Helpers
{
	public partial class CDTHelper
	{
		/// <summary>
		/// Snaps each vertex to the first listed X and Y value within Tolerance.Distance, keeping
		/// point count and order; a coordinate with no near value is left as it is, e.g. X 10.001
		/// with nearXValues {10} becomes 10 if that gap is within tolerance.
		/// </summary>
		private static PolygonN AdjustPolygon(PolygonN polygon, List<float> nearXValues, List<float> nearYValues)
		{
			List<FPoint> adjustedPoints = new List<FPoint>();
			foreach (FPoint p in polygon.Points)
			{
				float xValue = p.X;

				// The Any guard is needed because FirstOrDefault returns 0 on no match, which
				// would move the point to zero.
				if (nearXValues.Any(v => NumericComparisonHelper.IsEqual(xValue, v, Tolerance.Distance)))
				{
					xValue = nearXValues.FirstOrDefault(v => NumericComparisonHelper.IsEqual(xValue, v, Tolerance.Distance));
				}
				float yValue = p.Y;

				if (nearYValues.Any(v => NumericComparisonHelper.IsEqual(yValue, v, Tolerance.Distance)))
				{
					yValue = nearYValues.FirstOrDefault(v => NumericComparisonHelper.IsEqual(yValue, v, Tolerance.Distance));
				}
				adjustedPoints.Add(new FPoint(xValue, yValue));
			}
			return new PolygonN(adjustedPoints);
		}

		/// <summary>
		/// Raises the beam pocket's bounding box so its top equals the perimeter top, then clips
		/// the perimeter to it, giving a rout from the pocket bottom up through the perimeter top
		/// across the pocket width.
		/// </summary>
		private static PolygonN GetBeampocketRoutPolygon(PolygonN perimeterPolygon, PolygonN beampocketPolygon)
		{
			float left, bottom, right, top;
			beampocketPolygon.CalcBounds(out left, out bottom, out right, out top);
			var yTopValue = perimeterPolygon.Top();
			var polygonWithTopEqualToPerimeterTop = MakeRectanglePolygon(left, bottom, right, yTopValue);
			return perimeterPolygon.ClipConvexToConvex(polygonWithTopEqualToPerimeterTop);
		}

		/// <summary>
		/// Returns the axis-aligned bounding rectangle of all sheathing designed polygons, wound
		/// bottom-left, top-left, top-right, bottom-right; an empty list makes the Min calls throw.
		/// </summary>
		public static PolygonN GetMergedSheathingPolygon(List<CDTLayerComponent> sheathings)
		{
			var leftX = (float)sheathings.Min(s => s.DesignedPolygon.Left());
			var rightX = (float)sheathings.Max(s => s.DesignedPolygon.Right());
			var bottomY = (float)sheathings.Min(s => s.DesignedPolygon.Bottom());
			var topY = (float)sheathings.Max(s => s.DesignedPolygon.Top());
			var bottomLeftPoint = new FPoint(leftX, bottomY);
			var topLeftPoint = new FPoint(leftX, topY);
			var bottomRightPoint = new FPoint(rightX, bottomY);
			var topRightPoint = new FPoint(rightX, topY);
			return new PolygonN(bottomLeftPoint, topLeftPoint, topRightPoint, bottomRightPoint);
		}

		/// <summary>
		/// Keeps only records that are not bundle records; these never enter GetMultiWallGroups.
		/// </summary>
		public static List<IOutputWallPanelRecord> GetUnbundleWalls(IEnumerable<IOutputWallPanelRecord> wallPanelRecords)
		{
			return wallPanelRecords.Where(w => !(w is IOutputWallPanelBundleDataRecord)).ToList();
		}

		public static List<string> GetBundleNames(IEnumerable<IOutputWallPanelRecord> wallPanelRecords)
		{
			return wallPanelRecords.OfType<IOutputWallPanelBundleDataRecord>().Select(w => w.BundleName).Distinct().ToList();
		}

		public static List<int> GetBundleRows(IEnumerable<IOutputWallPanelRecord> wallPanelRecords)
		{
			return wallPanelRecords.OfType<IOutputWallPanelBundleDataRecord>().Select(w => w.BundleRow).Distinct().ToList();
		}

		public static List<IOutputWallPanelBundleDataRecord> GetWallByBundleName(string bundleName, IEnumerable<IOutputWallPanelRecord> wallPanelRecords)
		{
			return wallPanelRecords.OfType<IOutputWallPanelBundleDataRecord>().Where(w => w.BundleName == bundleName).ToList();
		}

		public static List<IOutputWallPanelBundleDataRecord> GetWallByBundleRow(int bundleRow, IEnumerable<IOutputWallPanelRecord> wallPanelRecords)
		{
			return wallPanelRecords.OfType<IOutputWallPanelBundleDataRecord>().Where(w => w.BundleRow == bundleRow).ToList();
		}

		/// <summary>
		/// Trace for one row with positions 1, 2, 3 where 2 cannot merge with 1: group [1] is
		/// closed when 2 fails, 2 starts a new group, 3 merges and [2, 3] is added after the loop.
		/// Raked walls always get a single-wall group but do not close the open group, so walls on
		/// both sides of a raked wall can still share one group.
		/// </summary>
		public static List<CDTMultiWallGroup> GetMultiWallGroups(IEnumerable<IOutputWallPanelRecord> wallPanelRecords, CDTScheme scheme, CDTValidator validator)
		{
			List<CDTMultiWallGroup> multiWalls = new List<CDTMultiWallGroup>();
			var bundleNames = GetBundleNames(wallPanelRecords);

			foreach (var bundleName in bundleNames)
			{
				var wallBundles = GetWallByBundleName(bundleName, wallPanelRecords);
				var bundleRows = GetBundleRows(wallBundles);
				foreach (var bundleRow in bundleRows)
				{
					// Ordering by BundlePosition makes merging depend on neighbouring walls in the
					// row.
					var bundleRowWalls = GetWallByBundleRow(bundleRow, wallBundles).OrderBy(r => r.BundlePosition);
					CDTMultiWallGroup group = new CDTMultiWallGroup(bundleName, bundleRow);
					foreach (var wallPanelRecord in bundleRowWalls)
					{
						if (wallPanelRecord.IsRaked)
						{
							CDTMultiWallGroup raked = new CDTMultiWallGroup(bundleName, bundleRow);
							raked.AddWall(wallPanelRecord, scheme);
							multiWalls.Add(raked);
						}
						else if (group.WallPanels.Count == 0)
						{
							group.AddWall(wallPanelRecord, scheme);

							// Only a wall that starts a group is length-checked; a too-short one
							// is emitted alone and a fresh group is opened.
							if (NumericComparisonHelper.IsLessThan(wallPanelRecord.Span, CDTHelper.FIRST_WALL_LENGTH_MIN, Tolerance.Distance))
							{
								validator.NotifyWarning(wallPanelRecord.NameExternal, "Wall", string.Empty, "Wall could not be combined in multi-wall because it is too short to be the first wall in a multi-wall");
								multiWalls.Add(group);
								group = new CDTMultiWallGroup(bundleName, bundleRow);
							}
						}
						else
						{
							// Every failed merge closes the current group and the rejected wall
							// starts the next one.
							if (CanWallsMerge(group, wallPanelRecord, scheme, validator))
							{
								group.AddWall(wallPanelRecord, scheme);
							}
							else
							{
								multiWalls.Add(group);
								group = new CDTMultiWallGroup(bundleName, bundleRow);
								group.AddWall(wallPanelRecord, scheme);
							}
						}
					}

					// Adds the last open group of the row; the check skips an empty group left
					// after a short first wall.
					if (group.WallPanels.Any())
					{
						multiWalls.Add(group);
					}
				}
			}
			return multiWalls;
		}

		/// <summary>
		/// Checks run in order and the first failure returns false. A failed CanWallPlateCombines
		/// returns false without a warning; the later checks each report one.
		/// </summary>
		private static bool CanWallsMerge(CDTMultiWallGroup group, IOutputWallPanelBundleDataRecord wallPanelRecord, CDTScheme scheme, CDTValidator validator)
		{
			if (group.WallPanels.Count == 0)
			{
				return true;
			}

			if (!CanWallPlateCombines(wallPanelRecord))
			{
				return false;
			}

			var topPlate = GetWallSamplePlate(wallPanelRecord, true);
			var bottomPlate = GetWallSamplePlate(wallPanelRecord, false);
			// The group's stored plate materials are compared with this wall's stud-touching
			// plates, taken from the first plate each lookup returns.
			if (topPlate.MaterialId != group.TopPlateMaterialId || bottomPlate.MaterialId != group.BottomPlateMaterialId)
			{
				List<string> bundleDescription = new List<string>();
				bundleDescription.AddRange(group.WallPanels.Select(p => p.NameExternal));
				bundleDescription.Add(wallPanelRecord.NameExternal);
				validator.NotifyWarning(string.Join(",", bundleDescription), "Wall", string.Empty, "Walls could not be combined because Top and/or Bottoms Plate touching studs must be the same material and size");
				return false;
			}

			if (NumericComparisonHelper.IsNotEqual(wallPanelRecord.StudHeight, group.WallStudHeight, Tolerance.Distance))
			{
				List<string> bundleDescription = new List<string>();
				bundleDescription.AddRange(group.WallPanels.Select(p => p.NameExternal));
				bundleDescription.Add(wallPanelRecord.NameExternal);
				validator.NotifyWarning(string.Join(",", bundleDescription), "Wall", string.Empty, "Walls could not be combined into a multi-wall because the top and bottom plate could not be aligned due to interior member heights");
				return false;
			}

			// Whichever of spacing and saw kerf is larger (spacing wins ties within tolerance) is
			// added to the plate length, e.g. spacing 0.5 and kerf 0.125 add 0.5.
			double possibleStockLength;
			if (NumericComparisonHelper.IsGreaterThanOrEqual(scheme.MultiWallSpacing, scheme.MultiWallSawKerf, Tolerance.Distance))
			{
				possibleStockLength = group.GetPossiblePlateLength(wallPanelRecord, scheme) + scheme.MultiWallSpacing;
			}
			else
			{
				possibleStockLength = group.GetPossiblePlateLength(wallPanelRecord, scheme) + scheme.MultiWallSawKerf;
			}
			// Stock is looked up by the top plate material only; the bottom plate already had to
			// match the group's material.
			if (!IsPlateLengthInStock(possibleStockLength, topPlate.MaterialId.ToString(), scheme))
			{
				validator.NotifyWarning($"{group.BundleName}_{group.BundleRow}", string.Empty, string.Empty, "Wall plates are longer than available material in stock. Multi-wall had to be split into multiple files to be built.");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Cost category "None" skips the check. Otherwise the length fits only if the material has
		/// a stock entry with some length at least as long as needed, within tolerance; a missing
		/// entry returns false. Sorting does not change the Any result.
		/// </summary>
		public static bool IsPlateLengthInStock(double posibleStockLength, string topPlateMaterialId, CDTScheme scheme)
		{
			if (scheme.CostCategory == "None")
			{
				return true;
			}

			var stockLengths = scheme.StockLengths.FirstOrDefault(l => l.MaterialId == topPlateMaterialId);
			if (stockLengths != null)
			{
				var sortedStockLengths = stockLengths.Lengths.OrderBy(l => l);
				if (sortedStockLengths.Any(l => NumericComparisonHelper.IsGreaterThanOrEqual((double)l, posibleStockLength, Tolerance.Distance)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Span is the X extent over every point of every member; an empty sequence throws.
		/// </summary>
		public static double GetPanelSpan(IEnumerable<IOutputMemberRecord> memberRecords)
		{
			double xMin = memberRecords.Min(m => m.Points.Min(p => p.X));
			double xMax = memberRecords.Max(m => m.Points.Max(p => p.X));
			return xMax - xMin;
		}

		/// <summary>
		/// Members of the three listed types are skipped unless isIncludedSheathing is set. If only
		/// those types are present, all members are used so Min never sees an empty set.
		/// </summary>
		public static double GetMemberListMinX(IEnumerable<IOutputMemberRecord> memberRecords, bool isIncludedSheathing = false)
		{
			var sheathingType = new List<OutputMemberType>() { OutputMemberType.Sheathing, OutputMemberType.Gusset, OutputMemberType.TrussPlateOneSided };
			if (memberRecords.Any(m => !m.MemberIsOfType(sheathingType)))
			{
				return memberRecords.Where(m => isIncludedSheathing || (!isIncludedSheathing && !m.MemberIsOfType(sheathingType))).Min(m => MemberUtils.GetMemberMinX(m));
			}
			else
			{
				return memberRecords.Min(m => MemberUtils.GetMemberMinX(m));
			}
		}

		/// <summary>
		/// Both the top and bottom stud-touching plates must pass CDTPlate.CanPlatesMerge against
		/// the full assembly member list.
		/// </summary>
		private static bool CanWallPlateCombines(IOutputWallPanelRecord wallPanelRecord)
		{
			var studMembers = wallPanelRecord.GetAssemblyAllMemberList();
			var topPlates = GetTouchStudPlates(wallPanelRecord, true);
			var bottomPlates = GetTouchStudPlates(wallPanelRecord, false);

			return CDTPlate.CanPlatesMerge(topPlates, studMembers) && CDTPlate.CanPlatesMerge(bottomPlates, studMembers);
		}

		/// <summary>
		/// For top plates, keeps those whose lowest Y matches the value from GetMinY. For bottom
		/// plates, keeps those whose highest Y matches GetMaxY. Tolerance.Distance lets several
		/// plates at the same level qualify.
		/// </summary>
		private static List<IOutputMemberRecord> GetTouchStudPlates(IOutputWallPanelRecord wallPanelRecord, bool isTopPlate)
		{
			var plateType = isTopPlate ? OutputMemberType.TopPlate : OutputMemberType.BottomPlate;
			var plates = wallPanelRecord.GetAssemblyAllMemberList().Where(p => p.MemberType == plateType);

			if (isTopPlate)
			{
				var compareYValue = GetMinY(plates, true, true);
				return plates.Where(plate => NumericComparisonHelper.IsEqual(plate.Points.Min(p => p.Y), compareYValue, Tolerance.Distance)).ToList();
			}
			else
			{
				var compareYValue = GetMaxY(plates, true, true);
				return plates.Where(plate => NumericComparisonHelper.IsEqual(plate.Points.Max(p => p.Y), compareYValue, Tolerance.Distance)).ToList();
			}
		}

		/// <summary>
		/// First throws when the wall has no matching plate of the requested kind.
		/// </summary>
		public static IOutputMemberRecord GetWallSamplePlate(IOutputWallPanelRecord wallPanelRecord, bool isTopPlate)
		{
			return GetTouchStudPlates(wallPanelRecord, isTopPlate).First();
		}
	}
}
