/*
 * Employee properties numbered zero to three: first name, last name, alias and facility.
 */
namespace LormeNix.Admin.UI.Security
{
    public enum EmployeePropertyEnum
    {
        FirstName = 0,
        LastName = 1,
        Alias = 2,
        Facility = 3
    }
}
