/*
 * Builds the rows of the member problem report. For each reportable member of the requested report
 * type, it asks the member for its report tables and first drawing, then turns those tables into
 * rows of one flat table. Each member has one base row for member-wide data, and most tables add a
 * further row that CreateRow starts as a copy of the base row's current values. Support rows
 * recorded in the first pass over the tables are paired, in order, with analysis reaction tables
 * in a second pass. Load values pass through ConvertToSuite and DetermineFormatting, which choose
 * display units and a formatting keyword.
 */
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.Utils;

using Lormenix.Design;

using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.BuildingCode.IBC;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Geometry.Objects;
using LormeNix.LoadingDefinitions;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using Daldaren.Applogic.IostHelpers;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.RegData;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.Reporting;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.ReportingEngine;
using Daldaren.SL.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FastenerDesignSolution = Lormenix.Design.FastenerResults;

namespace LormeNix.Structure.Reporting.Panel.MemberProblem
{
	/// <summary>
	/// Besides the job units, the query keeps per-instance row counters as state across DoQuery
	/// calls.
	/// </summary>
	public class MemberProblemQuery : BaseQuery
	{
		/// <summary>
		/// Starts as the default units and is replaced by the job's units at the start of DoQuery.
		/// ConvertSeatLengthToString and the HeightAboveGround value use
		/// UnitsFactory.DefaultInstance directly instead of this field.
		/// </summary>
		Units units = UnitsFactory.DefaultInstance;
		/// <summary>
		/// Text written in place of a seat or bearing length that is exactly zero.
		/// </summary>
		private readonly string na = ReportStrings.Text(ReportStrings.ID.RPT_NOT_APPLICABLE);

		/// <summary>
		/// Running counters for the ID columns of moment, shear, live-load and total-load
		/// deflection rows. Nothing in this class resets them, so numbering carries on from member
		/// to member and across DoQuery calls on the same instance. The moment counter is shared by
		/// plain, positive and negative moment tables, and the total-load counter by its three
		/// variants.
		/// </summary>
		private int momentId = 0;
		private int shearId = 0;
		private int liveLoadDeflectionId = 0;
		private int totalLoadDeflectionId = 0;

		public override string ReportingEngineKey => "Member Problem";

		// The query reports designed members, so member parts are the ones it prefers.
		protected override IEnumerable<DataContextType> PreferredReportingType
		{
			get
			{
				yield return DataContextType.Member;
			}
		}

		/// <summary>
		/// DoQuery casts the table it receives back to MemberProblemTable, so it expects the
		/// instance made here.
		/// </summary>
		public override IReportingTable CreateTable()
		{
			return new MemberProblemTable();
		}

