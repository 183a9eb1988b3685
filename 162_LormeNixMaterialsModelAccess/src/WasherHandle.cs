/*
 * Editable washer fastener handle that adds inside diameter and washer shape to the fastener
 * fields. It takes both from the provider's Washer model and raises a change notification when
 * either is set to a different value.
 */
namespace LormeNix.Materials.ModelAccess
{
  using Common;
  using Model;

  public sealed class WasherHandle :
    FastenerHandle
  {
    public float InsideDiameter
    {
      get
      {
        return _insideDiameter;
      }
      set
      {
        if (value == _insideDiameter)
        {
          return;
        }
        _insideDiameter = value;
        OnPropertyChanged("InsideDiameter");
      }
    }

    public Washer.WasherShapeEnum WasherShape
    {
      get
      {
        return _washerShape;
      }
      set
      {
        if (value == _washerShape)
        {
          return;
        }
        _washerShape = value;
        OnPropertyChanged("WasherShape");
      }
    }

    internal WasherHandle(ITypedMaterialProvider<Fastener> materialProvider)
      : base(materialProvider)
    {
      // The provider's material must be a Washer or this cast throws; InsideDiameter is seeded
      // from the washer's Diameter.
      Washer washer = (Washer)materialProvider.TypedMaterial;
      _insideDiameter = washer.Diameter;
      _washerShape = washer.WasherShape;
    }

    private float _insideDiameter;
    private Washer.WasherShapeEnum _washerShape;
  }
}
