using System;
using LormeNix.Reporting.BusinessEntities.Printers;
using static LormeNix.Reporting.DataAccess.Procedure;

namespace LormeNix.Reporting.DataAccess.Printers
{
    public class OutputLogicalPrinterDAC : ReportingEntityDAC<OutputLogicalPrinter>
    {
        public bool IsNameUnique(string name, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_OutputLogicalPrinterNameUnique]", Text("@Name", name), Id("@Id", id));
        }
    }

    public class OutputPrinterMappingDAC : ReportingEntityDAC<OutputPrinterMapping>
    {
        /// <summary>The ids of the mappings of a user or a facility.</summary>
        public Guid[] GetByOwnerId(Guid? userId, Guid? facilityId)
        {
            return QueryIds(DataContext, "[dbo].[Get_OutputPrinterMappingIdsByOwner]", Id("@UserId", userId), Id("@FacilityId", facilityId));
        }

        /// <summary>The printer a logical printer maps to for the user, else the facility, else anyone.</summary>
        public string GetBestPrinterName(Guid outputLogicalPrinterId, Guid? userId, Guid? facilityId)
        {
            return QueryValue<string>(DataContext, "[dbo].[Get_OutputPrinterMappingBestPrinter]", Id("@OutputLogicalPrinterId", outputLogicalPrinterId), Id("@UserId", userId), Id("@FacilityId", facilityId));
        }
    }
}