		//Due to a bug in the base code that uses any field scan within the local reflection module to compare with the jobs called from the Update report button so some 
		//fields need to ignored. 
		public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
		{
			MemberProblemRow memberProblemRow = new MemberProblemRow();
			// Returns false only for the three fields that are filled from build info and
			// licensing, so they are left out of the comparison; every other field name returns
			// true.
			if (fieldName == "ApplicationBuildNumber" || fieldName == "ApplicationVersionNumber" || fieldName == "ProgramDescription")
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reads the report options, computes the job-wide strings once and then, for each matching
		/// member, fetches its report tables and drawing and writes a base row plus derived rows.
		/// Order matters inside each member: the base row gets its MemberCalcTable data only when
		/// that table is reached, so rows copied earlier miss it. The second loop consumes the
		/// SupportTable rows that the first loop recorded.
		/// </summary>
		protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
		{
			// The as cast gives null for any other table type, and the first Add below would then
			// throw.
			MemberProblemTable trussTable = dataTable as MemberProblemTable;

			IJob job;
			string trussID;
			IJobPortalEx jobPortal;
			// Supplies the job portal that GetReportData uses and the job read throughout this
			// method.
			JobUtils.GetJobInfo(out jobPortal, out job, out trussID);

			string memberProblemReportType = "";
			bool runAllEntities = true;
			if (Parameters.Contains(ReportConstStrings.GetParameterString("MemberProblemReportType")))
			{
				// Without this parameter the report type stays empty. The value is later matched
				// against the names built in MemberMatchesReportType and compared with
				// "SlopedMemberReport" for HideSlopedInfo.
				memberProblemReportType = LormeNix.Structure.Reporting.General.Utils.GeneralUtils.GetStringParameterValue(Parameters, ReportConstStrings.GetParameterString("MemberProblemReportType"));
			}
			if (Parameters.Contains(ReportConstStrings.GetParameterString("RunAllEntities")))
			{
				// Ends true when the parameter is true or when the current selection holds no
				// IMemberReportable; it keeps its initial true when the parameter is absent.
				runAllEntities = LormeNix.Structure.Reporting.General.Utils.GeneralUtils.GetBoolParameterValue(Parameters, ReportConstStrings.GetParameterString("RunAllEntities")) || !AreAnyReportablesSelected(job);
			}

			// From here on the units field holds the job's units, which every To-Suite conversion
			// below and in ConvertToSuite uses.
			units = job.UnitConvert;
			// These strings do not depend on the member, so they are computed once and written
			// into each base row by the MemberCalcTable branch.
			string programDescription = GetProgramDescription(job);
			string applicationVersionNumber = GetApplicationVersionNumber();
			string applicationBuildNumber = GetApplicationBuildNumber();
			string designMethod;
			string buildingCode = GetBuildingCode(job, out designMethod);

			List<IMemberReportable> memberReportables = GetReportableEntities(memberProblemReportType, runAllEntities, allParts, job);

			// Pressure zones are collected once and searched again for every member, for the snow
			// load and the wind height below.
			IEnumerable<IEntity> pressureZones = EntityEnumerableUtilities.Filter(job.Entities, true, typeof(PressureZoneEntity));

			foreach (IMemberReportable memberReportable in memberReportables)
			{
				PrimitiveBuffer buffer;
				// Returns the member's report tables and fills buffer with its drawing, or with an
				// empty buffer when there is none, so ImageData is never null.
				ReportTableCollection reports = GetReportData(jobPortal, memberReportable, out buffer);

				// The base row is added before any row that CreateRow derives from it, so it leads
				// the member's block in the table. UsedDesignEngine is reset per member and may be
				// set later by a ProductDesignCalculationsTable.
				MemberProblemRow memberProblemRow = new MemberProblemRow();
				trussTable.Add(memberProblemRow);
				memberProblemRow.ImageData = buffer;
				memberProblemRow.UsedDesignEngine = "";

				//Get the building code properties for the row associated with the report data of the member being iterated.
				if (memberReportable is IFloorContainer)
				{
					// A member that is itself a floor container uses its own floor loads.
					// Otherwise the loads come from the IFloorContainer that FindParent returns,
					// and they stay unset when that is null.
					memberProblemRow.FloorContainerLiveLoad = (memberReportable as IFloorContainer).FloorLiveLoad;
					memberProblemRow.FloorContainerDeadLoad = (memberReportable as IFloorContainer).FloorDeadLoad;
				}
				else
				{
					IFloorContainer floorContainer = ((IEntity)memberReportable).FindParent<IFloorContainer>();
					if (floorContainer != null)
					{
						memberProblemRow.FloorContainerLiveLoad = floorContainer.FloorLiveLoad;
						memberProblemRow.FloorContainerDeadLoad = floorContainer.FloorDeadLoad;
					}
				}

				// Both code checks run on the job's display building code and are independent; a
				// code implementing neither interface leaves all these fields at their defaults.
				// When both apply, the IBC branch writes HeightOfGround last.
				DisplayBuildingCodeJobSettings displayBuildingCodeJobSettings = job.GetSettings<DisplayBuildingCodeJobSettings>();
				IBuildingCodeNBCC buildingCodeNbcc = displayBuildingCodeJobSettings.ContainedProperties.BuildingCode as IBuildingCodeNBCC;
				if (buildingCodeNbcc != null)
				{
					memberProblemRow.ReferenceVelocityPressure = buildingCodeNbcc.ReferenceVelocityPressure;
					memberProblemRow.OpeningCondition = buildingCodeNbcc.OpeningCondition;
					memberProblemRow.TypeOfTerrain = buildingCodeNbcc.TypeOfTerrain;
					memberProblemRow.HeightOfGround = buildingCodeNbcc.HeightOfGround;

					// The part number is written as the enum member's name, and ImportanceCategory
					// is filled only for Part 4.
					if (buildingCodeNbcc.IsPart4)
					{
						memberProblemRow.BuildingCodePartNumber = Daldaren.ServiceInterfaces.NBCC.LoadingStandardParts.Part4.ToString();
						memberProblemRow.ImportanceCategory = buildingCodeNbcc.ImportanceCategory;
					}
					else
					{
						memberProblemRow.BuildingCodePartNumber = Daldaren.ServiceInterfaces.NBCC.LoadingStandardParts.Part9.ToString();
					}
				}

				IBuildingCodeIBC buildingCodeIbc = displayBuildingCodeJobSettings.ContainedProperties.BuildingCode as IBuildingCodeIBC;
				if (buildingCodeIbc != null)
				{
					memberProblemRow.HeightOfGround = buildingCodeIbc.HeightOfGround;
					memberProblemRow.ImportanceFactor = buildingCodeIbc.ImportanceFactor;
					memberProblemRow.WindSpeed = buildingCodeIbc.WindSpeed;
					memberProblemRow.ExposureCategory = buildingCodeIbc.ExposureCategory;
					memberProblemRow.WindDesignExposureCategory = buildingCodeIbc.WindDesignExposureCategory;
					memberProblemRow.EnclosureClassification = buildingCodeIbc.EnclosureClassification;
					memberProblemRow.LoadingStandard = buildingCodeIbc.LoadingStandard;
					memberProblemRow.WindDesignMethod = buildingCodeIbc.WindDesignMethod;
					memberProblemRow.OccupancyRiskCategory = buildingCodeIbc.OccupancyRiskCategory;
					memberProblemRow.ConsiderTornadoLoad = buildingCodeIbc.ConsiderTornadoLoad;
					memberProblemRow.TornadoWindSpeed = buildingCodeIbc.TornadoWindSpeed;
					memberProblemRow.LoadDurationFactorWind = buildingCodeIbc.LoadDurationFactorWind.ToString();
				}

				// For a roof-joist member with a supported plane, every balanced snow zone that
				// has a supporter whose parent carries that plane's ID writes its uniform snow
				// load, so the last match in zone order wins. Example: matching zones of 25 and
				// then 30 leave 30.
				IAllowRoofJoist allowRoofJoistEntity = memberReportable as IAllowRoofJoist;
				if (allowRoofJoistEntity != null)
				{
					IPlane roofJoistMemberSupportedPlane = allowRoofJoistEntity.SupportedPlane;
					if (roofJoistMemberSupportedPlane != null)
					{
						foreach (IEntity entity in pressureZones)
						{
							var pressureZone = (PressureZoneEntity)entity;
							foreach (IEntity supported in pressureZone.Supporters)
							{
								if ((supported.Parent is IEntity) && roofJoistMemberSupportedPlane.ID == (supported.Parent as IEntity).ID && (pressureZone is IBalancedSnowZone))
								{
									memberProblemRow.SpecifiedSnowLoad = (pressureZone as IBalancedSnowZone).UniformSnowLoadPressure;
								}
							}
						}
					}
				}

				ISupportedPlanes supportedPlaneEntity = memberReportable as ISupportedPlanes;
				if (supportedPlaneEntity != null)
				{
					List<IPlane> supportedPlanes = supportedPlaneEntity.SupportedPlanes;
					// Height only grows. For each supported plane, the zones are scanned until a
					// supporter whose parent has the plane's ID yields a wind height above the
					// current value. The result is therefore the largest height found this way
					// over all planes. Example: plane A gives 12; for plane B a zone of 9 is
					// skipped and only a value above 12 is taken.
					float height = 0;
					foreach (IPlane supportedPlane in supportedPlanes)
					{
						bool foundPlaneMatch = false;
						foreach (IEntity entity in pressureZones)
						{
							var pressureZone = (PressureZoneEntity)entity;
							foreach (IEntity supported in pressureZone.Supporters)
							{
								if ((supported.Parent is IEntity) && supportedPlane.ID == (supported.Parent as IEntity).ID)
								{
									//The pressurezone needs to be a wind zone (Has mean plane height)
									if (pressureZone is IWindZone && ((IWindZone)pressureZone).MeanPlaneHeight > height)
									{
										height = ((IWindZone)pressureZone).MeanPlaneHeight;
										foundPlaneMatch = true;
										break;
									}

									// When the zone itself gave nothing higher, its pressure cases
									// are tried in order, and the first wind-zone case above the
									// current height is taken.
									foreach (IPressureCase pressureCase in pressureZone.PressureCases)
									{
										if (pressureCase is IWindZone && ((IWindZone)pressureCase).MeanPlaneHeight > height)
										{
											height = ((IWindZone)pressureCase).MeanPlaneHeight;
											foundPlaneMatch = true;
											break;
										}
									}

									// Once the plane is matched, scanning stops for this zone's
									// supporters. The check after the supporter loop then stops
									// the zone scan, and the next plane starts again from the
									// first zone.
									if(foundPlaneMatch)
									{ 
										break;
									}

								}
							}

							if (foundPlaneMatch)
							{
								break;
							}

						}
					}

					// Zero means no wind zone raised the height, and HeightAboveGround keeps its
					// default.
					if (height > 0)
					{
						memberProblemRow.HeightAboveGround = UnitsFactory.DefaultInstance.InternalToDisplayString(height, Units.Type.Distance);
					}
				}

				memberProblemRow.EntityTypeName = memberReportable.EntityTypeName;

				// License flags are read once per member and used only by the ConnectorTable
				// branch to decide whether the equivalent-product column is filled.
				bool lormenixEquivalentAllowed = SecurityChecker.IsLicensedForLormeNixEquivalentProduct;
				bool spfcAndIjLicensed = SecurityChecker.IsLicensedForDualSpec;

				// Holds SupportTable rows in creation order; the second loop takes them from the
				// front.
				List<MemberProblemRow> rowForSupports = new List<MemberProblemRow>();
				// The chain stops at the first type test that matches. A table class derived from
				// another class tested here must therefore be tested before its base, or it falls
				// into the base's branch.
				foreach (IReportTable table in reports)
				{
					if (table is MemberCalcTable)
					{
						// Fills the base row with member-wide data. Rows that CreateRow already
						// made for tables earlier in the collection keep their earlier copy, so
						// they lack these fields.
						MemberCalcTable memberCalcTable = table as MemberCalcTable;
						memberProblemRow.MemberCutLength = units.DistanceToSuite(memberCalcTable.InternalCutLength);
						memberProblemRow.MemberLabel = memberCalcTable.MemberLabel;
						memberProblemRow.ProductCCMCNumber = memberCalcTable.ProductCCMCNumber;
						if (memberCalcTable.DesignTag != null)
						{
							memberProblemRow.DesignTag = memberCalcTable.DesignTag;
						}
						memberProblemRow.CalcID = memberCalcTable.Calcid;
						memberProblemRow.Disclaimer6 = memberCalcTable.Disclaimer7;
						memberProblemRow.Disclaimer7 = memberCalcTable.Disclaimer8;
						memberProblemRow.LoadDescription = memberCalcTable.LoadDesc;
						memberProblemRow.MaterialName = memberCalcTable.MaterialName;
						memberProblemRow.OriginalMaterialName = memberCalcTable.OriginalMaterialName;
						memberProblemRow.Pitch = memberCalcTable.Pitch;
						memberProblemRow.Ply = memberCalcTable.Ply;
						memberProblemRow.StrongAccessDepth = units.DistanceToSuite(memberCalcTable.InternalSADepth);
						memberProblemRow.WeakAccessDepth = units.DistanceToSuite(memberCalcTable.InternalWADepth);
						memberProblemRow.MemberSpacing = memberCalcTable.Spacing;
						memberProblemRow.DesignStatus = memberCalcTable.Status;
						memberProblemRow.DesignStatusDescription = memberCalcTable.StatDesc;
						memberProblemRow.UseDescription = memberCalcTable.UseDescription;
						memberProblemRow.UseDescription2 = memberCalcTable.UseDescription2;
						memberProblemRow.BuildingCode = buildingCode;
						memberProblemRow.DesignMethod = designMethod;
						memberProblemRow.ProgramDescription = programDescription;
						memberProblemRow.ApplicationVersionNumber = applicationVersionNumber;
						memberProblemRow.ApplicationBuildNumber = applicationBuildNumber;
						memberProblemRow.UnbracedLengthTop = units.DistanceToSuite(memberCalcTable.InternalUnbracedTopLength);
						memberProblemRow.UnbracedLengthBottom = units.DistanceToSuite(memberCalcTable.InternalUnbracedBottomLength);
						memberProblemRow.SupportedCondition = memberCalcTable.SupportedCondition;
						// Sloped-member columns are shown only when the requested type is exactly
						// "SlopedMemberReport".
						memberProblemRow.HideSlopedInfo = !(memberProblemReportType.Equals("SlopedMemberReport"));
						memberProblemRow.System_FloorTrussBottomChordDeadLoad = memberCalcTable.FloorBottomDeadLoad;
						memberProblemRow.System_FloorTopChordDeadLoad = memberCalcTable.FloorDeadLoad;
						memberProblemRow.System_FloorLiveLoad = memberCalcTable.FloorLiveLoad;
						// These system loads come from the job's engineering setup rather than the
						// calc table, so they are the same for every member.
						IBuildingCode designsetup = job.EngineeringSetup.BuildingCode;
						memberProblemRow.System_AtticCeilingDeadLoad = designsetup.AtticCeilingDeadLoad;
						memberProblemRow.System_AtticFloorDeadLoad = designsetup.AtticFloorDeadLoad;
						memberProblemRow.System_AtticFloorLiveLoad = designsetup.AtticFloorLiveLoad;
						memberProblemRow.System_AtticWallDeadLoad = designsetup.AtticWallDeadLoad;
						memberProblemRow.System_RoofPlaneDeadLoad = designsetup.RoofTopChordDeadLoad;
						memberProblemRow.System_RoofPlaneLiveLoad = designsetup.RoofTopChordLiveLoad;
						memberProblemRow.System_CeilingPlaneDeadLoad = designsetup.RoofBottomChordDeadLoad;
						memberProblemRow.System_CeilingPlaneLiveLoad = designsetup.RoofBottomChordLiveLoad;
						memberProblemRow.System_GroundSnowLoad = designsetup.LoadingStandardProperties.GetGroundSnowLoad();
						memberProblemRow.Decking = memberCalcTable.Decking;
						memberProblemRow.DeckingThickness = memberCalcTable.DeckingThickness;
						memberProblemRow.Ceiling = memberCalcTable.Ceiling;
						memberProblemRow.CeilingThickness = memberCalcTable.CeilingThickness;
						memberProblemRow.Blocking = memberCalcTable.Blocking;
						memberProblemRow.RowsOfBlocking = memberCalcTable.RowsOfBlocking;
						memberProblemRow.Strapping = memberCalcTable.Strapping;
						memberProblemRow.RowsOfStrapping = memberCalcTable.RowsOfStrapping;
						memberProblemRow.DeckingAttachment = memberCalcTable.DeckingAttachment;
						memberProblemRow.ProductWeight = memberCalcTable.ProductMass;
						// Holds the previous support solution's location in feet. It starts at 0,
						// so the first search window runs from 0 up to the first support.
						float supportStart = 0;
						List<IConsolidatedSupport> allConsolidatedSupports = null;
						// Each support solution gets one row of support values, possibly preceded
						// by extra rows produced by the consolidated-support checks when the
						// member exposes a member problem.
						foreach (Lormenix.Design.SupportSolution designSolutionBaseSupport in memberCalcTable.SupportSolutions)
						{
							MemberProblemRow supportRow = null;

							IExposesMemberProblem memberProblemEntity = memberReportable as IExposesMemberProblem;
							if (memberProblemEntity != null)
							{
								// In the long-support branch the consolidated supports are fetched
								// afresh for every support solution.
								List<IConsolidatedSupport> supports = memberProblemEntity.MemberProblem.GetAllConsolidatedSupports(true);
								float supportEnd = designSolutionBaseSupport.Location(LengthMeasurementUnit.Feet);
								bool rowMade = false;
								bool hasCombinedSupports = false;
								bool hasLongSupports = false;
								// After this call, hasLongSupports is true when some support ID
								// contains "++>" and hasCombinedSupports is true when one contains
								// "==>"; when both are true, only the first branch runs.
								HasSecondarySupports(supports, ref hasLongSupports, ref hasCombinedSupports);
								if (hasLongSupports)
								{
									// Each "++>" support whose first point has an X strictly
									// between the previous support location and this one adds a
									// row from CreateSupportNodeDummyRow. The first such support
									// also creates supportRow, so supportRow precedes those rows.
									// The copied rows are taken before supportRow's support values
									// are written further down. Example: supports at 0 and 12 with
									// one "++>" support at X 6 give supportRow, then one extra
									// row.
									foreach (IConsolidatedSupport support in supports)
									{
										if (support.Location.Length > 0)
										{
											if (support.Location[0].X > supportStart && support.Location[0].X < supportEnd && support.SupportIDString.Contains("++>"))
											{
												if (!rowMade)
												{
													supportRow = CreateRow(trussTable, memberProblemRow);
													rowMade = true;
												}
												CreateSupportNodeDummyRow(trussTable, supportRow);
											}
										}
									}
								}
								else if (hasCombinedSupports)
								{
									// The list is fetched once per MemberCalcTable and shrinks as
									// matches are removed, so a later support solution cannot
									// match the same entry again.
									if (allConsolidatedSupports == null)
									{
										allConsolidatedSupports = memberProblemEntity.MemberProblem.GetAllConsolidatedSupports(true);
									}
									for (int i = 0; i < allConsolidatedSupports.Count; i++)
									{
										IConsolidatedSupport support = allConsolidatedSupports[i];
										// A match is a support that is not marked "==>", strictly
										// straddles this support location, and is directly
										// followed by a "==>" entry. It adds one row copied from
										// the base row, removes the support and every entry lying
										// strictly inside its range, and ends the scan. Example: a
										// support from 10 to 20 at index 3, a "==>" entry at index
										// 4 and a support location of 15 give one row and remove
										// index 3 and any entry from 12 to 18.
										if (support.StartLocation < supportEnd && support.EndLocation > supportEnd &&
											!support.SupportIDString.Contains("==>") &&
											(i + 1) < allConsolidatedSupports.Count &&
											allConsolidatedSupports[i + 1].SupportIDString.Contains("==>"))
										{
											CreateSupportNodeDummyRow(trussTable, memberProblemRow);
											float supportStartLocation = support.StartLocation;
											float supportEndLocation = support.EndLocation;
											allConsolidatedSupports.Remove(support);
											RemoveCorrespondingLongSupports(ref allConsolidatedSupports, supportStartLocation, supportEndLocation);
											break;
										}
									}
								}
							}

							// Recorded here, before the values are written, so the next solution's
							// window starts at this location.
							supportStart = designSolutionBaseSupport.Location(LengthMeasurementUnit.Feet);
							// Without a "++>" match, the support row is created here, after any
							// rows the combined-support check added.
							if (supportRow == null)
							{
								supportRow = CreateRow(trussTable, memberProblemRow);
							}
							// Support values are read in fixed units (inches, pounds, pounds per
							// square inch and feet) rather than through the job's display units.
							supportRow.SupportBearingLengthRequired = designSolutionBaseSupport.BearingLengthRequired(LengthMeasurementUnit.Inches);
							supportRow.SupportControlBearingLength = designSolutionBaseSupport.ControlBearingLength(LengthMeasurementUnit.Inches);
							supportRow.SupportControlCrushingStress = designSolutionBaseSupport.ControlCrushingStress(PressureMeasurementUnit.PoundsForcePerSquareInch);
							supportRow.SupportControlReactionNeg = designSolutionBaseSupport.ControlReactionNeg(ForceMeasurementUnit.Pounds);
							supportRow.SupportControlReactionPos = designSolutionBaseSupport.ControlReactionPos(ForceMeasurementUnit.Pounds);
							supportRow.SupportControlReactionWebStiffener = designSolutionBaseSupport.ControlReactionWebStiffenerPos(ForceMeasurementUnit.Pounds);
							supportRow.SupportDesignCrushingStress = designSolutionBaseSupport.DesignCrushingStress(PressureMeasurementUnit.PoundsForcePerSquareInch);
							supportRow.SupportDesignReactionNegative = designSolutionBaseSupport.DesignReactionNeg(ForceMeasurementUnit.Pounds);
							// The combination names stay null when the solution has no controlling
							// combination.
							supportRow.SupportDesignReactionNegControllingCombinationName = designSolutionBaseSupport.DesignReactionNegControllingCombination?.Name;
							supportRow.SupportDesignReactionNegControllingCombinationNameSpecific = designSolutionBaseSupport.DesignReactionNegControllingCombination?.NameSpecific;
							supportRow.SupportDesignReactionNegLoadDurationFactor = designSolutionBaseSupport.DesignReactionNegLoadDurationFactor;
							supportRow.SupportDesignReactionPositive = designSolutionBaseSupport.DesignReactionPos(ForceMeasurementUnit.Pounds);
							supportRow.SupportDesignReactionPosControllingCombinationName = designSolutionBaseSupport.DesignReactionPosControllingCombination?.Name;
							supportRow.SupportDesignReactionPosControllingCombinationNameSpecific = designSolutionBaseSupport.DesignReactionPosControllingCombination?.NameSpecific;
							supportRow.SupportDesignReactionPosLoadDurationFactor = designSolutionBaseSupport.DesignReactionPosLoadDurationFactor;
							supportRow.SupportLocation = designSolutionBaseSupport.Location(LengthMeasurementUnit.Feet);
							supportRow.SupportPass = designSolutionBaseSupport.Pass;
							supportRow.MaxFactoredReaction = designSolutionBaseSupport.MaximumReaction(ForceMeasurementUnit.Pounds);
							supportRow.SupportRequiredBearingLengthWithWebStiffener = designSolutionBaseSupport.RequiredBearingLengthWithWebStiffener(LengthMeasurementUnit.Inches);
							// Load case factors are copied only when the controlling combination
							// and its definition both exist; otherwise these fields keep their
							// defaults.
							if (designSolutionBaseSupport.DesignReactionNegControllingCombination != null && designSolutionBaseSupport.DesignReactionNegControllingCombination.Definition != null)
							{
								supportRow.SupportDesignReactionNegCombinationFloorLiveLoad = designSolutionBaseSupport.DesignReactionNegControllingCombination.Definition.LoadCaseFactor(LoadCase.FloorLive);
								supportRow.SupportDesignReactionNegCombinationRoofLiveLoad = designSolutionBaseSupport.DesignReactionNegControllingCombination.Definition.LoadCaseFactor(LoadCase.RoofLive);
								supportRow.SupportDesignReactionNegCombinationSnowLoad = designSolutionBaseSupport.DesignReactionNegControllingCombination.Definition.LoadCaseFactor(LoadCase.Snow);
								supportRow.SupportDesignReactionNegCombinationDeadLoad = designSolutionBaseSupport.DesignReactionNegControllingCombination.Definition.LoadCaseFactor(LoadCase.Dead);
							}
							if (designSolutionBaseSupport.DesignReactionPosControllingCombination != null && designSolutionBaseSupport.DesignReactionPosControllingCombination.Definition != null)
							{
								supportRow.SupportDesignReactionPosCombinationFloorLiveLoad = designSolutionBaseSupport.DesignReactionPosControllingCombination.Definition.LoadCaseFactor(LoadCase.FloorLive);
								supportRow.SupportDesignReactionPosCombinationRoofLiveLoad = designSolutionBaseSupport.DesignReactionPosControllingCombination.Definition.LoadCaseFactor(LoadCase.RoofLive);
								supportRow.SupportDesignReactionPosCombinationSnowLoad = designSolutionBaseSupport.DesignReactionPosControllingCombination.Definition.LoadCaseFactor(LoadCase.Snow);
								supportRow.SupportDesignReactionPosCombinationDeadLoad = designSolutionBaseSupport.DesignReactionPosControllingCombination.Definition.LoadCaseFactor(LoadCase.Dead);
							}
						}
					}
					else if (table is WallInfoTable)
					{
						WallInfoTable wallInfoTable = table as WallInfoTable;
						// Wall data stays on the base row only, because CreateRow copies none of
						// these fields.
						memberProblemRow.WallMaterial = wallInfoTable.WallMaterial;
						memberProblemRow.WallMaterialDeadLoad = wallInfoTable.WallMaterialDeadLoad;
						memberProblemRow.WallMaterialRestraintSpacing = wallInfoTable.WallMaterialRestraintSpacing;
						memberProblemRow.WallShippingWeight = wallInfoTable.ShippingWeight;
					}
					else if (table is PositiveMomentDesignTable)
					{
						PositiveMomentDesignTable designTable = table as PositiveMomentDesignTable;
						// Each moment table gets its own row and the next value of the shared
						// moment counter. Example: after three earlier moment rows, a positive and
						// then a negative table get IDs "3" and "4".
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.MomentId = (momentId++).ToString();
						row.PositiveMomentDesign = units.MomentToSuite(designTable.InternalDesignMoment);
						row.PositiveMomentLocation = units.DistanceToSuite(designTable.InternalMomentLocation);
						row.PositiveMomentControl = units.MomentToSuite(designTable.InternalControlMoment);
						row.PositiveMomentResult = designTable.MomentResult;
						row.PositiveMomentLDF = designTable.MomentLDF;
						row.PositiveMomentLoadCombo = designTable.MomentLComb;
						row.RowContainsMomentInfo = true;
					}
					else if (table is NegativeMomentDesignTable)
					{
						NegativeMomentDesignTable designTable = table as NegativeMomentDesignTable;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.MomentId = (momentId++).ToString();
						row.NegativeMomentDesign = units.MomentToSuite(designTable.InternalDesignMoment);
						row.NegativeMomentLocation = units.DistanceToSuite(designTable.InternalMomentLocation);
						row.NegativeMomentControl = units.MomentToSuite(designTable.InternalControlMoment);
						row.NegativeMomentResult = designTable.MomentResult;
						row.NegativeMomentLDF = designTable.MomentLDF;
						row.NegativeMomentLoadCombo = designTable.MomentLComb;
						row.RowContainsMomentInfo = true;
					}
					else if (table is MomentDesignTable)
					{
						MomentDesignTable designTable = table as MomentDesignTable;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.MomentId = (momentId++).ToString();
						row.MomentDesign = units.MomentToSuite(designTable.InternalDesignMoment);
						row.MomentLocation = units.DistanceToSuite(designTable.InternalMomentLocation);
						row.MomentControl = units.MomentToSuite(designTable.InternalControlMoment);
						row.MomentResult = designTable.MomentResult;
						row.MomentLDF = designTable.MomentLDF;
						row.MomentLoadCombo = designTable.MomentLComb;
						row.RowContainsMomentInfo = true;
					}
					else if (table is ShearDesignTable)
					{
						ShearDesignTable designTable = table as ShearDesignTable;
						// Shear values use the concentrated-load conversion, and the ID comes from
						// the shear counter.
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.ShearId = (shearId++).ToString();
						row.ShearDesign = units.ConcentratedLoadToSuite(designTable.InternalDesignShear);
						row.ShearLocation = units.DistanceToSuite(designTable.InternalShearLocation);
						row.ShearControl = units.ConcentratedLoadToSuite(designTable.InternalControlShear);
						row.ShearResult = designTable.ShearResult;
						row.ShearLDF = designTable.ShearLDF;
						row.ShearLoadCombo = designTable.ShearLComb;
						row.RowContainsShearInfo = true;
					}
					else if (table is CantileverDeflectionTable)
					{
						CantileverDeflectionTable designTable = table as CantileverDeflectionTable;
						// Cantilever and bare-joist rows draw no ID counter, and their CalcID is
						// the one CreateRow copied from the base row.
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CantileverDeflectionDesign = units.DistanceToSuite(designTable.InternalDesignCantileverDeflection);
						row.CantileverDeflectionLocation = units.DistanceToSuite(designTable.InternalCantileverDeflectionLocation);
						row.CantileverDeflectionControl = units.DistanceToSuite(designTable.InternalControlCantileverDeflection);
						row.CantileverDeflectionResult = designTable.CantileverDeflectionResult;
						row.CantileverDeflectionLDF = designTable.CantileverDeflectionLDF;
						row.CantileverDeflectionLoadCombo = designTable.CantileverDeflectionLComb;
						row.RowContainsCantileverDeflectionInfo = true;
					}
					else if (table is BareJoistDeflectionTable)
					{
						BareJoistDeflectionTable designTable = table as BareJoistDeflectionTable;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.BareJoistDeflectionDesign = units.DistanceToSuite(designTable.InternalDesignLoadDeflection);
						row.BareJoistDeflectionLocation = units.DistanceToSuite(designTable.InternalLoadDeflectionLocation);
						row.BareJoistDeflectionControl = units.DistanceToSuite(designTable.InternalControlLoadDeflection);
						row.BareJoistDeflectionResult = designTable.ControlLOverLoadDeflection;
						row.BareJoistDeflectionResult = designTable.LoadDeflectionResult;
						row.BareJoistDeflectionLDF = designTable.LoadDeflectionLDF;
						row.BareJoistDeflectionLoadCombo = designTable.LoadDeflectionLComb;
						row.RowContainsBareJoistLoadDeflectionInfo = true;
					}
					else if (table is PositiveLiveLoadDeflectionTable)
					{
						PositiveLiveLoadDeflectionTable designTable = table as PositiveLiveLoadDeflectionTable;
						// The positive and negative live-load tables share the design, control,
						// ratio, result and LDF columns. They differ in the location and
						// load-combination columns and take no live-load ID.
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.LiveLoadDeflectionDesign = units.DistanceToSuite(designTable.InternalDesignLiveLoadDeflection);
						row.PositiveLiveLoadDeflectionLocation = units.DistanceToSuite(designTable.InternalLiveLoadDeflectionLocation);
						row.LiveLoadDeflectionControl = units.DistanceToSuite(designTable.InternalControlLiveLoadDeflection);
						row.LiveLoadControlLOverDeflection = designTable.ControlLOverLiveLoadDeflection;
						row.LiveLoadDeflectionResult = designTable.LiveLoadDeflectionResult;
						row.LiveLoadDeflectionLDF = designTable.LiveLoadDeflectionLDF;
						row.PositiveLiveLoadDeflectionLoadCombo = designTable.LiveLoadDeflectionLComb;
						row.RowContainsPositiveLiveLoadDeflectionInfo = true;
					}
					else if (table is NegativeLiveLoadDeflectionTable)
					{
						NegativeLiveLoadDeflectionTable designTable = table as NegativeLiveLoadDeflectionTable;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.LiveLoadDeflectionDesign = units.DistanceToSuite(designTable.InternalDesignLiveLoadDeflection);
						row.NegativeLiveLoadDeflectionLocation = units.DistanceToSuite(designTable.InternalLiveLoadDeflectionLocation);
						row.LiveLoadDeflectionControl = units.DistanceToSuite(designTable.InternalControlLiveLoadDeflection);
						row.LiveLoadControlLOverDeflection = designTable.ControlLOverLiveLoadDeflection;
						row.LiveLoadDeflectionResult = designTable.LiveLoadDeflectionResult;
						row.LiveLoadDeflectionLDF = designTable.LiveLoadDeflectionLDF;
						row.NegativeLiveLoadDeflectionLoadCombo = designTable.LiveLoadDeflectionLComb;
						row.RowContainsNegativeLiveLoadDeflectionInfo = true;
					}
					else if (table is LiveLoadDeflectionTable)
					{
						LiveLoadDeflectionTable designTable = table as LiveLoadDeflectionTable;
						// Only the plain live-load table draws an ID from liveLoadDeflectionId.
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.LiveLoadDeflectionId = (liveLoadDeflectionId++).ToString();
						row.LiveLoadDeflectionDesign = units.DistanceToSuite(designTable.InternalDesignLiveLoadDeflection);
						row.LiveLoadDeflectionLocation = units.DistanceToSuite(designTable.InternalLiveLoadDeflectionLocation);
						row.LiveLoadDeflectionControl = units.DistanceToSuite(designTable.InternalControlLiveLoadDeflection);
						row.LiveLoadControlLOverDeflection = designTable.ControlLOverLiveLoadDeflection;
						row.LiveLoadDeflectionResult = designTable.LiveLoadDeflectionResult;
						row.LiveLoadDeflectionLDF = designTable.LiveLoadDeflectionLDF;
						row.LiveLoadDeflectionLoadCombo = designTable.LiveLoadDeflectionLComb;
						row.RowContainsLiveLoadDeflectionInfo = true;
					}
					else if (table is TotalLoadDeflectionTable)
					{
						TotalLoadDeflectionTable designTable = table as TotalLoadDeflectionTable;
						// The plain, positive and negative total-load tables fill the same columns
						// and draw from one counter; only the RowContains flag tells their rows
						// apart.
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.TotalLoadDeflectionId = (totalLoadDeflectionId++).ToString();
						row.TotalLoadDeflectionDesign = units.DistanceToSuite(designTable.InternalDesignTotalLoadDeflection);
						row.TotalLoadDeflectionLocation = units.DistanceToSuite(designTable.InternalTotalLoadDeflectionLocation);
						row.TotalLoadDeflectionControl = units.DistanceToSuite(designTable.InternalControlTotalLoadDeflection);
						row.TotalLoadControlLOverDeflection = designTable.ControlLOverTotalLoadDeflection;
						row.TotalLoadDeflectionResult = designTable.TotalLoadDeflectionResult;
						row.TotalLoadDeflectionLDF = designTable.TotalLoadDeflectionLDF;
						row.TotalLoadDeflectionLoadCombo = designTable.TotalLoadDeflectionLComb;
						row.RowContainsTotalLoadDeflectionInfo = true;
					}
					else if (table is PositiveTotalLoadDeflectionTable)
					{
						PositiveTotalLoadDeflectionTable designTable = table as PositiveTotalLoadDeflectionTable;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.TotalLoadDeflectionId = (totalLoadDeflectionId++).ToString();
						row.TotalLoadDeflectionDesign = units.DistanceToSuite(designTable.InternalDesignTotalLoadDeflection);
						row.TotalLoadDeflectionLocation = units.DistanceToSuite(designTable.InternalTotalLoadDeflectionLocation);
						row.TotalLoadDeflectionControl = units.DistanceToSuite(designTable.InternalControlTotalLoadDeflection);
						row.TotalLoadControlLOverDeflection = designTable.ControlLOverTotalLoadDeflection;
						row.TotalLoadDeflectionResult = designTable.TotalLoadDeflectionResult;
						row.TotalLoadDeflectionLDF = designTable.TotalLoadDeflectionLDF;
						row.TotalLoadDeflectionLoadCombo = designTable.TotalLoadDeflectionLComb;
						row.RowContainsPositiveTotalLoadDeflectionInfo = true;
					}
					else if (table is NegativeTotalLoadDeflectionTable)
					{
						NegativeTotalLoadDeflectionTable designTable = table as NegativeTotalLoadDeflectionTable;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.TotalLoadDeflectionId = (totalLoadDeflectionId++).ToString();
						row.TotalLoadDeflectionDesign = units.DistanceToSuite(designTable.InternalDesignTotalLoadDeflection);
						row.TotalLoadDeflectionLocation = units.DistanceToSuite(designTable.InternalTotalLoadDeflectionLocation);
						row.TotalLoadDeflectionControl = units.DistanceToSuite(designTable.InternalControlTotalLoadDeflection);
						row.TotalLoadControlLOverDeflection = designTable.ControlLOverTotalLoadDeflection;
						row.TotalLoadDeflectionResult = designTable.TotalLoadDeflectionResult;
						row.TotalLoadDeflectionLDF = designTable.TotalLoadDeflectionLDF;
						row.TotalLoadDeflectionLoadCombo = designTable.TotalLoadDeflectionLComb;
						row.RowContainsNegativeTotalLoadDeflectionInfo = true;
					}
					else if (table is DesignTable)
					{
						DesignTable designTable = table as DesignTable;
						// Design results go on the base row only, because CreateRow copies none of
						// these fields to derived rows.
						memberProblemRow.ElasticLoadDeflectionLocation = units.DistanceToSuite(designTable.InternalElasticLoadDeflectionLocation);
						memberProblemRow.ElasticLoadControlLOverDeflection = designTable.ControlLOverElasticLoadDeflection;
						memberProblemRow.ElasticLoadDeflectionResult = designTable.ElasticLoadDeflectionResult;
						memberProblemRow.ElasticLoadDeflectionLoadCombo = designTable.ElasticLoadDeflectionLComb;
						memberProblemRow.PermanentLoadDeflectionLocation = units.DistanceToSuite(designTable.InternalPermanentLoadDeflectionLocation);
						memberProblemRow.PermanentLoadControlLOverDeflection = designTable.ControlLOverPermanentLoadDeflection;
						memberProblemRow.PermanentLoadDeflectionResult = designTable.PermanentLoadDeflectionResult;
						memberProblemRow.InteractionEquationDesign = designTable.DesignInteractionEquation;
						memberProblemRow.InteractionEquationControl = designTable.ControlInteractionEquation;
						memberProblemRow.InteractionEquationResult = designTable.ResultInteractionEquation;
						memberProblemRow.InteractionEquationLDF = designTable.VMSLDF;
						memberProblemRow.InteractionEquationLoadCombo = designTable.VMSLComb;
						memberProblemRow.SlendernessRatioDesign = designTable.DesignSlendernessRatio;
						memberProblemRow.SlendernessRatioControl = designTable.ControlSlendernessRatio;
						memberProblemRow.SlendernessRatioResult = designTable.ResultSlendernessRatio;
						memberProblemRow.BearingStressControl = units.PressureToSuite(designTable.InternalBearingStress);
						memberProblemRow.BearingStressResult = designTable.BearingStressResult;
						memberProblemRow.ReinforcementAtStartLength = designTable.ReinforcementAtStartInternalLength;
						memberProblemRow.ReinforcementAtStartName = designTable.ReinforcementAtStartName;
						memberProblemRow.ReinforcementAtStartType = designTable.ReinforcementAtStartType;
						memberProblemRow.ReinforcementAtEndLength = designTable.ReinforcementAtEndInternalLength;
						memberProblemRow.ReinforcementAtEndName = designTable.ReinforcementAtEndName;
						memberProblemRow.ReinforcementAtEndType = designTable.ReinforcementAtEndType;
						memberProblemRow.CvcPercentage = designTable.CvcPercentage;
						memberProblemRow.CvcSolutionResult = designTable.CvcSolutionResult;
						memberProblemRow.MaxVibrationLimit = designTable.MaxVibrationLimit;

						// Have to do it this way to get the exact converted value into the report that was seen on the Member Details view in the InfoTabs.
						//  I wanted to set the control span for the design table but the control ratio is based off the actual span, instead this is a work around.
						float controlSpan = units.DistanceToInternal(designTable.CvcControlSpan, Units.LengthUnits.Inches);
						memberProblemRow.CvcActualSpan = units.DistanceToSuite(controlSpan);
						// Example: CvcControlSpan 240 inches with CvcRatio 1.2 puts 240 inches, in
						// display units, in CvcActualSpan and 200 inches in CvcControlSpan. A
						// CvcRatio of zero makes the float division give infinity or NaN.
						float actualSpan = (controlSpan / designTable.CvcRatio);
						memberProblemRow.CvcControlSpan = units.DistanceToSuite(actualSpan);

						memberProblemRow.ControllingCombinationName = designTable.ControllingCombinationName;
						memberProblemRow.ControllingCombinationDescription = designTable.ControllingCombinationDescription;
						memberProblemRow.RowContainsDesignResults = true;
					}
					else if (table is SupportTable)
					{
						SupportTable supportTable = table as SupportTable;
						// The row is kept in rowForSupports so the second loop can add the
						// matching analysis reactions to it.
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = supportTable.Calcid;
						row.Support = supportTable.SupportIDString;
						row.SupportStart = units.DistanceToSuite(supportTable.InternalStart);
						row.SupportEnd = units.DistanceToSuite(supportTable.InternalEnd);
						row.SupportSource = supportTable.Source;
						row.RowContainsSupportInfo = true;

						//Track support row
						rowForSupports.Add(row);
					}
					else if (table is LoadTable)
					{
						LoadTable loadTable = table as LoadTable;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = loadTable.Calcid;
						row.LoadType = loadTable.Type;
						row.LoadStart = units.DistanceToSuite(loadTable.InternalStart);
						row.LoadEnd = units.DistanceToSuite(loadTable.InternalEnd);
						row.LoadSource = loadTable.Source;
						row.UserLoadNote = loadTable.UserLoadNote;
						row.LoadFace = loadTable.LoadFace;

						// A load whose start and end differ by more than the distance tolerance is
						// a line load and is converted per length; otherwise it is a point force.
						// Example: 2 ft to 10 ft gives "LineLoad", while 5 ft to 5 ft gives
						// "Force".
						var isLineLoad = Math.Abs(row.LoadStart - row.LoadEnd) > Units.ToleranceDistance;
						if (isLineLoad)
						{
							row.ForceUnits = "LineLoad";
						}
						else
						{
							row.ForceUnits = "Force";
						}

						float convertedStartLoad;
						float convertedEndLoad;
						float convertedNegativeStartLoad;
						float convertedNegativeEndLoad;
						// Each load category goes through the same two steps, with the down
						// components in the positive slots and the up components in the negative
						// ones. The table's load type decides in ConvertToSuite whether a zero end
						// copies the start, and in DetermineFormatting whether the load counts as
						// tapered.
						this.ConvertToSuite(loadTable.Type, isLineLoad, loadTable.InternalDeadLoadDownStart, loadTable.InternalDeadLoadDownEnd, loadTable.InternalDeadLoadUpStart, loadTable.InternalDeadLoadUpEnd, out convertedStartLoad, out convertedEndLoad, out convertedNegativeStartLoad, out convertedNegativeEndLoad);
						row.LoadDead = convertedStartLoad;
						row.LoadDeadEnd = convertedEndLoad;
						row.LoadDeadNegative = convertedNegativeStartLoad;
						row.LoadDeadNegativeEnd = convertedNegativeEndLoad;

						bool isTapered;
						row.DeadFormatting = this.DetermineFormatting(loadTable.Type, isLineLoad, row.LoadDead, row.LoadDeadEnd, row.LoadDeadNegative, row.LoadDeadNegativeEnd, out isTapered);
						row.DeadTaperingSetting = isTapered;

						this.ConvertToSuite(loadTable.Type, isLineLoad, loadTable.InternalFloorLiveLoadDownStart, loadTable.InternalFloorLiveLoadDownEnd, loadTable.InternalFloorLiveLoadUpStart, loadTable.InternalFloorLiveLoadUpEnd, out convertedStartLoad, out convertedEndLoad, out convertedNegativeStartLoad, out convertedNegativeEndLoad);
						row.LoadFloorLive = convertedStartLoad;
						row.LoadFloorLiveEnd = convertedEndLoad;
						row.LoadFloorLiveNegative = convertedNegativeStartLoad;
						row.LoadFloorLiveNegativeEnd = convertedNegativeEndLoad;

						bool isFloorLiveTapered;
						row.FloorLiveFormatting = this.DetermineFormatting(loadTable.Type, isLineLoad, row.LoadFloorLive, row.LoadFloorLiveEnd, row.LoadFloorLiveNegative, row.LoadFloorLiveNegativeEnd, out isFloorLiveTapered);
						row.FloorLiveTaperingSetting = isFloorLiveTapered;

						this.ConvertToSuite(loadTable.Type, isLineLoad, loadTable.InternalRoofLiveLoadDownStart, loadTable.InternalRoofLiveLoadDownEnd, loadTable.InternalRoofLiveLoadUpStart, loadTable.InternalRoofLiveLoadUpEnd, out convertedStartLoad, out convertedEndLoad, out convertedNegativeStartLoad, out convertedNegativeEndLoad);
						row.LoadRoofLive = convertedStartLoad;
						row.LoadRoofLiveEnd = convertedEndLoad;
						row.LoadRoofLiveNegative = convertedNegativeStartLoad;
						row.LoadRoofLiveNegativeEnd = convertedNegativeEndLoad;

						bool isRoofLiveTapered;
						row.RoofLiveFormatting = this.DetermineFormatting(loadTable.Type, isLineLoad, row.LoadRoofLive, row.LoadRoofLiveEnd, row.LoadRoofLiveNegative, row.LoadRoofLiveNegativeEnd, out isRoofLiveTapered);
						row.RoofLiveTaperingSetting = isRoofLiveTapered;

						this.ConvertToSuite(loadTable.Type, isLineLoad, loadTable.InternalWindLoadDownStart, loadTable.InternalWindLoadDownEnd, loadTable.InternalWindLoadUpStart, loadTable.InternalWindLoadUpEnd, out convertedStartLoad, out convertedEndLoad, out convertedNegativeStartLoad, out convertedNegativeEndLoad);
						row.WindLoadPositiveStart = convertedStartLoad;
						row.WindLoadPositiveEnd = convertedEndLoad;
						row.WindLoadNegativeStart = convertedNegativeStartLoad;
						row.WindLoadNegativeEnd = convertedNegativeEndLoad;

						bool isWindTapered;
						row.WindLoadFormatting = this.DetermineFormatting(loadTable.Type, isLineLoad, row.WindLoadPositiveStart, row.WindLoadPositiveEnd, row.WindLoadNegativeStart, row.WindLoadNegativeEnd, out isWindTapered);
						row.WindLoadTaperingSetting = isWindTapered;

						this.ConvertToSuite(loadTable.Type, isLineLoad, loadTable.InternalSnowLoadDownStart, loadTable.InternalSnowLoadDownEnd, loadTable.InternalSnowLoadUpStart, loadTable.InternalSnowLoadUpEnd, out convertedStartLoad, out convertedEndLoad, out convertedNegativeStartLoad, out convertedNegativeEndLoad);
						row.LoadSnow = convertedStartLoad;
						row.LoadSnowEnd = convertedEndLoad;
						row.LoadSnowNegative = convertedNegativeStartLoad;
						row.LoadSnowNegativeEnd = convertedNegativeEndLoad;

						bool isSnowTapered;
						row.SnowFormatting = this.DetermineFormatting(loadTable.Type, isLineLoad, row.LoadSnow, row.LoadSnowEnd, row.LoadSnowNegative, row.LoadSnowNegativeEnd, out isSnowTapered);
						row.SnowTaperingSetting = isSnowTapered;

						row.StrongAccessEcc = loadTable.SAEcc;
						row.WeakAccessEcc = loadTable.WAEcc;

						row.RowContainsLoadInfo = true;
					}
					else if (table is OpeningTable)
					{
						OpeningTable designTable = table as OpeningTable;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.OpeningLetter = designTable.Letter;
						row.OpeningLabel = designTable.Label;
						row.OpeningWidth = units.DistanceToSuite(designTable.InternalWidth);
						row.OpeningDepth = units.DistanceToSuite(designTable.InternalHeight);
						row.RowContainsOpeningInfo = true;
					}
					else if (table is HoleGeometryTable)
					{
						HoleGeometryTable designTable = table as HoleGeometryTable;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.HoleID = designTable.HoleLabel;
						row.HoleLocation = units.DistanceToSuite(designTable.InternalHoleLocation);
						row.HoleWidth = units.DistanceToSuite(designTable.InternalHoleWidth);
						row.HoleIsCircular = designTable.HoleIsCircular;
						if (!row.HoleIsCircular)
						{
							row.HoleHeight = units.DistanceToSuite(designTable.InternalHoleHeight);
						}
						row.RowContainsHoleInfo = true;
					}
					else if (table is HoleDesignTable)
					{
						HoleDesignTable designTable = table as HoleDesignTable;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.HoleDesign = designTable.HoleDesign;
						row.HoleControl = designTable.HoleControl;
						row.HoleResult = designTable.HoleResult;
						row.HoleLComb = designTable.HoleLComb;
						row.HoleLGroup = designTable.HoleLGroup;
						row.HoleDesignLocation = units.DistanceToSuite(designTable.HoleDesignLocation);
						row.HoleMomentControl = designTable.HoleMomentControl;
						row.HoleMomentDesign = designTable.HoleMomentDesign;
						row.HoleMomentLoadCombination = designTable.HoleMomentLComb;
						row.RowContainsHoleDesignInfo = true;
					}
					else if (table is ConnectorTable)
					{
						ConnectorTable designTable = table as ConnectorTable;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.ConnectorSupportID = designTable.Support;
						row.ConnectorManufacturer = designTable.Manuf;
						row.ConnectorModel = designTable.Model;
						// The equivalent product is filled only when GeneralUtils allows it for
						// these license flags and this manufacturer; otherwise the column is
						// empty.
						row.ConnectorLormenixEquivalent = GeneralUtils.IsEquivalentProductAllowed(lormenixEquivalentAllowed, spfcAndIjLicensed, designTable.Manuf) ? designTable.LormenixEquivalent : string.Empty;
						// A hanger in the member shows face and member. A hanger on the member
						// shows its fasteners in the member column. Any other product type shows
						// supporting-member fasteners as face and supported-member fasteners as
						// member.
						switch (designTable.ProductType)
						{
							case ConnectorProductType.HangerInMember:
								row.ConnectorFace = designTable.Face;
								row.ConnectorMember = designTable.Member;
								break;
							case ConnectorProductType.HangerOnMember:
								row.ConnectorMember = designTable.Fasteners;
								row.ConnectorFace = designTable.Face;
								break;
							default:
								row.ConnectorFace = designTable.SupportingMemberFasteners;
								row.ConnectorMember = designTable.SupportedMemberFasteners;
								break;
						}

						row.ConnectorTop = designTable.Top;
						row.ConnectorMinSeatLength = designTable.MinSeatLength;
						row.ConnectorOther = designTable.Other;
						row.RowContainsConnectorInfo = true;

						// Zero lengths become the not-applicable text and other lengths a
						// default-unit display string.
						row.SupportRequiredLength = ConvertSeatLengthToString(designTable.RequiredBearingLength);
						row.SupportRequiredLengthWithWebStiff = ConvertSeatLengthToString(designTable.RequiredBearingLengthWithWebStiffener);
					}
					else if (table is WarningTable)
					{
						WarningTable designTable = table as WarningTable;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.Warning = designTable.InternalWarning;
						row.RowContainsWarnings = true;
					}
					else if (table is CriticalReactionTable)
					{
						CriticalReactionTable designTable = (CriticalReactionTable) table;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;

						// The reaction is a line load when its start and end locations differ by
						// more than the tolerance. That choice sets the unit conversion of the
						// control and design values and the formatting keyword.
						bool isLineLoad = Math.Abs(designTable.InternalCritReactionLocationEnd - designTable.InternalCritReactionLocationStart) >
									 Units.ToleranceDistance;
						row.ForceUnits = (isLineLoad) ? "LineLoad" : "Force";
						row.CritReactionBearingStress = designTable.InternalBearingStress;
						float control = (isLineLoad)
											? units.LineLoadToSuite(designTable.InternalCritReactionControl)
											: units.ConcentratedLoadToSuite(designTable.InternalCritReactionControl);
						row.CritReactionControl = control;
						float controlling = (isLineLoad)
												? units.LineLoadToSuite(designTable.InternalCritReactionDesign)
												: units.ConcentratedLoadToSuite(designTable.InternalCritReactionDesign);
						row.CritReactionDesign = controlling;
						// The keyword follows the sign of the converted design value. Example: 0
						// gives "Empty", 150 at a point gives "SinglePositive", and -150 along a
						// line gives "NegativeLine".
						if (controlling == 0)
						{
							row.CritReactionFormatting = "Empty";
						}
						else if (controlling > 0)
						{
							row.CritReactionFormatting = (isLineLoad) ? "PositiveLine" : "SinglePositive";
						}
						else
						{
							row.CritReactionFormatting = (isLineLoad) ? "NegativeLine" : "SingleNegative";
						}
						row.CritReactionLComb = designTable.CritReactionLComb;
						row.CritReactionLDF = designTable.CritReactionLDF;
						row.CritReactionLocationStart = units.DistanceToSuite(designTable.InternalCritReactionLocationStart);
						row.CritReactionLocationEnd = units.DistanceToSuite(designTable.InternalCritReactionLocationEnd);
						row.CritReactionResult = designTable.CritReactionResult;
						row.RowContainsCriticalReaction = true;

						row.CritReactionSupportID = designTable.SupportID;
						row.SupportLength = ConvertSeatLengthToString(designTable.BearingLength);
						row.SupportRequiredLength = ConvertSeatLengthToString(designTable.RequiredSupportLength);
						row.SupportRequiredLengthWithWebStiff = ConvertSeatLengthToString(designTable.RequiredSupportLengthWithWebStiffener);
						row.SupportCapacity = units.ConcentratedLoadToSuite(designTable.SupportCapacity);
						row.SupportType = designTable.SupportType;
						row.SupportingMemberControlReaction = designTable.SupportingMemberReaction;
						row.SupportControlCrushingStress = designTable.CrushingStressControl;
						row.SupportDesignCrushingStress = designTable.CrushingStressDesign;
					}
					else if (table is ProductDesignNoteTable)
					{
						ProductDesignNoteTable designTable = (ProductDesignNoteTable)table;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.ProductDesignNoteText = designTable.Note;
						row.ProductDesignNoteType = designTable.Type;
						row.RowContainsProductDesignNotes = true;

						// Ply-to-ply rows are added only for members that expose a horizontal
						// solid member problem and whose design solution is a
						// HorizontalSpanningSolution. Zone-based solutions take precedence;
						// point-based rows are added only when there are none and the single
						// solution has general solutions or concentrated side loads.
						IExposesMemberProblemHorizontalSolid memberProblemEntity = memberReportable as IExposesMemberProblemHorizontalSolid;
						if (memberProblemEntity != null)
						{
							IProductDesignSolution memberProblemSolution = SolidDesignEngineUtility.GetDesignSolutionFromEntity(memberReportable);
							HorizontalSpanningSolution horizontalSolution = memberProblemSolution as HorizontalSpanningSolution;
							if (horizontalSolution != null)
							{
								if (horizontalSolution != null && 
									horizontalSolution.PlyToPlySolutions != null && 
									horizontalSolution.PlyToPlySolutions.Any())
								{
									IEnumerable<FastenerRegion> regions = SolidDesignEngineUtility.PlyToPlyZones(memberReportable);
									this.AddRowsForZoneBasedPlyToPlyImages(regions, row, trussTable, memberProblemEntity.Ply);
								}
								else if (horizontalSolution.PlyToPlySolution != null && (
												horizontalSolution.PlyToPlySolution.GeneralSolutions.Any() ||
												horizontalSolution.PlyToPlySolution.ConcentratedSideLoads.Any()))
								{
									this.AddRowsForPointBasedPlyToPlySolutions(memberProblemSolution, row, trussTable);
								}	
							}
						}
					}
					else if (table is ProductErrorNoteTable)
					{
						ProductErrorNoteTable designTable = (ProductErrorNoteTable)table;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.ProductErrorNoteText = designTable.Note;
						row.RowContainsProductErrorNotes = true;
					}
					else if (table is ProductWarningNoteTable)
					{
						ProductWarningNoteTable designTable = (ProductWarningNoteTable)table;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.ProductWarningNoteText = designTable.Note;
						row.RowContainsProductWarningNotes = true;
					}
					else if (table is ProductInformationalNoteTable)
					{
						ProductInformationalNoteTable designTable = (ProductInformationalNoteTable)table;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.ProductInformationalNoteText = designTable.Note;
						row.RowContainsProductInformationalNotes = true;
					}
					else if (table is ProductErrorAndWarningNoteTable)
					{
						ProductErrorAndWarningNoteTable designTable = (ProductErrorAndWarningNoteTable)table;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.ProductErrorAndWarningNoteType = designTable.Note;
						row.RowContainsProductErrorAndWarningNotes = true;
					}
					else if (table is WebStiffenerTable)
					{
						WebStiffenerTable designTable = (WebStiffenerTable)table;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.WebStiffenerName = designTable.Name;
						row.WebStiffenerLocation = designTable.InternalLocation;
						row.RowContainsWebStiffener = true;
					}
					else if (table is ProductDesignCalculationsTable)
					{
						ProductDesignCalculationsTable designTable = (ProductDesignCalculationsTable)table;
						MemberProblemRow row = CreateRow(trussTable, memberProblemRow);
						row.CalcID = designTable.Calcid;
						row.BuildNumber = designTable.BuildNumber;
						row.DesignEngineKey = designTable.DesignEngineKey;

						// One of two fixed engine keys picks the label on the base row. Any other
						// key leaves it as reset for this member, and rows copied before this
						// table keep the value they had.
						if (designTable.DesignEngineKey == Guid.Empty.ToString())
						{
							memberProblemRow.UsedDesignEngine = @"Designed by Single Member Design Engine";
						}
						else if (designTable.DesignEngineKey == "a39fde95-6e5c-48c2-9c72-7c92baf226aa")
						{
							memberProblemRow.UsedDesignEngine = @"Designed by Dordatix Cascade Design Engine";
						}
					}
				}

				// Second pass, run after every SupportTable row exists, so analysis reactions can
				// be attached to them.
				foreach (IReportTable table in reports)
				{
					if (table is AnalysisReactionTable)
					{
						AnalysisReactionTable designTable = table as AnalysisReactionTable;
						// The n-th AnalysisReactionTable goes to the n-th SupportTable row. The
						// collection must hold at least as many SupportTable entries as
						// AnalysisReactionTable ones, or indexing the empty list throws.
						MemberProblemRow row = rowForSupports[0];
						rowForSupports.RemoveAt(0);
						if (row != null)
						{
							//For consolidated and combined supports, report line load format if it exists
							var isLineLoad = Math.Abs(row.SupportStart - row.SupportEnd) > Units.ToleranceDistance &&
											 (row.Support.Equals("++>") || row.Support.Equals("==>"));
							if (isLineLoad)
							{
								row.ForceUnits = "LineLoad";
							}
							else
							{
								row.ForceUnits = "Force";
							}

							float convertedStartLoad;
							float convertedEndLoad;
							float convertedNegativeStartLoad;
							float convertedNegativeEndLoad;
							// Reactions put the up components in the positive slots and the down
							// components in the negative ones. They pass an empty type, so a zero
							// end always copies the start. Wind keeps only the two start values
							// and gets no formatting keyword.
							this.ConvertToSuite("", isLineLoad, designTable.InternalDeadLoadUpStart, designTable.InternalDeadLoadUpEnd, designTable.InternalDeadLoadDownStart, designTable.InternalDeadLoadDownEnd, out convertedStartLoad, out convertedEndLoad, out convertedNegativeStartLoad, out convertedNegativeEndLoad);
							row.AnalysisReactionDead = convertedStartLoad;
							row.AnalysisReactionDeadEnd = convertedEndLoad;
							row.AnalysisReactionDeadNegative = convertedNegativeStartLoad;
							row.AnalysisReactionDeadNegativeEnd = convertedNegativeEndLoad;

							bool isTapered;
							row.DeadFormatting = this.DetermineFormatting("", isLineLoad, row.AnalysisReactionDead, row.AnalysisReactionDeadEnd, row.AnalysisReactionDeadNegative, row.AnalysisReactionDeadNegativeEnd, out isTapered);
							row.DeadTaperingSetting = isTapered;

							this.ConvertToSuite("", isLineLoad, designTable.InternalFloorLiveLoadUpStart, designTable.InternalFloorLiveLoadUpEnd, designTable.InternalFloorLiveLoadDownStart, designTable.InternalFloorLiveLoadDownEnd, out convertedStartLoad, out convertedEndLoad, out convertedNegativeStartLoad, out convertedNegativeEndLoad);
							row.AnalysisReactionFloorLive = convertedStartLoad;
							row.AnalysisReactionFloorLiveEnd = convertedEndLoad;
							row.AnalysisReactionFloorLiveNegative = convertedNegativeStartLoad;
							row.AnalysisReactionFloorLiveNegativeEnd = convertedNegativeEndLoad;

							bool isFloorLiveTapered;
							row.FloorLiveFormatting = this.DetermineFormatting("", isLineLoad, row.AnalysisReactionFloorLive, row.AnalysisReactionFloorLiveEnd, row.AnalysisReactionFloorLiveNegative, row.AnalysisReactionFloorLiveNegativeEnd, out isFloorLiveTapered);
							row.FloorLiveTaperingSetting = isFloorLiveTapered;

							this.ConvertToSuite("", isLineLoad, designTable.InternalRoofLiveLoadUpStart, designTable.InternalRoofLiveLoadUpEnd, designTable.InternalRoofLiveLoadDownStart, designTable.InternalRoofLiveLoadDownEnd, out convertedStartLoad, out convertedEndLoad, out convertedNegativeStartLoad, out convertedNegativeEndLoad);
							row.AnalysisReactionRoofLive = convertedStartLoad;
							row.AnalysisReactionRoofLiveEnd = convertedEndLoad;
							row.AnalysisReactionRoofLiveNegative = convertedNegativeStartLoad;
							row.AnalysisReactionRoofLiveNegativeEnd = convertedNegativeEndLoad;

							bool isRoofLiveTapered;
							row.RoofLiveFormatting = this.DetermineFormatting("", isLineLoad, row.AnalysisReactionRoofLive, row.AnalysisReactionRoofLiveEnd, row.AnalysisReactionRoofLiveNegative, row.AnalysisReactionRoofLiveNegativeEnd, out isRoofLiveTapered);
							row.RoofLiveTaperingSetting = isRoofLiveTapered;

							this.ConvertToSuite("", isLineLoad, designTable.InternalWindLoadUpStart, designTable.InternalWindLoadUpEnd, designTable.InternalWindLoadDownStart, designTable.InternalWindLoadDownEnd, out convertedStartLoad, out convertedEndLoad, out convertedNegativeStartLoad, out convertedNegativeEndLoad);
							row.WindLoadPositiveReaction = convertedStartLoad;
							row.WindLoadNegativeReaction = convertedNegativeStartLoad;

							this.ConvertToSuite("", isLineLoad, designTable.InternalSnowLoadUpStart, designTable.InternalSnowLoadUpEnd, designTable.InternalSnowLoadDownStart, designTable.InternalSnowLoadDownEnd, out convertedStartLoad, out convertedEndLoad, out convertedNegativeStartLoad, out convertedNegativeEndLoad);
							row.AnalysisReactionSnow = convertedStartLoad;
							row.AnalysisReactionSnowEnd = convertedEndLoad;
							row.AnalysisReactionSnowNegative = convertedNegativeStartLoad;
							row.AnalysisReactionSnowNegativeEnd = convertedNegativeEndLoad;

							bool isSnowTapered;
							row.SnowFormatting = this.DetermineFormatting("", isLineLoad, row.AnalysisReactionSnow, row.AnalysisReactionSnowEnd, row.AnalysisReactionSnowNegative, row.AnalysisReactionSnowNegativeEnd, out isSnowTapered);
							row.SnowTaperingSetting = isSnowTapered;

							row.RowContainsDesignReactions = true;
						}
					}
				}
			}
		}
		private string ConvertSeatLengthToString(float seatLength)
		{
			// Uses the default units rather than the job's units when formatting the length.
			return seatLength == 0 ? na : UnitsFactory.DefaultInstance.InternalToDisplayString(seatLength, Units.Type.Distance);
		}

		/// <summary>
		/// Collects the entity of every selected hit-test item, cast with as.
		/// </summary>
		private EntityCollection GetSelectedEntities(IJob job)
		{
			EntityCollection entities = new EntityCollection();
			foreach (HitTestDetail hitTest in job.SelectedItems)
			{
				entities.Add(hitTest.Entity as IEntity);
			}


			return entities;
		}

		private bool AreAnyReportablesSelected(IJob job)
		{
			EntityCollection entities = GetSelectedEntities(job);

			// True when the selection contains an IMemberReportable; DoQuery uses this to force
			// RunAllEntities on when none is selected.
			return EntityEnumerableUtilities.Contains(entities, typeof(IMemberReportable), true);
		}

		private List<IMemberReportable> GetReportableEntities(string memberProblemReportType, bool runAllEntities, IEnumerable<DataContextPart> allParts, IJob job)
		{
			List<IMemberReportable> reportableEntities = new List<IMemberReportable>();

			// Starts from the reportable entities found under the parts, then adds each part's own
			// application data through AddUnique when it is reportable.
			EntityCollection entities = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, typeof(IMemberReportable)).Select(e => e.Item1));

