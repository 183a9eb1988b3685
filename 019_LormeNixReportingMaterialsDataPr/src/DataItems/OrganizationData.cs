/*
 * Read-only organization id and name. The Guid is stored as its default hyphenated string, fixed
 * at construction, while name is kept exactly as passed.
 */
using System;

namespace LormeNix.Reporting.MaterialsDataProvider.DataItems
{
  public class OrganizationData
  {
    private string _id;
    private string _name;

    #region construction

    public OrganizationData(Guid id, string name)
    {
      _id = id.ToString();
      _name = name;
    }
    #endregion
    public string Id
    {
      get { return _id; }
    }
    public string Name
    {
      get { return _name; }
    }
  }
}
