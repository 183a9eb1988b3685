/*
 * Wraps a stored MetalWeb as an editable handle. The constructor copies the material's values into
 * private fields once. Each setter updates its field and raises OnPropertyChanged only when the
 * value differs. The generic dimension interfaces are implemented explicitly: every depth maps to
 * the web's depth and every width maps to its thickness.
 */
using LormeNix.Common.CustLoc;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using System;

namespace LormeNix.Materials.ModelAccess;

/// <summary>
/// Provides metal web.
/// </summary>
public sealed class MetalWebHandle : TypedMaterialHandle<MetalWeb>, IMetalWeb
{
    private System.Guid _manufacturerId;
    private float _depth;
    private float _length;
    private Shape _shape;
    private float _stdChordDepth;
    private float _teethClusterLength;
    private float _thickness;
    private float _weight;

    internal MetalWebHandle(ITypedMaterialProvider<MetalWeb> materialProvider)
        : base(materialProvider)
    {
        // After this copy, the handle reads its own fields and no longer reads the material.
        MetalWeb material = materialProvider.TypedMaterial;

        _manufacturerId = material.ManufacturerId;
        _depth = material.Depth;
        _length = material.Length;
        _shape = material.Shape;
        _stdChordDepth = material.StdChordDepth;
        _teethClusterLength = material.TeethClusterLength;
        _thickness = material.Thickness;
        _weight = material.Weight;
    }

    public override MaterialType MaterialType => MaterialType.MetalWeb;

    public System.Guid ManufacturerId
    {
        get => _manufacturerId;
        set
        {
            // The early return means a notification fires only on a real change. Float comparison
            // is exact, so 1.0f replaced by 1.0000001f still counts as a change.
            if (value == _manufacturerId)
                return;

            _manufacturerId = value;
            OnPropertyChanged("ManufacturerId");
        }
    }

    public float Depth
    {
        get => _depth;
        set
        {
            // NaN never equals itself, so assigning NaN when the value is already NaN raises the
            // notification every time.
            if (value == _depth)
                return;

            _depth = value;
            OnPropertyChanged("Depth");
        }
    }

    public float Length
    {
        get => _length;
        set
        {
            if (value == _length)
                return;

            _length = value;
            OnPropertyChanged("Length");
        }
    }

    public Shape Shape
    {
        get => _shape;
        set
        {
            // Shape is compared by reference, so assigning a distinct but equal Shape instance
            // still counts as a change and notifies.
            if (ReferenceEquals(value, _shape))
                return;

            _shape = value;
            OnPropertyChanged("Shape");
        }
    }

    public float StdChordDepth
    {
        get => _stdChordDepth;
        set
        {
            if (value == _stdChordDepth)
                return;

            _stdChordDepth = value;
            OnPropertyChanged("StdChordDepth");
        }
    }

    public float TeethClusterLength
    {
        get => _teethClusterLength;
        set
        {
            if (value == _teethClusterLength)
                return;

            _teethClusterLength = value;
            OnPropertyChanged("TeethClusterLength");
        }
    }

    public float Thickness
    {
        get => _thickness;
        set
        {
            if (value == _thickness)
                return;

            _thickness = value;
            OnPropertyChanged("Thickness");
        }
    }

    public float Weight
    {
        get => _weight;
        set
        {
            if (value == _weight)
                return;

            _weight = value;
            OnPropertyChanged("Weight");
        }
    }

    /// <summary>
    /// The explicit members give design, manufacture and nominal sizes identical values: depth is
    /// always _depth and width is always _thickness.
    /// </summary>
    float IHasDepth.Depth => _depth;

    float IHasDesignDimensions.DesignDepth => _depth;

    float IHasDesignDimensions.DesignWidth => _thickness;

    float IHasManufactureDimensions.ManufactureDepth => _depth;

    float IHasManufactureDimensions.ManufactureWidth => _thickness;

    float IHasNominals.NominalDepth => _depth;

    float IHasNominals.NominalWidth => _thickness;

    float IHasWidth.Width => _thickness;

    /// <summary>
    /// Only considerListId and this handle are kept; dataHandle is not used for metal webs.
    /// </summary>
    public override ConsiderMaterialHandle CreateConsiderMaterial(System.Guid considerListId, DataHandle dataHandle)
    {
        return new ConsiderMaterialHandle<MetalWebHandle>(considerListId, this);
    }
}
