namespace LormeNix.Common.BusinessEntities.WorkAssignments
{
    /// <summary>
    /// None maps to an empty string in ConvertAssociatedObjectTypeToString.
    /// </summary>
    public enum WorkAssignmentAssociatedObjectType
    {
        None,
        Project,
        OrderTransaction,
        Structure,
        ShopOrder,
        Design,
        Job,
        // The kinds the dashboard's notifications and home tab (part 028) name; appended.
        OrderByTruss,
        OrderByCalendar,
        Company,
    }
}
