/*
 * Fills the Point_Master table with the primary fastener settings of each sheathing zone on every
 * wood wall in the given parts. DoQuery walks each wall's sheathing fastener info and, for each
 * zone, writes the spacing and end gap in report units, the zone's label and ID, the selected
 * fastener material, its part code and its inventory cost. Every row is tagged as the Primary
 * layer and carries the wall's ID, level and reference unit.
 */
using ID = Daldaren.Interfaces.IEntityID;
using D = Daldaren.ServiceInterfaces.DisplayPropertiesUtilities;
using IM = Daldaren.Entity.InstanceModel;
using Lib = Daldaren.Libraries;
using M = Daldaren.Materials;
using MU = Daldaren.ModelUtilities;
using Mgd = Daldaren.Managed;
using Daldaren.Entity;
using Daldaren.Entity.DisplayLabels;
using Daldaren.Entity.Points;
using Daldaren.Entity.SheetZones;
using Daldaren.Interfaces;
using Daldaren.LegacyTypes;
using Daldaren.ModelUtilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AssemblyAttributes;
using Daldaren.ServiceInterfaces.CODBase;
using Daldaren.ServiceInterfaces.Commands;
using Daldaren.ServiceInterfaces.EngineeredComponents;
using Daldaren.ServiceInterfaces.MaterialManagement;
using Daldaren.ServiceInterfaces.MemberPlacement;
using Daldaren.ServiceInterfaces.PointCalculators;
using Daldaren.Shared;
using Daldaren.SubSystems.Interfaces;
using Daldaren.SuiteHelpers;
using Daldaren.Truss.Systems;
using Daldaren.Utilities;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Structure.Reporting.DataSets.DataSet.PointSetTableAdapters;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.ServiceInterfaces.MEF;
using LormeNix.Utilities;
using SharedInterfaces;
using LormeNix.Necc.MultiData.Data.Job;
using LormeNix.Structure.Reporting.Panel.Utils;
using System;
using LormeNix.Structure.Reporting.General.Utils;
using static LormeNix.Structure.Reporting.Panel.Utils.WallUtils;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
	class PointQuery : BaseQuery
	{
		public override string ReportingEngineKey
		{
			get
			{
				return "Point_Master";
			}
		}

		protected override IEnumerable<DataContextType> PreferredReportingType
		{
			get
			{
				yield return DataContextType.WoodWallMaterials;
			}
		}

		/// <summary>
		/// Distance conversions in this class use this default units instance, and DoQuery never
		/// replaces it with the job's units.
		/// </summary>
		private Daldaren.Shared.Units units = UnitsFactory.DefaultInstance;
		public override IReportingTable CreateTable()
		{
			return new DataSet.PointMasterTable();
		}

		protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
		{
			DataSet.PointMasterTable typedTable = dataTable as DataSet.PointMasterTable;
			IJob job;
			string viewID;
			IJobPortalEx jobPortal;
			// The job supplies the facility accessor for part codes, and the portal and view ID
			// are not used further here.
			JobUtils.GetJobInfo(out jobPortal, out job, out viewID);
			foreach (IWoodWall item in new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, typeof(IWoodWall)).Select((entity) => { return entity.Item1; })))
			{
				foreach (SheathingFastenerInfo fastenerInfo in item.GetSheathingFastenerInfo())
				{
					// This is called once per fastener entry, before the zone's material
					// selections are read for the row.
					item.UpdateMaterialListItems();
					DataSet.PointMasterRow row = new DataSet.PointMasterRow();

					row.EdgeSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, fastenerInfo.Zone.Properties.PerimeterSpacingPrimary);
					row.EndGap = ConvertUtils.ConvertDistanceToReportInternal(units, fastenerInfo.Zone.Properties.FastenerEndGapPrimary);
					row.FieldSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, fastenerInfo.Zone.Properties.InteriorSpacingPrimary);
					// The zone is cast to IEntity to reach its ID.
					row.ID = ((IEntity)fastenerInfo.Zone).ID;
					row.Label = fastenerInfo.Zone.Label.Text;
					row.Layer = "Primary";
					row.LevelID = item.ContainingLevel.ID;
					row.MaterialID = fastenerInfo.Zone.Properties.FastenerPrimary.MaterialSelection.SelectedMaterial.ID;
					row.MaterialName = fastenerInfo.Zone.Properties.FastenerPrimary.MaterialSelection.SelectedMaterialName;
					row.OriginalMaterialName = GeneralUtils.GetMaterialName(fastenerInfo.Zone.Properties.FastenerPrimary.SelectedInstanceMaterial.InventoryMaterial);
					row.MaterialType = fastenerInfo.Zone.Properties.FastenerPrimary.MaterialSelection.SelectedInventoryMaterial.MaterialType.ToString();
					// Walls outside any reference unit store Guid.Empty.
					row.MFRefUnitID = item.ContainedInReferenceUnit ? item.ContainingReferenceUnit.ID : Guid.Empty;
					row.ParentID = item.ID;
					IFacilityAccessor facility = job.FacilityAccessor;
					// The part code is looked up from the inventory material and the facility,
					// together with the selected material's actual depth passed through
					// ConvertReportInternalToDistance.
					row.PartCode = Daldaren.SuiteHelpers.Materials.GetPartCode(fastenerInfo.Zone.Properties.FastenerPrimary.SelectedInventoryMaterial, facility,
						ConvertUtils.ConvertReportInternalToDistance(units, fastenerInfo.Zone.Properties.FastenerPrimary.MaterialSelection.SelectedMaterial.ActualDepth));
					// Only row counts of 1 and 2 are named, so any other count leaves
					// PerimeterRows unset on the row.
					if (fastenerInfo.Zone.Properties.RowCount == 1)
					{
						row.PerimeterRows = "Single";
					}
					else if (fastenerInfo.Zone.Properties.RowCount == 2)
					{
						row.PerimeterRows = "Double";
					}

					// The costing type comes from the report parameters. The primary fastener is
					// priced per piece, so the same item cost is written as both the price each
					// and the price per costing method.
					var method = GeneralUtils.GetCostingType(base.Parameters);
					var cost = WallUtils.GetInventoryCost(fastenerInfo.Zone.Properties.FastenerPrimary, item.ContainingJob, method);
					row.PricingMethod = "Piece";
					row.PriceEach = cost.ItemCost;
					row.PricePerCostMethod = cost.ItemCost;

					row.TypeDisplayName = fastenerInfo.Zone.Properties.FastenerPrimary.SelectedMaterialName;
					row.TypeName = fastenerInfo.Zone.Properties.FastenerPrimary.SelectedInstanceMaterial.ProductName;

					typedTable.Add(row);
				}
			}
		}
	}
}
