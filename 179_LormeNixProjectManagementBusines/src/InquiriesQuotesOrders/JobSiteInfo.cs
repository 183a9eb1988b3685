using System;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
  /// <summary>
  /// Delivery site for a transaction. The first entry of PostalAddresses is treated as the site's
  /// postal address.
  /// </summary>
  [Serializable]
  public class JobSiteInfo : CacheableEntity, IJobSiteInfo
  {
    #region Fields

    private string _modelName = string.Empty;
    private string _siteName = string.Empty;
    private Nullable<long> _siteDbId;
    private string _lotNumber = string.Empty;
    private string _latitude = string.Empty;
    private string _longitude = string.Empty;
    private Guid? _salesDeliveryAreaId;
    private long _ownerDbId;
    private EntityCollection<PostalAddress> _postalAddresses;

    #endregion

    #region Constructors

    public JobSiteInfo()
      : base()
    {
      // Both constructors create the collection, so PostalAddresses and PostalAddress never hit a
      // null collection.
      _postalAddresses = new EntityCollection<PostalAddress>();
    }

    public JobSiteInfo(Guid id, Int64 databaseId, String modelName, String siteName,
                       Int64? siteDbId, String lotNumber, String latitude, String longitude, Guid? salesDeliveryAreaId, SqlBinary timeStamp)
      : base(id)
    {
      _databaseId = databaseId;

      _modelName = modelName;
      _siteName = siteName;
      _siteDbId = siteDbId;
      _lotNumber = lotNumber;
      _latitude = latitude;
      _longitude = longitude;
      _salesDeliveryAreaId = salesDeliveryAreaId;

      base.TimeStamp = timeStamp;

      _postalAddresses = new EntityCollection<PostalAddress>();
    }

    #endregion

    #region Public properties

    public String ModelName
    {
      get { return _modelName; }
      set { Set(ref _modelName, value, () => ModelName); }
    }

    public string SiteName
    {
      get { return _siteName; }
      set { Set(ref _siteName, value, () => SiteName); }
    }

    public Int64? SiteDbId
    {
      get { return _siteDbId; }
      set { Set(ref _siteDbId, value, () => SiteDbId); }
    }

    public string LotNumber
    {
      get { return _lotNumber; }
      set { Set(ref _lotNumber, value, () => LotNumber); }
    }

    public String Latitude
    {
      get { return _latitude; }
      set { Set(ref _latitude, value, () => Latitude); }
    }

    public String Longitude
    {
      get { return _longitude; }
      set { Set(ref _longitude, value, () => Longitude); }
    }

    public Guid? SalesDeliveryAreaId
    {
      get { return _salesDeliveryAreaId; }
      set { Set(ref _salesDeliveryAreaId, value, () => SalesDeliveryAreaId); }
    }

    public EntityCollection<PostalAddress> PostalAddresses
    {
      get { return _postalAddresses; }
    }

    public PostalAddress PostalAddress
    {
      // Null when there are no addresses. Any addresses after the first are ignored by the site
      // address helpers below.
      get { return _postalAddresses.FirstOrDefault(); }
    }

    public Int64 TransactionDbId
    {
      get { return _ownerDbId; }
      set { _ownerDbId = value; }
    }
    #endregion

    protected override void ResolveDependencies(BaseEntity copy, System.Collections.Generic.IDictionary<Guid, Guid> idDictionary)
    {
      base.ResolveDependencies(copy, idDictionary);

      var master = (JobSiteInfo)copy;

      // Each address is copied through idDictionary, so the copies get new ids and their links are
      // remapped. The copy never shares the source's collection.
      master._postalAddresses = new EntityCollection<PostalAddress>(
        (_postalAddresses.Select(pa => (PostalAddress)pa.GetCopy(idDictionary)).ToArray()));

      // Cleared because the copy is not yet attached to a stored transaction.
      master.TransactionDbId = 0L;
    }

    /// <summary>
    /// With resetDeliveryInformation the result is a blank JobSiteInfo with no fields or addresses
    /// copied. It is still mapped from this id.
    /// </summary>
    internal JobSiteInfo GetCopy(System.Collections.Generic.IDictionary<Guid, Guid> idDictionary, Boolean resetDeliveryInformation)
    {
      JobSiteInfo copy = null;
      if (resetDeliveryInformation)
      {
        copy = new JobSiteInfo();
        // NOTE: This dictionary is also used in the form designer.  When resetting the delivery information,
        //       you have to make sure the mapping exists for these entities or you will not be able to 
        //       resolve the information in the json copy buffer and you will receive an exception.  This
        //       method therefore always registers a copy.
        idDictionary.Add(_id, copy.Id);
      }
      else
      {
        copy = (JobSiteInfo)GetCopy(idDictionary);
      }

      return copy;
    }

    /// <summary>
    /// Sets the Site Address Details(SiteName  LotNumber and SalesDeliveryPostalAddress details)
    /// based on the Site Address.
    /// </summary>
    public void SetSiteAddressDetails(JobCreatorSiteAddress jobCreatorSiteAddress)
    {
      // A null source leaves everything unchanged.
      if (jobCreatorSiteAddress != null)
      {
        SiteName = jobCreatorSiteAddress.SiteName;
        LotNumber = jobCreatorSiteAddress.LotNumber;
        var postalAdress = this.PostalAddress;
        // Without an existing address only the site name and lot are updated, and no address is
        // created.
        if (postalAdress != null)
        {
          postalAdress.Street = jobCreatorSiteAddress.Address1;
          postalAdress.Street2 = jobCreatorSiteAddress.Address2;
          postalAdress.City = jobCreatorSiteAddress.City;
          postalAdress.State = jobCreatorSiteAddress.State;
          postalAdress.PostalCode = jobCreatorSiteAddress.PostalCode;
        }
      }
    }

    /// <summary>
    /// Compares the common properties of Delivery SiteName of JobSite Object and JobsiteAddress fields
    /// </summary>
    /// <param name="jobCreatorSiteAddress"> jobSiteAddress Object</param>
    /// <returns> True - if the common properties are equal else False</returns>
    public bool AreSiteAddressDetailsEqual(JobCreatorSiteAddress jobCreatorSiteAddress)
    {
      if (jobCreatorSiteAddress == null)
      {
        // A missing source address never counts as equal.
        return false;
      }

      var postalAddress = this.PostalAddress;
      //This case is when there are no delivery postal address for a Site.
      if (postalAddress == null)
      {
        // With no postal address only the name and lot are compared, so the source's address
        // fields are ignored.
        return (this.SiteName == jobCreatorSiteAddress.SiteName) && (this.LotNumber == jobCreatorSiteAddress.LotNumber);
      }

      // The comparison is ordinal and case-sensitive. Null and empty strings count as different.
      return (this.SiteName == jobCreatorSiteAddress.SiteName) && (this.LotNumber == jobCreatorSiteAddress.LotNumber) &&
             (postalAddress.Street == jobCreatorSiteAddress.Address1) &&
             (postalAddress.Street2 == jobCreatorSiteAddress.Address2) && (postalAddress.City == jobCreatorSiteAddress.City) &&
             (postalAddress.State == jobCreatorSiteAddress.State) && (postalAddress.PostalCode == jobCreatorSiteAddress.PostalCode);
    }
  }
}
