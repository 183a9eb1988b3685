/*
 * Adds no members to FastenerHandle; it only forwards a fastener material provider to the base
 * constructor.
 */
using FastenerModel = LormeNix.Materials.Model.Fastener;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class TensionerHandle : FastenerHandle
    {
        internal TensionerHandle(ITypedMaterialProvider<FastenerModel> materialProvider) : base(materialProvider)
        {
        }
    }
}
