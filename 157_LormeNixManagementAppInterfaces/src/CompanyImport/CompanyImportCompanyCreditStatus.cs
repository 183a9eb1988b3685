/*
 * Credit states for an imported company, pinned to values zero through two.
 */
namespace LormeNix.ManagementApp.Interfaces.CompanyImport
{
    public enum CompanyImportCompanyCreditStatus
    {
        Good = 0,

        Restricted = 1,

        Stopped = 2
    }
}
