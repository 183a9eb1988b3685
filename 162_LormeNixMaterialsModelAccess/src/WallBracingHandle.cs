/*
 * Read-only handle for a wall bracing material. The constructor copies manufacturer, gauge,
 * length, mass per length, strap shape, thickness, width and series from the provider's
 * WallBracing once, and the properties only return those copies. Because every field is readonly,
 * later changes to the provider's model do not reach an existing handle. Thickness also serves as
 * the generic and nominal depth, and width as the nominal width.
 */
namespace LormeNix.Materials.ModelAccess
{
  using System;
  using Common;
  using Common.Sync;
  using Interface;
  using Model;

  public sealed class WallBracingHandle :
    TypedMaterialHandle<WallBracing>,
    IWallBracing
  {
    internal WallBracingHandle(ITypedMaterialProvider<WallBracing> materialProvider)
      : base(materialProvider)
    {
      WallBracing wallBracing = materialProvider.TypedMaterial;
      _manufacturerId = wallBracing.ManufacturerId;
      _gauge = wallBracing.Gauge;
      _length = wallBracing.Length;
      _massPerLength = wallBracing.MassPerLength;
      _strapShape = wallBracing.StrapShape;
      _thickness = wallBracing.Thickness;
      _width = wallBracing.Width;
      _series = wallBracing.Series;
    }

    public override MaterialType MaterialType
    {
      get
      {
        return MaterialType.WallBracing;
      }
    }

    public Guid ManufacturerId
    {
      get { return _manufacturerId; }
    }

    public float Gauge
    {
      get { return _gauge; }
    }

    public float Length
    {
      get { return _length; }
    }

    public float MassPerLength
    {
      get { return _massPerLength; }
    }

    public StrapShapeType StrapShape
    {
      get { return _strapShape; }
    }

    public float Thickness
    {
      get { return _thickness; }
    }

    public float Width
    {
      get { return _width; }
    }

    public string Series
    {
      get { return _series; }
    }

    #region IHasDepth Members

    /// <summary>
    /// Depth reports the strap thickness; no separate depth value is stored.
    /// </summary>
    float IHasDepth.Depth
    {
      get
      {
        return _thickness;
      }
    }

    #endregion

    #region IHasNominals Members

    float IHasNominals.NominalDepth
    {
      get
      {
        return _thickness;
      }
    }

    float IHasNominals.NominalWidth
    {
      get
      {
        return _width;
      }
    }

    #endregion

    /// <summary>
    /// dataHandle is unused; the generic consider-list item wraps this handle.
    /// </summary>
    public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
    {
      return new ConsiderMaterialHandle<WallBracingHandle>(considerListId, this);
    }

    private readonly Guid _manufacturerId;
    private readonly float _gauge;
    private readonly float _length;
    private readonly float _massPerLength;
    private readonly StrapShapeType _strapShape;
    private readonly float _thickness;
    private readonly float _width;
    private readonly string _series;
  }
}
