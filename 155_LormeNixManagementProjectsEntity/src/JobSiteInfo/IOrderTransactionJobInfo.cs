/*
 * Job site data seen from an order transaction: the customer and the sales person, each given as
 * an identifier and as a settable model, plus an observable list of assigned contacts.
 */
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;
using System;
using System.ComponentModel;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo
{
    /// <summary>
    /// Defines a Job Site Info model for a transaction
    /// </summary>
    public interface IOrderTransactionJobInfo : IJobSiteInfoContainer, INotifyPropertyChanged
    {
        Guid CustomerId { get; }
        /// <summary>
        /// Nullable, so a transaction can exist without a sales person.
        /// </summary>
        Guid? SalesPersonId { get; }
        EmployeeModel SalesEmployee { get; set; }
        EnhancedObservableCollection<AssignedContactModel> AssignedContacts { get; }
        CompanyProfileModel Customer { get; set; }
    }
}
