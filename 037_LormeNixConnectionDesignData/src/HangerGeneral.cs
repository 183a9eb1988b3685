/*
 * HangerGeneral holds the catalogue record for one hanger. It keeps text, supplier, group and
 * dimension Guids, price, stock flags and three lists of related Guids, all through plain get/set
 * properties. DataEquals compares two records field by field. LegacyId exposes Title as the
 * record's string key, and ToString shows Description.
 */
using System;
using System.Collections.Generic;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.XmlDatabase;

namespace LormeNix.ConnectionDesign.Data
{
  public class HangerGeneral : XmlDatabaseObject
  {
    #region Public Methods

    public HangerGeneral()
      : base()
    {
    }

    #endregion
    #region Public Properties

    public string Title
    {
      get { return _title; }
      set { _title = value; }
    }

    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    public string ShortDescription
    {
      get { return _shortDescription; }
      set { _shortDescription = value; }
    }

    public Guid SupplierId
    {
      get { return _supplierId; }
      set { _supplierId = value; }
    }

    public Guid GroupId
    {
      get { return _groupId; }
      set { _groupId = value; }
    }

    public HangerApplicationType ApplicationType
    {
      get { return _applicationType; }
      set { _applicationType = value; }
    }

    public string BitmapName
    {
      get { return _bitmapName; }
      set { _bitmapName = value; }
    }

    public Guid DimensionId
    {
      get { return _dimensionId; }
      set { _dimensionId = value; }
    }

    public List<Guid> SupportingIdList
    {
      get { return _supportingIdList; }
      set { _supportingIdList = value; }
    }

    public List<Guid> SupportedIdList
    {
      get { return _supportedIdList; }
      set { _supportedIdList = value; }
    }

    public List<Guid> FixingIdList
    {
      get { return _fixingIdList; }
      set { _fixingIdList = value; }
    }

    public float Cost
    {
      get { return _cost; }
      set { _cost = value; }
    }

    public float Sell
    {
      get { return _sell; }
      set { _sell = value; }
    }

    public bool InStock
    {
      get { return _inStock; }
      set { _inStock = value; }
    }

    public string Series
    {
      get { return _series; }
      set { _series = value; }
    }

    public ConnectorProductFilterType ProductType
    {
      get { return _productType; }
      set { _productType = value; }
    }

    public bool IsFastenerOnly
    {
      get { return _isFastenerOnly; }
      set { _isFastenerOnly = value; }
    }

    public bool IsSpecifiedByOthers
    {
      get { return _isSpecifiedByOthers; }
      set { _isSpecifiedByOthers = value; }
    }

    #endregion

    /// <summary>
    /// Returns true only when obj has exactly the same runtime type, so a subclass instance never
    /// equals a HangerGeneral. ShortDescription, Sell and FixingIdList take no part in the
    /// comparison.
    /// </summary>
    public override bool DataEquals(object obj)
    {
      if ((object)this == null || obj == null)
      {
        return false;
      }
      if (GetType() != obj.GetType())
      {
        return false;
      }
      HangerGeneral hanger = (HangerGeneral)obj;
      // Object.Equals treats two null strings as equal. float.Equals makes a NaN Cost equal to
      // another NaN Cost.
      if (Object.Equals(Title, hanger.Title)
        && Object.Equals(Description, hanger.Description)
        && SupplierId.Equals(hanger.SupplierId)
        && GroupId.Equals(hanger.GroupId)
        && ApplicationType.Equals(hanger.ApplicationType)
        && Object.Equals(BitmapName, hanger.BitmapName)
        && DimensionId.Equals(hanger.DimensionId)
        && Cost.Equals(hanger.Cost)
        && InStock == hanger.InStock
        && IsFastenerOnly == hanger.IsFastenerOnly
        && IsSpecifiedByOthers == hanger.IsSpecifiedByOthers
        && Series == hanger.Series
        && ProductType == hanger.ProductType)
      {
        // The Guid lists are checked only after every scalar field has matched. This keeps the
        // list comparison off the common path where records differ in a simple field.
        if (CollectionComparer.ListEquals(SupportingIdList, hanger.SupportingIdList)
          && CollectionComparer.ListEquals(SupportedIdList, hanger.SupportedIdList))
        {
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Title serves as the string key that the XML database layer asks for, so two hangers with the
    /// same Title share a legacy id.
    /// </summary>
    public override string LegacyId()
    {
      return Title;
    }

    /// <summary>
    /// A record's display text is its Description, which may be null if a caller set it so.
    /// </summary>
    public override string ToString()
    {
      return Description;
    }

    #region Private Data

    /// <summary>
    /// String fields start as empty strings and Guid fields as Guid.Empty, so a new record compares
    /// equal to another new record.
    /// </summary>
    private string _title = string.Empty;
    private string _description = string.Empty;
    private string _shortDescription = string.Empty;
    private Guid _supplierId = Guid.Empty;
    private Guid _groupId = Guid.Empty;
    private HangerApplicationType _applicationType;
    private string _bitmapName = string.Empty;
    private Guid _dimensionId = Guid.Empty;
    /// <summary>
    /// The lists are created up front so callers can Add without a null check. A setter may still
    /// replace them with null.
    /// </summary>
    private List<Guid> _supportingIdList = new List<Guid>();
    private List<Guid> _supportedIdList = new List<Guid>();
    private List<Guid> _fixingIdList = new List<Guid>();
    private float _cost;
    private float _sell;
    /// <summary>
    /// A new hanger counts as in stock until this is set otherwise.
    /// </summary>
    private bool _inStock = true;
    private string _series = string.Empty;
    private ConnectorProductFilterType _productType;
    private bool _isFastenerOnly;
    private bool _isSpecifiedByOthers;
    #endregion
  }
}
