/*
 * Creates job site entities for a transaction, either blank with one empty postal address of a
 * given type, or as a copy of an existing site. A copy rebuilds each postal address field by field
 * with the new site as its owner, so no address object is shared with the source. AddressType is
 * assigned as-is in both paths. The parent-type list is fixed.
 */
using System;
using LormeNix.Infrastructure.BC;
using LormeNix.Common.BusinessEntities.ContactInformation;
using BusinessEntities = LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
  public class JobSiteInfoBC : RootEntityBC<BusinessEntities.InquiriesQuotesOrders.JobSiteInfo>
  {
    public static BusinessEntities.InquiriesQuotesOrders.JobSiteInfo CreateEntity(Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem addressType, Nullable<long> ownerDbId)
    {
      var newJobSiteInfo = new BusinessEntities.InquiriesQuotesOrders.JobSiteInfo();

      // The address is constructed with the new site passed in and then added to its
      // PostalAddresses; each text field is set to an empty string instead of being left unset.
      PostalAddress postalAddress = new PostalAddress(newJobSiteInfo);
      postalAddress.Street = string.Empty;
      postalAddress.Street2 = string.Empty;
      postalAddress.City = string.Empty;
      postalAddress.State = string.Empty;
      postalAddress.PostalCode = string.Empty;
      postalAddress.Description = string.Empty;
      postalAddress.AddressType = addressType;
      newJobSiteInfo.PostalAddresses.Add(postalAddress);
     
      // Without an owner db id, TransactionDbId keeps its constructor default; the copy method, by
      // contrast, always sets it.
      if (ownerDbId != null)
      {
        newJobSiteInfo.TransactionDbId = (long)ownerDbId;
      }

      return newJobSiteInfo;
    }

    public static BusinessEntities.InquiriesQuotesOrders.JobSiteInfo CreateCopyOfJobSite(BusinessEntities.InquiriesQuotesOrders.JobSiteInfo otJobSiteInfo, long transactionDbId)
    {
      BusinessEntities.InquiriesQuotesOrders.JobSiteInfo newJobSiteInfo = new BusinessEntities.InquiriesQuotesOrders.JobSiteInfo();
      // Only SiteName and the postal addresses are carried over; any other property of the source
      // keeps its default in the new site. A null otJobSiteInfo throws here.
      newJobSiteInfo.SiteName = otJobSiteInfo.SiteName;
      // A source with no addresses gives a copy with no addresses; the copy does not add an empty
      // one the way CreateEntity does.
      foreach (var postalAddress in otJobSiteInfo.PostalAddresses)
      {
        PostalAddress copyPostalAddress = new PostalAddress(newJobSiteInfo);
        copyPostalAddress.Street = postalAddress.Street;
        copyPostalAddress.Street2 = postalAddress.Street2;
        copyPostalAddress.City = postalAddress.City;
        copyPostalAddress.State = postalAddress.State;
        copyPostalAddress.PostalCode = postalAddress.PostalCode;
        copyPostalAddress.Description = postalAddress.Description;
        copyPostalAddress.AddressType = postalAddress.AddressType;
        newJobSiteInfo.PostalAddresses.Add(copyPostalAddress);
      }
      
      // The copy takes the given transactionDbId, not the source's, so the same site can be copied
      // onto a different transaction.
      newJobSiteInfo.TransactionDbId = transactionDbId;
      return newJobSiteInfo;
    }

    /// <summary>
    /// JobSiteInfo is reported as its own parent type for every container type.
    /// </summary>
    public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
    {
      return new Type[] { typeof(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.JobSiteInfo) };
    }
  }
}
