using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using static LormeNix.Reporting.DataAccess.Procedure;

namespace LormeNix.Reporting.DataAccess.SelectionLists
{
    public class ReportingLanguageDAC : ReportingEntityDAC<ReportingLanguage>
    {
        public bool IsDisplayNameKeyUnique(string displayNameKey, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_ReportingLanguageDisplayNameKeyUnique]", Text("@DisplayNameKey", displayNameKey), Id("@Id", id));
        }

        public bool IsLocaleUnique(string locale, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_ReportingLanguageLocaleUnique]", Text("@Locale", locale), Id("@Id", id));
        }
    }

    public class ReportingOutputTaskGalleryDAC : ReportingEntityDAC<ReportingOutputTaskGallery>
    {
        /// <summary>No other gallery of the user (or shared gallery, for none) has the name.</summary>
        public bool IsDisplayNameKeyUnique(string displayNameKey, Guid id, Guid? usersId)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_ReportingOutputTaskGalleryDisplayNameKeyUnique]", Text("@DisplayNameKey", displayNameKey), Id("@Id", id), Id("@UsersId", usersId));
        }

        public Guid[] GetGalleriesUsingScheme(Guid schemeId)
        {
            return QueryIds(DataContext, "[dbo].[Get_ReportingOutputTaskGalleryIdsByOutputSchemeId]", Id("@OutputSchemeId", schemeId));
        }

        public Guid[] GetGalleriesUsingReport(Guid reportId)
        {
            return QueryIds(DataContext, "[dbo].[Get_ReportingOutputTaskGalleryIdsByReportDefinitionId]", Id("@ReportDefinitionId", reportId));
        }

        /// <summary>The galleries of the user (the shared ones for none) with their row versions.</summary>
        public IDictionary<Guid, SqlBinary> GetIdsByUser(Guid? userId)
        {
            return QueryTimeStamps(DataContext, "[dbo].[Get_ReportingOutputTaskGalleryIdsByUser]", Id("@UsersId", userId));
        }
    }

    public class ReportingRequiredPageSizeDAC : ReportingEntityDAC<ReportingRequiredPageSize>
    {
        public bool IsDisplayNameKeyUnique(string displayNameKey, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_ReportingRequiredPageSizeDisplayNameKeyUnique]", Text("@DisplayNameKey", displayNameKey), Id("@Id", id));
        }
    }

    public class ReportingUnitSetDAC : ReportingEntityDAC<ReportingUnitSet>
    {
        public bool IsDisplayNameKeyUnique(string displayNameKey, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_ReportingUnitSetDisplayNameKeyUnique]", Text("@DisplayNameKey", displayNameKey), Id("@Id", id));
        }
    }
}
