/*
 * Holds four float design values for a diaphragm assembly on top of DesignValuesBase. The copy
 * constructor duplicates them, and Clone returns a new instance built through that constructor, so
 * the clone's four values are independent of the source.
 */
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
  /// <summary>
  /// Northamerica specific implementation of <see cref="IDiaphragmAssemblyProperties"/>.
  /// </summary>
  [PersistentlySerializable]
  public sealed class DiaphragmAssemblyProperties : DesignValuesBase,
    IDiaphragmAssemblyProperties
  {
    #region Fields

    private float _case1Vn;
    private float _case1Ga;
    private float _case2_6Vn;
    private float _case2_6Ga;

    #endregion Fields

    #region Constructors

    public DiaphragmAssemblyProperties() : base() { }

    /// <summary>
    /// The base constructor receives the copy first, so whatever DesignValuesBase copies is in
    /// place before the four values are assigned through their properties.
    /// </summary>
    public DiaphragmAssemblyProperties(DiaphragmAssemblyProperties copy)
      : base(copy)
    {
      Case1Vn = copy.Case1Vn;
      Case1Ga = copy.Case1Ga;
      Case2_6Vn = copy.Case2_6Vn;
      Case2_6Ga = copy.Case2_6Ga;
    }

    #endregion Constructors

    #region Public Methods

    public override object Clone()
    {
      return new DiaphragmAssemblyProperties(this);
    }

    #endregion Public Methods

    public float Case1Vn { get => _case1Vn; set => _case1Vn = value; }

    public float Case1Ga { get => _case1Ga; set => _case1Ga = value; }

    public float Case2_6Vn { get => _case2_6Vn; set => _case2_6Vn = value; }

    public float Case2_6Ga { get => _case2_6Ga; set => _case2_6Ga = value; }
  }
}
