/*
 * Order transaction targets for a structure copy: current, existing or new.
 */
namespace LormeNix.Projects.UI.Shell.TreeView
{
    public enum StructureCopyToView
    {
        CurrentOrderTransaction,
        ExistingOrderTransaction,
        NewOrderTransaction
    }
}