			foreach (DataContextPart part in allParts)
			{
				if (part.ApplicationData is IMemberReportable
					|| part.ApplicationData is IMemberReportable)
				{
					entities.AddUnique(part.ApplicationData as IEntity);
				}
			}

			// Keeps only the entities whose report type matches the requested one, in collection
			// order, which becomes the row order of the report.
			foreach (IMemberReportable entity in entities)
			{
				if (MemberMatchesReportType(memberProblemReportType, entity))
				{
					reportableEntities.Add(entity);
				}
			}

			return reportableEntities;
		}

		private string GetBuildingCode(IJob job, out string designMethod)
		{
			string buildingCode = job.EngineeringSetup.BuildingCode.ToString();
			designMethod = "";
			// The design method follows the code's name: a name starting with "NBCC" gives "LSD"
			// and every other name gives "ASD". The name itself is returned in both cases.
			if (job.EngineeringSetup.BuildingCode.ToString().Substring(0, 4) == "NBCC")
			{
				designMethod = "LSD";
				return buildingCode;
			}
			designMethod = "ASD";
			return buildingCode;
		}

		private string GetProgramDescription(IJob job)
		{
			BuildInfo buildInfo = new BuildInfo();

			// Example: brand A, secondary name B and MISHD 7 give "A B Version 7".
			return string.Format(@"{0} {1} Version {2}", SecurityChecker.LicensedBrandName, SecurityChecker.LicensedSecondaryName, buildInfo.MISHD);
		}

