/*
 * Source of a manual load: UserManualLoad is 0, LibraryManualLoad is 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ManualLoadType
    {
        UserManualLoad,
        LibraryManualLoad,
    }
}
