namespace LormeNix.Reporting.Resources
{
    /// <summary>Keys of the reporting resource strings, for callers that name a key by its member.</summary>
    public enum ReportingResourceKey
    {
        ConfigurePageSize_Title_AddNew,
        ConfigurePageSize_Title_Edit,
        DesignRSize_InvalidSize,
        ReportingRequiredPageSize_Error_HeightRequired,
        ReportingRequiredPageSize_Error_NameNotUnique,
        ReportingRequiredPageSize_Error_NameRequired,
        ReportingRequiredPageSize_Error_ToManyCharacters,
        ReportingRequiredPageSize_Error_WidthRequired,
    }
}
