/*
 * Contract for the employee user control, exposing its settable EmployeeUCViewModel.
 */
namespace LormeNix.Admin.UI.Dialogs.Personnel
{
    public interface IEmployeeUC
    {
        EmployeeUCViewModel ViewModel { get; set; }
    }
}