		private string GetApplicationVersionNumber()
		{
			// Each of these two getters makes its own BuildInfo and returns one value from it.
			BuildInfo buildInfo = new BuildInfo();

			return buildInfo.VersionNumber;
		}

		private string GetApplicationBuildNumber()
		{
			BuildInfo buildInfo = new BuildInfo();

			return buildInfo.BuildNumber;
		}

		private ReportTableCollection GetReportData(IJobPortalEx jobPortal, IMemberReportable reportableEntity, out PrimitiveBuffer buffer)
		{
			// The args carry the job and the engineering manager's debug-dump flag, and the same
			// args are used for the tables and the drawings.
			MemberReportArgs args = new MemberReportArgs(jobPortal.Job, jobPortal.Managers.ManagerEngineeringProcess.DebugDumpOn());

			ReportTableCollection collection = reportableEntity.GetMemberReportData(reportableEntity.ID.ToString(), args);

			MultiMap<IEntity, ReportMetafileData> metafileDataPerEntity = ReportGenerator.GetEntitiesMemberReportMetafileData(reportableEntity, args);

			// The drawing buffers are adjusted before one is picked, so the row gets the modified
			// buffer.
			ReportGenerator.LateModifyDrawingBuffer(metafileDataPerEntity, jobPortal);
			buffer = null;

			// Only the first metafile entry for this entity is used; further entries are ignored.
			foreach (ReportMetafileData data in metafileDataPerEntity.GetValues(reportableEntity))
			{
				buffer = data.DrawingBuffer;
				break;
			}

			if (buffer == null)
			{
				buffer = new PrimitiveBuffer();
			}

			return collection;
		}

