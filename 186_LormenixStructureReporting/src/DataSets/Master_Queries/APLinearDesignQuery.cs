 /*
  * Builds master rows for linear AP design reports from the entities in the report parts that
  * expose a solid member problem. For each one it picks the member to report, fills spacing,
  * depth, type and material in report units, and renders a member drawing. It then passes the row,
  * with the selected design solution's calculation tag, to a plugin reporting helper. The helper
  * is loaded from plugin DLLs and cached in a static field, and without it DoQuery does nothing.
  * The method never adds rows itself, so the table's contents depend on what the helper does with
  * each row.
  */
 using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.QueryTest;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.Reporting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
	internal class APLinearDesignQuery : BaseQuery
	{
		/// <summary>
		/// Cached helper shared by every instance of this class; it stays null until a plugin with
		/// a Linear design type is found, so a failed search is repeated on the next call.
		/// </summary>
		private static LormeNix.MemberDesignInterfaces.DesignInterface.IExposeReportingHelper _reportingHelper;

		public override string ReportingEngineKey
		{
			get
			{
				return "APLinearDesign_Master";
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
			return new APLinearDesignMasterTable();
		}


		/// <summary>
		/// Default unit set used to turn model distances into report distances.
		/// </summary>
		Daldaren.Shared.Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;

		protected override void DoQuery(Structure.Reporting.OfsDataProvider.IReportingTable dataTable, IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> allParts)
		{
			LormeNix.MemberDesignInterfaces.DesignInterface.IExposeReportingHelper helper = GetReportingHelper();
			if (helper != null)
			{
				IJob job;
				string jobFilePath;
				IJobPortalEx portal;
				JobUtils.GetJobInfo(out portal, out job, out jobFilePath);
				// Only the first element of each returned tuple, the entity itself, goes into the
				// collection.
				EntityCollection memerProblemEntites = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, new Type[] { typeof(IExposesMemberProblemSolid) }).Select(e => e.Item1));
				foreach (IExposesMemberProblemSolid memberProblemEntityType in memerProblemEntites)
				{
					//See if we can refine this to the truss sub component if it was part of one of these members
					IExposesMemberProblemSolid memberEntity = (memberProblemEntityType.MemberProblem as IMemberProblemSolid).GetCriticalMember();
					// Falls back to the original entity when there is no critical member or when
					// the critical member is itself in the collection. For example, if A's
					// critical member B is also collected, A is reported here and B gets its own
					// row on its own iteration, while a B outside the collection replaces A.
					if (memberEntity == null || memerProblemEntites.Contains(memberEntity))
					{
						memberEntity = memberProblemEntityType;
					}
					var newDr = new APLinearDesignMasterRow();
					// Without a design material the row keeps default ID, name, spacing, depth,
					// type and material, but it still gets an image and may still reach the
					// helper.
					if (memberEntity.SolidDesignMaterial != null)
					{
						newDr.MemberSpacing = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, memberEntity.SolidDesignMaterial.SelectedMaterialSpacing);
						newDr.MemberID = memberEntity.ID.ToString();
						newDr.MemberName = memberEntity.EntityName;
						newDr.MemberDepth = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, memberEntity.SolidDesignMaterial.SelectedInstanceMaterial.ActualDepth);
						newDr.MemberType = memberEntity.DesignEngineMemberType.ToString();
						newDr.MemberMaterial = memberEntity.SolidDesignMaterial.SelectedInstanceMaterial.ProductName;
					}
					// create image here becasue it may use a drawing from a different member
					MemberReportArgs args = new MemberReportArgs(portal.Job, portal.Managers.ManagerEngineeringProcess.DebugDumpOn());
					newDr.ImageData = ReportGenerator.CreateMemberDrawingBuffer(memberEntity, args);
					Lormenix.Design.ProductDesignSolution solution = (memberEntity.MemberProblem as IMemberProblemSolid).FindSelectedProductDesignSolution() as Lormenix.Design.ProductDesignSolution;
					// A member with no selected product design solution produces no helper call,
					// and so no table output from this method.
					if (solution != null)
					{
						helper.FillAPDesignTable(dataTable, newDr, solution.Calculations.Tag);
					}

				}
			}
		}
		private static LormeNix.MemberDesignInterfaces.DesignInterface.IExposeReportingHelper GetReportingHelper()
		{
			if (_reportingHelper == null)
			{
				string[] fileNames = new[] { "LormeNix.Reporting.ReportingHelperAP*.dll" };
				List<Type> types = new List<Type>() { typeof(LormeNix.MemberDesignInterfaces.DesignInterface.IExposeReportingHelper) };
				IEnumerable<LormeNix.MemberDesignInterfaces.DesignInterface.IExposeReportingHelper> holders = LormeNix.Foundation.PluginsAPI.TypeSearcher.GetInstancesFromRootFolder<LormeNix.MemberDesignInterfaces.DesignInterface.IExposeReportingHelper>(fileNames, types);
				if (holders != null)
				{
					foreach (var holder in holders)
					{
						// The first plugin instance whose design type is Linear is cached and ends
						// the search; the others are discarded.
						if (holder.DesignType == LormeNix.MemberDesignInterfaces.DesignInterface.APDesignType.Linear)
						{
							_reportingHelper = holder as LormeNix.MemberDesignInterfaces.DesignInterface.IExposeReportingHelper;
							break;
						}
					}
				}
			}
			return _reportingHelper;
		}
	}
}
