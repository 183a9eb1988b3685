/*
 * Handle for epoxy fasteners; all data and behaviour come unchanged from FastenerHandle.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class EpoxyHandle : FastenerHandle
    {
        internal EpoxyHandle(ITypedMaterialProvider<Fastener> materialProvider) : base(materialProvider)
        {
        }
    }
}
