using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using static LormeNix.Reporting.DataAccess.Procedure;

namespace LormeNix.Reporting.DataAccess.ReportDefinitions
{
    public class ReportBlockDAC : ReportingEntityDAC<ReportBlock>
    {
        /// <summary>No other block has the name (the block itself aside).</summary>
        public bool IsNameUnique(string name, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_ReportBlockNameUnique]", Text("@Name", name), Id("@Id", id));
        }
    }

    public class ReportBlockCategoryDAC : ReportingEntityDAC<ReportBlockCategory>
    {
        public bool IsNameUnique(string name, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_ReportBlockCategoryNameUnique]", Text("@Name", name), Id("@Id", id));
        }

        /// <summary>The number and latest row version of the blocks of each category.</summary>
        public IDictionary<Guid, ChildEntityVersion> GetRelationSummary()
        {
            return QueryChildVersions(DataContext, "[dbo].[Get_ReportBlockCategoryRelationSummary]");
        }
    }

    public class ReportDefinitionDAC : ReportingEntityDAC<ReportDefinition>
    {
        public bool IsNameUnique(string name, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_ReportDefinitionNameUnique]", Text("@Name", name), Id("@Id", id));
        }

        /// <summary>The reports whose templates hold any of the blocks.</summary>
        public IList<Guid> GetReportsWhichUseBlocks(IEnumerable<Guid> blockIds)
        {
            return QueryIds(DataContext, "[dbo].[Get_ReportDefinitionIdsByReportBlockIds]", Ids("@ReportBlockIds", blockIds));
        }

        /// <summary>The reports whose templates hold any of the reports as sub-reports.</summary>
        public IList<Guid> GetReportsWhichUseReports(IList<Guid> reportIds)
        {
            return QueryIds(DataContext, "[dbo].[Get_ReportDefinitionIdsBySubreportIds]", Ids("@SubreportIds", reportIds));
        }

        /// <summary>The templates of the reports (of all reports for null), by report id.</summary>
        public Dictionary<Guid, string> GetReportTemplates(IEnumerable<Guid> reportIds)
        {
            return QueryRows(DataContext, "[dbo].[Get_ReportDefinitionTemplates]", new[] { Ids("@Ids", reportIds) }, record => new KeyValuePair<Guid, string>(record.GetGuid(0), record.IsDBNull(1) ? null : record.GetString(1)))
                .ToDictionary(pair => pair.Key, pair => pair.Value);
        }
    }

    public class ReportDefinitionCategoryDAC : ReportingEntityDAC<ReportDefinitionCategory>
    {
        public bool IsNameUnique(string name, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_ReportDefinitionCategoryNameUnique]", Text("@Name", name), Id("@Id", id));
        }
    }

    public class ReportDefinitionCategoryRelationDAC : ReportingChildEntityDAC<ReportDefinitionCategoryRelation>
    {
        /// <summary>The number and latest row version of the reports of each category.</summary>
        public IDictionary<Guid, ChildEntityVersion> GetRelationSummary()
        {
            return QueryChildVersions(DataContext, "[dbo].[Get_ReportDefinitionCategoryRelationSummary]");
        }

        public Guid[] GetCategoryIdsForReportId(Guid reportId)
        {
            return QueryIds(DataContext, "[dbo].[Get_ReportDefinitionCategoryIdsByReportDefinitionId]", Id("@ReportDefinitionId", reportId));
        }
    }

    public class ReportParameterDefinitionDAC : ReportingEntityDAC<ReportParameterDefinition>
    {
        /// <summary>No other parameter (or, for a setting definition, setting) has the name.</summary>
        public bool IsNameUnique(string name, Guid id, bool isParameterDefinition)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_ReportParameterDefinitionNameUnique]", Text("@Name", name), Id("@Id", id), Flag("@IsParameterDefinition", isParameterDefinition));
        }
    }

    public class ReportStyleSheetDAC : ReportingEntityDAC<ReportStyleSheet>
    {
        public bool IsReportStyleSheetNameUnique(string name, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_ReportStyleSheetNameUnique]", Text("@Name", name), Id("@Id", id));
        }
    }

    public class ReportTranslationDAC : ReportingEntityDAC<ReportTranslation>
    {
        /// <summary>No other translation of the report definition has the locale.</summary>
        public bool IsReportDefinitionLocaleUnique(string locale, Guid reportDefinitionId, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_ReportTranslationLocaleUnique]", Text("@Locale", locale), Id("@ReportDefinitionId", reportDefinitionId), Id("@ReportBlockId", null), Id("@Id", id));
        }

        /// <summary>No other translation of the block has the locale.</summary>
        public bool IsReportBlockLocaleUnique(string locale, Guid reportBlockId, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_ReportTranslationLocaleUnique]", Text("@Locale", locale), Id("@ReportDefinitionId", null), Id("@ReportBlockId", reportBlockId), Id("@Id", id));
        }
    }
}
