/*
 * Gathers the drawable entities from the report parts into elevation drawing rows. Each row
 * carries the entity, its ID and name, the job name, and its parent's ID and name, with the job
 * used as the parent when none is found. Field comparison skips the ID, parent ID and drawable
 * fields.
 */
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.QueryTest;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Utilities;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
	class ElevationDrawingQuery : BaseQuery
	{
		public override string ReportingEngineKey
		{
			get
			{
				return "elevationdrawing";
			}
		}

		protected override IEnumerable<DataContextType> PreferredReportingType
		{
			get
			{
				yield return DataContextType.Engineering;
			}
		}



		public override Structure.Reporting.OfsDataProvider.IReportingTable CreateTable()
		{
			return new Elevation_View_DrawingTable();
		}


		public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
		{
			new Elevation_View_DrawingRow();
			// Only these three field names are excluded from comparison, and the newJob flag does
			// not change the result.
			if (fieldName == "ParentID" || fieldName == "EntityID" || fieldName == "Drawable")
			{
				return false;
			}

			return true;
		}


		protected override void DoQuery(Structure.Reporting.OfsDataProvider.IReportingTable table, IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> allParts)
		{
			//adds the elevation drawing IEntities to be added to the data table
			IJob job;
			string jobFilePath;
			IJobPortalEx jobPortal;
			JobUtils.GetJobInfo(out jobPortal, out job, out jobFilePath);

			List<IEntity> rawList = new List<IEntity>();
			// Parts are filtered to those whose application data is drawable and gathered through
			// AddUnique before any row is built.
			foreach (var part in allParts)
			{
				if (part.ApplicationData is IDraw)
				{
					CollectionUtilities.AddUnique<IEntity>(rawList, part.ApplicationData as IEntity);
				}
			}

			foreach (var item in rawList)
			{
				Elevation_View_DrawingRow currentRow = new Elevation_View_DrawingRow();
				currentRow.Drawable = item as IDraw;
				currentRow.EntityID = item.ID;
				currentRow.EntityName = item.EntityName;
				currentRow.JobName = job.Name;
				// When no parent entity is found, the job's ID and name fill the parent columns,
				// so every row has parent values.
				IEntity parent = item.FindParent<IEntity>();
				if (parent != null)
				{
					currentRow.ParentID = parent.ID;
					currentRow.ParentName = parent.EntityName;
				}
				else
				{
					currentRow.ParentID = job.ID;
					currentRow.ParentName = job.Name;
				}

				table.Add(currentRow);
			}
		}
	}
}
