/*
 * Describes a proprietary diaphragm assembly in terms of its sheathing (type, structural flag,
 * thickness) and its nailing (nail size, nail lines, two boundary nailing values, and a field nail
 * maximum joist spacing). It also has a joist width, a blocked flag, a minimum fastener
 * penetration and an integer SdpwsOrder. It repeats the sheathing and nail members of
 * IShearWallWood and uses no dimension interfaces.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IDiaphragmAssembly : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial
    {
        int SdpwsOrder { get; }
        SheetProductType SheathingType { get; }
        bool StructuralSheathing { get; }
        float SheathingThickness { get; }
        NailSizeType NailSize { get; }
        float JoistWidth { get; }
        int NailLines { get; }
        float DiaphragmBoundaryNailing { get; }
        float OtherBoundaryNailing { get; }
        float FieldNailMaxJoistSpacing { get; }
        bool Blocked { get; }
        float MinFastenerPenetration { get; }
    }
}
