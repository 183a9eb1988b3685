/*
 * Builds the bracing-check report table from the job's lateral lines and wood walls (DataSet here
 * is the reporting DataSets type, not System.Data). For each lateral line with check results, a
 * template row gets the job, level and line details. Each of five checks then takes its own copies
 * of that template, and one copy is made per panel. Walls are then walked for strip bracing and
 * sheet zones, whose shear resistance is split into X and Y parts by the wall's angle; those rows
 * are held back until the totals are known. A summary row of total X and Y capacity goes into the
 * table, followed by the held-back rows.
 */
using System;
using DataSet = LormeNix.Structure.Reporting.DataSets.DataSet;
using System.Windows;
using LormeNix.Structure.Reporting.DataSets;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Common;
using Daldaren.Entity;
using LormeNix.Utilities;
using Daldaren.Entity.SheetZones;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.Foundation.Utilities;
using Daldaren.Commonwall.Properties;
using LormeNix.Reporting.ReportEngine.DataContext;
using Daldaren.Commonwall.DisplayProperties;
using Daldaren.Commonwall.Enums;
using Daldaren.Shared.DisplayProperties;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Structure.Reporting.LoadingQueries.BracingCheck
{
	public class BracingCheckQuery : BasePanelQuery
	{
		/// <summary>
		/// Starts as the default unit set and is replaced by the job's conversion at the start of
		/// DoQuery; every report-unit conversion below reads this field.
		/// </summary>
		private Units units = UnitsFactory.DefaultInstance;

		public override string ReportingEngineKey
		{
			get { return "BracingCheck"; }
		}

		protected override IEnumerable<DataContextType> PreferredReportingType
		{
			get { return new DataContextType[] {}; }
		}
		
		/// <summary>
		/// Supplies the BracingCheckTable type that DoQuery casts its table back to; the 'as' cast
		/// there gives null for any other table type.
		/// </summary>
		public override IReportingTable CreateTable()
		{
			return new DataSet.BracingCheckTable();
		}

		protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
		{
			var divertedTable = dataTable as DataSet.BracingCheckTable;
			IJob job;
			string sJobXMLPath;
			IJobPortalEx jobPortal;
			JobUtils.GetJobInfo(out jobPortal, out job, out sJobXMLPath);
			// This must run before any row is filled, because ConvertToReportUnits and the force
			// conversions read the units field.
			units = job.UnitConvert;

			var lateralLines = new EntityCollection(
				JobUtils.GetEntitiesFromParent(allParts, typeof(LateralLine)).Select(e => e.Item1));
			foreach (var line in lateralLines)
			{
				var lateralLine = (LateralLine) line;
				var structureCheckInfo = lateralLine.StructureCheckInfo;
				
				// A line without check results produces no rows at all.
				if (structureCheckInfo == null) continue;
				
				// Template row: this method never adds it to the table. The checks and panels
				// below copy it, so the job, level and line details set here appear on every row
				// derived from it, which is why AddGeneralInfo runs first.
				var commonDataRow = new DataSet.BracingCheckRow();
				commonDataRow.JobName = job.Name;
				AddGeneralInfo(commonDataRow, lateralLine);
				AddBracingCheckInfo(commonDataRow, divertedTable, structureCheckInfo);
				AddAllPanelInfo(commonDataRow, divertedTable, structureCheckInfo);
			}

			// Totals are summed as doubles in internal force units and converted to report units
			// only once, at the end.
			double totalXBracingResistance = 0;
			double totalYBracingResistance = 0;
			// Per-bracing rows are collected here instead of being added at once, so the summary
			// row can enter the table ahead of them once the totals are known.
			var backingBracingResistances = new List<DataSet.BracingCheckRow>();
			foreach (var element in new EntityCollection(
				JobUtils.GetEntitiesFromParent(allParts, typeof(IWoodWall)).Select(e => e.Item1)))
			{
				var wall = (IWoodWall) element;
				var angleToHorizontal = (wall as CommonWall).CenterLine.FindAngleToHorizontal();
				// Absolute cosine and sine give the share of shear along X and Y whichever way the
				// center line points. For an angle of π/6 (30°), the cosine is about 0.866 and the
				// sine is 0.5.
				var multiplyByToConvertToComponent = Math.Abs(Math.Cos(angleToHorizontal));
				var sinAngle = Math.Abs(Math.Sin(angleToHorizontal));
				// Per-wall template that each strip-bracing and sheet-zone row copies through the
				// copy constructor.
				var commonRow = CreateBracingCheckRowForBracingResistance(wall);
				foreach (var stripBracing in wall.Entities.Filter<IStripBracingComponent>(true))
				{
					// A strip brace with shear resistance 1000 on that 30° wall gives X ≈ 866 and
					// Y = 500. The raw pair feeds both its row and the totals.
					var resistances = GetBracingResistanceXY(stripBracing.ComponentShearResistance, multiplyByToConvertToComponent, sinAngle);
					backingBracingResistances.Add(GetStripBracingRow(commonRow, stripBracing, resistances));
					totalXBracingResistance += resistances.Item1;
					totalYBracingResistance += resistances.Item2;
				}
				foreach (var sheetZone in wall.Entities.Filter<ISheetZone>(true))
				{
					var resistances = GetBracingResistanceXY(sheetZone.ComponentShearResistance, multiplyByToConvertToComponent, sinAngle);
					backingBracingResistances.Add(GetSheetZoneRow(commonRow, sheetZone, resistances));
					totalXBracingResistance += resistances.Item1;
					totalYBracingResistance += resistances.Item2;
				}
			}

			// Carries only the job name and the two capacities, set after the row is added.
			var overallBracingResistanceRow = new DataSet.BracingCheckRow();
			divertedTable.Add(overallBracingResistanceRow);
			overallBracingResistanceRow.JobName = job.Name;
			overallBracingResistanceRow.BracingCapacityXAxis = 
				ConvertUtils.ConvertForceToReportInternal(units, (float) totalXBracingResistance);
			overallBracingResistanceRow.BracingCapacityYAxis =
				ConvertUtils.ConvertForceToReportInternal(units, (float) totalYBracingResistance);
			// Rows follow the order in which walls were visited, and within each wall, strip
			// bracing comes before sheet zones.
			foreach (var backingBracingResistanceRow in backingBracingResistances)
			{
				divertedTable.Add(backingBracingResistanceRow);
			}
		}

		/// <summary>
		/// Converts an internal distance to report units with the current units field.
		/// </summary>
		private float ConvertToReportUnits(float distance)
		{
			return ConvertUtils.ConvertDistanceToReportInternal(units, distance);
		}

		/// <summary>
		/// Returns the enum value's display name, used here for the support-condition text.
		/// </summary>
		private string GetEnumName(Enum enumToGet)
		{
			return EnumDataExtractor.ExtractDisplayName(enumToGet);
		}

		/// <summary>
		/// Fills the template's line details. It only writes to row and adds nothing to a table.
		/// </summary>
		private void AddGeneralInfo(DataSet.BracingCheckRow row, LateralLine line)
		{
			row.LevelName = line.ContainingLevel.EntityName;
			row.LineName = line.EntityName;
			row.LineLength = ConvertToReportUnits(line.Segment.Length());
			row.SupportCondition = GetEnumName(line.Properties.SupportCondition);
			row.RoofEaveToRidge = ConvertToReportUnits(line.Properties.RoofEaveToRidgeHeight);
			row.WallDeadLoad = ConvertToReportUnits(line.Properties.WallDeadLoad);
			row.RoofCeilingDeadLoad = ConvertToReportUnits(line.Properties.RoofCeilingDeadLoad);
			row.CrippleWalls = line.Properties.CrippleWalls;
			row.StoneOrMasonry = line.Properties.StoneOrMasonryVeneer;
		}
		
		/// <summary>
		/// Runs the checks in a fixed order. Each works on a copy of the template and none changes
		/// row itself, so fields one check sets never appear on another check's rows.
		/// </summary>
		private void AddBracingCheckInfo(DataSet.BracingCheckRow row, DataSet.BracingCheckTable table, 
			ILateralLineStructureCheckInfo info)
		{
			AddLineSpacingCheckInfo(row, table, info);
			AddEndDistanceCheckInfo(row, table, info);
			AddPanelSpacingCheckInfo(row, table, info);
			AddBracingLengthCheckInfo(row, table, info);
			AddBracingMethodVariationCheckInfo(row, table, info);
		}

		private void AddLineSpacingCheckInfo(DataSet.BracingCheckRow row, DataSet.BracingCheckTable table, 
			ILateralLineStructureCheckInfo info)
		{
			// Only GetNewCopiedRow is used here, with no table.Add after it, unlike the rows built
			// with the copy constructor in the end-distance, panel-spacing and method-variation
			// checks.
			var dataToAdd = table.GetNewCopiedRow(row) as DataSet.BracingCheckRow;

			dataToAdd.ContainsSpacingCheckInfo = true;
			dataToAdd.ErrorMessage = info.ErrorMessageLineSpacing;
			dataToAdd.CheckWasRun = info.WasLineSpacingCheckRun;
			dataToAdd.PassedCheck = info.PassedLineSpacing;
			dataToAdd.ActualLength = ConvertToReportUnits(info.ActualLineSpacing);
			dataToAdd.RequiredLength = ConvertToReportUnits(info.RequiredLineSpacing);
			dataToAdd.LineSpacingWorstCaseLine = info.WorstCaseLineSpacingLineName;
		}

		private void AddEndDistanceCheckInfo(DataSet.BracingCheckRow row, DataSet.BracingCheckTable table, 
			ILateralLineStructureCheckInfo info)
		{
			var commonRow = new DataSet.BracingCheckRow(row);

			commonRow.ContainsEndDistanceCheckInfo = true;
			commonRow.ErrorMessage = info.ErrorMessageEndDistance;
			commonRow.CheckWasRun = info.WasEndDistanceCheckRun;
			commonRow.PassedCheck = info.PassedEndDistance;
			commonRow.RequiredLength = ConvertToReportUnits(info.RequiredEndDistanceMax);
			commonRow.ActualEndDistanceLeft = ConvertToReportUnits(info.ActualEndDistanceLeft);
			commonRow.ActualEndDistanceRight = ConvertToReportUnits(info.ActualEndDistanceRight);
			commonRow.ShouldEndDistanceRightLeftCombine = info.EndDistanceCombineEnds;

			// When both end panels exist, commonRow serves only as the template for two copies,
			// start panel first, each with its panel's details. If either panel is null, commonRow
			// itself is added once without panel details.
			if (info.EndDistanceEndPanel != null && info.EndDistanceStartPanel != null)
			{
				var endDistanceStartPanelRow = table.GetNewCopiedRow(commonRow) as DataSet.BracingCheckRow;
				AddPanelInfo(endDistanceStartPanelRow, info.EndDistanceStartPanel);

				var endDistanceEndPanelRow = table.GetNewCopiedRow(commonRow) as DataSet.BracingCheckRow;
				AddPanelInfo(endDistanceEndPanelRow, info.EndDistanceEndPanel);
			}
			else
			{
				table.Add(commonRow);
			}
		}

		private void AddPanelSpacingCheckInfo(DataSet.BracingCheckRow row, DataSet.BracingCheckTable table, 
			ILateralLineStructureCheckInfo info)
		{
			var commonRow = new DataSet.BracingCheckRow(row);
			
			commonRow.ContainsPanelSpacingCheckInfo = true;
			commonRow.ErrorMessage = info.ErrorMessagePanelSpacing;
			commonRow.CheckWasRun = info.WasPanelSpacingCheckRun;
			commonRow.PassedCheck = info.PassedPanelSpacing;

			// With a worst case, one copy is flagged as worst case and one more copy is made per
			// failed case. PanelA fills the PanelInfo fields through AddPanelInfo and PanelB fills
			// the OtherPanel fields. Failed cases are read only inside this branch, so without a
			// worst case just the pass/fail row is added.
			if (info.PanelSpacingWorstCase != null)
			{
				var worstCaseRow = table.GetNewCopiedRow(commonRow) as DataSet.BracingCheckRow;
				worstCaseRow.IsWorstCasePanelSpacing = true;
				worstCaseRow.PanelSpacingPassedSpacingCheck = info.PanelSpacingWorstCase.PassedCheck;
				worstCaseRow.PanelSpacingDistanceBetweenPanels = 
					ConvertToReportUnits(info.PanelSpacingWorstCase.DistanceBetweenPanels);
				worstCaseRow.PanelSpacingMaxDistanceBetweenPanels = 
					ConvertToReportUnits(info.PanelSpacingWorstCase.MaxDistanceBetweenPanels);
				AddPanelInfo(worstCaseRow, info.PanelSpacingWorstCase.PanelA);
				worstCaseRow.PanelSpacingOtherPanelBracingType = info.PanelSpacingWorstCase.PanelB.BracingType;
				worstCaseRow.PanelSpacingOtherPanelPanelHeight = 
					ConvertToReportUnits(info.PanelSpacingWorstCase.PanelB.PanelHeight);
				worstCaseRow.PanelSpacingOtherPanelLabel = info.PanelSpacingWorstCase.PanelB.PanelLabel;
				worstCaseRow.PanelSpacingOtherPanelPanelLength = 
					ConvertToReportUnits(info.PanelSpacingWorstCase.PanelB.PanelLength);

				// Failed cases repeat the worst-case mapping with IsWorstCasePanelSpacing false;
				// an empty list adds nothing beyond the worst-case row.
				foreach (var panel in info.PanelSpacingFailedCases)
				{
					var failedRow = table.GetNewCopiedRow(commonRow) as DataSet.BracingCheckRow;
					failedRow.IsWorstCasePanelSpacing = false;
					failedRow.PanelSpacingPassedSpacingCheck = panel.PassedCheck;
					failedRow.PanelSpacingDistanceBetweenPanels = ConvertToReportUnits(panel.DistanceBetweenPanels);
					failedRow.PanelSpacingMaxDistanceBetweenPanels = 
						ConvertToReportUnits(panel.MaxDistanceBetweenPanels);
					AddPanelInfo(failedRow, panel.PanelA);
					failedRow.PanelSpacingOtherPanelBracingType = panel.PanelB.BracingType;
					failedRow.PanelSpacingOtherPanelPanelHeight = ConvertToReportUnits(panel.PanelB.PanelHeight);
					failedRow.PanelSpacingOtherPanelLabel = panel.PanelB.PanelLabel;
					failedRow.PanelSpacingOtherPanelPanelLength = ConvertToReportUnits(panel.PanelB.PanelLength);
				}
			}
			else
			{
				table.Add(commonRow);
			}
		}

		private void AddBracingLengthCheckInfo(DataSet.BracingCheckRow row, DataSet.BracingCheckTable table, 
			ILateralLineStructureCheckInfo info)
		{
			// ActualLength and RequiredLength are the same fields the line-spacing check fills.
			// The ContainsBracingLengthCheckInfo flag tells which check the row belongs to.
			var commonRow = table.GetNewCopiedRow(row) as DataSet.BracingCheckRow;
			
			commonRow.ContainsBracingLengthCheckInfo = true;
			commonRow.ErrorMessage = info.ErrorMessageBracingLength;
			commonRow.ActualLength = ConvertToReportUnits(info.ActualBracingLength);
			commonRow.RequiredLength = ConvertToReportUnits(info.RequiredBracingLength);
			commonRow.PassedCheck = info.PassedBracingLength;
			commonRow.CheckWasRun = info.WasBracingLengthCheckRun;
			commonRow.BracingLengthFailedSeismicChecks = info.BracingLengthFailedSeismicChecks;
			commonRow.BracingLengthFailedWindCheck = info.BracingLengthFailedWindChecks;
		}

		private void AddBracingMethodVariationCheckInfo(DataSet.BracingCheckRow row, DataSet.BracingCheckTable table, 
			ILateralLineStructureCheckInfo info)
		{
			var commonRow = new DataSet.BracingCheckRow(row);
			
			commonRow.ContainsBracingMethodVariationCheckInfo = true;
			commonRow.ErrorMessage = info.ErrorMessageBracingMethodVariation;
			commonRow.PassedCheck = info.PassedBracingMethod;
			commonRow.CheckWasRun = info.WasBracingMethodCheckRun;

			// Three variations give three copies, each holding one variation. With none, the
			// single commonRow is added so the check's pass/fail and error text still appear.
			if (info.BracingMethodVariations.Count > 0)
			{
				foreach (var variation in info.BracingMethodVariations)
				{
					var copiedRow = table.GetNewCopiedRow(commonRow) as DataSet.BracingCheckRow;
					copiedRow.BracingMethodVariations = variation;
				}
			}
			else
			{
				table.Add(commonRow);
			}
		}

		/// <summary>
		/// Makes one template copy per panel, flagged ContainsPanelInfo; a line with an empty
		/// PanelInfo gets no panel rows.
		/// </summary>
		private void AddAllPanelInfo(DataSet.BracingCheckRow row, DataSet.BracingCheckTable table,
			ILateralLineStructureCheckInfo info)
		{
			foreach (var panelInfo in info.PanelInfo)
			{
				var commonRow = table.GetNewCopiedRow(row) as DataSet.BracingCheckRow;
				
				commonRow.ContainsPanelInfo = true;
				AddPanelInfo(commonRow, panelInfo);
			}
		}

		/// <summary>
		/// Shared by the end-distance, panel-spacing and per-panel rows. It writes type and label
		/// as given and converts height and length to report units.
		/// </summary>
		private void AddPanelInfo(DataSet.BracingCheckRow row, ILateralLineStructureCheckPanelInfo panelToAdd)
		{
			row.PanelInfoBracingType = panelToAdd.BracingType;
			row.PanelInfoPanelHeight = ConvertToReportUnits(panelToAdd.PanelHeight);
			row.PanelInfoPanelLabel = panelToAdd.PanelLabel;
			row.PanelInfoPanelLength = ConvertToReportUnits(panelToAdd.PanelLength);
		}

		/// <summary>
		/// IsBracing marks these rows apart from the lateral-line rows. The wall ID, name and level
		/// set here are carried into every bracing row copied from this template.
		/// </summary>
		private DataSet.BracingCheckRow CreateBracingCheckRowForBracingResistance(IWoodWall wall)
		{
			return new DataSet.BracingCheckRow()
			{
				IsBracing = true,
				WallID = wall.ID,
				WallName = wall.EntityName,
				LevelName = wall.ContainingLevel.EntityName,
			};
		}


		/// <summary>
		/// Assembly and plate-connection fields are set only when SheetBracingAssemblyProps is
		/// present; otherwise they stay as copied from the wall template, which sets none of them.
		/// </summary>
		private DataSet.BracingCheckRow GetSheetZoneRow(DataSet.BracingCheckRow commonDataRow,
			ISheetZone sheetZone, Tuple<double, double> bracingResistance)
		{
			var row = new DataSet.BracingCheckRow(commonDataRow);
			row.BracingLabel = sheetZone.Label.Text;
			row.BracingResistanceX =
				ConvertUtils.ConvertForceToReportInternal(units, (float) bracingResistance.Item1);
			row.BracingResistanceY =
				ConvertUtils.ConvertForceToReportInternal(units, (float) bracingResistance.Item2);
			var sheetBracingProps = sheetZone.Properties.SheetBracingAssemblyProps;
			if (sheetBracingProps != null)
			{
				row.BracingAssemblyName = sheetBracingProps.AssemblyName;
				row.BtmPlateFoundationWall = sheetBracingProps.BottomPlate_FoundationWall;
				row.BtmPlateConnectionToNonParallelMembers =
					sheetBracingProps.BottomPlate_ConnectionToNonParallelMembers;
				row.BtmPlateConnectionToParallelMembers = sheetBracingProps.BottomPlate_ConnectionToParallelMembers;
				row.TopPlateConnectionToNonParallelMembers = 
					sheetBracingProps.TopPlate_ConnectionToNonParallelMembers;
				row.TopPlateConnectionToParallelMembers = sheetBracingProps.TopPlate_ConnectionToParallelMembers;
			}

			return row;
		}
		
		/// <summary>
		/// Assembly name and label come from StripBracingProps. The resistances are converted to
		/// report force units only on the row, while the raw pair stays with the caller's totals.
		/// </summary>
		private DataSet.BracingCheckRow GetStripBracingRow(DataSet.BracingCheckRow commonDataRow, 
			IStripBracingComponent stripBracing, Tuple<double, double> bracingResistance)
		{
			return new DataSet.BracingCheckRow(commonDataRow)
			{
				BracingAssemblyName = stripBracing.StripBracingProps.Assembly,
				BracingLabel = stripBracing.StripBracingProps.Label,
				BracingResistanceX =
					ConvertUtils.ConvertForceToReportInternal(units, (float) bracingResistance.Item1),
				BracingResistanceY =
					ConvertUtils.ConvertForceToReportInternal(units, (float) bracingResistance.Item2),
			};
		}

		/// <summary>
		/// Item1 is the X share (shear × |cos|) and Item2 the Y share (shear × |sin|), both in
		/// internal force units. A wall at angle 0 puts all of its shear in Item1.
		/// </summary>
		private Tuple<double, double> GetBracingResistanceXY(float shearResistance, 
			double cocosAngles,
			double sinAngle)
		{
			return new Tuple<double, double>(shearResistance * cocosAngles, 
				shearResistance * sinAngle);
		}
	}
}
