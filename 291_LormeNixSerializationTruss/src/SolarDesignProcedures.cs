/*
 * Two procedures numbered 0 and 1, matching SolarTypeEnum value for value.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SolarDesignProcedures
    {
        Solar_Ready = 0,
        Custom_Solar = 1
    }
}
