/*
 * How bearing material is picked: user-defined, same as truss or better, or from a list.
 */
namespace LormeNix.Serialization.Truss
{
    public enum BearingMaterialChoiceTypeEnum
    {
        UserDefined,
        SameAsTrussOrBetter,
        FromMaterialConsiderList,
    }
}
