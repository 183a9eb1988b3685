using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Output;
using static LormeNix.Reporting.DataAccess.Procedure;

namespace LormeNix.Reporting.DataAccess.Output
{
    public class OutputLogicalProgramDAC : ReportingEntityDAC<OutputLogicalProgram>
    {
        public bool IsNameUnique(string name, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_OutputLogicalProgramNameUnique]", Text("@Name", name), Id("@Id", id));
        }
    }

    public class OutputProgramMappingDAC : ReportingEntityDAC<OutputProgramMapping>
    {
        /// <summary>The ids of the mappings of a user or a facility.</summary>
        public Guid[] GetByOwnerId(Guid? userId, Guid? facilityId)
        {
            return QueryIds(DataContext, "[dbo].[Get_OutputProgramMappingIdsByOwner]", Id("@UserId", userId), Id("@FacilityId", facilityId));
        }

        /// <summary>The program path a logical program maps to for the user, else the facility, else anyone.</summary>
        public string GetBestProgramPath(Guid outputLogicalProgramId, Guid? userId, Guid? facilityId)
        {
            return QueryValue<string>(DataContext, "[dbo].[Get_OutputProgramMappingBestPath]", Id("@OutputLogicalProgramId", outputLogicalProgramId), Id("@UserId", userId), Id("@FacilityId", facilityId));
        }
    }

    public class OutputSchemeDAC : ReportingEntityDAC<OutputScheme>
    {
        public bool IsNameUnique(string name, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_OutputSchemeNameUnique]", Text("@Name", name), Id("@Id", id));
        }

        /// <summary>The schemes that run the report definition.</summary>
        public Guid[] GetSchemeIdsUseReportDefinition(Guid reportDefinitionId)
        {
            return QueryIds(DataContext, "[dbo].[Get_OutputSchemeIdsByReportDefinitionId]", Id("@ReportDefinitionId", reportDefinitionId));
        }

        /// <summary>The row versions of the given entities of the type (schemes or their reports).</summary>
        public IDictionary<Guid, SqlBinary> QueryTimeStamps(Type entityType, ICollection<Guid> ids)
        {
            return Procedure.QueryTimeStamps(DataContext, "[dbo].[Get_" + entityType.Name + "TimeStamps]", Ids("@Ids", ids));
        }
    }

    public class OutputTaskDAC : ReportingChildEntityDAC<OutputTask>
    {
        /// <summary>The number and latest row version of the tasks of each parent (of the given parents, or all).</summary>
        public IDictionary<Guid, ChildEntityVersion> GetTaskSummary(IEnumerable<Guid> parentIds)
        {
            return QueryChildVersions(DataContext, "[dbo].[Get_OutputTaskSummary]", Ids("@ParentIds", parentIds));
        }
    }

    public class SchemeCategoryDAC : ReportingEntityDAC<SchemeCategory>
    {
        public bool IsNameUnique(string name, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_SchemeCategoryNameUnique]", Text("@Name", name), Id("@Id", id));
        }
    }

    public class SchemeCategoryRelationDAC : ReportingChildEntityDAC<SchemeCategoryRelation>
    {
        /// <summary>The number and latest row version of the relations of each category.</summary>
        public IDictionary<Guid, ChildEntityVersion> GetRelationSummary()
        {
            return QueryChildVersions(DataContext, "[dbo].[Get_SchemeCategoryRelationSummary]");
        }

        public Guid[] GetCategoryIdsForSchemeId(Guid schemeId)
        {
            return QueryIds(DataContext, "[dbo].[Get_SchemeCategoryIdsByOutputSchemeId]", Id("@OutputSchemeId", schemeId));
        }
    }
}
