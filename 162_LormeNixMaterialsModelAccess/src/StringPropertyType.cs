namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// Base type for PropertyType that hold a single string value.
  /// These property types are all built into the reporting framework for fast column type presentation and editing.
  /// </summary>
  public abstract class StringPropertyType : MaterialPropertyType
  {
    /// <summary>
    /// String-valued property types report TypeEnum.String so the reporting grid treats them as
    /// text columns.
    /// </summary>
    public override TypeEnum Type
    {
      get { return TypeEnum.String; }
    }
  }
}
