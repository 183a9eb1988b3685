/*
 * These are the same three values as SolarPanelInstallationMethod, so a cast between the two maps
 * each member to its like-named one.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SolarPanelInstallationTypeEnum
    {
        LeftSide = 0,
        RightSide,
        UserDefined
    }
}
