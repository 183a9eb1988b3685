/*
 * Marks a fastener as the misc kind and adds no members to FastenerHandle.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess;

public sealed class MiscHandle : FastenerHandle
{
    internal MiscHandle(ITypedMaterialProvider<Fastener> materialProvider)
        : base(materialProvider)
    { }
}
