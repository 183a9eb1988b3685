/*
 * The girder info source is Library (0, the default) or User (1).
 */
namespace LormeNix.Serialization.Truss
{
    public enum SupportingGirderInfoType
    {
        Library,
        User
    }
}
