/*
 * Reads email addresses and the models that carry contacts through the context given to the
 * constructor and held by the base repository. Active addresses come from three separate
 * eager-loading queries, one per kind of owner, joined in memory. The standard-contacts lookup
 * picks one of three entity sets by owner type and returns the matching row through the shared
 * interface.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;
using LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails;
using LormeNix.Administration.BusinessEntities.TrackingPoints;





namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProjectEmails
{
    public sealed class EmailAddressRepository : BaseRepository<ProjectEmailDataContext>, IEmailAddressRepository
    {
        public EmailAddressRepository(ProjectEmailDataContext context) : base(context)
        {
        }

        public IEnumerable<EmailAddressModel> GetActiveEmailAddresses()
        {
            // Employee-owned addresses, loaded with personnel and each skill's Skill; the null
            // check drops addresses not tied to an employee.
            List<EmailAddressModel> results = DataContext.EmailAddresses
                .Include(x => x.Employee)
                .Include(x => x.Employee.Personnel)
                .Include(x => x.Employee.Skills.Select(y => y.Skill))
                .Where(x => x.Employee != null && x.Employee.IsActive)
                .ToList();
            // A second query, run on its own, for addresses of active company profiles.
            List<EmailAddressModel> overhead = DataContext.EmailAddresses
                .Include(x => x.CompanyProfile)
                .Where(x => x.CompanyProfile != null && x.CompanyProfile.IsActive)
                .ToList();
            List<EmailAddressModel> other = DataContext.EmailAddresses
                .Include(x => x.Contact)
                .Include(x => x.Contact.CompanyProfile)
                .Include(x => x.Contact.Personnel)
                .Where(x => x.Contact != null && x.Contact.IsActive)
                .ToList();
            // The lists are joined without removing duplicates, so an address that passes more
            // than one filter appears once per list. Order is employee, then company, then
            // contact, and if nothing matches the result is an empty list.
            results.AddRange(overhead);
            results.AddRange(other);
            return results;
        }

        public EmailAddressModel GetPersonnelEmailAddress(Guid personnelId)
        {
            // Returns null when no employee address matches; with several matches, which one comes
            // back is not fixed because no ordering is applied.
            return DataContext.EmailAddresses
                .Include(x => x.Employee)
                .Include(x => x.Employee.Personnel)
                .FirstOrDefault(x => x.Employee != null && x.Employee.PersonnelId == personnelId);
        }

        public IStandardContactsModel GetStandardContacts(long ownerId, BusinessObjectType ownerType)
        {
            IStandardContactsModel ret = null;

            // Each branch eager-loads the sales employee, and the structures where they can be
            // reached, so these are loaded together with the row.
            if (ownerType == BusinessObjectType.Structure)
            {
                ret = DataContext.Structures
                    .Include(x => x.OrderTransaction)
                    .Include(x => x.OrderTransaction.SalesEmployee)
                    .FirstOrDefault(x => x.DatabaseId == ownerId);
            }
            else if (ownerType == BusinessObjectType.OrderTransaction)
            {
                ret = DataContext.OrderTransactions
                    .Include(x => x.Structures)
                    .Include(x => x.SalesEmployee)
                    .FirstOrDefault(x => x.DatabaseId == ownerId);
            }
            else if (ownerType == BusinessObjectType.Project)
            {
                ret = DataContext.Projects
                    .Include(x => x.OrderTransactions)
                    .Include(x => x.OrderTransactions.Select(y => y.SalesEmployee))
                    .Include(x => x.OrderTransactions.Select(y => y.Structures))
                    .FirstOrDefault(x => x.DatabaseId == ownerId);
            }

            // Null for any other owner type or when no row has the given DatabaseId.
            return ret;
        }
    }
}
