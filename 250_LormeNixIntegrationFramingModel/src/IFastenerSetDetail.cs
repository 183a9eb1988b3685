/*
 * Holds a fastener set's spacings: interior and perimeter for primary and secondary fasteners, and
 * a primary side end gap.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Integration.FramingModel
{
    public interface IFastenerSetDetail
    {
        IMaterial Material { get; }
        float PrimaryInteriorSpacing { get; }
        float PrimaryPerimeterSpacing { get; }
        float SecondaryInteriorSpacing { get; }
        float SecondaryPerimeterSpacing { get; }
        float PrimarySideFastenerEndGap { get; }
    }
}
