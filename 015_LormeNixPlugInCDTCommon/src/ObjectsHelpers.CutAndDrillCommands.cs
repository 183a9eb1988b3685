/*
 * Builds the text command lines for cut-and-drill output: DRI drill lines for lifting points and
 * board holes, NL lines for decking nailing or glue, and BOO1 lines for floor sheet layers, each
 * with coordinates formatted through strToF1000ths. It also holds geometry helpers that find
 * plate-beam cut offsets, fold board end angles into usable cut angles, and place sheets at
 * on-spacing supports. The writers append to a caller's StringBuilder or return a string, and all
 * tolerance comparisons use the shared distanceTolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Daldaren.Entity;
using LormeNix.DisplayProperties;
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.PanelUtils;
using LormeNix.PlugIn.Settings;
using LormeNix.Production.Output.ProductionItemObjects;
using Utilities;
using Array = System.Array;
using BoardObj = LormeNix.PlugIn.PanelObjects.BoardObj;
using PointObj = LormeNix.PlugIn.PanelObjects.PointObj;

namespace LormeNix.PlugIn.CDTCommon
{
	public static partial class ObjectsHelpers
	{
		#region Private Methods

		/// <summary>
		/// Returns 0 unless the panel has a family-99 subassembly that sits flush against the
		/// chosen plate and the plate board starts inside it; otherwise returns the X distance from
		/// the plate's start to the other plate's start or the subassembly's start. First() throws
		/// if the panel has no family-28 or family-29 board.
		/// </summary>
		private static float GetPlateBeamCutOffset(PanelObj panel, int plateLocation)
		{
			var multiPly = 0f;
			var subAssembliesInPanel = panel.SubAssemblies.Where(sb => sb.FamilyMember == 99).ToList();

			if (subAssembliesInPanel.Any())
				switch (plateLocation)
				{
					case 0:
					case 1:
						//Bottom
						var minYBoard = panel.Boards.Where(b => b.FamilyMember == 28).OrderBy(s => s.CoordXStart)
							.First();
						var maxYBoard = panel.Boards.Where(b => b.FamilyMember == 29).OrderBy(s => s.CoordXStart)
							.First();
						// Locations 0 and 1 work from the leftmost board of each family and the
						// leftmost family-99 subassembly.
						var bmSubassm = subAssembliesInPanel.OrderBy(s => s.CoordXStart).First();
						if ((plateLocation == 0 &&
						     bmSubassm.CoordYStart.IsEqual(minYBoard.CoordYStop, distanceTolerance) &&
						     minYBoard.CoordXStart.IsGreaterThanOrEqual(bmSubassm.CoordXStart,
							     distanceTolerance)) ||
						    (plateLocation == 1 &&
						     bmSubassm.CoordYStop.IsEqual(maxYBoard.CoordYStart, distanceTolerance) &&
						     maxYBoard.CoordXStart.IsGreaterThanOrEqual(bmSubassm.CoordXStart,
							     distanceTolerance)))
						{
							// Location 0 example: minYBoard starts at 10, maxYBoard at 4 and the
							// subassembly at 6. Because 4 ≤ 6, the result is 10 − 4 = 6. If
							// maxYBoard started at 8 instead, the result would be 10 − 6 = 4.
							if (plateLocation == 0)
								multiPly = maxYBoard.CoordXStart.IsLessThanOrEqual(bmSubassm.CoordXStart,
										distanceTolerance)
									? minYBoard.CoordXStart - maxYBoard.CoordXStart
									: minYBoard.CoordXStart - bmSubassm.CoordXStart;
							if (plateLocation == 1)
								multiPly = minYBoard.CoordXStart.IsLessThanOrEqual(bmSubassm.CoordXStart,
										distanceTolerance)
									? maxYBoard.CoordXStart - minYBoard.CoordXStart
									: maxYBoard.CoordXStart - bmSubassm.CoordXStart;
						}

						break;
					// Locations 2 and 3 mirror the bottom case. They use the rightmost boards and
					// subassembly and measure between XStop values, so the offset runs back from
					// the right end.
					case 2:
					case 3:
						//Top
						var minXBoard = panel.Boards.Where(b => b.FamilyMember == 28)
							.OrderByDescending(s => s.CoordXStart).First();
						var maxXBoard = panel.Boards.Where(b => b.FamilyMember == 29)
							.OrderByDescending(s => s.CoordXStart).First();
						var tpSubassm = subAssembliesInPanel.OrderByDescending(s => s.CoordXStart).First();
						if ((plateLocation == 2 &&
						     tpSubassm.CoordYStart.IsEqual(minXBoard.CoordYStop, distanceTolerance) &&
						     minXBoard.CoordXStop.IsLessThanOrEqual(tpSubassm.CoordXStop, distanceTolerance)) ||
						    (plateLocation == 3 &&
						     tpSubassm.CoordYStop.IsEqual(maxXBoard.CoordYStart, distanceTolerance) &&
						     maxXBoard.CoordXStop.IsLessThanOrEqual(tpSubassm.CoordXStop, distanceTolerance)))
						{
							if (plateLocation == 2)
								multiPly = maxXBoard.CoordXStop.IsGreaterThanOrEqual(tpSubassm.CoordXStop,
										distanceTolerance)
									? maxXBoard.CoordXStop - minXBoard.CoordXStop
									: tpSubassm.CoordXStop - minXBoard.CoordXStop;
							if (plateLocation == 3)
								multiPly = minXBoard.CoordXStop.IsGreaterThanOrEqual(tpSubassm.CoordXStop,
										distanceTolerance)
									? minXBoard.CoordXStop - maxXBoard.CoordXStop
									: tpSubassm.CoordXStop - maxXBoard.CoordXStop;
						}

						break;
				}

			// Stays 0 for locations outside 0–3 and when the flush and containment checks fail.
			return multiPly;
		}

		/// <summary>
		/// Turns forward slashes into dashes and drops backslashes, so "45/30" becomes "45-30".
		/// </summary>
		private static string ReplaceAngleSlashes(string angle)
		{
			angle = angle.Replace("/", "-");
			angle = angle.Replace("\\", "");

			return angle;
		}

		/// <summary>
		/// Changes leftAngle and leftX only when the part starts at minX; otherwise both ref values
		/// are left as they came in.
		/// </summary>
		private static void AdjustStartAngle(BoardObj part, ref float leftAngle, ref float leftX, ref float minX)
		{
			var isSOG = part.OCMFamilyMember == 5;

			if (part.CoordXStart.IsEqual(minX, distanceTolerance))
			{
				// float.Parse uses the current culture and throws on a non-numeric StartAngle.
				var angle = float.Parse(part.StartAngle);

				// Folds angles beyond ±45° onto their complement and keeps the sign, so 60 becomes
				// 30 and −70 becomes −20.
				if (Math.Abs(angle) > 45f) angle = Math.Sign(angle) * (90f - Math.Abs(angle));
				if (angle.IsZero(distanceTolerance))
				{
					leftAngle = 90f;
					leftX = minX;
				}
				else if (angle.IsLessThan(0, distanceTolerance))
				{
					// Example: an angle of −20 on a 3.5-wide part gives leftAngle 70. leftX moves
					// right by |3.5 × tan(−20°)| ≈ 1.27, since the negative bevel shortens the
					// bottom edge at the start.
					leftAngle = 90f + angle;
					var tan = (float)Math.Tan(angle * deg2rad);
					leftX = minX + Math.Abs(part.ActualWidth * tan);
				}
				else
				{
					leftAngle = 90f + angle;
					leftX = minX;
				}
			}
		}

		/// <summary>
		/// Mirror of AdjustStartAngle for the stop end, with the sign roles swapped. Here a
		/// positive angle pulls rightX left by width × tan(angle), and a negative one leaves rightX
		/// at maxX.
		/// </summary>
		private static void AdjustEndAngle(BoardObj part, ref float rightAngle, ref float rightX, ref float maxX)
		{
			var isSOG = part.OCMFamilyMember == 5;

			if (part.CoordXStop.IsEqual(maxX, distanceTolerance))
			{
				var angle = float.Parse(part.EndAngle);

				if (Math.Abs(angle) > 45f) angle = Math.Sign(angle) * (90f - Math.Abs(angle));
				if (angle.IsZero(distanceTolerance))
				{
					rightAngle = 90f;
					rightX = maxX;
				}
				else if (angle.IsLessThan(0, distanceTolerance))
				{
					rightAngle = 90f + angle;
					rightX = maxX;
				}
				else
				{
					rightAngle = 90f + angle;
					var tan = (float)Math.Tan(angle * deg2rad);
					rightX = maxX - Math.Abs(part.ActualWidth * tan);
				}
			}
		}

		/// <summary>
		/// Writes one DRI line per circular, non-zero-radius lifting point whose associated member
		/// type matches memberType.
		/// </summary>
		private static void WriteLiftPoints(PanelObj pnl, StringBuilder sb, float bpMinX, float bpMinY,
			PanelObjectMemberType memberType)
		{
			if (pnl.LiftingPoints.Any())
			{
				// Sorts the panel's own list in place by X, then Y, so the filtered output below
				// comes out in that order.
				pnl.LiftingPoints.Sort((lp1, lp2) =>
				{
					var comp = lp1.Point.X.CompareTo(lp2.Point.X);
					if (comp == 0) comp = lp1.Point.Y.CompareTo(lp2.Point.Y);
					return comp;
				});
				Func<LiftingPointObj, string> createLiftingPointObjCommand = liftingPoint =>
				{
					var result = string.Empty;
					var startX = liftingPoint.Point.X - bpMinX;
					var startY = liftingPoint.Point.Y - bpMinY;
					var startZ = liftingPoint.Point.Z;
					var endX = liftingPoint.EndPoint.X - bpMinX;
					var endY = liftingPoint.EndPoint.Y - bpMinY;
					var endZ = liftingPoint.EndPoint.Z;

					// X and Y are made relative to the base-plate minimum, while Z stays absolute.
					// The seventh field is the diameter (twice the radius), and the last field is
					// always 0.
					result = string.Format("DRI: {0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,8}:{7,8};",
						strToF1000ths(startX), strToF1000ths(startY), strToF1000ths(startZ), strToF1000ths(endX), strToF1000ths(endY),
						strToF1000ths(endZ), strToF1000ths(liftingPoint.Radius * 2), 0);
					
					return result;
				};
				var liftingPoints = pnl.LiftingPoints
					.Where(l => l.Shape == ObstructionShape.Circular && l.Radius.IsNotZero(distanceTolerance)).ToList();
				if (liftingPoints.Any())
				{
					var membersToExport = liftingPoints.Where(l => l.AssociatedMemberType == memberType).ToList();
					if (membersToExport.Any())
						membersToExport.ForEach(l => sb.AppendLine(createLiftingPointObjCommand(l)));
				}
			}
		}

		/// <summary>
		/// Gathers the panel's boards that match the orientation and the given family members, and
		/// optionally adds subassembly boards that have holes. It then writes each hole's drill
		/// command followed by a ";BE;" line.
		/// </summary>
		private static void WriteHolesObstruction(PanelObj pnl, StringBuilder sb, float bpMinX, float bpMinY,
			List<int> boardFamilyMembers, bool exportSubassemblies, bool isHorizontalMember)
		{
			var boards = new List<BoardObj>();
			if (isHorizontalMember)
				boards = pnl.Boards
					.Where(b => b.IsHorizontalMember && boardFamilyMembers.Contains(b.FamilyMember)).ToList();
			else
				boards = pnl.Boards.Where(b => !b.IsHorizontalMember && boardFamilyMembers.Contains(b.FamilyMember))
					.ToList();
			// The subassembly query is deferred and is enumerated here by AddRange.
			if (exportSubassemblies) boards.AddRange(GetBoardsWithHolesFromSubassemblies(pnl.SubAssemblies));
			var boardHolesFeatures = boards.SelectMany(bm => bm.Holes);
			// Boards are drilled in order of CoordXStart. OrderBy is stable, so subassembly boards
			// that tie on start follow panel boards.
			foreach (var board in boards.OrderBy(b => b.CoordXStart))
				board.Holes.ToList().ForEach(hole =>
				{
					var cmd = CreateDRICommand(hole, board.CoordXStart, board.CoordXStop, board.CoordYStop, bpMinX, bpMinY,
						board.FamilyMember);
					// Holes that are not circular give an empty command and are skipped, together
					// with their ";BE;" line.
					if (!string.IsNullOrEmpty(cmd))
					{
						sb.AppendLine(cmd);
						sb.AppendLine(";BE;");
					}
				});
		}


		/// <summary>
		/// Only CircularHoleFeature holes produce a DRI line; every other feature returns an empty
		/// string. Start and end Z are both the hole's ZLocation, so each drill run is level.
		/// </summary>
		private static string CreateDRICommand(ItemFeature hole, float startX, float endX, float endY, float bpMinX,
			float bpMinY, int familyMemberName)
		{
			var result = string.Empty;
			var adjustedX = 0f;
			var adjustedY = 0f;
			var adjustedStartZ = 0f;
			var adjustedEndX = 0f;
			var adjustedEndY = 0f;
			var adjustedEndZ = 0f;

			if (hole is CircularHoleFeature)
			{
				var circularHole = hole as CircularHoleFeature;
				adjustedStartZ = circularHole.ZLocation;
				adjustedEndZ = circularHole.ZLocation;
				if (circularHole.IsHorizontal)
				{
					// A horizontal hole keeps its X and runs in Y between the hole and the board's
					// endY. Family member 4 reverses the direction so the run starts at endY.
					if (familyMemberName == 4)
					{
						adjustedY = endY;
						adjustedEndY = circularHole.YLocation;
					}
					else
					{
						adjustedY = circularHole.YLocation;
						adjustedEndY = endY;
					}

					adjustedX = circularHole.XLocation;
					adjustedEndX = circularHole.XLocation;
				}
				else
				{
					// A non-horizontal hole runs along the whole board length in X, relative to
					// bpMinX, at the hole's YLocation.
					adjustedX = startX - bpMinX;
					adjustedY = circularHole.YLocation;
					adjustedEndX = endX - bpMinX;
					adjustedEndY = circularHole.YLocation;
				}
				// The seventh field carries the hole width, the same slot that lifting points fill
				// with twice the radius.
				result = string.Format("DRI: {0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,8}:{7,8};", strToF1000ths(adjustedX),
					strToF1000ths(adjustedY), strToF1000ths(adjustedStartZ), strToF1000ths(adjustedEndX), strToF1000ths(adjustedEndY),
					strToF1000ths(adjustedEndZ), strToF1000ths(circularHole.Width), 0);
			}

			return result;
		}

		/// <summary>
		/// Returns an empty list for null input; otherwise returns a lazy sequence of every
		/// subassembly board that has at least one hole.
		/// </summary>
		private static IEnumerable<BoardObj> GetBoardsWithHolesFromSubassemblies(
			IEnumerable<SubAssemblyObj> subAssemblies)
		{
			if (subAssemblies == null) return new List<BoardObj>();

			return
			from subAssm in subAssemblies
			from b in subAssm.Boards
			where b.Holes.Any()
			select b;
		}

		/// <summary>
		/// Returns one NL line per non-zero-length nailing line, or an empty string if there are
		/// none. glueIndex selects between the glue tool index and the decking fastener tool index
		/// for the last field.
		/// </summary>
		private static string OutputNailingLineData(FloorMemberObj decking, SchemeDef options, bool glueIndex = false)
		{
			var sb = new StringBuilder();
			var lineDataList = new List<NLNailing>();

			foreach (var nl in decking.NailingLines)
			{
				var nlNailing = new NLNailing
				{
					XStart = nl.NailLineStartX,
					YStart = nl.NailLineStartY,
					ZStart = nl.NailLineStartZ,
					XStop = nl.NailLineEndX,
					YStop = nl.NailLineEndY,
					ZStop = nl.NailLineEndZ,
					nailingDistance = nl.NailSpacing,
					OptionIndex = glueIndex ? options.GlueToolIndex : options.DeckingFastenerToolIndex
				};
				if (!WallUtils.Check3DLineHasZeroLength(nlNailing.XStart, nlNailing.YStart, nlNailing.ZStart,
					nlNailing.XStop, nlNailing.YStop, nlNailing.ZStop))
					lineDataList.Add(nlNailing);
			}

			if (lineDataList.Count > 0)
			{
				// Continuous glue lines are merged instead of sorted, so they are written in merge
				// order.
				if (options.UseContinuousGlueLines && glueIndex)
					CombineGlueLines(ref lineDataList);
				else
					lineDataList.Sort((n1, n2) =>
					{
						// Sorts by XStart, then YStart, then XStop, then YStop. A key falls
						// through to the next only when the two values match within tolerance.
						var comp = n1.XStart.CompareTo(n2.XStart);
						if (n1.XStart.IsEqual(n2.XStart, distanceTolerance))
						{
							comp = n1.YStart.CompareTo(n2.YStart);
							if (n1.YStart.IsEqual(n2.YStart, distanceTolerance))
							{
								comp = n1.XStop.CompareTo(n2.XStop);
								if (n1.XStop.IsEqual(n2.XStop, distanceTolerance)) comp = n1.YStop.CompareTo(n2.YStop);
							}
						}

						return comp;
					});
				foreach (var nl in lineDataList)
					sb.AppendLine(string.Format("NL:{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,8}:{7,8};",
						strToF1000ths(nl.XStart), strToF1000ths(nl.YStart), strToF1000ths(nl.ZStart), strToF1000ths(nl.XStop),
						strToF1000ths(nl.YStop), strToF1000ths(nl.ZStop), strToF1000ths(nl.nailingDistance), nl.OptionIndex));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Merges glue lines in place. A later line j joins line i when j has the same orientation
		/// and starts where i stops, and line i's bounds grow to cover j.
		/// </summary>
		private static void CombineGlueLines(ref List<NLNailing> nlList)
		{
			// The bound is re-read on each pass because merging removes items. Any line that is
			// not vertical goes to the horizontal branch.
			for (var i = 0; i < nlList.Count - 1; i++)
				if (nlList[i].XStart.IsEqual(nlList[i].XStop, distanceTolerance))
				{
					// vertical lines
					for (var j = i + 1; j < nlList.Count; j++)
						if (nlList[i].XStart.IsEqual(nlList[j].XStop, distanceTolerance)
						    && nlList[j].XStart.IsEqual(nlList[j].XStop, distanceTolerance)
						    && nlList[i].YStop.IsEqual(nlList[j].YStart, distanceTolerance))
						{
							// Example: i from (5,0) to (5,10) and j from (5,10) to (5,25) merge
							// into (5,0) to (5,25). The grown YStop then lets a further piece
							// starting at 25 chain on.
							nlList[i].YStart = Math.Min(nlList[i].YStart, nlList[j].YStart);
							nlList[i].YStop = Math.Max(nlList[i].YStop, nlList[j].YStop);
							nlList.Remove(nlList[j]);
							// Steps back so the item that shifted into slot j after the removal is
							// also tested.
							j--;
						}
				}
				else
				{
					// horizontal lines
					for (var j = i + 1; j < nlList.Count; j++)
						if (nlList[i].YStart.IsEqual(nlList[j].YStop, distanceTolerance)
						    && nlList[j].YStart.IsEqual(nlList[j].YStop, distanceTolerance)
						    && nlList[i].XStop.IsEqual(nlList[j].XStart, distanceTolerance))
						{
							nlList[i].XStart = Math.Min(nlList[i].XStart, nlList[j].XStart);
							nlList[i].XStop = Math.Max(nlList[i].XStop, nlList[j].XStop);
							nlList.Remove(nlList[j]);
							j--;
						}
				}
		}

		/// <summary>
		/// Tests whether the X intervals overlap, with touching counted as overlap: [0,10] and
		/// [10,20] give maxLow 10 and minHigh 10, which is true. Both intervals are expected to
		/// have start ≤ stop.
		/// </summary>
		private static bool doNlNodesHorizontallyOverlap(NLNailing nl1, NLNailing nl2)
		{
			var maxLow = Math.Max(nl1.XStart, nl2.XStart);
			var minHigh = Math.Min(nl1.XStop, nl2.XStop);

			return minHigh.IsGreaterThanOrEqual(maxLow, distanceTolerance);
		}

		/// <summary>
		/// Same test as the horizontal one, applied to the Y intervals.
		/// </summary>
		private static bool doNlNodesVerticallyOverlap(NLNailing nl1, NLNailing nl2)
		{
			var maxLow = Math.Max(nl1.YStart, nl2.YStart);
			var minHigh = Math.Min(nl1.YStop, nl2.YStop);

			return minHigh.IsGreaterThanOrEqual(maxLow, distanceTolerance);
		}

		/// <summary>
		/// Looks for the first on-spacing position that lands exactly at startX + width. When it
		/// finds one, it places the template sheet over that span in the zone, moves startX and
		/// sheetOffset to the span's end, and returns true. Otherwise it returns false with startX
		/// unchanged.
		/// </summary>
		private static bool FindOnSpacingSupport(PanelObj panel, ref SheetZoneObj ts, BoardObj primaryTemplate,
			float width, ref List<SLLine> sawLines, ref float startX, ref float sheetOffset)
		{
			var spacingArray = panel.onSpacing;

			for (var j = 0; j < spacingArray.Count; j++)
			{
				var dtPos = spacingArray[j];
				// The three checks together require a position past startX and equal to startX +
				// width within tolerance.
				if (dtPos.IsGreaterThan(startX, distanceTolerance) &&
				    dtPos.IsLessThanOrEqual(startX + width, distanceTolerance) &&
				    dtPos.IsEqual(startX + width, distanceTolerance))
				{
					// The template is given the span's X range and the zone's Y range before it is
					// added to PrimarySheets.
					var sheetPart = primaryTemplate;
					sheetPart.CoordXStart = startX;
					sheetPart.CoordXStop = startX + width;
					sheetPart.CoordYStart = ts.CoordYStart;
					sheetPart.CoordYStop = ts.CoordYStop;
					ts.PrimarySheets.Add(sheetPart);
					startX = startX + width;
					sheetOffset = startX;
					return true;
				}
			}

			return false;
		}

		

		/// <summary>
		/// Writes one BOO1 line and a "BE;" line for a sheet, giving its size, its minimum corner
		/// and its quality field. It returns an empty string when the zero-length check rejects the
		/// values.
		/// </summary>
		private static string FloorMemberBoardLayerCommand(FloorMemberObj sheet, SchemeDef options, bool isLastSheet)
		{
			var lastSheet = isLastSheet;
			var sb = new StringBuilder();
			var sheetWidth = sheet.CoordXStop - sheet.CoordXStart;
			var sheetLength = sheet.CoordYStop - sheet.CoordYStart;
			var sheetHeight = sheet.CoordZStop - sheet.CoordZStart;
			var sheetMinX = sheet.CoordXStart;
			var sheetMinY = sheet.CoordYStart;
			var sheetMinZ = sheet.CoordZStart;

			// On the last sheet, a piece larger than half nominal in both directions is written at
			// full nominal size. For example, with a 48×96 nominal sheet, a 30×96 piece becomes
			// 48×96, while a 20-wide piece stays as it is.
			if (options.UseFullSheetOnPanelsEnd)
				if (lastSheet) // Only last sheet
					if (sheetWidth.IsGreaterThan(sheet.NominalWidth / 2, distanceTolerance) &&
					    sheetLength.IsGreaterThan(sheet.NominalLength / 2, distanceTolerance))
					{
						sheetWidth = sheet.NominalWidth;
						sheetLength = sheet.NominalLength;
					}

			if (!WallUtils.Check3DLineHasZeroLength(sheetWidth, sheetLength, sheetHeight, sheetMinX, sheetMinY,
				sheetMinZ))
			{
				// The quality text goes through LeftString with a limit of 20 to fit the 20-wide
				// last field.
				sb.AppendLine(string.Format("BOO1:{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,20};",
					strToF1000ths(sheetWidth), strToF1000ths(sheetLength), strToF1000ths(sheetHeight),
					strToF1000ths(sheetMinX), strToF1000ths(sheetMinY), strToF1000ths(sheetMinZ),
					LeftString(sheet.Quality, 20)));
				sb.AppendLine("BE;");
			}

			return sb.ToString();
		}

		
		#endregion
	}
}
