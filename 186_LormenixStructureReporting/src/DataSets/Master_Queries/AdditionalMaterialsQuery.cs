/*
 * Lists additional materials. It finds the job's material list manager and asks it for additional
 * material data on the report-part entities that expose additional products. It then adds one row
 * to the table for each returned datum. If no suitable manager exists, the table is left empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceManager;
using Daldaren.ServiceInterfaces;
using Daldaren.Utilities;
using Daldaren.Shared;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataRow;
using LormeNix.Reporting.ReportEngine.QueryTest;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
	public class AdditionalMaterialsQuery : BaseQuery
	{
		private Units _units = UnitsFactory.DefaultInstance;

		protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
		{
			// The table is expected to be the AdditionalMaterialsTable that CreateTable returns.
			var materialTable = dataTable as AdditionalMaterialsTable;
			IJob job;
			string jobFilePath;
			IJobPortalEx portal;
			JobUtils.GetJobInfo(out portal, out job, out jobFilePath);
			IMaterialCollector materialManager = null;
			// The loop does not stop at a match, so the last manager that is an
			// IMaterialListManager decides the result; the cast gives null if that manager is not
			// an IMaterialCollector.
			foreach (EntityManagerBase test in portal.Managers)
			{
				if (test is IMaterialListManager)
					materialManager = test as IMaterialCollector;
			}
			if (materialManager != null)
			{
				EntityCollection exposeAdditionalProductEntities = new EntityCollection(LormeNix.Structure.Reporting.Utils.JobUtils.GetEntitiesFromParent(allParts, new Type[] { typeof(IExposeAdditionalProducts) }).Select(e => e.Item1));
				IAdditionalMaterialData[] materialData;
				// The collector fills the output array, and each element becomes one row in the
				// array's order.
				materialManager.GetAdditionalMaterialData(exposeAdditionalProductEntities, out materialData);
				foreach (var marrerialDatum in materialData)
				{
					AdditionalMaterialsRow row = new AdditionalMaterialsRow();
					this.FillGeneralInformation(row, portal, marrerialDatum);
					materialTable.Add(row);
				}
			}
		}

		private void FillGeneralInformation(AdditionalMaterialsRow row, IJobPortalEx jobPortal, IAdditionalMaterialData additionalMaterial)
		{
			row.Portal = jobPortal;
			// The row holds a reference to itself as well as to the job portal.
			row.ThisRow = row;
			row.MaterialLabel = additionalMaterial.Label;
			row.MaterialID = additionalMaterial.MaterialID;
			row.MaterialQuantity = additionalMaterial.Quantity;
			row.MaterialUnits = additionalMaterial.QuantityUnitType;
			row.AssociatedEntityLabel = additionalMaterial.AssociatedEntityLabel;
			row.AssociatedEntityID = additionalMaterial.AssociatedEntityID;
			row.FloorContainerLabel = additionalMaterial.FloorContainerLabel;
			row.FloorContainerID = additionalMaterial.FloorContainerID;
			row.Level = additionalMaterial.Level;
			row.LevelID = additionalMaterial.LevelID;
		}
		public override IReportingTable CreateTable()
		{
			return new AdditionalMaterialsTable();
		}
		protected override IEnumerable<DataContextType> PreferredReportingType
		{
			get
			{
				return new[] { DataContextType.MaterialList };
			}
		}
		public override string ReportingEngineKey
		{
			get
			{
				return "AdditionalMaterials";
			}
		}
	}
}