		/// <summary>
		/// Maps the member's report type to its report name and compares it with the requested type
		/// by exact, case-sensitive equality. Enum values not listed map to "unknown", which
		/// matches only a request for that exact text.
		/// </summary>
		private bool MemberMatchesReportType(string reportType, IMemberReportable member)
		{
			string memberProblemReportType = "";
			switch (member.MemberProblemReportType)
			{
				case MemberProblemReportType.Horizontal:
					memberProblemReportType = "HorizontalMemberReport";
					break;
				case MemberProblemReportType.Sloped:
					memberProblemReportType = "SlopedMemberReport";
					break;
				case MemberProblemReportType.Vertical:
					memberProblemReportType = "VerticalMemberReport";
					break;
				case MemberProblemReportType.Wall:
					memberProblemReportType = "WallMemberReport";
					break;
				case MemberProblemReportType.Header:
					memberProblemReportType = "HeaderMemberReport";
					break;
				default:
					memberProblemReportType = "unknown";
					break;
			}

			return reportType.Equals(memberProblemReportType);
		}

		/// <summary>
		/// Appends a row to the table and copies a fixed set of member-wide fields from the given
		/// row as they are at this moment. Later changes to the source do not reach the copy.
		/// Fields outside this list stay at their defaults, among them HideSlopedInfo,
		/// HeightAboveGround, the floor container loads, the wall and design-result fields and most
		/// IBC wind fields.
		/// </summary>
		private MemberProblemRow CreateRow(MemberProblemTable table, MemberProblemRow memberProblemRow)
		{
			MemberProblemRow row = new MemberProblemRow();
			table.Add(row);

			row.MemberCutLength = memberProblemRow.MemberCutLength;
			row.MemberLabel = memberProblemRow.MemberLabel;
			row.DesignTag = memberProblemRow.DesignTag;
			row.Disclaimer6 = memberProblemRow.Disclaimer6;
			row.Disclaimer7 = memberProblemRow.Disclaimer7;
			row.LoadDescription = memberProblemRow.LoadDescription;
			row.MaterialName = memberProblemRow.MaterialName;
			row.Pitch = memberProblemRow.Pitch;
			row.Ply = memberProblemRow.Ply;
			row.StrongAccessDepth = memberProblemRow.StrongAccessDepth;
			row.WeakAccessDepth = memberProblemRow.WeakAccessDepth;
			row.MemberSpacing = memberProblemRow.MemberSpacing;
			row.DesignStatus = memberProblemRow.DesignStatus;
			row.DesignStatusDescription = memberProblemRow.DesignStatusDescription;
			row.BuildingCode = memberProblemRow.BuildingCode;
			row.DesignMethod = memberProblemRow.DesignMethod;
			row.UseDescription = memberProblemRow.UseDescription;
			row.ProgramDescription = memberProblemRow.ProgramDescription;
			row.ApplicationVersionNumber = memberProblemRow.ApplicationVersionNumber;
			row.ApplicationBuildNumber = memberProblemRow.ApplicationBuildNumber;
			row.ImageData = memberProblemRow.ImageData;
			row.UsedDesignEngine = memberProblemRow.UsedDesignEngine;
			row.BuildNumber = memberProblemRow.BuildNumber;
			row.DesignEngineKey = memberProblemRow.DesignEngineKey;
			row.System_AtticCeilingDeadLoad = memberProblemRow.System_AtticCeilingDeadLoad;
			row.System_AtticFloorDeadLoad = memberProblemRow.System_AtticFloorDeadLoad;
			row.System_AtticFloorLiveLoad = memberProblemRow.System_AtticFloorLiveLoad;
			row.System_AtticWallDeadLoad = memberProblemRow.System_AtticWallDeadLoad;
			row.System_CeilingPlaneDeadLoad = memberProblemRow.System_CeilingPlaneDeadLoad;
			row.System_CeilingPlaneLiveLoad = memberProblemRow.System_CeilingPlaneLiveLoad;
			row.System_FloorLiveLoad = memberProblemRow.System_FloorLiveLoad;
			row.System_FloorTopChordDeadLoad = memberProblemRow.System_FloorTopChordDeadLoad;
			row.System_FloorTrussBottomChordDeadLoad = memberProblemRow.System_FloorTrussBottomChordDeadLoad;
			row.System_GroundSnowLoad = memberProblemRow.System_GroundSnowLoad;
			row.System_RoofPlaneDeadLoad = memberProblemRow.System_RoofPlaneDeadLoad;
			row.System_RoofPlaneLiveLoad = memberProblemRow.System_RoofPlaneLiveLoad;
			row.Decking = memberProblemRow.Decking;
			row.DeckingThickness = memberProblemRow.DeckingThickness;
			row.Ceiling = memberProblemRow.Ceiling;
			row.CeilingThickness = memberProblemRow.CeilingThickness;
			row.Blocking = memberProblemRow.Blocking;
			row.RowsOfBlocking = memberProblemRow.RowsOfBlocking;
			row.Strapping = memberProblemRow.Strapping;
			row.RowsOfStrapping = memberProblemRow.RowsOfStrapping;
			row.DeckingAttachment = memberProblemRow.DeckingAttachment;
			row.ProductWeight = memberProblemRow.ProductWeight;
			row.CalcID = memberProblemRow.CalcID;
			row.EntityTypeName = memberProblemRow.EntityTypeName;
			row.SpecifiedSnowLoad = memberProblemRow.SpecifiedSnowLoad;
			row.ReferenceVelocityPressure = memberProblemRow.ReferenceVelocityPressure;
			row.OpeningCondition = memberProblemRow.OpeningCondition;
			row.TypeOfTerrain = memberProblemRow.TypeOfTerrain;
			row.HeightOfGround = memberProblemRow.HeightOfGround;
			row.ImportanceCategory = memberProblemRow.ImportanceCategory;
			row.BuildingCodePartNumber = memberProblemRow.BuildingCodePartNumber;
			row.ImportanceFactor = memberProblemRow.ImportanceFactor;
			row.WindSpeed = memberProblemRow.WindSpeed;
			row.ExposureCategory = memberProblemRow.ExposureCategory;
			row.EnclosureClassification = memberProblemRow.EnclosureClassification;
			row.SupportingMemberControlReaction = memberProblemRow.SupportingMemberControlReaction;
			row.RowContainsPlyToPlyImageInformation = memberProblemRow.RowContainsPlyToPlyImageInformation;
			row.PlyToPlyImageString = memberProblemRow.PlyToPlyImageString;
			return row;
		}

