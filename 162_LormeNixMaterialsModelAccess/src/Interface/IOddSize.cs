/*
 * An odd-size material with a maximum length. It adds depth and width undersize values, a
 * treatment given as an enum and a code, and a camber flag with a radius.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IOddSize : IMaterial, ISimpleProduct, IMaterialProduct, IHasMaxLength
    {
        float DepthUndersize { get; }
        float WidthUndersize { get; }
        OddSizeTreatmentType TreatmentType { get; }
        string TreatmentCode { get; }
        bool IsCambered { get; }
        float CamberRadius { get; }
    }
}
