/*
 * SolarReady is 0 and CustomSolar is 1, matching SolarDesignProcedures value for value.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SolarTypeEnum
    {
        SolarReady = 0,
        CustomSolar
    }
}
