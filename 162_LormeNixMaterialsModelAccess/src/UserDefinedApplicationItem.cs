namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// The UserDefinedApplicationItem is an ApplicationHandle sub-class that represents the
  /// base class for all UserDefined materials.
  /// The UserDefinedApplicationItem is abstract, and is decedent by each type of material
  /// that the user can create.
  /// The UserDefinedApplicationItem class should never be instantiated.
  /// </summary>
  /// <remarks>
  /// It is a UserDefinedApplicationItem.
  /// </remarks>
  public abstract class UserDefinedApplicationItem : ApplicationHandle
  {
    /// <summary>
    /// An indexer for the UserDefinedApplicationItem class.
    /// </summary>
    public string this[string fieldName]
    {
      get
      {
        // The cast throws InvalidCastException if Material is not a UserDefinedMaterialHandle.
        PropertyValueHandle pvh = ((UserDefinedMaterialHandle)Material).Properties.Find(fieldName);
        // A field that is not found reads as an empty string rather than null, so callers cannot
        // tell it apart from an empty value.
        if ( pvh == null )
        {
          return string.Empty;
        }
        return pvh.Value;

      }
    }

    public UserDefinedApplicationItem( UserDefinedMaterialHandle userDefinedMaterial, ApplicationCategoryNode appCat ) : base( userDefinedMaterial, appCat )
    {
    }
  }
}
