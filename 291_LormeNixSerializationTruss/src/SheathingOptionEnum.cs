/*
 * Sheathing options are numbered 15000 to 15006, so a field left at zero matches none of them.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SheathingOptionEnum
    {
        FullSheath = 15000,
        LeftPitch = 15001,
        RightPitch = 15002,
        CenterSheath = 15003,
        Cathedral = 15004,
        PartialSheath = 15005,
        FullFloorSheath = 15006
    }
}
