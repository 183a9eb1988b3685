/*
 * Read-only id-and-name pair. The id already arrives as a string, and its ToString call in the
 * constructor throws NullReferenceException when id is null.
 */
namespace LormeNix.Reporting.MaterialsDataProvider.DataItems
{
  public class MaterialListData
  {
    private string _id;
    private string _name;

    #region construction

    public MaterialListData(string id, string name)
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
