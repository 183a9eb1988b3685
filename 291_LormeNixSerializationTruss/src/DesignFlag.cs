/*
 * Design state: Auto (0), or one of three manual states.
 */
namespace LormeNix.Serialization.Truss
{
    public enum DesignFlag
    {
        Auto,
        ManualOK,
        ManualGeom,
        ManualFailed,
    };
}