		/// <summary>
		/// Appends a row copied from rowToCopy and fills its support columns with fixed values. The
		/// negative reaction, its combination factors and its load duration factor get 1. The
		/// combination names get "-", SupportPass comes from the source row, and the other support
		/// numbers get -1.
		/// </summary>
		private void CreateSupportNodeDummyRow(MemberProblemTable table, MemberProblemRow rowToCopy)
		{
			var row = CreateRow(table, rowToCopy);
			row.SupportBearingLengthRequired = -1;
			row.SupportControlBearingLength = -1;
			row.SupportControlCrushingStress = -1;
			row.SupportControlReactionWebStiffener = -1;
			row.SupportDesignCrushingStress = -1;
			row.SupportDesignReactionNegControllingCombinationName = "-";
			row.SupportDesignReactionNegControllingCombinationNameSpecific = "-";
			row.SupportDesignReactionNegLoadDurationFactor = 1;
			row.SupportDesignReactionPosControllingCombinationName = "-";
			row.SupportDesignReactionPosControllingCombinationNameSpecific = "-";
			row.SupportDesignReactionPosLoadDurationFactor = -1;
			row.SupportLocation = -1;
			row.SupportPass = rowToCopy.SupportPass;
			row.SupportRequiredBearingLengthWithWebStiffener = -1;
			row.SupportDesignReactionNegCombinationFloorLiveLoad = 1;
			row.SupportDesignReactionNegCombinationRoofLiveLoad = 1;
			row.SupportDesignReactionNegCombinationSnowLoad = 1;
			row.SupportDesignReactionNegCombinationDeadLoad = 1;
			row.SupportControlReactionNeg = 1;
			row.SupportDesignReactionNegative = 1;
			row.SupportControlReactionPos = -1;
			row.SupportDesignReactionPositive = -1;
			row.SupportDesignReactionPosCombinationFloorLiveLoad = -1;
			row.SupportDesignReactionPosCombinationRoofLiveLoad = -1;
			row.SupportDesignReactionPosCombinationSnowLoad = -1;
			row.SupportDesignReactionPosCombinationDeadLoad = -1;
		}

