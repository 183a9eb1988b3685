/*
 * Fastener handle type for screws, adding nothing beyond FastenerHandle.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class ScrewHandle : FastenerHandle
    {
        internal ScrewHandle(ITypedMaterialProvider<Fastener> materialProvider)
            : base(materialProvider)
        {
        }
    }
}
