/*
 * Job site data seen from a structure: its name, a category given as an identifier and as a
 * settable model, a purchase order number given as text and as a model, and assigned contacts.
 */
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;
using System;
using System.ComponentModel;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo
{
    public interface IStructureJobInfo : IJobSiteInfoContainer, INotifyPropertyChanged
    {
        Guid CategoryId { get; }
        string StructureName { get; set; }
        string PurchaseOrderNumber { get; set; }
        EnhancedObservableCollection<AssignedContactModel> AssignedContacts { get; }
        ApplicationSelectionListModel Category { get; set; }
        PurchaseOrderNumberModel PurchaseOrderNumberModel { get; set; }
    }
}
