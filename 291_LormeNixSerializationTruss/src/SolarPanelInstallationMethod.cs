/*
 * Three methods numbered 0 to 2, in the same order and values as SolarPanelInstallationTypeEnum.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SolarPanelInstallationMethod
    {
        Left_Side = 0,
        Right_Side,
        User_Defined
    }
}
