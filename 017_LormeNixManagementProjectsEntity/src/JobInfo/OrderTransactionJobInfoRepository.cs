/*
 * Reads job information for order transactions from the job-info context. Salespeople are active
 * employees holding the sales skill, with their personnel loaded. A job is read in several steps:
 * the order transaction with customer and salesperson first, then its assigned contacts found
 * through the transaction's DatabaseId, then a default email and phone for each contact, all
 * joined onto the returned model.
 */
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;
using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using RelatedTable = LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OwnerType;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobInfo
{
    public sealed class OrderTransactionJobInfoRepository : BaseRepository<JobInfoDataContext>, IOrderTransactionJobInfoRepository
    {
        public OrderTransactionJobInfoRepository(JobInfoDataContext dataContext) : base(dataContext) { }

        /// <summary>
        /// Both filters run in the database, and ToList executes the query at once, so callers get
        /// an in-memory list.
        /// </summary>
        public IEnumerable<EmployeeModel> GetAvailableSalesPeople()
        {
            return DataContext.Employees
                .Include(x => x.Skills)
                .Where(x => x.IsActive
                    && x.Skills.Any(y => y.SelectionListId == SystemSelectionListItemIds.SkillsSales))
                .Include(x => x.Personnel)
                .ToList();
        }

        public IOrderTransactionJobInfo GetJobInfo(System.Guid orderTransactionId)
        {
            var jobInfo = DataContext.OrderTransactionJobInfo
                                .Include(x => x.Customer)
                                .Include(x => x.SalesEmployee)
                                .Include(x => x.SalesEmployee.Personnel)
                                .FirstOrDefault(x => x.Id == orderTransactionId);
            if (jobInfo == null)
            {
                return null;
            }
            // Contacts are matched on the owner type byte and the transaction's numeric DatabaseId
            // rather than its Guid Id, so this query needs the loaded jobInfo first.
            List<AssignedContactModel> assignedContacts = DataContext.AssignedContacts
                                .Include(x => x.Contact)
                                .Include(x => x.Contact.Personnel)
                                .Where(x => x.OwnerTypeByte == (byte)RelatedTable.OrderTransaction && x.OwnerDatabaseId == jobInfo.DatabaseId).ToList();

            // Each contact adds two queries, one for its default email and one for its default
            // phone; with 3 contacts the loop issues 6 queries. A contact with no default keeps a
            // null property.
            foreach (var contact in assignedContacts.Select(x => x.Contact))
            {
                contact.DefaultEmailAddress = DataContext.EmailAddresses.FirstOrDefault(x => x.IsDefault && x.ReferenceId == contact.Id);
                contact.DefaultPhoneNumber = DataContext.PhoneNumbers.FirstOrDefault(x => x.IsDefault && x.ReferenceId == contact.Id);
            }
            // jobInfo cannot be null at this point; the matched contacts are appended to its
            // AssignedContacts collection.
            jobInfo?.AssignedContacts.AddRange(assignedContacts);
            return jobInfo;
        }
    }
}
