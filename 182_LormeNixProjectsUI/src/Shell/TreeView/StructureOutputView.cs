/*
 * Structure output operations: check-out, check-in, forced check-in, export and import.
 */
namespace LormeNix.Projects.UI.Shell.TreeView
{
    public enum StructureOutputView
    {
        CheckOut,
        CheckIn,
        ForceCheckIn,
        Export,
        Import
    }
}
