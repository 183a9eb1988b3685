/*
 * Names what a placed item rests on; Concrete, value 0, is the default.
 */
namespace LormeNix.Integration.FramingModel
{
    public enum PlacementType
    {
        Concrete,
        SillPlate,
        DoubleNut,
        TopOfConcrete,
        TopOfDecking,
    }
}
