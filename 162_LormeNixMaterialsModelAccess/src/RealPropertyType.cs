namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// Base type for PropertyType that hold a single float value.
  /// These property types are all built into the reporting framework for fast column type presentation and editing.
  /// </summary>
  public abstract class RealPropertyType : MaterialPropertyType
  {
    public override TypeEnum Type
    {
      get { return TypeEnum.Real; }
    }

    public int ExternalUnits
    {
      get { return _externalUnits; }
      protected set { _externalUnits = value; }
    }

    /// <summary>
    /// The new definition carries this type's external units.
    /// </summary>
    public override PropertyDefinitionHandle CreateNewPropertyDefinition()
    {
      return new PropertyDefinitionHandle(PropertyTypeID, _externalUnits);
    }

    /// <summary>
    /// Converts the given value by the calculation type into real cell
    /// </summary>
    public RealCell Convert(float value)
    {
      return new RealCell(value, DataHandle.RealConverter(value, this));
    }

    /// <summary>
    /// Factory that sets ExternalUnits after construction, since the setter is protected and the
    /// constructor takes no units.
    /// </summary>
    public static T Create<T>(int externalUnits) where T : RealPropertyType, new()
    {
      T pType = new T();
      pType.ExternalUnits = externalUnits;
      return pType;
    }

    protected RealPropertyType()
    {
    }

    protected RealPropertyType(int externalUnits)
    {
      _externalUnits = externalUnits;
    }


    private int _externalUnits;

  }
}
