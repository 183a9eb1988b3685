/*
 * Holds a cost category's id and name, read-only. The Guid id is converted to its default
 * hyphenated string once, at construction, and name is kept as given.
 */
using System;

namespace LormeNix.Reporting.MaterialsDataProvider.DataItems
{
  public class MaterialCostCategoryData
  {
    private string _id;
    private string _name;

    #region construction

    public MaterialCostCategoryData(Guid id, string name)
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
