/*
 * Fills the Notch_Master table with one row per notch cut into the members of each wood wall in
 * the given parts. DoQuery first reads the job's unit converter into the units field. It then asks
 * WallNotchingGenerator for each wall's notches and converts their positions and sizes into report
 * units. ShouldFieldBeCompared tells the comparison step to skip ComponentID.
 */
using ID = Daldaren.Interfaces.IEntityID;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.WallNotching;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.DataSets.DataSet.NotchSetTableAdapters;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Necc.MultiData.Data.Job;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.Panel.Utils;
using System;
using LormeNix.Structure.Reporting.General.Utils;
using static LormeNix.Structure.Reporting.Panel.Utils.WallUtils;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
	class NotchQuery : BaseQuery
	{
		public override string ReportingEngineKey
		{
			get
			{
				return "Notch_Master";
			}
		}

		protected override IEnumerable<DataContextType> PreferredReportingType
		{
			get
			{
				yield return DataContextType.WoodWallMaterials;
			}
		}


		private Daldaren.Shared.Units units;

		public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
		{
			DataSet.NotchMasterRow row = new DataSet.NotchMasterRow();

			// Fields that don't get their real values until requested server side, and therefore cannot be compared.
			if (fieldName == "ComponentID")
				return false;

			return true;
		}

		public override IReportingTable CreateTable()
		{
			return new DataSet.NotchMasterTable();
		}

		protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
		{
			DataSet.NotchMasterTable typedTable = dataTable as DataSet.NotchMasterTable;
			IJob job;
			string viewID;
			IJobPortalEx jobPortal;
			JobUtils.GetJobInfo(out jobPortal, out job, out viewID);
			// This is set on every query, so the conversions below use the current job's units and
			// not a value left from an earlier run.
			units = job.UnitConvert;

			foreach (IWoodWall wall in new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, typeof(IWoodWall)).Select((entity) => { return entity.Item1; })))
			{
				List<NotchData> notches;
				// GatherAllNotchData reports success through its return value, and a wall for
				// which it returns false adds no rows.
				if (WallNotchingGenerator.GatherAllNotchData(wall, out notches))
				{
					foreach (NotchData notch in notches)
					{
						DataSet.NotchMasterRow row = new DataSet.NotchMasterRow();

						// The bottom of the notch is measured from the notched member's bottom,
						// not from the wall. A notch starting at 30 on a member whose bottom is at
						// 10 gives 20 before unit conversion.
						float notchStart = notch.Start - notch.NotchedMember.BottomHeight;
						row.BottomOfNotch = ConvertUtils.ConvertDistanceToReportInternal(units, notchStart);
						row.ComponentID = notch.NotchedMember.ParentComponent.ID;
						// Members outside any reference unit get Guid.Empty.
						row.MFRefUnitID = notch.NotchedMember.ContainedInReferenceUnit ? notch.NotchedMember.ContainingReferenceUnit.ID : Guid.Empty;
						row.Angle = WallUtils.NotchAngleDegrees(notch.NotchingMember);
						row.Depth = ConvertUtils.ConvertDistanceToReportInternal(units, notch.Depth);
						row.NotchedMemberID = notch.NotchedMember.ID;
						row.Side = GetNotchSide(notch);
						// The width is the span between start and end whatever their order, so
						// start 20 and end 23.5 give 3.5.
						row.Width = ConvertUtils.ConvertDistanceToReportInternal(units, System.Math.Abs(notch.Start - notch.End));
						row.UniqueNotchNumber = UniqueNotchingChecker.GetNotchingNumber(notches, notch.NotchedMember);
						row.WallID = notch.NotchedMember.ParentWall.ID;
						typedTable.Add(row);
					}
				}
			}
		}

		/// <summary>
		/// Maps the notch side to its report text. Middle is reported as Top, and any other value
		/// yields an empty string.
		/// </summary>
		private string GetNotchSide(NotchData notch)
		{
			string retVal = string.Empty;
			switch (notch.Side)
			{
				case NotchData.NotchSide.Primary:
					retVal = "Primary";
					break;
				case NotchData.NotchSide.Secondary:
					retVal = "Secondary";
					break;
				case NotchData.NotchSide.Middle:
					retVal = "Top";
					break;
			}
			return retVal;
		}
	}
}
