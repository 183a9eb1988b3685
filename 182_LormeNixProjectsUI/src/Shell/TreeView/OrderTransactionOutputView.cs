/*
 * Output operations on an order transaction: export, import or forced check-in.
 */
namespace LormeNix.Projects.UI.Shell.TreeView
{
    public enum OrderTransactionOutputView
    {
        Export,
        Import,
        ForceCheckIn
    }
}
