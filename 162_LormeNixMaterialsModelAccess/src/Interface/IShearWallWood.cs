/*
 * A proprietary wood shear wall described by sheathing type, structural flag and thickness, nail
 * size, edge, field and stud spacing, and whether it is blocked.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IShearWallWood : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial
    {
        SheetProductType SheathingType { get; }
        bool StructuralSheathing { get; }
        float SheathingThickness { get; }
        NailSizeType NailSize { get; }
        float EdgeSpacing { get; }
        float FieldSpacing { get; }
        float StudSpacing { get; }
        bool Blocked { get; }
    }
}
