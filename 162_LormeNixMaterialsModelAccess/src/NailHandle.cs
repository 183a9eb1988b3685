/*
 * Marks a fastener as the nail kind and adds no members to FastenerHandle.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess;

public sealed class NailHandle : FastenerHandle
{
    internal NailHandle(ITypedMaterialProvider<Fastener> materialProvider)
        : base(materialProvider)
    { }
}
