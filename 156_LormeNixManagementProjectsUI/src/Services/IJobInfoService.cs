/*
 * Project service exposing job information, observable lists of structure categories and
 * salespeople, and a HasChanged event for signalling changes to listeners.
 */
using System;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;

namespace LormeNix.Management.Projects.UI.Services
{
    public interface IJobInfoService : IBaseProjectService
    {
        EnhancedObservableCollection<ApplicationSelectionListModel> StructureCategories { get; }
        EnhancedObservableCollection<EmployeeModel> SalesPeople { get; }
        JobInfoModel JobInfo { get; }

        event EventHandler HasChanged;
    }
}
