/*
 * Four filter kinds: set, truss span, employee sales area, skills list.
 */
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters
{
    public enum FilterType
    {
        Set,
        TrussSpan,
        EmployeeSalesArea,
        EmployeeSkillsList,
    }
}
