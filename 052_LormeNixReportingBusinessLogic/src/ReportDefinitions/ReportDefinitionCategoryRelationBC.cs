/*
 * Exposes two custom functions for category-to-report-definition relations, each answered by the
 * relation data access component.
 */
using System;
using LormeNix.Infrastructure.BC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DataAccess.ReportDefinitions;

namespace LormeNix.Reporting.BusinessLogic.ReportDefinitions
{
	public class ReportDefinitionCategoryRelationBC : ChildEntityBC<ReportDefinitionCategoryRelation>
	{
		public enum CustomFunction 
		{ 
			/// <summary>
			/// Expects exactly one Guid parameter holding the report id.
			/// </summary>
			GetCategoryIdsForReportId, 
			/// <summary>
			/// Takes no parameters; the parameters array is not checked for this function.
			/// </summary>
			GetRelationSummary
		}

		private ReportDefinitionCategoryRelationDAC MyDAC
		{
			get
			{
				return (ReportDefinitionCategoryRelationDAC)DAC;
			}
		}

		/// <summary>
		/// Confirms the enum belongs to this class before casting to the typed overload.
		/// </summary>
		public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
		{
			VerifyCustomFunction<CustomFunction>(customFunction);
			return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
		}

		public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
		{
			object result = null;

			switch (customFunction)
			{
				case CustomFunction.GetCategoryIdsForReportId:
					VerifyParameters<Guid>(customFunction, parameters);
					result = GetCategoryIdsForReportId((Guid)parameters[0]);
					break;
				case CustomFunction.GetRelationSummary:
					// Returns the DAC result as is, with no parameter verification.
					result = MyDAC.GetRelationSummary();
					break;
				default:
					VerifyNotImplementedFunction(customFunction);
					break;
			}

			return result;
		}
		private Guid[] GetCategoryIdsForReportId(Guid reportId)
		{
			return MyDAC.GetCategoryIdsForReportId(reportId);
		}
	}
}