		/// <summary>
		/// Converts a start and end pair and a negative pair as line loads or point forces. A zero
		/// end copies its converted start unless the type is "Tapered". Example: start 50 and end 0
		/// of a uniform load give 50 and 50; with "Tapered" they give 50 and 0.
		/// </summary>
		private void ConvertToSuite(string type, bool isLineLoad, float internalStartLoad, float internalEndLoad, float internalNegativeStartLoad, float internalNegativeEndLoad, out float convertedStartLoad, out float convertedEndLoad, out float convertedNegativeStartLoad, out float convertedNegativeEndLoad)
		{
			convertedStartLoad = isLineLoad ? this.units.LineLoadToSuite(internalStartLoad) : units.ConcentratedLoadToSuite(internalStartLoad);
			if (internalEndLoad == 0 && !type.Equals("Tapered"))
			{
				convertedEndLoad = convertedStartLoad;
			}
			else
			{
				convertedEndLoad = isLineLoad ? this.units.LineLoadToSuite(internalEndLoad) : units.ConcentratedLoadToSuite(internalEndLoad);
			}

			convertedNegativeStartLoad = isLineLoad ? this.units.LineLoadToSuite(internalNegativeStartLoad) : units.ConcentratedLoadToSuite(internalNegativeStartLoad);
			if (internalNegativeEndLoad == 0 && !type.Equals("Tapered"))
			{
				convertedNegativeEndLoad = convertedNegativeStartLoad;
			}
			else
			{
				convertedNegativeEndLoad = isLineLoad ? this.units.LineLoadToSuite(internalNegativeEndLoad) : units.ConcentratedLoadToSuite(internalNegativeEndLoad);
			}
		}

