/*
 * Adds an editable inside diameter to a fastener handle. The value is read from the Nut material
 * at construction and announced through OnPropertyChanged when it changes.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess;

public sealed class NutHandle : FastenerHandle
{
    private float _insideDiameter;

    public float InsideDiameter
    {
        get { return _insideDiameter; }

        set
        {
            if (value == _insideDiameter)
                return;

            _insideDiameter = value;
            OnPropertyChanged("InsideDiameter");
        }
    }

    internal NutHandle(ITypedMaterialProvider<Fastener> materialProvider)
        : base(materialProvider)
    {
        // The cast throws InvalidCastException unless the provider's fastener is a Nut.
        Nut material = (Nut)materialProvider.TypedMaterial;
        _insideDiameter = material.InsideDiameter;
    }
}
