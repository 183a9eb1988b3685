/*
 * Builds the rows of a costing report for a single job: one row per counted wall material item,
 * plus rows for holdowns, shear panels, portals, stud ties, gang boxes, beams, posts and loose
 * members per bundle. DoQuery first collects walls and, when the parameters ask for them, beams
 * and posts. It then fills the bundleSheathing cache, which PopulateSheetMemberInformation reads
 * later, so that step must run before any sheet member is costed. The helper methods write each
 * row's material, area and price fields, and they share the units field, the lazily cached
 * CostType and the nested CostInformation, which turns a cost method and its quantities into a
 * member cost.
 */
using LormeNix.DisplayProperties;
using LormeNix.Globals.Resources;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Settings;
using LormeNix.Shared;
using LormeNix.Shared.MaterialFabricationTypes.ServiceInterfaces;
using LormeNix.Structure.Reporting.BasePanelDetails.DataSets.DataSet;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.Delnets.BasePanelDetails;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.PanelProperty;
using LormeNix.Structure.Reporting.Panel.PanelResources;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Properties;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Utilities;
using Daldaren.Entity;
using Daldaren.Entity.MaterialReporting;
using Daldaren.Entity.SheetZones;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Suite.Environment;
using Daldaren.Suite.MaterialFabricationTypes.DataObjects;
using Daldaren.Suite.PortalDesigner.DataObjects.Properties;
using Daldaren.SuiteHelpers;
using ServiceInterfaces;
using Shared.MaterialsManagement.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using WallMaterialGrouping.Mirrors.SignatureControl;
using DataSet = LormeNix.Structure.Reporting.DataSets.DataSet;


namespace LormeNix.Structure.Reporting.Panel.Costing
{
	/// <summary>
	/// Query class to extract data and populate a data table.
	/// </summary>
	public class CostingQuery : BasePanelQuery
	{
		/// <summary>
		/// Gets the reporting engine key.
		/// </summary>
		/// <value>
		/// The reporting engine key.
		/// </value>
		public override string ReportingEngineKey
		{
			// The report engine looks this query up by this key.
			get { return "Costing"; }
		}

		/// <summary>
		/// Holds the default unit converter until DoQuery replaces it with the current job's
		/// converter. Every helper that converts a distance or area reads this field, so it must be
		/// set before any row is filled.
		/// </summary>
		private Daldaren.Shared.Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;

		/// <summary>
		/// Preferred data context type when running a query.
		/// </summary>
		protected override IEnumerable<DataContextType> PreferredReportingType
		{
			get
			{
				// Only the single job context is offered.
				return new[] { DataContextType.SingleJob };
			}
		}

		/// <summary>
		/// Sheathing totals keyed first by bundle name and then by bundle unique ID. DoQuery
		/// rebuilds it on each run, and PopulateSheetMemberInformation indexes it directly, so a
		/// key pair that is not present throws KeyNotFoundException.
		/// </summary>
		private Dictionary<string, Dictionary<string, List<LormeNix.Structure.Reporting.Panel.Utils.SheathingInfo>>> bundleSheathing = new Dictionary<string, Dictionary<string, List<LormeNix.Structure.Reporting.Panel.Utils.SheathingInfo>>>();

