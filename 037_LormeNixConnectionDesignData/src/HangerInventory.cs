/*
 * HangerInventory is a named list of hanger Guids with a title and a description. Its constructor
 * is protected, so only derived types create it, and DataEquals compares all three members.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Data
{
  public class HangerInventory
  {
    #region Public Methods

    protected HangerInventory()
    {
    }

    #endregion
    #region Public Data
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

    public List<Guid> HangerIdList
    {
      get { return _hangerIdList; }
      set { _hangerIdList = value; }
    }

    #endregion

    /// <summary>
    /// An exact type match is needed, so two different derived inventories never compare equal.
    /// Title and Description start as null, and Object.Equals treats two nulls as equal.
    /// </summary>
    public bool DataEquals(object obj)
    {
      if (this == null || obj == null)
      {
        return false;
      }
      if (GetType() != obj.GetType())
      {
        return false;
      }
      HangerInventory inventory = (HangerInventory)obj;
      if (Object.Equals(Title, inventory.Title)
        && Object.Equals(Description, inventory.Description)
        && CollectionComparer.ListEquals(HangerIdList, inventory.HangerIdList))
      {
        return true;
      }
      return false;
    }

    #region Private Data
    private string _title;
    private string _description;
    private List<Guid> _hangerIdList = new List<Guid>();
    #endregion
  }
}
