/*
 * Plate handle built from a RegularPlate and a plate provider, adding nothing to PlateHandle.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class RegularPlateHandle : PlateHandle
    {
        internal RegularPlateHandle(RegularPlate regularPlate, ITypedMaterialProvider<Plate> materialProvider) : base(regularPlate, materialProvider)
        {
        }
    }
}
