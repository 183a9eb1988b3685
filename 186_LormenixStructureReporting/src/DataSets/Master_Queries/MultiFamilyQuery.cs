/*
 * Builds the MultiFamily_Master table from the reference-unit entities found under the given
 * data-context parts. DoQuery collects every BribeLioReferenceEntity beneath those parts and
 * writes one row per entity, with its name, ID, ParentJobReferenceName, containing level and
 * parent. The table passed in must be the MultiFamilyMasterTable made by CreateTable, because rows
 * are added through a cast to that type.
 */
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Structure.Reporting.DataSets.DataSet.MultiFamilyMasterTableAdapters;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
	class MultiFamilyQuery : BaseQuery
	{
		public override string ReportingEngineKey
		{
			get
			{
				return "MultiFamily_Master";
			}
		}

		protected override IEnumerable<DataContextType> PreferredReportingType
		{
			get
			{
				yield return DataContextType.ReportingLibrary;
			}
		}

		public override IReportingTable CreateTable()
		{
			return new DataSet.MultiFamilyMasterTable();
		}

		protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
		{
			DataSet.MultiFamilyMasterTable typedTable = dataTable as DataSet.MultiFamilyMasterTable;
			foreach (BribeLioReferenceEntity item in new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, typeof(BribeLioReferenceEntity)).Select((entity) => { return entity.Item1; })))
			{
				DataSet.MultiFamilyMasterRow row = new DataSet.MultiFamilyMasterRow();
				row.MFBaseUnit = item.ParentJobReferenceName;
				row.MFRefUnit = item.EntityName;
				row.MFRefUnitID = item.ID;
				// A parent that is not an IEntity has no ID to store, so Guid.Empty is written
				// instead.
				row.ParentID = item.Parent is IEntity ? (item.Parent as IEntity).ID : System.Guid.Empty;
				row.LevelID = item.ContainingLevel.ID;
				typedTable.Add(row);
			}
		}
	}
}
