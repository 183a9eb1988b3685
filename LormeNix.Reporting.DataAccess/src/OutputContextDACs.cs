using System;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using static LormeNix.Reporting.DataAccess.Procedure;

namespace LormeNix.Reporting.DataAccess.OutputContext
{
    public class ContextDAC : ReportingEntityDAC<Context>
    {
        /// <summary>The id of the context saved with the context string, if there is one.</summary>
        public Guid? GetIdByContextString(string contextString)
        {
            return QueryValue<Guid?>(DataContext, "[dbo].[Get_ContextIdByContextString]", Text("@ContextString", contextString));
        }
    }

    public class ParameterValueDAC : ReportingChildEntityDAC<ParameterValue>
    {
        public void DeleteParameterValuesByReportParameterDefinitionId(Guid id)
        {
            Execute(DataContext, "[dbo].[Del_ParameterValuesByReportParameterDefinitionId]", Id("@ReportParameterDefinitionId", id));
        }

        public void DeleteParameterValuesByReportDefinitionId(Guid id)
        {
            Execute(DataContext, "[dbo].[Del_ParameterValuesByReportDefinitionId]", Id("@ReportDefinitionId", id));
        }

        public void DeleteParameterValuesByOutputSchemeId(Guid id)
        {
            Execute(DataContext, "[dbo].[Del_ParameterValuesByOutputSchemeId]", Id("@OutputSchemeId", id));
        }

        public void DeleteParameterValuesByOutputReportId(Guid id)
        {
            Execute(DataContext, "[dbo].[Del_ParameterValuesByOutputReportId]", Id("@OutputReportId", id));
        }
    }
}