		/// <summary>
		/// Both flags are reset first. The first ref flag is set when an ID contains "++&gt;" and
		/// the second when one contains "==&gt;", and the scan stops as soon as both are set.
		/// </summary>
		private void HasSecondarySupports(List<IConsolidatedSupport> supports, ref bool hasCombinedSupports, ref bool hasLongSupports)
		{
			hasCombinedSupports = false;
			hasLongSupports = false;
			foreach (IConsolidatedSupport support in supports)
			{
				if (support.SupportIDString.Contains("==>"))
				{
					hasLongSupports = true;
				}
				if (support.SupportIDString.Contains("++>"))
				{
					hasCombinedSupports = true;
				}

				if (hasLongSupports && hasCombinedSupports)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Removes every support lying strictly inside the given range; matches are collected first
		/// because foreach rejects a list changed during enumeration. Example: for 10 to 20, a
		/// support from 12 to 18 is removed, while one from 10 to 15 stays because its start is not
		/// greater than 10.
		/// </summary>
		private void RemoveCorrespondingLongSupports(ref List<IConsolidatedSupport> supports, float supportStart, float supportEnd)
		{
			List<IConsolidatedSupport> supportsToRemove = new List<IConsolidatedSupport>();
			foreach (var member in supports)
			{
				if (supportStart < member.StartLocation && supportEnd > member.EndLocation)
				{
					supportsToRemove.Add(member);
				}
			}
			foreach (var support in supportsToRemove)
			{
				supports.Remove(support);
			}
		}


		private string DetermineFormatting(string type, bool isLineLoad, float startForce, float endForce, float negativeStartForce, float negativeEndForce, out bool isTapered)
		{
			string formattingResult = "";

			float tolerance = 0.0001f;
			// A load counts as tapered only for type "Tapered" and only when the start and end of
			// either the positive or the negative pair differ by more than the tolerance.
			isTapered = type.Equals("Tapered") && ((Math.Abs(startForce - endForce) > tolerance) || (Math.Abs(negativeStartForce - negativeEndForce) > tolerance));
			if (!isTapered)
			{
				// Untapered loads are classed by the start values alone. A negative positive-slot
				// value, or nonzero values in both slots, falls through to the dual keywords; for
				// example, start 40 with negative start -10 gives "DualLineForceComponent" for a
				// line load.
				if (startForce == 0 && negativeStartForce == 0)
				{
					formattingResult = "Empty";
				}
				else if (startForce > 0 && negativeStartForce == 0)
				{
					formattingResult = isLineLoad ? "PositiveLine" : "SinglePositive";
				}
				else if (startForce == 0 && negativeStartForce < 0)
				{
					formattingResult = isLineLoad ? "NegativeLine" : "SingleNegative";
				}
				else
				{
					formattingResult = isLineLoad ? "DualLineForceComponent" : "DualPointForceComponent";
				}
			}
			else // isTapered
			{
				// A tapered load is classed by which pairs change. Example: start 10 and end 20
				// with a negative pair of 0 and 0 give "PositiveLine". A pair whose difference is
				// exactly the tolerance fits no branch and leaves the result empty.
				if (Math.Abs(startForce - endForce) > tolerance && Math.Abs(negativeStartForce - negativeEndForce) > tolerance)
				{
					// Positive and negative load were both tapering
					formattingResult = "DualLineForceComponent";
				}
				else if (Math.Abs(startForce - endForce) > tolerance && Math.Abs(negativeStartForce - negativeEndForce) < tolerance)
				{
					// Only positive load was tapering
					formattingResult = "PositiveLine";
				}
				else if (Math.Abs(startForce - endForce) < tolerance && Math.Abs(negativeStartForce - negativeEndForce) > tolerance)
				{
					// Only negative load was tapering
					formattingResult = "NegativeLine";
				}
			}
			return formattingResult;
		}

		/// <summary>
		/// Adds one image row per region that has a fastener solution, marked as a zone design.
		/// </summary>
		private void AddRowsForZoneBasedPlyToPlyImages(IEnumerable<FastenerRegion> regions, MemberProblemRow memberProblemRow, MemberProblemTable memberProblemTable, int plies)
		{
			// In dual solution, we need to create 1 image for each region. 
			foreach (FastenerRegion region in regions)
			{
				FastenerDesignSolution designSolution = region.FastenerSolution;
				if (designSolution?.Fastener != null)
				{
					// The Jasper PlyToPly images are not drawn in a way to correctly allow for multiple colors
					// to be used for zone. So we need to encode the zone andle into the
					// image name to get the right image for the solution. Examples are 1 row 2 nails adn 3 rows 1 nails.

					string pattern = string.Empty;
					// The image name encodes rows, then "R", then a fastener code. Two plies
					// always use "1F", while more plies use "2F" for a two-inch fastener and "1F"
					// otherwise. Fewer than two plies give no pattern and no row. Example: 3 rows,
					// 3 plies and a two-inch fastener give "3R2F" and the image PlyToPly_3R2F.png.
					if (plies == 2)
					{
						pattern = designSolution.Rows.ToString() + "R1F";
					}
					else if (plies > 2)
					{
						StringBuilder stringBuilder = new StringBuilder();
						stringBuilder.Append(designSolution.Rows.ToString());
						stringBuilder.Append("R");
						stringBuilder.Append(designSolution.Fastener.TypeFastener == PreferredFastener.TwoInch ? "2F" : "1F");
						pattern = stringBuilder.ToString();
					}

					if (!string.IsNullOrEmpty(pattern))
					{
						var tempMemberProblemTableRow = this.CreateRow(memberProblemTable, memberProblemRow);
						tempMemberProblemTableRow.RowContainsProductDesignNotes = true;
						tempMemberProblemTableRow.RowContainsPlyToPlyImageInformation = true;
						tempMemberProblemTableRow.PlyToPlyLoadDesignType = "Zone";
						tempMemberProblemTableRow.PlyToPlyImageString = @"..\Data\Reports\Ply to Ply\PlyToPly_";
						tempMemberProblemTableRow.PlyToPlyImageString += pattern + ".png";
					}
				}
			}
		}

		private void AddRowsForPointBasedPlyToPlySolutions(IProductDesignSolution pointBasedPlyToPlySolution, MemberProblemRow memberProblemRow, MemberProblemTable memberProblemTable)
		{
			// When GeneralSolutions is empty, no lower capacity bound applies. This path can be
			// reached when only ConcentratedSideLoads has entries.
			float leastGeneralSolutionCapacity = pointBasedPlyToPlySolution.PlyToPlySolution.GeneralSolutions.Any()
				? pointBasedPlyToPlySolution.PlyToPlySolution.GeneralSolutions.Min(x => x.Capacity)
				: float.MinValue;
			// Each loop fills the current row and then appends the next one. The header row
			// therefore carries the first solution, and one more copied row follows the last
			// solution of each loop.
			var tempMemberProblemTableRow = this.CreateRow(memberProblemTable, memberProblemRow);
			tempMemberProblemTableRow.PlyToPlySolutionTypeHeader = ReportStrings.Text(ReportStrings.ID.PLY_TO_PLY_NORMAL_GENERAL);
			tempMemberProblemTableRow.RowContainsPlyToPlyImageInformation = true;
			foreach (var solution in pointBasedPlyToPlySolution.PlyToPlySolution.GeneralSolutions)
			{
				tempMemberProblemTableRow.PlyToPlyLoadDesignType = "Point";
				tempMemberProblemTableRow.RowContainsPlyToPlyImageInformation = true;
				tempMemberProblemTableRow.PlyToPlyImageString = @".\Boise\Images\Connections\" + solution.PatternInfo.Name;

				var designSolutionNotes = new StringBuilder();

				// Each connection solution has a "FastenerInfo" component (the SPR) and a "PatternInfo" component (the actual array of nails)
				solution.FastenerInfo.Notes.ToList().ForEach(fastenerNote => designSolutionNotes.AppendLine(fastenerNote.TrimEnd()));
				solution.PatternInfo.Notes.ToList().ForEach(patternInfoNote => designSolutionNotes.AppendLine(patternInfoNote.TrimEnd()));
				tempMemberProblemTableRow.PlyToPlyPointLoadNotes = designSolutionNotes.ToString();
				tempMemberProblemTableRow = this.CreateRow(memberProblemTable, memberProblemRow);
			}

			var concentratedLoadHeaderRow = this.CreateRow(memberProblemTable, memberProblemRow);
			concentratedLoadHeaderRow.PlyToPlySolutionTypeHeader = ReportStrings.Text(ReportStrings.ID.PLY_TO_PLY_CONCENTRATED_SIDE_LOAD);
			concentratedLoadHeaderRow.RowContainsPlyToPlyImageInformation = true;
			// Concentrated side-load rows follow the same scheme under their own header, with
			// images from the side-load connection folder.
			foreach (var range in pointBasedPlyToPlySolution.PlyToPlySolution.ConcentratedSideLoads.Where(
				i => i.Threshold > leastGeneralSolutionCapacity))
			{
				foreach (var solution in range.Solutions)
				{
					concentratedLoadHeaderRow.RowContainsPlyToPlyImageInformation = true;
					concentratedLoadHeaderRow.PlyToPlyImageString = @".\Boise\Images\Connections\SideLoadConnection\" + solution.PatternInfo.Name;
					concentratedLoadHeaderRow.PlyToPlyLoadDesignType = "Point";
					var designSolutionNotes = new StringBuilder();
					solution.FastenerInfo.Notes.ToList().ForEach(fastenerNote => designSolutionNotes.AppendLine(fastenerNote.TrimEnd()));
					solution.PatternInfo.Notes.ToList().ForEach(patternInfoNote => designSolutionNotes.AppendLine(patternInfoNote.TrimEnd()));
					concentratedLoadHeaderRow.PlyToPlyPointLoadNotes = designSolutionNotes.ToString();
					concentratedLoadHeaderRow = this.CreateRow(memberProblemTable, memberProblemRow);
				}
			}
		}
	}
}
