/*
 * Builds the Material report table from wood wall panels, plus beams and posts when the parameters
 * ask for them, filling names, lengths, board footage and costs. DoQuery reads the job's units and
 * the type filters, gathers the matching entities and hands them to RunQuery. RunQuery first
 * builds the per-bundle sheathing totals and then walks each wall's material list items and
 * components, adding one row per piece. After the walls it adds beam rows, post rows and, last,
 * loose-member and fastener rows for each bundle. The units, the sheathing totals and the cached
 * costing type are instance fields shared by the Populate helpers, so DoQuery must set units and
 * RunQuery must fill the sheathing totals before any sheet row is priced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.Entity;
using Daldaren.ModeledWall.Interface;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Reporting.ReportEngine.DataContext;
using Daldaren.Shared;
using Daldaren.Materials;
using Daldaren.SuiteHelpers;
using LormeNix.Settings;
using LormeNix.Utilities;
using Daldaren.Entity.SheetZones;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.DataSets.DataSet;


namespace LormeNix.Structure.Reporting.Panel.Material
{
	public class MaterialQuery : BasePanelQuery
	{
		public override string ReportingEngineKey
		{
			get { return "Material"; }
		}

		protected override IEnumerable<DataContextType> PreferredReportingType
		{
			get { return new[] { DataContextType.All }; }
		}

		/// <summary>
		/// Only BundleUniqueID is left out of comparison, whatever newJob is. The row instance
		/// exists only so nameof can name that property.
		/// </summary>
		public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
		{
			MaterialRow row = new MaterialRow();
			if (fieldName == nameof(row.BundleUniqueID)) //column that should not be compared
				return false;
			return true;
		}

		/// <summary>
		/// DoQuery casts the table it receives to MaterialTable, so this must stay the table type
		/// used for this query.
		/// </summary>
		public override IReportingTable CreateTable()
		{
			return new MaterialTable();
		}

		/// <summary>
		/// Read from Parameters on every access, with no caching, unlike CostType.
		/// </summary>
		private bool IncludeWasteFactor
		{
			get { return GeneralUtils.IncludeWasteFactorParam(Parameters); }
		}

		/// <summary>
		/// The flag tells "not read yet" apart from "read and found null", so a null costing type
		/// is still read only once. Neither field is ever reset, so later queries on the same
		/// instance keep the first value.
		/// </summary>
		private bool costInitialized = false;
		private CostingType? costType = null;

		/// <summary>
		/// The first access reads the costing type from Parameters and caches it. Every later
		/// access returns the cached value, even when it is null.
		/// </summary>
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

		protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
		{
			MaterialTable materialTable = dataTable as MaterialTable;
			IJob job;
			string jobName;
			IJobPortalEx portal;
			JobUtils.GetJobInfo(out portal, out job, out jobName);
			// Must run before RunQuery: every ConvertDistanceToReportInternal call in the helpers
			// uses this field, which otherwise holds UnitsFactory.DefaultInstance.
			units = job.UnitConvert;
			string bundlesParam = GeneralUtils.WallTypesParam(Parameters);
			bool beamsParam = GeneralUtils.IncludeBeamsParam(Parameters);
			bool postsParam = GeneralUtils.IncludePostsParam(Parameters);

			// Walls are always collected. Beams and posts are added only when their include
			// parameters are set, so without them the beam and post loops in RunQuery have nothing
			// to iterate.
			List<Type> types = new List<Type>();
			types.Add(typeof(IWoodWall));
			if (beamsParam) types.Add(typeof(IBeam));
			if (postsParam) types.Add(typeof(IPost));

			// GetEntitiesFromParent yields tuples filtered by the wall-type parameter. Only each
			// tuple's first item, the entity, goes into the collection.
			EntityCollection reportItems = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, bundlesParam, types.ToArray()).Select(i => i.Item1));

			RunQuery(reportItems, materialTable);
		}

		/// <summary>
		/// Row order in the table is fixed by the steps below: for each wall its material list
		/// items, holdowns, shear panels, portals, stud ties, receptacles and sheathing/fastener
		/// costing; then beams, then posts, then loose members and fasteners per bundle.
		/// </summary>
		private void RunQuery(EntityCollection reportItems, MaterialTable materialTable)
		{
			IJob containingJob;
			string jobName;
			IJobPortalEx portal;
			JobUtils.GetJobInfo(out portal, out containingJob, out jobName);

			EntityCollection wallsCollection = reportItems.GetAllEntitiesOfType(typeof(IWoodWall));
			EntityCollection beamsCollection = reportItems.GetAllEntitiesOfType(typeof(IBeam));
			EntityCollection postsCollection = reportItems.GetAllEntitiesOfType(typeof(IPost));

			bool groupByBundleParam = GeneralUtils.GroupByBundleParam(Parameters);
			LengthRoundingSettings roundingSettings = WallUtils.GetRoundingSettings(containingJob);
			
			//Create Dictionary for Bundles and Bundle sheathing counts
			bundleSheathing = WallUtils.PopulateSheathingInfo(new EntityCollection(wallsCollection), null, groupByBundleParam, CostType);

			// Walls are grouped by bundle id here so the loose-member pass at the end can handle
			// each bundle once, with all its walls.
			Dictionary<string, List<IWoodWall>> panelsByBundle = new Dictionary<string, List<IWoodWall>>();
			foreach (IWoodWall curWall in wallsCollection)
			{
				string bundleId;
				string bundleName = WallUtils.GetBundleName(curWall, out bundleId);

				if (!panelsByBundle.ContainsKey(bundleId))
				{
					panelsByBundle.Add(bundleId, new List<IWoodWall>());
				}
				panelsByBundle[bundleId].Add(curWall);

				// Refreshes the wall's consolidated items before MaterialListItems is read, so the
				// counts and quantities below are current.
				curWall.UpdateMaterialListItems();

				for (int curMat = 0; curMat < curWall.MaterialListItems.Count; curMat++)
				{
					ConsolidatedMaterialListItem curMatItem = curWall.MaterialListItems[curMat];
					// Each material item starts from a fresh row that already holds the job,
					// bundle, level and unit names.
					MaterialRow dataRow = GetPanelMaterialRow(curWall, jobName, bundleName, bundleId);

					// The item ID is searched in the wall's entity tree, and the entity's parent
					// decides the portal and shear-panel flags.
					IEntity entity = curWall.Entities.FindChildEntity(curMatItem.ID, true);

					// A piece counts as a portal member when its parent is a portal component, a
					// beam pocket marked as part of a portal, or a header whose own parent is a
					// portal component.
					if (entity.Parent is IPortalComponent ||
						((entity.Parent as BeamPocket) != null && ((BeamPocket)entity.Parent).Properties.IsPartOfPortal) ||
						((entity.Parent as IHeader) != null && ((IHeader)entity.Parent).Parent is IPortalComponent))
					{
						dataRow.IsPortalMember = true;
					}

					if (entity.Parent is IShearPanelComponent ||
						((entity.Parent as IHeader) != null && ((IHeader)entity.Parent).Parent is IShearPanelComponent))
					{
						dataRow.IsShearPanelMember = true;
					}

					// Entities the layering container marks as model-only produce no rows at all.
					// The flags set above are simply discarded with the row.
					if (entity.ContainingJob != null && entity.ContainingJob.LayeringContainer.IsModelOnlyEntity(entity.ID))
					{
						continue;
					}

					// These stay null and 0 on the sheet and bracing paths, so the extra
					// PopulateMaterialInfo call below runs only for linear wood and metal strip
					// members.
					MaterialSelectionBase costMat = null;
					float actLen = 0;

					if (entity is IWoodWallMember)
					{
						IWoodWallMember wwMember = entity as IWoodWallMember;
						if (!wwMember.IsLooseMember)
						{
							MaterialSelectionBase matBase = wwMember.Properties.MaterialPicker;
							// Sheet and user-defined flat materials are priced by area through the
							// bundle sheathing totals. Any other material is priced as a linear
							// member by its longest length.
							if (matBase.SelectedInstanceMaterial is ISheetMaterial || matBase.SelectedInstanceMaterial is IUserDefinedFlatMaterial)
							{
								// When not grouping by bundle, both keys become "<None>", so the
								// sheathing lookup uses a single shared bucket for every wall.
								string localBundleName = groupByBundleParam ? bundleName : "<None>";
								string localBundleId = groupByBundleParam ? bundleId : "<None>";
								PopulateSheetMemberInformation(matBase, dataRow, localBundleName, roundingSettings, localBundleId, containingJob);
							}
							else
							{
								PopulateWallMemberInformation(wwMember.MaterialListEntry.DisplayName, wwMember.Properties.MaterialPicker, wwMember.LongestLength(), dataRow, containingJob);
								costMat = wwMember.Properties.MaterialPicker;
								actLen = wwMember.LongestLength();
							}
						}
					}
					else if (entity is ISheetMember)
					{
						ISheetMember sheetMember = entity as ISheetMember;
						string localBundleName = groupByBundleParam ? bundleName : "<None>";
						string localBundleId = groupByBundleParam ? bundleId : "<None>";
						PopulateSheetMemberInformation(sheetMember.MaterialSelection, dataRow, localBundleName, roundingSettings, localBundleId, containingJob);
					}
					else if (entity is IStripBraceMember)
					{
						IStripBraceMember stripMember = entity as IStripBraceMember;
						// Metal strips are priced like sheet or linear members, depending on their
						// selected material. Any other brace class goes through
						// PopulateBracingMemberInformation.
						if (stripMember.Properties.MaterialClass == StripBracingProperties.BraceMaterialClass.Metal)
						{
							MaterialSelectionBase matBase = stripMember.Properties.StripMaterialSelector;
							if (matBase.SelectedInstanceMaterial is ISheetMaterial || matBase.SelectedInstanceMaterial is IUserDefinedFlatMaterial)
							{
								string localBundleName = groupByBundleParam ? bundleName : "<None>";
								string localBundleId = groupByBundleParam ? bundleId : "<None>";
								PopulateSheetMemberInformation(matBase, dataRow, localBundleName, roundingSettings, localBundleId, containingJob);
							}
							else
							{
								PopulateWallMemberInformation(stripMember.Properties.StripMaterialSelector, stripMember.GetStripLength(), dataRow, containingJob);
								costMat = matBase;
								actLen = stripMember.GetStripLength();
							}
						}
						else
						{
							PopulateBracingMemberInformation(stripMember, dataRow);
						}
					}
					else
					{
						// Entity types not handled above add no row for this item.
						continue;
					}

					// Skips the extra material info when the length is zero or within the distance
					// tolerance.
					if (costMat != null && actLen > Units.ToleranceDistance)
					{
						WallUtils.PopulateMaterialInfo(dataRow, actLen, curWall, costMat, curWall.ContainingJob);
					}
						
					// The filled row is copied once per unit of quantity. A quantity of 3 gives
					// three identical rows, and 0 gives none.
					for (int i = 0; i < curMatItem.quantity; i++)
					{
						materialTable.GetNewCopiedRow(dataRow);
					}
				}

				// Each external holdown component gives one row per holdown entity it contains,
				// all sharing the component's properties.
				foreach (IWoodWallComponent wallComp in curWall.Entities.Filter(false, typeof(IWoodWallComponent)))
				{
					IHoldownExternalComponent hdCompEx = wallComp as IHoldownExternalComponent;
					if (hdCompEx != null)
					{
						HoldownComponentProperties holdownComponentProperties = hdCompEx.HoldownExternalComponentProperties;
						foreach (IHoldownEntity hdEnt in wallComp.Entities.Filter(true, typeof(IHoldownEntity)))
						{
							HoldownProperties holdownProperties = hdEnt.Properties;
							MaterialRow dataRow = GetPanelMaterialRow(curWall, jobName, bundleName, bundleId);
							PopulateHoldownInformation(holdownComponentProperties, holdownProperties, hdEnt.ContainingJob, dataRow);
							materialTable.Add(dataRow);
						}
					}
				}

				// Shear panel and portal components each give one summary row, priced by their own
				// Populate methods.
				foreach (IShearPanelComponent sharPanel in curWall.Entities.Filter(false, typeof(IShearPanelComponent)))
				{
					MaterialRow dataRow = GetPanelMaterialRow(curWall, jobName, bundleName, bundleId);
					PopulateShearPanelInformation(sharPanel, dataRow);
					materialTable.Add(dataRow);
				}

				foreach (IPortalComponent portalComp in curWall.Entities.Filter(false, typeof(IPortalComponent)))
				{
					MaterialRow dataRow = GetPanelMaterialRow(curWall, jobName, bundleName, bundleId);
					PopulatePortalInformation(portalComp, dataRow);
					materialTable.Add(dataRow);
				}

				foreach (IStudTieComponent studTieComp in curWall.Entities.Filter(false, typeof(IStudTieComponent)))
				{
					// Stud tie components with no child entities produce nothing.
					if (studTieComp.Entities.Any())
					{
						// System-generated ties are added as at most two aggregate rows, one for
						// the top and one for the bottom, each carrying its count. Manual ties get
						// one row per member.
						if (studTieComp.SystemGenerated)
						{
							//handle top stud ties for all studtypes
							int topCnt, botCnt;
							string overrideTopName, overrideBottomName;
							// The name outputs are passed bottom first and then top, the reverse
							// of the count outputs. Keep that order if the call changes.
							WallUtils.GetTopBottomStudTieCountsByName(studTieComp.Entities, out topCnt, out botCnt, out overrideBottomName, out overrideTopName);
							if (topCnt > 0)
							{
								MaterialRow dataRow = GetPanelMaterialRow(curWall, jobName, bundleName, bundleId);
								WallUtils.AddAutoStudTieInfo(curWall.Properties.AutoStudTieProps, topCnt, StudTieProperties.ZLocationReference.Top, dataRow, curWall.ContainingJob, CostType, overrideTopName);
								materialTable.Add(dataRow);
							}
							if (botCnt > 0) //handle bottom stud ties for all studtypes
							{
								MaterialRow dataRow = GetPanelMaterialRow(curWall, jobName, bundleName, bundleId);
								WallUtils.AddAutoStudTieInfo(curWall.Properties.AutoStudTieProps, botCnt, StudTieProperties.ZLocationReference.BottomOfStud, dataRow, curWall.ContainingJob, CostType, overrideBottomName);
								materialTable.Add(dataRow);
							}
						}
						else
						{
							foreach (IStudTieMember studTieMem in studTieComp.Entities.Filter(false, typeof(IStudTieMember)))
							{
								MaterialRow dataRow = GetPanelMaterialRow(curWall, jobName, bundleName, bundleId);
								WallUtils.AddManualStudTieInfo(studTieMem.Properties, dataRow, curWall.ContainingJob, CostType);
								materialTable.Add(dataRow);
							}
						}
					}
				}

				// Only the first child of each gang box component is checked, and a row is added
				// only when it is an attached gang box.
				foreach (IEntity gangBox in curWall.Entities.Filter(false, typeof(IGangBoxComponent)))
				{
					IGangBoxComponent gbc = (IGangBoxComponent)gangBox;
					IGangBox gb = (IGangBox)gbc.Entities.FirstOrDefault();
					if (gb != null && gb.Properties.Attached)
					{
						MaterialRow dataRow = GetPanelMaterialRow(curWall, jobName, bundleName, bundleId);
						dataRow.IsReceptacle = true;
						WallUtils.AddReceptacleInfo(gbc, dataRow, costType);
						materialTable.Add(dataRow);
					}
				}

				//Create the cost summary info
				MaterialRow curCostRow = new MaterialRow();
				curCostRow.JobName = jobName;
				curCostRow.BundleName = bundleName;
				curCostRow.BundleUniqueID = bundleId;
				curCostRow.ContainedLevel = curWall.ContainingLevel.EntityName;
				curCostRow.MFBaseUnit = WallUtils.MFBaseUnitName(curWall);
				curCostRow.MFRefUnit = WallUtils.MFReferenceUnitName(curWall);
				WallUtils.AddSheathingFastenerCostingInfo(curWall, curCostRow, materialTable, CostType);
			}

			//handle beams
			foreach (IBeam beam in beamsCollection)
			{
				// Beams have no bundle, so the row is built inline with "<None>" keys instead of
				// through GetPanelMaterialRow, which needs a wall.
				MaterialRow dataRow = new MaterialRow();
				dataRow.JobName = jobName;
				dataRow.ContainedLevel = beam.ContainingLevel.EntityName;
				dataRow.BundleName = "<None>";
				dataRow.BundleUniqueID = "<None>";
				dataRow.MFBaseUnit = WallUtils.MFBaseUnitName(beam);
				dataRow.MFRefUnit = WallUtils.MFReferenceUnitName(beam);
				PopulateBeamInformation(beam, dataRow);
				materialTable.Add(dataRow);
			}

			//handle posts
			foreach (IPost post in postsCollection)
			{
				MaterialRow dataRow = new MaterialRow();
				dataRow.JobName = jobName;
				dataRow.ContainedLevel = post.ContainingLevel.EntityName;
				dataRow.BundleName = "<None>";
				dataRow.BundleUniqueID = "<None>";
				dataRow.MFBaseUnit = WallUtils.MFBaseUnitName(post);
				dataRow.MFRefUnit = WallUtils.MFReferenceUnitName(post);
				// Posts are priced as linear members using their cut length and the material data
				// resolved through the job.
				PopulateWallMemberInformation(post.GetMaterialData(containingJob).materialSelection, post.CutLength, dataRow, containingJob);
				materialTable.Add(dataRow);
			}

			bool includeWaste = GeneralUtils.IncludeWasteFactorParam(Parameters);
			//Add Loose Members
			foreach (string curBundle in panelsByBundle.Keys)
			{
				MaterialRow dataRow = new MaterialRow();

				List<IWoodWall> curWalls = panelsByBundle[curBundle];
				IWoodWall curWall = curWalls[0]; //just use the first panel's data if there are multiple for the desired info

				string bundleId;
				string bundleName = WallUtils.GetBundleName(curWall, out bundleId);

				dataRow.JobName = jobName;
				dataRow.BundleName = bundleName;
				dataRow.BundleUniqueID = bundleId;
				dataRow.ContainedLevel = curWall.ContainingLevel.EntityName;
				dataRow.MFBaseUnit = WallUtils.MFBaseUnitName(curWall);
				dataRow.MFRefUnit = WallUtils.MFReferenceUnitName(curWall);

				WallUtils.AddLooseMemberInformation(curWalls, containingJob, dataRow, materialTable, includeWaste, CostType);

				WallUtils.AddLooseFastenerInfo(curWalls, containingJob, dataRow, materialTable, CostType);
			}
		}

		/// <summary>
		/// Returns a new row on each call, so rows for different items never share state.
		/// </summary>
		private MaterialRow GetPanelMaterialRow(IWoodWall panel, string jobName, string bundleName, string bundleId)
		{
			MaterialRow dataRow = new MaterialRow();
			dataRow.JobName = jobName;
			dataRow.BundleName = bundleName;
			dataRow.BundleUniqueID = bundleId;
			dataRow.ContainedLevel = panel.ContainingLevel.EntityName;
			dataRow.MFBaseUnit = WallUtils.MFBaseUnitName(panel);
			dataRow.MFRefUnit = WallUtils.MFReferenceUnitName(panel);

			return dataRow;
		}

		/// <summary>
		/// Outer key is the bundle name and inner key the bundle id, matching the lookup in
		/// PopulateSheetMemberInformation. RunQuery replaces this value on each run.
		/// </summary>
		private Dictionary<string, Dictionary<string, List<SheathingInfo>>> bundleSheathing = new Dictionary<string, Dictionary<string, List<SheathingInfo>>>();

		/// <summary>
		/// Bracing rows are always flagged as strip bracing. The length is the strip length
		/// converted to report units, while pricing uses the unconverted length.
		/// </summary>
		private void PopulateBracingMemberInformation(IStripBraceMember stripMem, MaterialRow materialRow)
		{
			materialRow.IsStripBracing = true;
			materialRow.MaterialName = stripMem.StripMaterialName;
			materialRow.OriginalMaterialName = LormeNix.Structure.Reporting.General.Utils.GeneralUtils.GetMaterialName(stripMem.StripMaterial.InventoryMaterial);
			float stripLength = stripMem.GetStripLength();
			materialRow.Length = ConvertUtils.ConvertDistanceToReportInternal(units, stripLength);
			WallUtils.AddFTAOMemberInfo(stripMem, materialRow);

			//ADD ITEM COST
			InventoryCost invCost;
			// FTAO strapping takes its cost from the FTAO selector. Every other strip here is
			// treated as a metal brace.
			if (stripMem.Properties.IsFTAOStrapping)
			{
				invCost = WallUtils.GetInventoryCost(stripMem.Properties.StripFTAOMaterialSelector, stripMem.ContainingJob, CostType);
			}
			else
			{ //metal If not FTAO, Then it must be a metal brace
				invCost = WallUtils.GetInventoryCost(stripMem.Properties.MetalBraceMaterialSelector, stripMem.ContainingJob, CostType);
			}
			if (invCost != null)
			{
				// PricePerCostMethod starts as the raw item cost and is replaced only in the
				// linear-foot case.
				materialRow.PricePerCostMethod = invCost.ItemCost;
				switch (invCost.Method)
				{
					case CostMethod.EachPieceCost:
					case CostMethod.EachPiecePrice:
						materialRow.PriceEach = invCost.ItemCost;
						materialRow.PricingMethod = "Piece";
						break;
					case CostMethod.LinearFootCost:
					case CostMethod.LinearFootPrice:
						// The linear-foot cost is divided by Units.TolInchToInternal before it is
						// multiplied by the raw strip length. For an ItemCost of c and a length L,
						// PriceEach is L·c / TolInchToInternal.
						materialRow.PricePerCostMethod = invCost.ItemCost / Units.TolInchToInternal;
						materialRow.PriceEach = stripLength * materialRow.PricePerCostMethod;
						materialRow.PricingMethod = "/Ln.Ft";
						break;
					default:
						// An unrecognised method prices the piece at 0 and leaves
						// PricePerCostMethod at the item cost.
						materialRow.PriceEach = 0;
						materialRow.PricingMethod = "Piece";
						break;
				}
			}
			else
			{
				// With no inventory cost, both price fields keep their defaults and only the
				// method label is set.
				materialRow.PricingMethod = "Piece";
			}
		}

		/// <summary>
		/// Passes null for the fifth argument of AddHoldownInfo, together with the cached costing
		/// type.
		/// </summary>
		private void PopulateHoldownInformation(HoldownComponentProperties compProps, HoldownProperties entityProps, IJob containingJob, MaterialRow materialRow)
		{
			WallUtils.AddHoldownInfo(compProps, entityProps, materialRow, containingJob, null, CostType);
		}

		/// <summary>
		/// Besides filling the descriptive shear fields, this prices the panel as one piece: panel
		/// cost plus two strapping costs plus a built-up header. For example, a panel at 100 with
		/// strapping at 5 and a 3-ply header at 8 per ply gives 100 + 10 + 24 = 134.
		/// </summary>
		private void PopulateShearPanelInformation(IShearPanelComponent comp, MaterialRow materialRow)
		{
			materialRow.ShearComponentType = comp.Properties.HFPanelTypeSelection.ExtractDisplayName();
			materialRow.ShearModel = comp.Properties.PanelSelection.SelectedMaterialName;
			materialRow.ShearPlacementType = comp.Properties.Placement.ExtractDisplayName();
			materialRow.ShearFabricationType = comp.Properties.PanelMaterialFabricationType.ExtractDisplayName();
			materialRow.ShearStrappingAttachment = comp.Properties.StrappingAttachment.ExtractDisplayName();
			materialRow.ShearStrappingMaterial = comp.Properties.StrappingMaterial.SelectedMaterialName;
			materialRow.ShearCavityDirection = comp.Properties.CavityJustification.ExtractDisplayName();

			float itemCost = 0, strappingCost = 0;

			//ADD COST
			itemCost = WallUtils.GetInventoryCost(comp.Properties.PanelSelection, comp.ContainingJob, CostType).ItemCost;
			strappingCost = WallUtils.GetInventoryCost(comp.Properties.StrappingMaterial, comp.ContainingJob, CostType).ItemCost;
			float headerCost = 0;
			if (comp.Properties.HeaderFabricationType == PanelMaterialFabricationType.BuiltUp)
			{
				// A scratch row is used only to get the header's single-ply PriceEach from
				// PopulateWallMemberInformation, which is then multiplied by the header's ply
				// count. The scratch row is never added to the table.
				MaterialRow headerRow = new MaterialRow();
				PopulateWallMemberInformation((comp.Header as HeaderBase).MaterialSelection, comp.HeaderWidth, headerRow, comp.ContainingJob);
				headerCost = headerRow.PriceEach * comp.Header.Ply;
			}
			materialRow.PriceEach = itemCost + 2 * strappingCost + headerCost;
			materialRow.PricingMethod = "Piece";
		}

		/// <summary>
		/// The portal is priced as one piece by adding up its left side, right side, supports and
		/// header. Each side is a panel, a post or a beam pocket, and the first type that matches
		/// wins.
		/// </summary>
		private void PopulatePortalInformation(IPortalComponent comp, MaterialRow materialRow)
		{
			materialRow.PortalFabricationType = comp.Properties.PanelMaterialFabricationType.ExtractDisplayName();
			materialRow.PortalWallSide = comp.Properties.WallSide.ExtractDisplayName();
			materialRow.PortalLeftComponent = comp.Properties.LeftProperties.Component.ExtractDisplayName();
			materialRow.PortalLeftComponentPlacementType = comp.Properties.LeftProperties.Placement.ExtractDisplayName();
			materialRow.PortalRightComponent = comp.Properties.RightProperties.Component.ExtractDisplayName();
			materialRow.PortalRightComponentPlacementType = comp.Properties.RightProperties.Placement.ExtractDisplayName();
			materialRow.PortalHeaderMaterial = comp.Properties.HeaderSelection.SelectedMaterialName;
			materialRow.PortalHeaderMaterialPly = (int)comp.Properties.HeaderPlies;
			materialRow.PortalHeaderHeight = comp.Properties.HeaderHeight;
			materialRow.PortalLabel = comp.Label.Text;

			float totalCost = 0;
			PortalChildPanelProperties leftChild = comp.Properties.LeftProperties as PortalChildPanelProperties;
			if (leftChild != null)
			{
				materialRow.PortalLeftPanelModel = leftChild.ComponentSelection.SelectedMaterialName;
				materialRow.PortalLeftPanelStrappingAttachment = leftChild.CompStrappingAttachment.ExtractDisplayName();
				materialRow.PortalLeftPanelStrappingMaterial = leftChild.CompStrappingMaterial.SelectedMaterialName;
				float componentCost = WallUtils.GetInventoryCost(leftChild.ComponentSelection, comp.ContainingJob, CostType).ItemCost;
				float strappingCost = WallUtils.GetInventoryCost(leftChild.CompStrappingMaterial, comp.ContainingJob, CostType).ItemCost;
				// Panel children count their strapping twice, the same rule used for shear panels.
				totalCost += componentCost + 2 * strappingCost;
			}
			else
			{
				PortalChildPostProperties leftPostProps = comp.Properties.LeftProperties as PortalChildPostProperties;
				if (leftPostProps != null)
				{
					materialRow.PortalLeftPostModel = leftPostProps.ComponentSelection.SelectedMaterialName;
					materialRow.PortalLeftPostPlies = leftPostProps.ComponentSelection.SelectedMaterialPly;
					float componentCost = WallUtils.GetInventoryCost(leftPostProps.ComponentSelection, comp.ContainingJob, CostType).ItemCost;
					totalCost += componentCost;
				}
				else
				{
					PortalChildBeamPocketProperties leftPocketProps = comp.Properties.LeftProperties as PortalChildBeamPocketProperties;
					if (leftPocketProps != null)
					{
						materialRow.PortalLeftBeamPocketTemplateName = leftPocketProps.TemplateName;
						// The left beam pocket is read from InternalEntities[0], and only when
						// that slot exists and holds a BeamPocket.
						if (comp.InternalEntities.Count >= 1)
						{
							BeamPocket leftPocket = comp.InternalEntities[0] as BeamPocket;
							if (leftPocket != null)
							{
								totalCost += GetBeamPocketCost(leftPocket);
							}
						}
					}
				}
			}
			PortalChildPanelProperties rightChild = comp.Properties.RightProperties as PortalChildPanelProperties;
			if (rightChild != null)
			{
				materialRow.PortalRightPanelModel = rightChild.ComponentSelection.SelectedMaterialName;
				materialRow.PortalRightPanelStrappingAttachment = rightChild.CompStrappingAttachment.ExtractDisplayName();
				materialRow.PortalRightPanelStrappingMaterial = rightChild.CompStrappingMaterial.SelectedMaterialName;
				float componentCost = WallUtils.GetInventoryCost(rightChild.ComponentSelection, comp.ContainingJob, CostType).ItemCost;
				float strappingCost = WallUtils.GetInventoryCost(rightChild.CompStrappingMaterial, comp.ContainingJob, CostType).ItemCost;
				totalCost += componentCost + 2 * strappingCost;
			}
			else
			{
				PortalChildPostProperties rightPostProps = comp.Properties.RightProperties as PortalChildPostProperties;
				if (rightPostProps != null)
				{
					materialRow.PortalRightPostModel = rightPostProps.ComponentSelection.SelectedMaterialName;
					materialRow.PortalRightPostPlies = rightPostProps.ComponentSelection.SelectedMaterialPly;
					float componentCost = WallUtils.GetInventoryCost(rightPostProps.ComponentSelection, comp.ContainingJob, CostType).ItemCost;
					totalCost += componentCost;
				}
				else
				{
					PortalChildBeamPocketProperties rightPortPocketProps = comp.Properties.RightProperties as PortalChildBeamPocketProperties;
					if (rightPortPocketProps != null)
					{
						materialRow.PortalRightBeamPocketTemplateName = rightPortPocketProps.TemplateName;
						// The right pocket is read from slot 1, and the supports from slots 3 and
						// 4 further down. Slot 2 is never read here, and each read is guarded by a
						// count check.
						if (comp.InternalEntities.Count >= 2)
						{
							BeamPocket rightPocket = comp.InternalEntities[1] as BeamPocket;
							if (rightPocket != null)
							{
								totalCost += GetBeamPocketCost(rightPocket);
							}
						}
					}
				}
			}
			if (comp.Properties.IsLeftSupported)
			{
				materialRow.PortalLeftBeamPocketSupportTemplateName = comp.Properties.LeftSupportProperties.TemplateName;
				if (comp.InternalEntities.Count >= 4)
				{
					BeamPocket beamPocket = comp.InternalEntities[3] as BeamPocket;
					if (beamPocket != null)
					{
						totalCost += GetBeamPocketCost(beamPocket);
					}
				}
			}
			if (comp.Properties.IsRightSupported)
			{
				materialRow.PortalRightBeamPocketSupportTemplateName = comp.Properties.RightSupportProperties.TemplateName;
				if (comp.InternalEntities.Count >= 5)
				{
					BeamPocket beamPocket = comp.InternalEntities[4] as BeamPocket;
					if (beamPocket != null)
					{
						totalCost += GetBeamPocketCost(beamPocket);
					}
				}
			}

			// Unlike the shear panel, the portal header is always priced, whatever its fabrication
			// type.
			MaterialRow headerRow = new MaterialRow();
			PopulateWallMemberInformation((comp.Header as HeaderBase).MaterialSelection, comp.HeaderWidth, headerRow, comp.ContainingJob);
			float headerCost = headerRow.PriceEach * comp.Header.Ply;
			totalCost += headerCost;

			materialRow.PriceEach = totalCost;
			materialRow.PricingMethod = "Piece";
		}

		/// <summary>
		/// Adds up the plain ItemCost of every wood wall member in the pocket, ignoring the cost
		/// method and length. A pocket with no members costs 0.
		/// </summary>
		private float GetBeamPocketCost(BeamPocket beamPocket)
		{
			float retVal = 0;
			foreach (IWoodWallMember member in beamPocket.GetAllEntitiesOfType(typeof(IWoodWallMember), false))
			{
				float itemCost = WallUtils.GetInventoryCost(member.Properties.MaterialPicker, beamPocket.ContainingJob, CostType).ItemCost;
				retVal += itemCost;
			}
			return retVal;
		}

		/// <summary>
		/// Finds the bundle's SheathingInfo entry that matches this material and passes it to the
		/// overload that fills quantity, area and cost. The row's flag and board-footage fields are
		/// set first, so they hold even if no match is priced.
		/// </summary>
		private void PopulateSheetMemberInformation(MaterialSelectionBase sheetMem, MaterialRow materialRow, string bundleName, LengthRoundingSettings roundingSettings, string bundleID, IJob curJob)
		{
			materialRow.IsSheathing = true;
			materialRow.BoardFootage = 0;
			materialRow.BoardFootageActualLength = 0;
			materialRow.PriceEach = 0;
			materialRow.MaterialName = sheetMem.SelectedMaterialName;
			materialRow.OriginalMaterialName = LormeNix.Structure.Reporting.General.Utils.GeneralUtils.GetMaterialName(sheetMem.SelectedInventoryMaterial);

			//Find the MemberCost From the Catalog for Costing Purposes.
			InventoryCost curCost = WallUtils.GetInventoryCost(sheetMem, curJob, CostType);

			// The Dictionary indexers need both the bundle name key and the id key to exist, or
			// they throw.
			List<SheathingInfo> curMemberSheathing = bundleSheathing[bundleName][bundleID];

			if (curCost != null)
			{
				SheathingInfo theSheathInfo = null;
				foreach (SheathingInfo sheathInfo in curMemberSheathing)
				{
					// A match needs an exactly equal float ItemCost, the same cost name, and the
					// same costing method type from the suite.
					if (sheathInfo.SheathingCost.ItemCost == curCost.ItemCost && sheathInfo.SheathingName == curCost.Name && sheathInfo.CostingMethodType == sheetMem.MaterialSelection.GetSuiteCostMethod(curJob.FacilityAccessor).Type)
					{
						theSheathInfo = sheathInfo;
						break;
					}
				}

				PopulateSheetMemberInformation(sheetMem, materialRow, roundingSettings,
					theSheathInfo, curCost.Method, curCost.ItemCost, curJob);
			}
			else
			{
				//need to check for a "None" cost, some reactions do this currently
				SheathingInfo theSheathInfo = null;
				foreach (SheathingInfo sheathInfo in curMemberSheathing)
				{
					// When the catalogue gives no cost, an entry with a null cost and the same
					// material name is priced as a zero-cost piece. If none is found, the row
					// keeps the zeros set above.
					if ((sheathInfo.SheathingCost == null) && (sheathInfo.SheathingName == sheetMem.MaterialSelection.SelectedMaterialName))
					{
						theSheathInfo = sheathInfo;
						break;
					}
				}

				if (theSheathInfo != null) //cost must be none because there was no cost
				{
					PopulateSheetMemberInformation(sheetMem, materialRow, roundingSettings,
						theSheathInfo, CostMethod.EachPiecePrice, 0, curJob);
				}
			}
		}

		/// <summary>
		/// Length comes from the inventory sheet or user-defined flat material. For any other
		/// inventory type, Length keeps its previous value.
		/// </summary>
		private void PopulateSheetMemberInformation(MaterialSelectionBase sheetMem, MaterialRow materialRow,
																								LengthRoundingSettings roundingSettings, SheathingInfo info,
																								CostMethod costMethod,
																								float itemCost,
																							IJob curJob)
		{
			if (sheetMem.SelectedInventoryMaterial is IInventorySheetMaterial)
			{
				IInventorySheetMaterial ism = sheetMem.SelectedInventoryMaterial as IInventorySheetMaterial;
				materialRow.Length = ConvertUtils.ConvertDistanceToReportInternal(units, ism.Length);
			}
			else if (sheetMem.SelectedInventoryMaterial is IInventoryUserDefinedFlatMaterial)
			{
				IInventoryUserDefinedFlatMaterial iudfm = sheetMem.SelectedInventoryMaterial as IInventoryUserDefinedFlatMaterial;
				materialRow.Length = ConvertUtils.ConvertDistanceToReportInternal(units, iudfm.Length);
			}
			
			// The area is the bundle-wide total from SheathingInfo, not this one piece, so every
			// sheet row in a bundle carries the same totals.
			float totSheetMaterialArea = info.TotalArea;

			if (IncludeWasteFactor)
				totSheetMaterialArea = WallUtils.AddSheathingWaste(totSheetMaterialArea, WallUtils.AreaOfFullSheet(sheetMem), roundingSettings);

			InventoryCost curCost;
			WallUtils.GetMemberBoardFootage(sheetMem, materialRow.Length, out curCost, curJob, CostType);

			materialRow.SheathingBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, info.TotalBoardFootage);

			materialRow.SheathingSqFootage = ConvertUtils.ConvertDistanceToReportInternal(units, totSheetMaterialArea);
			// The quantity is whole sheets rounded up. For example, a total area of 100 with a
			// full sheet of 32 gives 3.125, which becomes 4.
			materialRow.SheathingQuantity = (int)Math.Ceiling(totSheetMaterialArea / WallUtils.AreaOfFullSheet(sheetMem));

			materialRow.PricePerCostMethod = itemCost;
			switch (costMethod)
			{
				case CostMethod.SquareFootPrice:
					// Square-foot cost is divided by the squared factor to get a price per
					// internal area unit, then multiplied by the total area.
					materialRow.PricePerCostMethod = itemCost / (float)Math.Pow(Units.TolInchToInternal, 2);
					materialRow.SheathingTotalCost = totSheetMaterialArea * materialRow.PricePerCostMethod;
					materialRow.PricingMethod = "/Sq.Ft";
					break;
				case CostMethod.EachPiecePrice:
				case CostMethod.EachPieceCost:
					materialRow.SheathingTotalCost = materialRow.SheathingQuantity * itemCost;
					materialRow.PricingMethod = "Piece";
					break;
				case CostMethod.LinearFootPrice:
					materialRow.PricePerCostMethod = itemCost / Units.TolInchToInternal;
					// Linear-foot pricing multiplies the sheet length by the per-unit price and
					// the sheet count, then by the factor again.
					materialRow.SheathingTotalCost = materialRow.Length * materialRow.PricePerCostMethod * materialRow.SheathingQuantity * Units.TolInchToInternal;
					materialRow.PricingMethod = "/Ln.Ft";
					break;
				case CostMethod.ThousandsFootPrice:
					materialRow.PricePerCostMethod = itemCost * 1000 / (float)Math.Pow(Units.TolInchToInternal, 2);
					// For the thousands-foot method, the per-sheet volume is depth × width ×
					// length divided by the factor. The total is that volume over 1000, times the
					// scaled price, the quantity and the factor.
					float cubicFeetForEachSheet = sheetMem.SelectedInstanceMaterial.ActualDepth * sheetMem.SelectedInstanceMaterial.ActualWidth * materialRow.Length / Units.TolInchToInternal;
					materialRow.SheathingTotalCost = (cubicFeetForEachSheet / 1000) * materialRow.PricePerCostMethod * materialRow.SheathingQuantity * Units.TolInchToInternal;
					materialRow.PricingMethod = "/kFt";
					break;

				case CostMethod.BoardFootPrice:
					materialRow.PricePerCostMethod = itemCost * 1000 / (float)Math.Pow(Units.TolInchToInternal, 2);
					// Board-foot pricing uses the bundle's converted sheathing board footage
					// rather than the quantity.
					materialRow.SheathingTotalCost = ((materialRow.SheathingBoardFootage / 1000) * materialRow.PricePerCostMethod) * Units.TolInchToInternal;
					materialRow.PricingMethod = "/kBF";
					break;
				default:
					// For other methods SheathingTotalCost is left unset and only the label is
					// written.
					materialRow.PricingMethod = "Piece";
					break;
			}
		}

		/// <summary>
		/// Beam length and board footage are scaled by ply, and every priced method below
		/// multiplies PriceEach by ply as well.
		/// </summary>
		private void PopulateBeamInformation(IBeam beam, MaterialRow materialRow)
		{
			materialRow.IsBeam = true;
			materialRow.BeamLabel = beam.Label.Text;
			materialRow.BeamPlies = beam.Ply;
			materialRow.MaterialName = beam.Properties.Material.SelectedMaterialName;
			materialRow.OriginalMaterialName = LormeNix.Structure.Reporting.General.Utils.GeneralUtils.GetMaterialName(beam.Properties.Material.SelectedInventoryMaterial);

			float actLength = beam.GetLength();
			materialRow.Length = ConvertUtils.ConvertDistanceToReportInternal(units, actLength);
			materialRow.LinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, actLength);
			//Find the MemberCost From the Catalog for Costing Purposes.
			InventoryCost curCost = null;
			//For Cutting layouts that are based on stockLength
			var memberBoardFootage = beam.Ply * WallUtils.GetMemberBoardFootage(beam.Properties.Material, actLength, out curCost, beam.ContainingJob, CostType);

			//for Cutting list that used actual length
			var memberBoardFootage_ActualLength = beam.Ply * WallUtils.GetMemberBoardFootage_ActualLength(beam.Properties.Material, actLength, out curCost, beam.ContainingJob, CostType);
			if (beam.Properties.Material.SelectedInventoryMaterial.MaterialType == MaterialType.rebaringtype)
			{
				materialRow.BoardFootage = 0; //to prevent negative calculation on VB reports
				materialRow.BoardFootageActualLength = 0;
			}
			else
			{
				materialRow.BoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, memberBoardFootage);
				materialRow.BoardFootageActualLength = ConvertUtils.ConvertDistanceToReportInternal(units, memberBoardFootage_ActualLength);
			}

			if (curCost != null)
			{
				materialRow.PricePerCostMethod = curCost.ItemCost;
				switch (curCost.Method)
				{
					case CostMethod.LinearFootCost:
					case CostMethod.LinearFootPrice:
						materialRow.PricePerCostMethod = curCost.ItemCost / Units.TolInchToInternal;
						// For example, at a linear cost c, a length L and 2 plies, PriceEach is
						// L·(c / TolInchToInternal)·2.
						materialRow.PriceEach = actLength * materialRow.PricePerCostMethod * beam.Ply;
						materialRow.PricingMethod = "/Ln.Ft";
						break;
					case CostMethod.ThousandsFootPrice:
						MaterialSelectionBase matBase = beam.Properties.Material;
						materialRow.PricePerCostMethod = curCost.ItemCost * 1000 / (float)Math.Pow(Units.TolInchToInternal, 2);
						float cubicFeetForEachSheet = matBase.SelectedInstanceMaterial.ActualDepth * matBase.SelectedInstanceMaterial.ActualWidth * actLength / Units.TolInchToInternal;
						materialRow.PriceEach = cubicFeetForEachSheet * (materialRow.PricePerCostMethod / 1000) * beam.Ply;
						materialRow.PricingMethod = "/kFt";
						break;
					case CostMethod.EachPiecePrice:
					case CostMethod.EachPieceCost:
						materialRow.PriceEach = curCost.ItemCost * beam.Ply;
						materialRow.PricingMethod = "Piece";
						break;
					case CostMethod.BoardFootPrice:
						materialRow.PricePerCostMethod = curCost.ItemCost * 1000 / (float)Math.Pow(Units.TolInchToInternal, 2);
						// Uses the stock-length board footage, which already includes ply, so no
						// separate ply factor is applied here.
						materialRow.PriceEach = memberBoardFootage * (materialRow.PricePerCostMethod / 1000);
						materialRow.PricingMethod = "/kBF";
						break;
					default:
						// Unrecognised methods and a missing cost leave PriceEach unset and label
						// the row "/kBF".
						materialRow.PricingMethod = "/kBF";
						break;
				}
			}
			else
			{
				materialRow.PricingMethod = "/kBF";
			}
		}

		/// <summary>
		/// Uses the selection's own material name as the display name.
		/// </summary>
		private void PopulateWallMemberInformation(MaterialSelectionBase matBase, float length, MaterialRow materialRow, IJob curJob)
		{
			PopulateWallMemberInformation(matBase.SelectedMaterialName, matBase, length, materialRow, curJob);
		}

		private void PopulateWallMemberInformation(string materialName, MaterialSelectionBase matBase, float length, MaterialRow materialRow, IJob curJob)
		{
			materialRow.MaterialName = materialName;
			materialRow.OriginalMaterialName = LormeNix.Structure.Reporting.General.Utils.GeneralUtils.GetMaterialName(matBase.MaterialSelection.SelectedInventoryMaterial);
			materialRow.IsWoodWallMember = true;

			//Find the MemberCost From the Catalog for Costing Purposes.
			InventoryCost curCost;
			var memberBoardFootage = WallUtils.GetMemberBoardFootage(matBase, length, out curCost, curJob, CostType);
			// As with beams, curCost ends up holding the value from this second, actual-length
			// call.
			var memberBoardFootage_ActualLength = WallUtils.GetMemberBoardFootage_ActualLength(matBase, length, out curCost, curJob, CostType);
			materialRow.BoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, memberBoardFootage);
			materialRow.BoardFootageActualLength = ConvertUtils.ConvertDistanceToReportInternal(units, memberBoardFootage_ActualLength);

			if (curCost != null)
			{
				// When OverLengthDefault is set, quantities use the member's own length, otherwise
				// the stock length. A 90 member with a 96 stock length reports 96 unless the flag
				// is set.
				float qtyLength = curCost.OverLengthDefault ? length : curCost.StockLength;
				materialRow.Length = ConvertUtils.ConvertDistanceToReportInternal(units, qtyLength);
				materialRow.LinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, qtyLength);
				materialRow.PricePerCostMethod = curCost.ItemCost;
				switch (curCost.Method)
				{
					case CostMethod.LinearFootCost:
					case CostMethod.LinearFootPrice:
						materialRow.PricePerCostMethod = curCost.ItemCost / Units.TolInchToInternal;
						materialRow.PriceEach = qtyLength * materialRow.PricePerCostMethod;
						materialRow.PricingMethod = "/Ln.Ft";
						break;
					case CostMethod.ThousandsFootPrice:
						materialRow.PricePerCostMethod = curCost.ItemCost * 1000 / (float)Math.Pow(Units.TolInchToInternal, 2);
						// The thousands-foot volume uses the actual length, while the linear-foot
						// case above uses qtyLength.
						float cubicFeetForEachSheet = matBase.SelectedInstanceMaterial.ActualDepth * matBase.SelectedInstanceMaterial.ActualWidth * length / Units.TolInchToInternal;
						materialRow.PriceEach = cubicFeetForEachSheet * (materialRow.PricePerCostMethod / 1000);
						materialRow.PricingMethod = "/kFt";
						break;
					case CostMethod.EachPiecePrice:
					case CostMethod.EachPieceCost:
						materialRow.PriceEach = curCost.ItemCost;
						materialRow.PricingMethod = "Piece";
						break;
					case CostMethod.BoardFootPrice:
						materialRow.PricePerCostMethod = curCost.ItemCost * 1000 / (float)Math.Pow(Units.TolInchToInternal, 2);
						materialRow.PriceEach = memberBoardFootage * (materialRow.PricePerCostMethod / 1000);
						materialRow.PricingMethod = "/kBF";
						break;
					default:
						materialRow.PricingMethod = "/kBF";
						break;
				}
			}
			else
			{
				// Without a catalogue cost, both Length and LinearFootage fall back to the
				// member's actual length.
				materialRow.Length = materialRow.LinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, length);
				materialRow.PricingMethod = "/kBF";
			}
		}

		/// <summary>
		/// Replaced by the job's unit converter at the start of each DoQuery.
		/// </summary>
		private Units units = UnitsFactory.DefaultInstance;

	}
}