		/// <summary>
		/// Need to eliminate columns that don't make sense for comparison.
		/// </summary>
		/// <param name="fieldName"></param>
		/// <param name="newJob"></param>
		/// <returns></returns>
		public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
		{
			// The blank row is used only so that nameof yields the exact property names to match
			// against fieldName. The newJob argument is not consulted.
			DataSet.CostingRow emptyRow = new DataSet.CostingRow();

			// Bundle IDs and wall GUIDs are skipped during comparison. Every other field is
			// compared.
			if (fieldName == nameof(emptyRow.BundleUniqueID) || fieldName == nameof(emptyRow.WallGUID))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Creates the table.
		/// </summary>
		/// <returns></returns>
		public override IReportingTable CreateTable()
		{
			DataSet.CostingTable costingTable = new DataSet.CostingTable();
			// Labor columns exist only when the labor parameter is set. DoQuery checks the same
			// parameter before it fills them, so the table shape and the row contents stay in
			// step.
			if (GeneralUtils.IncludeLaborWorkTypesParam(Parameters))
			{
				ManagementDataProvider.AddLaborColumns(costingTable);
			}
			return costingTable;
		}

		#region Queries

		/// <summary>
		/// Processes the data for the query and populates the dataTable
		/// </summary>
		/// <param name="dataTable">The Reporting table to populate.</param>
		/// <param name="allParts">Information about the reporting data context. Job and/or Panel</param>
		protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
		{
			DataSet.CostingTable costingTable = dataTable as DataSet.CostingTable;
			IJob curJob;
			string jobName;
			IJobPortalEx curJobPortal;
			// The job comes from the current environment, not from allParts. allParts only limits
			// which entities are gathered.
			JobUtils.GetJobInfo(out curJobPortal, out curJob, out jobName);
			// Switches unit conversion to the job's settings for every later report conversion in
			// this run.
			units = curJob.UnitConvert;

			var wallTypesString = GeneralUtils.WallTypesParam(Parameters);
			var includeBeamsBool = GeneralUtils.IncludeBeamsParam(Parameters);
			var includePostsBool = GeneralUtils.IncludePostsParam(Parameters);
			var includeLabor = GeneralUtils.IncludeLaborWorkTypesParam(Parameters);

			// Walls are always searched for. Beams and posts are added only when their parameters
			// are on, so otherwise curBeams and posts hold nothing and their loops do nothing.
			List<Type> entitiesToFind = new List<Type>();
			entitiesToFind.Add(typeof(IWoodWall));
			if (includeBeamsBool)
			{
				entitiesToFind.Add(typeof(IBeam));
			}
			if (includePostsBool)
			{
				entitiesToFind.Add(typeof(IPost));
			}

			var wallTypeEntities = JobUtils.GetEntitiesFromParent(allParts, wallTypesString, entitiesToFind.ToArray());

			var entityCollection = new EntityCollection(wallTypeEntities.Select(e => e.Item1));
			var curWalls = entityCollection.GetAllEntitiesOfType(typeof(IWoodWall)) as EntityCollection;
			var curBeams = entityCollection.GetAllEntitiesOfType(typeof(IBeam)) as EntityCollection;
			var posts = entityCollection.GetAllEntitiesOfType(typeof(IPost)) as EntityCollection;

			// These stay null unless labor is requested. They are only read inside includeLabor
			// checks.
			Dictionary<Guid, List<object>> wallsLaborProps = null;
			Dictionary<Guid, List<object>> beamsLaborProps = null;
			Dictionary<Guid, List<object>> postsLaborProps = null;
			if (includeLabor)
			{
				wallsLaborProps = ManagementDataProvider.GetLaborDataForEntities(curWalls);
				beamsLaborProps = ManagementDataProvider.GetLaborDataForEntities(curBeams);
				postsLaborProps = ManagementDataProvider.GetLaborDataForEntities(posts);
			}

			bool groupByBundle = GeneralUtils.GroupByBundleParam(Parameters);
			// Must run before the wall loop. Sheet members look up their sheathing totals in this
			// cache, using bundle keys when grouping by bundle and "<None>" otherwise.
			bundleSheathing = WallUtils.PopulateSheathingInfo(new EntityCollection(curWalls), new EntityCollection(curBeams), groupByBundle, CostType);
			var roundingSettings = WallUtils.GetRoundingSettings(curJob);

			// Collects walls by bundle unique ID for the loose member pass at the end. A list is
			// created on the first wall of each bundle, so every list holds at least one wall.
			Dictionary<string, List<IWoodWall>> bundleWalls = new Dictionary<string, List<IWoodWall>>();
			foreach (IWoodWall wood in curWalls)
			{
				string bundleId;
				string bundleName = WallUtils.GetBundleName(wood, out bundleId);
				string mfBaseUnit = WallUtils.MFBaseUnitName(wood);
				string mfRefUnit = WallUtils.MFReferenceUnitName(wood);

				if (!bundleWalls.ContainsKey(bundleId))
				{
					bundleWalls.Add(bundleId, new List<IWoodWall>());
				}
				bundleWalls[bundleId].Add(wood);

				// Refreshes the consolidated list before it is read, so the counts below reflect
				// the wall's current members.
				wood.UpdateMaterialListItems();
				// Running total across this wall's items of each item's value times its quantity.
				// It ends up as the pricing quantity for board footage walls.
				float totalMemberCost = 0f;

				for (int i = 0; i < wood.MaterialListItems.Count; i++)
				{
					ConsolidatedMaterialListItem mli = wood.MaterialListItems[i];
					// Each material list item starts from a fresh row carrying the wall's shared
					// fields.
					DataSet.CostingRow newRow = GetPanelCostingRow(wood, jobName, bundleName, bundleId, mfBaseUnit, mfRefUnit);

					float thisMemberCost = 0f;
					// Resolves the list item back to its entity by ID. The search flag passed as
					// true lets the search go below the wall's direct children.
					IEntity entity = wood.Entities.FindChildEntity(mli.ID, true);

					// A member counts as a portal member when its parent is a portal, a beam
					// pocket flagged as part of a portal, or a header sitting in a portal.
					if (entity.Parent is IPortalComponent || (entity.Parent is Daldaren.Entity.BeamPocket && ((Daldaren.Entity.BeamPocket)entity.Parent).Properties.IsPartOfPortal) || (entity.Parent is IHeader && ((IHeader)entity.Parent).Parent is IPortalComponent))
					{
						newRow.IsPortalMember = true;
					}

					// The same test as for portals, for shear panel parents and headers inside
					// shear panels.
					if (entity.Parent is IShearPanelComponent || (entity.Parent is IHeader && ((IHeader)entity.Parent).Parent is IShearPanelComponent))
					{
						newRow.IsShearPanelMember = true;
					}

					MaterialSelectionBase costingMaterialSelection = null;
					float costingLength = 0f;
					// Wood members made of sheet or user-defined flat material are costed as
					// sheathing. Other wood members are costed by length, and loose wood members
					// get no material fields here.
					if (entity is IWoodWallMember) //any kind of wood member
					{
						IWoodWallMember mem = entity as IWoodWallMember;
						if (!mem.IsLooseMember)
						{
							MaterialSelectionBase m = mem.Properties.MaterialPicker;
							if (m.SelectedInstanceMaterial is ISheetMaterial || m.SelectedInstanceMaterial is IUserDefinedFlatMaterial)
							{
								// When not grouping by bundle, the sheathing cache is read under
								// the "<None>" keys.
								string bundle = groupByBundle ? bundleName : "<None>";
								string bundleUnqId = groupByBundle ? bundleId : "<None>";
								PopulateSheetMemberInformation(m, newRow, bundle, roundingSettings, bundleUnqId, curJob);
							}
							else
							{
								// The returned value is the member's nominal volume (board
								// footage), not a price. It is summed into totalMemberCost below.
								thisMemberCost += PopulateMemberInformation(entity as IWoodWallMember, newRow);
								costingMaterialSelection = mem.Properties.MaterialPicker;
								costingLength = mem.LongestLength();
							}
						}
					}
					else if (entity is ISheetMember)
					{
						string bundle = groupByBundle ? bundleName : "<None>";
						string bundleUnqId = groupByBundle ? bundleId : "<None>";
						PopulateSheetMemberInformation((entity as ISheetMember).MaterialSelection, newRow, bundle, roundingSettings, bundleUnqId, curJob);
					}
					else if (entity is IStripBraceMember)
					{
						IStripBraceMember stripMem = entity as IStripBraceMember;
						// Sheet-class strip braces are costed either as sheathing or by strip
						// length, depending on the material chosen. Other strip braces are costed
						// as metal bracing.
						if (stripMem.Properties.MaterialClass == StripBracingProperties.BraceMaterialClass.Sheet)
						{
							MaterialSelectionBase m = stripMem.Properties.StripMaterialSelector;
							if (m.SelectedInstanceMaterial is ISheetMaterial || m.SelectedInstanceMaterial is IUserDefinedFlatMaterial)
							{
								string bundle = groupByBundle ? bundleName : "<None>";
								string bundleUnqId = groupByBundle ? bundleId : "<None>";
								PopulateSheetMemberInformation(m, newRow, bundle, roundingSettings, bundleUnqId, curJob);
							}
							else
							{
								thisMemberCost += PopulateMemberInformation(stripMem.Properties.StripMaterialSelector, stripMem.GetStripLength(), newRow, curJob);
								costingMaterialSelection = m;
								costingLength = stripMem.GetStripLength();
							}
						}
						else
						{
							PopulateBracingMemberInformation(stripMem, newRow);
						}
					}

					// Extra material details are added only for members costed by length whose
					// length exceeds the distance tolerance. Sheathing, metal bracing and
					// zero-length members skip this.
					if (costingMaterialSelection != null && costingLength > Daldaren.Shared.Units.ToleranceDistance)
					{
						WallUtils.PopulateMaterialInfo(newRow, costingLength, wood, costingMaterialSelection, wood.ContainingJob);
					}

					// Example: an item returning 4 with quantity 3, followed by one returning 2
					// with quantity 1, leaves totalMemberCost at 4×3 + 2×1 = 14.
					totalMemberCost += thisMemberCost * mli.quantity;

					if (includeLabor)
					{
						ManagementDataProvider.PopulateLaborColumns(newRow, wood.ID, wallsLaborProps);
					}

					//add row quantity times
					for (int j = 0; j < mli.quantity; j++)
					{
						DataSet.CostingRow rowCopy = new DataSet.CostingRow(newRow);
						if (includeLabor)
						{
							ManagementDataProvider.CopyLaborRowInformation(rowCopy, newRow);
						}

						//Sheathing Fasteners
						if (i == wood.MaterialListItems.Count - 1 && j == mli.quantity - 1)
						{
							float workLength = 0f;
							WallUtils.AddSheathingFastenerCostingInfo(wood, rowCopy, costingTable, CostType);

							// For board footage walls the accumulated nominal volume is priced.
							// Example: a total of 14 with Labor of 0.5 gives a WallTotalCost of 7.
							// Other walls price their wall length instead.
							if (wood.Properties.PricingMethod == PricingMethod.BoardFootage)
							{
								workLength = totalMemberCost;
								rowCopy.WallTotalCost = totalMemberCost * wood.Properties.Labor;
							}
							else
							{
								workLength = (wood as CommonWall).WallLength;
								rowCopy.WallTotalCost = workLength * wood.Properties.Labor;
							}

							rowCopy.WallLength = ConvertUtils.ConvertDistanceToReportInternal(units, workLength);
						}

						costingTable.Add(rowCopy);
					}
				}


				//Check for boundary components (holdowns, shear panels, studties, gangboxes)

				//holdowns
				foreach (IWoodWallComponent comp in wood.Entities.Filter(false, typeof(IWoodWallComponent)))
				{
					var compAsHoldownExt = comp as IHoldownExternalComponent;
					if (compAsHoldownExt == null)
					{
						continue;
					}

					HoldownComponentProperties hprops = compAsHoldownExt.HoldownExternalComponentProperties;

					foreach (IHoldownEntity holdown in comp.Entities.Filter(true, typeof(IHoldownEntity)))
					{
						HoldownProperties hdProps = holdown.Properties;

						var newRow = GetPanelCostingRow(wood, jobName, bundleName, bundleId, mfBaseUnit, mfRefUnit);
						PopulateHoldownInformation(hprops, hdProps, holdown.ContainingJob, newRow);

						costingTable.Add(newRow);
					}
				}

				//shearpanels
				foreach (var comp in wood.Entities.Filter(false, typeof(IShearPanelComponent)))
				{
					var newRow = GetPanelCostingRow(wood, jobName, bundleName, bundleId, mfBaseUnit, mfRefUnit);
					PopulateShearPanelInformation(comp as IShearPanelComponent, newRow);
					costingTable.Add(newRow);
				}

				//portals
				foreach (var comp in wood.Entities.Filter(false, typeof(IPortalComponent)))
				{
					var newRow = GetPanelCostingRow(wood, jobName, bundleName, bundleId, mfBaseUnit, mfRefUnit);
					PopulatePortalInformation(comp as IPortalComponent, newRow);
					costingTable.Add(newRow);
				}

				//studties
				foreach (var comp in wood.Entities.Filter(false, typeof(IStudTieComponent)))
				{
					var studTies = (IStudTieComponent)comp;
					// Stud tie components with no entities add nothing.
					if (!studTies.Entities.Any())
					{
						continue;
					}

					// System-generated ties are counted into top and bottom groups, with at most
					// one row per group that has a count. Manual ties get one row per
					// IStudTieMember.
					if (studTies.SystemGenerated)
					{
						int topCount;
						int bottomCount;
						string topLabel;
						string bottomLabel;
						WallUtils.GetTopBottomStudTieCountsByName(studTies.Entities, out topCount, out bottomCount, out topLabel, out bottomLabel);

						if (topCount > 0)
						{
							var newRow = GetPanelCostingRow(wood, jobName, bundleName, bundleId, mfBaseUnit, mfRefUnit);
							WallUtils.AddAutoStudTieInfo(wood.Properties.AutoStudTieProps, topCount, StudTieProperties.ZLocationReference.Top, newRow, wood.ContainingJob, CostType, bottomLabel);
							costingTable.Add(newRow);
						}
						if (bottomCount > 0)
						{
							var newRow = GetPanelCostingRow(wood, jobName, bundleName, bundleId, mfBaseUnit, mfRefUnit);
							WallUtils.AddAutoStudTieInfo(wood.Properties.AutoStudTieProps, bottomCount, StudTieProperties.ZLocationReference.BottomOfStud, newRow, wood.ContainingJob, CostType, topLabel);
							costingTable.Add(newRow);
						}
					}
					else
					{
						var manualStuds = studTies.Entities.Filter(false, typeof(IStudTieMember));
						for (int i = 0; i < manualStuds.Count(); i++)
						{
							var newRow = GetPanelCostingRow(wood, jobName, bundleName, bundleId, mfBaseUnit, mfRefUnit);

							WallUtils.AddManualStudTieInfo(((IStudTieMember)manualStuds.ElementAtOrDefault(i)).Properties, newRow, wood.ContainingJob, CostType);
							costingTable.Add(newRow);
						}
					}
				}

				//gangboxes
				foreach (var comp in wood.Entities.Filter(false, typeof(IGangBoxComponent)))
				{
					var gangBox = (IGangBoxComponent)comp;
					// Only the first entity inside a gang box component is read, and only attached
					// gang boxes are costed.
					var gb = (IGangBox)gangBox.Entities.FirstOrDefault();

					if (gb.Properties.Attached)
					{
						var costInfo = WallUtils.GetInventoryCost(gb.Properties.GangBoxMaterialList, gb.ContainingJob, costType);

						var newRow = GetPanelCostingRow(wood, jobName, bundleName, bundleId, mfBaseUnit, mfRefUnit);
						newRow.IsReceptacle = true;
						newRow.PriceEach = costInfo.ItemCost;
						WallUtils.AddReceptacleInfo(gangBox, newRow, costType);
						costingTable.Add(newRow);
					}
				}
			}

			//add beams
			foreach (IBeam beam in curBeams)
			{
				//Compound members
				var compoundMems = (beam as IEntityContainer).Entities.Filter(false, typeof(Daldaren.Member.ICustomLinearMember));
				foreach (Daldaren.Member.ICustomLinearMember compMem in compoundMems)
				{
					var newRow = new DataSet.CostingRow();
					newRow.JobName = jobName;
					newRow.WallName = beam.EntityName;
					newRow.WallGUID = beam.ID.ToString();
					newRow.WallLevelName = beam.ContainingLevel.EntityName;
					newRow.BundleName = "<None>";
					newRow.BundleUniqueID = "<None>";
					newRow.MFBaseUnit = WallUtils.MFBaseUnitName(beam);
					newRow.MFRefUnit = WallUtils.MFReferenceUnitName(beam);

					var matBase = compMem.Material;
					if (matBase.SelectedInstanceMaterial is ISheetMaterial || matBase.SelectedInstanceMaterial is IUserDefinedFlatMaterial)
					{
						PopulateSheetMemberInformation(matBase, newRow, "<None>", roundingSettings, "<None>", curJob);
					}
					else
					{
						PopulateMemberInformation(compMem.Material, compMem.Length, newRow, curJob, compMem.IsLoose);
					}

					if (includeLabor)
					{
						ManagementDataProvider.PopulateLaborColumns(newRow, beam.ID, beamsLaborProps);
					}

					costingTable.Add(newRow);
				}

				// The beam's own material row is skipped for angle and strap material and for
				// steel beams.
				if (beam.Properties.Material.SelectedInventoryMaterial.MaterialType != MaterialType.AngleAndStrap && beam.Properties.MaterialType != BeamBuildType.Steel)
				{
					var newRow = new DataSet.CostingRow();
					newRow.JobName = jobName;
					newRow.WallName = beam.EntityName;
					newRow.WallGUID = beam.ID.ToString();
					newRow.WallLevelName = beam.ContainingLevel.EntityName;
					newRow.BundleName = "<None>";
					newRow.BundleUniqueID = "<None>";
					newRow.MFBaseUnit = WallUtils.MFBaseUnitName(beam);
					newRow.MFRefUnit = WallUtils.MFReferenceUnitName(beam);

					PopulateMemberInformation(beam.Properties.Material, beam.GetLength(), newRow, curJob);

					if (includeLabor)
					{
						ManagementDataProvider.PopulateLaborColumns(newRow, beam.ID, beamsLaborProps);
					}

					// One copied row is requested from the table for each ply, and labor values
					// are copied onto each. newRow itself is not added to the table here.
					for (int i = 0; i < beam.Ply; i++)
					{
						var rowCopy = costingTable.GetNewCopiedRow(newRow) as DataSet.CostingRow;
						if (includeLabor)
						{
							ManagementDataProvider.CopyLaborRowInformation(rowCopy, newRow);
						}
					}
				}
			}

			//add posts
			foreach (IPost post in posts)
			{
				var newRow = new DataSet.CostingRow();
				newRow.JobName = jobName;
				newRow.WallName = post.EntityName;
				newRow.WallGUID = post.ID.ToString();
				newRow.WallLevelName = post.ContainingLevel.EntityName;
				newRow.BundleName = "<None>";
				newRow.BundleUniqueID = "<None>";
				newRow.MFBaseUnit = WallUtils.MFBaseUnitName(post);
				newRow.MFRefUnit = WallUtils.MFReferenceUnitName(post);

				// Posts that support C4 junction reporting also fill the corner filler and loose
				// fields.
				IC4JunctionReporting c4Post = post as IC4JunctionReporting;
				if (c4Post != null)
				{
					newRow.CornerFillerCurrentScheme = c4Post.CurrentScheme;
					newRow.CornerFillerMaterial = c4Post.C4JunctionMaterialSelection.MaterialSelectionName;
					newRow.CornerFillerTopHeight = c4Post.TopHeight;
					newRow.CornerFillerBottomHeight = c4Post.BottomHeight;
					newRow.CornerFillerLabel = c4Post.LabelText;
					newRow.LooseEntityName = c4Post.LooseEntityName;
					newRow.LooseMaterialName = c4Post.LooseMaterialName;
				}

				PopulateMemberInformation(post.GetMaterialData(curJob).materialSelection, post.CutLength, newRow, curJob);

				costingTable.Add(newRow);
			}

			bool includeWasteFactor = GeneralUtils.IncludeWasteFactorParam(Parameters);
			//loose members in a wall
			foreach (string bundleUnqId in bundleWalls.Keys)
			{
				var newRow = new DataSet.CostingRow();

				var walls = bundleWalls[bundleUnqId];
				var wall = walls[0];

				string uid;
				string bundleName = WallUtils.GetBundleName(wall, out uid);

				newRow.JobName = jobName;
				newRow.BundleName = bundleName;
				newRow.BundleUniqueID = uid;
				newRow.MFBaseUnit = WallUtils.MFBaseUnitName(wall);
				newRow.MFRefUnit = WallUtils.MFReferenceUnitName(wall);
				newRow.WallLevelName = wall.ContainingLevel.EntityName;

				WallUtils.AddLooseMemberInformation(walls, curJob, newRow, costingTable, includeWasteFactor, CostType);
				WallUtils.AddLooseFastenerInfo(walls, curJob, newRow, costingTable, CostType);
			}
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Read from the parameters on every access.
		/// </summary>
		private bool IncludeWasteFactor
		{
			get
			{
				return GeneralUtils.IncludeWasteFactorParam(Parameters);
			}
		}

		/// <summary>
		/// The costing type is read from the parameters on first access and then cached for the
		/// life of this instance. The flag lets a null result be cached as well.
		/// </summary>
		bool costInitialized = false;
		private CostingType? costType;
		private CostingType? CostType
		{
			get
			{
				if (!costInitialized)
				{
					costType = GeneralUtils.GetCostingType(Parameters);
					costInitialized = true;
				}
				return costType;
			}
		}

		/// <summary>
		/// Builds the row fields shared by every row of a wall. WallLength and WallTotalCost start
		/// at zero and are set only on the wall's final row in DoQuery.
		/// </summary>
		private DataSet.CostingRow GetPanelCostingRow(IWoodWall panel, string jobName, string bundleName, string bundleId, string mfBaseUnit, string mfRefUnit)
		{
			var newRow = new DataSet.CostingRow()
			{
				JobName = jobName,
				WallName = panel.EntityName,
				WallGUID = panel.ID.ToString(),
				WallTypeName = panel.Properties.Name,
				WallUnitCost = panel.Properties.Labor,
				WallPricingMethod = panel.Properties.PricingMethod == PricingMethod.BoardFootage ? " per B.F." : " per L.F.",
				WallLevelName = panel.ContainingLevel.EntityName,

				BundleName = bundleName,
				BundleUniqueID = bundleId,
				MFBaseUnit = mfBaseUnit,
				MFRefUnit = mfRefUnit,

				WallLength = 0f,
				WallTotalCost = 0f
			};

			return newRow;
		}

		private void PopulateBracingMemberInformation(IStripBraceMember stripMem, DataSet.CostingRow costingRow)
		{
			costingRow.IsMaterialStripBracing = true;
			costingRow.MaterialName = stripMem.StripMaterialName;
			// StripLength is stored in report units, and the linear cost below multiplies those
			// units.
			costingRow.StripLength = ConvertUtils.ConvertDistanceToReportInternal(units, stripMem.GetStripLength());

			InventoryCost metalBraceCost;
			// FTAO strapping is priced from its own selector and also adds FTAO details. Other
			// strips are priced from the metal brace selector.
			if (stripMem.Properties.IsFTAOStrapping)
			{
				metalBraceCost = WallUtils.GetInventoryCost(stripMem.Properties.StripFTAOMaterialSelector, stripMem.ContainingJob, CostType);
				WallUtils.AddFTAOMemberInfo(stripMem, costingRow);
			}
			else
			{
				metalBraceCost = WallUtils.GetInventoryCost(stripMem.Properties.MetalBraceMaterialSelector, stripMem.ContainingJob, CostType);
			}

			float metalBraceMaterialCost = 0f;
			if (metalBraceCost != null)
			{
				// Each and OverLength take the item cost as is. Linear methods multiply it by the
				// strip length, for example 12 × 0.25 = 3. Any other method, or no cost found,
				// leaves 0.
				switch (metalBraceCost.Method)
				{
					case CostMethod.Each:
					case CostMethod.OverLength:
						metalBraceMaterialCost = metalBraceCost.ItemCost;
						break;
					case CostMethod.Linear:
					case CostMethod.ManualLinear:
						metalBraceMaterialCost = costingRow.StripLength * metalBraceCost.ItemCost;
						break;
				}
			}

			costingRow.StripCost = metalBraceMaterialCost;
		}

		private void PopulateHoldownInformation(HoldownComponentProperties compProps, HoldownProperties entityProps, IJob containingJob, DataSet.CostingRow costingRow)
		{
			WallUtils.AddHoldownInfo(compProps, entityProps, costingRow, containingJob, null, CostType);
		}

		private void PopulateShearPanelInformation(IShearPanelComponent comp, DataSet.CostingRow costingRow)
		{
			costingRow.ShearComponentType = EnumDataExtractor.ExtractDisplayName(comp.Properties.HFPanelTypeSelection);
			costingRow.ShearModel = comp.Properties.PanelSelection.SelectedMaterialName;
			costingRow.ShearPlacementType = EnumDataExtractor.ExtractDisplayName(comp.Properties.Placement);
			costingRow.ShearFabricationType = EnumDataExtractor.ExtractDisplayName(comp.Properties.PanelMaterialFabricationType);
			costingRow.ShearStrappingAttachment = EnumDataExtractor.ExtractDisplayName(comp.Properties.StrappingAttachment);
			costingRow.ShearStrappingMaterial = comp.Properties.StrappingMaterial.SelectedMaterialName;
			costingRow.ShearCavityDirection = EnumDataExtractor.ExtractDisplayName(comp.Properties.CavityJustification);

			InventoryCost panelCost = WallUtils.GetInventoryCost(comp.Properties.PanelSelection, comp.ContainingJob, CostType);
			InventoryCost strapCost = WallUtils.GetInventoryCost(comp.Properties.StrappingMaterial, comp.ContainingJob, CostType);

			// A header is priced only for sandwich fabrication. A scratch row is used with
			// populateFields false, so only its member cost is read.
			float headerCost = 0f;
			if (comp.Properties.HeaderFabricationType == PanelMaterialFabricationType.Sandwich)
			{
				var headerMemberRow = new DataSet.CostingRow();
				PopulateMemberInformation((comp.Header as HeaderBase).MaterialSelection, comp.HeaderWidth, headerMemberRow, comp.ContainingJob, false, false);
				headerCost = headerMemberRow.WoodWallMemMaterialCost * comp.Header.Ply;
			}

			// Example: a panel cost of 100, a strap cost of 5 and a header cost of 8 with 2 plies
			// gives 100 + 2×5 + 8×2 = 126.
			costingRow.PriceEach = panelCost.ItemCost + (2 * strapCost.ItemCost) + headerCost;
		}

		private void PopulatePortalInformation(IPortalComponent comp, DataSet.CostingRow costingRow)
		{
			costingRow.PortalFabricationType = EnumDataExtractor.ExtractDisplayName(comp.Properties.PanelMaterialFabricationType);
			costingRow.PortalWallSide = EnumDataExtractor.ExtractDisplayName(comp.Properties.WallSide);
			costingRow.PortalLeftComponent = EnumDataExtractor.ExtractDisplayName(comp.Properties.LeftProperties.Component);
			costingRow.PortalLeftComponentPlacementType = EnumDataExtractor.ExtractDisplayName(comp.Properties.LeftProperties.Placement);
			costingRow.PortalRightComponent = EnumDataExtractor.ExtractDisplayName(comp.Properties.RightProperties.Component);
			costingRow.PortalRightComponentPlacementType = EnumDataExtractor.ExtractDisplayName(comp.Properties.RightProperties.Placement);

			costingRow.PortalHeaderMaterial = comp.Properties.HeaderSelection.SelectedMaterialName;
			costingRow.PortalHeaderMaterialPly = (int)comp.Properties.HeaderPlies;
			costingRow.PortalHeaderHeight = comp.Properties.HeaderHeight;

			costingRow.PortalLabel = comp.Label.Text;

			//cost
			float cost = 0f;

			//left
			var compPanelProps = comp.Properties.LeftProperties as PortalChildPanelProperties;
			if (compPanelProps != null)
			{
				costingRow.PortalLeftPanelModel = compPanelProps.ComponentSelection.SelectedMaterialName;
				costingRow.PortalLeftPanelStrappingAttachment = EnumDataExtractor.ExtractDisplayName(compPanelProps.CompStrappingAttachment);
				costingRow.PortalLeftPanelStrappingMaterial = compPanelProps.CompStrappingMaterial.SelectedMaterialName;

				float panelCost = WallUtils.GetInventoryCost(compPanelProps.ComponentSelection, comp.ContainingJob, CostType).ItemCost;
				float strapCost = WallUtils.GetInventoryCost(compPanelProps.CompStrappingMaterial, comp.ContainingJob, CostType).ItemCost;
				cost += panelCost + (2 * strapCost);
			}
			else
			{
				var compPostProps = comp.Properties.LeftProperties as PortalChildPostProperties;
				if (compPostProps != null)
				{
					costingRow.PortalLeftPostModel = compPostProps.ComponentSelection.SelectedMaterialName;
					costingRow.PortalLeftPostPlies = compPostProps.ComponentSelection.SelectedMaterialPly;

					float postCost = WallUtils.GetInventoryCost(compPostProps.ComponentSelection, comp.ContainingJob, CostType).ItemCost;
					cost += postCost;
				}
				else
				{
					var compBeamPocketProps = comp.Properties.LeftProperties as PortalChildBeamPocketProperties;
					if (compBeamPocketProps != null)
					{
						costingRow.PortalLeftBeamPocketTemplateName = compBeamPocketProps.TemplateName;

						// The left beam pocket is read from InternalEntities index 0. The count
						// check stops an out-of-range index when fewer entities exist.
						if (comp.InternalEntities.Count >= 1)
						{
							BeamPocket beamPocket = comp.InternalEntities[0] as BeamPocket;
							if (beamPocket != null)
							{
								cost += GetBeamPocketCost(beamPocket);
							}
						}
					}
				}
			}

			//right
			var rightCompPanelProps = comp.Properties.RightProperties as PortalChildPanelProperties;
			if (rightCompPanelProps != null)
			{
				costingRow.PortalRightPanelModel = rightCompPanelProps.ComponentSelection.SelectedMaterialName;
				costingRow.PortalRightPanelStrappingAttachment = EnumDataExtractor.ExtractDisplayName(rightCompPanelProps.CompStrappingAttachment);
				costingRow.PortalRightPanelStrappingMaterial = rightCompPanelProps.CompStrappingMaterial.SelectedMaterialName;

				float panelCost = WallUtils.GetInventoryCost(rightCompPanelProps.ComponentSelection, comp.ContainingJob, CostType).ItemCost;
				float strapCost = WallUtils.GetInventoryCost(rightCompPanelProps.CompStrappingMaterial, comp.ContainingJob, CostType).ItemCost;
				cost += panelCost + (2 * strapCost);
			}
			else
			{
				var rightCompPostProps = comp.Properties.RightProperties as PortalChildPostProperties;
				if (rightCompPostProps != null)
				{
					costingRow.PortalRightPostModel = rightCompPostProps.ComponentSelection.SelectedMaterialName;
					costingRow.PortalRightPostPlies = rightCompPostProps.ComponentSelection.SelectedMaterialPly;

					float postCost = WallUtils.GetInventoryCost(rightCompPostProps.ComponentSelection, comp.ContainingJob, CostType).ItemCost;
					cost += postCost;
				}
				else
				{
					var compBeamPocketProps = comp.Properties.RightProperties as PortalChildBeamPocketProperties;
					if (compBeamPocketProps != null)
					{
						costingRow.PortalRightBeamPocketTemplateName = compBeamPocketProps.TemplateName;

						// The right beam pocket is read from index 1, and only when at least two
						// internal entities exist.
						if (comp.InternalEntities.Count >= 2)
						{
							BeamPocket beamPocket = comp.InternalEntities[1] as BeamPocket;
							if (beamPocket != null)
							{
								cost += GetBeamPocketCost(beamPocket);
							}
						}
					}
				}
			}

			if (comp.Properties.IsLeftSupported)
			{
				costingRow.PortalLeftBeamPocketSupportTemplateName = comp.Properties.LeftSupportProperties.TemplateName;

				// The left support pocket is read from index 3, and the right one below from index
				// 4. Index 2 is not read in this method.
				if (comp.InternalEntities.Count >= 4)
				{
					BeamPocket beamPocket = comp.InternalEntities[3] as BeamPocket;
					if (beamPocket != null)
					{
						cost += GetBeamPocketCost(beamPocket);
					}
				}
			}

			if (comp.Properties.IsRightSupported)
			{
				costingRow.PortalRightBeamPocketSupportTemplateName = comp.Properties.RightSupportProperties.TemplateName;

				if (comp.InternalEntities.Count >= 5)
				{
					BeamPocket beamPocket = comp.InternalEntities[4] as BeamPocket;
					if (beamPocket != null)
					{
						cost += GetBeamPocketCost(beamPocket);
					}
				}
			}

			// Unlike shear panels, the portal header is always priced, as member cost times header
			// ply.
			var headerMemberRow = new DataSet.CostingRow();
			PopulateMemberInformation((comp.Header as HeaderBase).MaterialSelection, comp.HeaderWidth, headerMemberRow, comp.ContainingJob, false, false);
			float headerCost = headerMemberRow.WoodWallMemMaterialCost * comp.Header.Ply;
			cost += headerCost;

			costingRow.PriceEach = cost;
		}

		/// <summary>
		/// Sums the item cost of every wood wall member found in the pocket, one item cost per
		/// member, whatever its length or cost method.
		/// </summary>
		private float GetBeamPocketCost(BeamPocket beamPocket)
		{
			float allMemberCost = 0f;

			var allWalls =beamPocket.GetAllEntitiesOfType(typeof(IWoodWallMember), false);
			foreach (var opening in allWalls)
			{
				float memberCost = WallUtils.GetInventoryCost((opening as IWoodWallMember).Properties.MaterialPicker, beamPocket.ContainingJob, CostType).ItemCost;
				allMemberCost += memberCost;
			}

			return allMemberCost;
		}

		private void PopulateSheetMemberInformation(MaterialSelectionBase sheetMat, DataSet.CostingRow costingRow, string bundleName, LengthRoundingSettings roundingSettings, string bundleID, IJob curJob)
		{
			costingRow.IsMaterialSheathing = true;
            costingRow.MaterialName = sheetMat.SelectedMaterialName;

			var costInfo = WallUtils.GetInventoryCost(sheetMat, curJob, CostType);
			// Reads the totals cached at the start of DoQuery under the same bundle keys the
			// caller chose.
			var sheathingInfos = bundleSheathing[bundleName][bundleID];

			float sheathingCost = 0;

			LormeNix.Structure.Reporting.Panel.Utils.SheathingInfo sheathingInfo = null;
			// The first match wins. With a known cost, a match needs the same item cost, inventory
			// material name and suite cost method type. An entry with no cost of its own matches
			// on material name alone.
			foreach (var sheath in sheathingInfos)
			{
				if (costInfo != null)
				{
					if ((sheath.SheathingCost != null) && (sheath.SheathingCost.ItemCost == costInfo.ItemCost) && (sheath.SheathingName == sheetMat.SelectedInventoryMaterial.Name)
						&& (sheath.CostingMethodType == Daldaren.SuiteHelpers.Costing.GetSuiteCostMethod(sheetMat.MaterialSelection, curJob.FacilityAccessor).Type))
					{
						sheathingInfo = sheath;
						break;
					}
				}
				if (sheath.SheathingCost == null)
				{
					if (sheath.SheathingName.CompareTo(sheetMat.SelectedMaterialName) == 0)
					{
						sheathingInfo = sheath;
						break;
					}
				}
			}

			// Waste is added only when the waste factor parameter is on, using the full sheet area
			// and the job's rounding settings.
			float sheathingArea = IncludeWasteFactor ? WallUtils.AddSheathingWaste(sheathingInfo.TotalArea,
											  WallUtils.AreaOfFullSheet(sheetMat), roundingSettings) : sheathingInfo.TotalArea;
			costingRow.SheathingArea = ConvertUtils.ConvertDistanceToReportInternal(units, sheathingArea);
			costingRow.SheathingBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, sheathingInfo.TotalBoardFootage);
			if (costInfo != null)
			{
				var oneFullSheet = WallUtils.AreaOfFullSheet(sheetMat);
				var numSheets = WallUtils.CalculateNumberOfSheets(sheathingArea, oneFullSheet);
				costingRow.NumberOfSheets = numSheets;

				// Area pricing multiplies the converted area by the item cost. Each pricing
				// multiplies the sheet count, for example 7 sheets × 20 = 140. Other methods, or
				// no cost found, leave 0.
				switch (costInfo.Method)
				{
					case CostMethod.Area:
						sheathingCost = ConvertUtils.ConvertAreaToReportInternal(units, sheathingArea) * costInfo.ItemCost;
						break;
					case CostMethod.Each:
						sheathingCost = numSheets * costInfo.ItemCost;
						break;
				}
			}

			costingRow.SheathingCost = sheathingCost;
		}

		/// <summary>
		/// Costs a wood member at its longest length, using the member's own job.
		/// </summary>
		private float PopulateMemberInformation(IWoodWallMember mem, DataSet.CostingRow costingRow)
		{
			return PopulateMemberInformation(mem.Properties.MaterialPicker, mem.LongestLength(), costingRow, mem.ContainingJob);
		}
		private float PopulateMemberInformation(MaterialSelectionBase matBase, float length, DataSet.CostingRow costingRow, IJob curJob, bool isLoose = false, bool populateFields = true)
		{
			InventoryCost matCost;
			// Both calls set matCost through out, so the matCost used below is the one from the
			// second call.
			float nomBoardFootage = WallUtils.GetMemberBoardFootage(matBase, length, out matCost, curJob, CostType);
			float nomBoardFootageActualLength = WallUtils.GetMemberBoardFootage_ActualLength(matBase, length, out matCost, curJob, CostType);

			IMaterial material = matBase.SelectedInstanceMaterial;


			CostInformation costInfo;
			// With no inventory cost, the member is priced as Each at zero cost. With
			// OverLengthDefault, the member's own length replaces the inventory stock length.
			// Otherwise the inventory stock length, cost and method are used unchanged.
			if (matCost == null)
			{
				costInfo = new CostInformation(length, 0f, CostMethod.Each);
			}
			else if (matCost.OverLengthDefault)
			{
				costInfo = new CostInformation(length, matCost.ItemCost, matCost.Method);
			}
			else
			{
				costInfo = new CostInformation(matCost);
			}

			costInfo.ActualVolume = material.ActualWidth * material.ActualDepth * length / Daldaren.Shared.Units.TolInchToInternal;
			costInfo.NominalVolume = nomBoardFootage;

			// populateFields false lets callers get only WoodWallMemMaterialCost on a scratch row.
			// Loose members fill the Loose* columns and clear the wood member flag.
			if (populateFields)
			{
				if (isLoose)
				{
					costingRow.IsMaterialWoodWallMem = false;
					costingRow.RowContainsLooseInfo = true;
					costingRow.LooseMaterialName = matBase.SelectedMaterialName;
					costingRow.LooseActualLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, length);
					costingRow.LooseActualBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, costInfo.ActualVolume);
					costingRow.LooseBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, costInfo.NominalVolume);
					costingRow.LooseLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, costInfo.StockLength);
				}
				else
				{
					costingRow.IsMaterialWoodWallMem = true;
					costingRow.MaterialName = matBase.SelectedMaterialName;
					costingRow.MaterialActLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, length);
					costingRow.MaterialActBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, costInfo.ActualVolume);
					costingRow.MaterialNomLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, costInfo.StockLength);
					costingRow.MaterialNomBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, costInfo.NominalVolume);
					costingRow.MaterialNomBoardFootageActualLength = ConvertUtils.ConvertDistanceToReportInternal(units, nomBoardFootageActualLength);
				}
			}

			//Actually do the math
			costingRow.WoodWallMemMaterialCost = costInfo.GetMemberCost();

			// Returns nominal volume, not price. DoQuery sums it as the board footage quantity for
			// pricing.
			return costInfo.NominalVolume;
		}

		#endregion

		/// <summary>
		/// Cost figures of a single member used to work out its material cost.
		/// </summary>
		internal class CostInformation
		{
			private float stockLength;
			private float cost;
			private CostMethod costingMethod;
			private float actualVolume;
			private float nominalVolume;

			public float StockLength
			{
				get { return stockLength; }
			}

			public float Cost
			{
				get { return cost; }
			}

			public CostMethod CostingMethod
			{
				get { return costingMethod; }
			}

			public float ActualVolume
			{
				get { return actualVolume; }
				set { actualVolume = value; }
			}

			public float NominalVolume
			{
				get { return nominalVolume; }
				set { nominalVolume = value; }
			}

			public CostInformation(InventoryCost matCost)
			{
				stockLength = matCost.StockLength;
				cost = matCost.ItemCost;
				costingMethod = matCost.Method;
			}

			public CostInformation(float stockLength, float cost, CostMethod costMethod)
			{
				this.stockLength = stockLength;
				this.cost = cost;
				costingMethod = costMethod;
			}

			/// <summary>
			/// Works out the member cost from the costing method.
			/// </summary>
			/// <returns></returns>
			public float GetMemberCost()
			{
				// Board foot methods multiply volume by Cost divided by the square of
				// TolInchToInternal, since the 1000 factors cancel. Linear methods multiply stock
				// length by Cost divided by TolInchToInternal. Each and OverLength return Cost,
				// for example 3.5 gives 3.5. Any other method returns 0.
				float memberCost = 0f;
				float inchSquared = (float)Math.Pow(Daldaren.Shared.Units.TolInchToInternal, 2);

				switch (CostingMethod)
				{
					case CostMethod.ActualBoardFoot:
						{
							float actualRate = Cost * 1000f / inchSquared;
							memberCost = ActualVolume * (actualRate / 1000f);
							break;
						}
					case CostMethod.Linear:
					case CostMethod.ManualLinear:
						memberCost = StockLength * (Cost / Daldaren.Shared.Units.TolInchToInternal);
						break;
					case CostMethod.Each:
					case CostMethod.OverLength:
						memberCost = Cost;
						break;
					case CostMethod.NominalBoardFoot:
						{
							float nominalRate = Cost * 1000f / inchSquared;
							memberCost = nominalVolume * (nominalRate / 1000f);
							break;
						}
				}

				return memberCost;
			}
		}
	}
}
