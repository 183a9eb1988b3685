/*
 * Exposes a stored NailPlate as an editable handle. Its values are copied from the provider at
 * construction. Each setter changes its field and raises OnPropertyChanged only when the new value
 * differs. Apart from its base, it implements no material interface.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;

namespace LormeNix.Materials.ModelAccess;

public sealed class NailPlateHandle : TypedMaterialHandle<NailPlate>
{
    /// <summary>
    /// The Guid.Empty initializer is always overwritten, because the constructor assigns
    /// ManufacturerId from the material.
    /// </summary>
    private Guid _manufacturerId = System.Guid.Empty;
    private float _gauge;
    private float _width;
    private float _length;
    private int _numberOfHoles;

    internal NailPlateHandle(ITypedMaterialProvider<NailPlate> materialProvider)
        : base(materialProvider)
    {
        NailPlate material = materialProvider.TypedMaterial;

        _manufacturerId = material.ManufacturerId;
        _gauge = material.Gauge;
        _width = material.Width;
        _length = material.Length;
        _numberOfHoles = material.NumberOfHoles;
    }

    public override MaterialType MaterialType => MaterialType.NailPlate;

    public Guid ManufacturerId
    {
        get => _manufacturerId;
        set
        {
            if (_manufacturerId != value)
            {
                _manufacturerId = value;
                OnPropertyChanged("ManufacturerId");
            }
        }
    }

    public float Gauge
    {
        get => _gauge;
        set
        {
            // The float inequality is exact, and a NaN gauge never compares equal to itself, so
            // assigning NaN notifies every time.
            if (_gauge != value)
            {
                _gauge = value;
                OnPropertyChanged("Gauge");
            }
        }
    }

    public float Width
    {
        get => _width;
        set
        {
            if (_width != value)
            {
                _width = value;
                OnPropertyChanged("Width");
            }
        }
    }

    public float Length
    {
        get => _length;
        set
        {
            if (_length != value)
            {
                _length = value;
                OnPropertyChanged("Length");
            }
        }
    }

    /// <summary>
    /// No range check is made, so a zero or negative hole count is stored and announced like any
    /// other value.
    /// </summary>
    public int NumberOfHoles
    {
        get => _numberOfHoles;
        set
        {
            if (_numberOfHoles != value)
            {
                _numberOfHoles = value;
                OnPropertyChanged("NumberOfHoles");
            }
        }
    }

    /// <summary>
    /// The consider entry holds only the list id and this handle; dataHandle is unused.
    /// </summary>
    public override ConsiderMaterialHandle CreateConsiderMaterial(System.Guid considerListId, DataHandle dataHandle)
    {
        return new ConsiderMaterialHandle<NailPlateHandle>(considerListId, this);
    }
}
