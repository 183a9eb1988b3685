namespace LormeNix.Reporting.BusinessEntities.SecurityLogic
{
    /// <summary>
    /// ReportsManagement is fixed at zero; ReportTemplatePermissions follows as one.
    /// </summary>
    public enum ReportingFunctionalArea
    {
        /// <summary>
        /// General rights for reports and schemes (such as if the user can create or delete templates or schemes).
        /// </summary>
        ReportsManagement = 0,

        /// <summary>
        /// Access rights on a specific report file.
        /// </summary>
        ReportTemplatePermissions     
    }
}
