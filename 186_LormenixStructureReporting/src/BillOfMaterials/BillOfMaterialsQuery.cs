/*
 * Builds the bill of materials report for a job by copying the job's shopping cart data into
 * BillOfMaterialsTable rows. DoQuery checks that the parts contain a Job context, fetches the
 * report data through the job portal and switches the units to the job's, then hands off to
 * CreateShoppingCartRows. That method walks shopping cart groups, then material groups, then
 * consolidation groups, and adds a summary row for each consolidation group followed by one detail
 * row for each model material in it. The units field is shared state and must be set before rows
 * are built, because every length and area conversion reads it.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.BravaVan;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.BillOfMaterials;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;

namespace LormeNix.Structure.Reporting.BillOfMaterials
{
	public class BillOfMaterialsQuery : BaseQuery
	{
		public override string ReportingEngineKey { get { return "BillOfMaterials"; } }
		
		/// <summary>
		/// Job is the only preferred context, which matches DoQuery's search for a Job part.
		/// </summary>
		protected override IEnumerable<DataContextType> PreferredReportingType
		{
			get { return new[] { DataContextType.Job }; }
		}

		/// <summary>
		/// Starts as the default units and is replaced by the job's units in DoQuery, so
		/// conversions only use job units after a query has run.
		/// </summary>
		private Units units = UnitsFactory.DefaultInstance;

		public override IReportingTable CreateTable()
		{
			return new BillOfMaterialsTable();
		}
		
		protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
		{
			// The first part that is a Job context and carries an IJob decides whether the report
			// is filled at all; if no such part exists, the table is left empty.
			var job = (IJob)null;
			foreach (var part in allParts)
			{
				if (part.ContextType == DataContextType.Job && part.ApplicationData is IJob)
				{
					job = (IJob)part.ApplicationData;
					break;
				}
			}
			
			if (job != null)
			{
				string jobPath;
				IJobPortalEx jobPortal;
				// GetJobInfo overwrites job through its out parameter, so the portal, job and path
				// used below all come from this call and not from the part found above.
				JobUtils.GetJobInfo(out jobPortal, out job, out jobPath);

				var bomData = jobPortal.BomDataForReport();
				// Must come before CreateShoppingCartRows, since every ConvertUtils call in it
				// reads this field.
				units = job.UnitConvert;

				var shoppingCartTable = dataTable as BillOfMaterialsTable;
				this.CreateShoppingCartRows(bomData, shoppingCartTable);
			}
		}

		private void CreateShoppingCartRows(BomReportData bomReportData, BillOfMaterialsTable queryTable)
		{
			// i is only incremented for groups that are not excluded, so included groups are
			// numbered 1, 2, 3… without gaps; with groups A excluded, B and C, B gets 1 and C gets
			// 2.
			ushort i = 1;
			foreach (var shoppingCartGroup in bomReportData.ShoppingCart)
			{
				if (shoppingCartGroup.Props.IsExcluded) continue;

				// j restarts at 1 inside each shopping cart group and numbers its material groups
				// in order.
				ushort j = 1;
				foreach (var materialGroup in shoppingCartGroup)
				{
					foreach (var consolidationGroup in materialGroup)
					{
						if (!bomReportData.ShouldReportOnGroup(consolidationGroup)) continue;
						// The summary row is already in the table at this point, so the
						// assignments below fill a row that comes before any of its detail rows.
						var row = CreateRow(queryTable);
						
						row.MaterialType = consolidationGroup.DisplayedMaterialName;
						row.PartCode = consolidationGroup.DisplayedPartCode;
						row.MaterialQuantity = consolidationGroup.DisplayedQuantity;
						row.RoundedMaterialQuantity = (int)consolidationGroup.DisplayedRoundedQuantity;
						row.ShoppingCartGroup = shoppingCartGroup.Props.Name;
						row.ShoppingCartGroupID = shoppingCartGroup.Id;
						row.MaterialGroup = materialGroup.Props.Name;
						row.MaterialGroupID = materialGroup.Id;
						row.Cost = consolidationGroup.DisplayedTotalCost;
						row.Price = consolidationGroup.DisplayedTotalPrice;
						row.MaterialTypeID = consolidationGroup.Id;
						row.InStock = consolidationGroup.InStock;
						row.MaterialLength = ConvertUtils.ConvertDistanceToReportInternal(units, consolidationGroup.MaterialLength);
						row.Note = consolidationGroup.ModifiedNote;
						row.InventoryUnit = consolidationGroup.DisplayedInventoryUnit;
						row.MaterialGroupSort = j;
						row.ShoppingCartGroupSort = i;
						row.MaterialCategory = consolidationGroup.MaterialCategory;
						row.ConsolidationGroupRule = consolidationGroup.DisplayedRuleName;

						// A positive length marks a linear material and takes the distance
						// conversion; otherwise only a positive quantity is area-converted, and a
						// zero or negative quantity leaves the row's value as it was constructed.
						if (row.MaterialLength > 0)
						{
							// TotalGeometricQuantity in the ConsolidationGroup is .. well, a bit of a mess in its calculation, just the area in squared meters for all not-linear materials,
							// and the length in meters for linear materials. However, in cm and inch, we're supposed to have centimeter and square inch respectively, we do use distance conversion
							// on everything.
							row.TotalGeometricQuantity = ConvertUtils.ConvertDistanceToReportInternal(units, consolidationGroup.TotalGeometricQuantity);
						}
						else if (consolidationGroup.TotalGeometricQuantity > 0.0f /* for potential divide by 0 */)
						{
							row.TotalGeometricQuantity = ConvertUtils.ConvertAreaToReportInternal(units, consolidationGroup.TotalGeometricQuantity);
						}

						// Each detail row is constructed from the group row and then overwrites
						// usage, label, layer, level, lengths, quantity (set to the ply), part
						// code and inventory unit with the model material's values.
						foreach (ModelDataMaterial modelMaterial in bomReportData.GetMaterialsToReport(consolidationGroup))
						{
							var modelRow = new BillOfMaterialsRow(row);
							modelRow.Usage = modelMaterial.UsageName;
							modelRow.Label = modelMaterial.Label;
							modelRow.Layer = modelMaterial.Layer;
							modelRow.Level = modelMaterial.LevelName.ToString(); // No globalization (the Level column is always english)
							modelRow.RoundedLength = ConvertUtils.ConvertDistanceToReportInternal(units, modelMaterial.RoundedAmount);
							modelRow.ActualLength = ConvertUtils.ConvertDistanceToReportInternal(units, modelMaterial.ActualAmount);
							modelRow.MaterialQuantity = modelMaterial.Ply;
							modelRow.PartCode = modelMaterial.PartCode;
							modelRow.InventoryUnit = modelMaterial.InventoryUnit;

							queryTable.Add(modelRow);
						}
					}
					// j advances even when every consolidation group in this material group was
					// skipped, so the sort numbers can have gaps.
					j++;
				}
				i++;
			}
		}

		/// <summary>
		/// The row is added to the table before its fields are set, which keeps the summary row
		/// ahead of the detail rows in the table.
		/// </summary>
		private static BillOfMaterialsRow CreateRow(BillOfMaterialsTable table)
		{
			var row = new BillOfMaterialsRow();
			table.Add(row);
			return row;
		}
	}
}
