namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// The indexer below casts Material to UserDefinedMaterialHandle and fails if the base class
  /// holds any other kind of material.
  /// </summary>
  public abstract class UserDefinedAggregateItem :
    AggregateItemHandle
  {
    /// <summary>
    ///   Gets the indexed property from this material's column mapping.
    /// </summary>
    /// <value>
    ///   the value associated to the provided column name,
    ///   or an empty string if no such property was found.
    /// </value>
    public string this[string fieldName]
    {
      get
      {
        // A field name that has no mapped property reads as an empty string rather than null.
        PropertyValueHandle property = ((UserDefinedMaterialHandle)Material).Properties.Find(fieldName);
        if (property == null)
          return string.Empty;

        return property.Value;
      }
    }

    /// <summary>
    ///   Constructs a new instance of Aggregate item.
    /// </summary>
    /// <param name="userDefinedMaterial">user defined material handle.</param>
    /// <param name="aggregateProduct">aggregate product.</param>
    /// <param name="inInventory">True the item exists in an aggregate product inventory, False otherwise.</param>
    public UserDefinedAggregateItem(
      UserDefinedMaterialHandle userDefinedMaterial,
      AggregateProductHandle aggregateProduct,
      bool inInventory) :
      base(material: userDefinedMaterial, aggregateProduct: aggregateProduct, inInventory: inInventory)
    {

    }
  }
}
