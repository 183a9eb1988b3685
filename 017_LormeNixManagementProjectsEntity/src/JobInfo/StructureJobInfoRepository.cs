/*
 * Loads a structure's job info from the Entity Framework context, then fills in related data with
 * separate queries. Those queries fetch the assigned contacts, each contact's default email
 * address and phone number, and the purchase order number. The contact and purchase order queries
 * match rows by owner type 1 and the job info's DatabaseId. The repository also lists the
 * selection entries of one fixed category and computes a structure's contract unit price.
 */
using System.Linq;
using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models;
using System.Collections.Generic;
using System;
using System.Data;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobInfo
{
  public sealed class StructureJobInfoRepository : BaseRepository<JobInfoDataContext>, IStructureJobInfoRepository
  {
    public StructureJobInfoRepository(JobInfoDataContext dataContext) : base(dataContext)
    {
    }
    /// <summary>
    /// Returns the structure's job info with its category, assigned contacts and purchase order
    /// number loaded. The result is the tracked entity found by Id, or null when none matches.
    /// </summary>
    public Models.JobSiteInfo.IStructureJobInfo GetJobInfo(System.Guid structureId)
    {
        var jobInfo = DataContext.StructureJobInfo.Include(x => x.Category).FirstOrDefault(x => x.Id == structureId);
      if (jobInfo is null)
        return null;


      // An unknown structureId has already returned null above, so jobInfo is set here.
      var contacts = DataContext.AssignedContacts
        .Include(x => x.Contact)
        .Include(x => x.Contact.Personnel)
        .Where(x => x.OwnerTypeByte == 1 && x.OwnerDatabaseId == jobInfo.DatabaseId).ToList();

      // Each contact costs two more queries, one for the email address and one for the phone
      // number, so five contacts add ten round trips. A contact without a default row gets null
      // for that property.
      foreach (var contact in contacts.Select(x => x.Contact))
      {
        contact.DefaultEmailAddress = DataContext.EmailAddresses.FirstOrDefault(x => x.IsDefault && x.ReferenceId == contact.Id);
        contact.DefaultPhoneNumber = DataContext.PhoneNumbers.FirstOrDefault(x => x.IsDefault && x.ReferenceId == contact.Id);
      }

      // The loaded contacts are appended to whatever AssignedContacts already holds on the
      // returned entity.
      jobInfo.AssignedContacts.AddRange(contacts);

      // Only the first matching purchase order row is used. The property is null when none exists.
      jobInfo.PurchaseOrderNumberModel = DataContext.PurchaseOrderNumbers.FirstOrDefault(x =>
        x.OwnerTypeByte == 1 && x.OwnerDatabaseId == jobInfo.DatabaseId);

      return jobInfo;
    }

    public IEnumerable<ApplicationSelectionListModel> GetAvailableStructureCategories()
    {
      // Only rows whose CategoryId equals this fixed Guid are returned. If none match, the result
      // is an empty list.
      var categoryId = new Guid("E7DF48D6-C37E-4A24-9F8B-9490319AE8CC");
      var structureCategories = DataContext.ApplicationSelectionLists.Where(x => x.CategoryId == categoryId).ToList();
      return structureCategories;
    }

    /// <summary>
    /// Uses the first pricing row for the structure and returns 0 when there is none. The two price
    /// parts are added and rounded to cents with midpoint values rounded away from zero. For
    /// example, 10.125 + 0.3 = 10.425 becomes 10.43, where banker's rounding would give 10.42.
    /// </summary>
    public decimal GetContractPrice(long structureDbId)
    {
      var structurePrice =
        DataContext.StructurePricing.FirstOrDefault(x => x.OwnerDbId == structureDbId);

      if (structurePrice is null)
        return 0m;

      var unitPrice =
        Math.Round(structurePrice.UnitSellingPrice + structurePrice.UnitSellingPriceNotDistributed, 2, MidpointRounding.AwayFromZero);
      return unitPrice;
    }
  }
}
