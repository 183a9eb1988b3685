/*
 * Marks a fastener as the other kind and adds no members to FastenerHandle.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess;

public sealed class OtherFastenerHandle : FastenerHandle
{
    internal OtherFastenerHandle(ITypedMaterialProvider<Fastener> materialProvider)
        : base(materialProvider)
    { }
}
