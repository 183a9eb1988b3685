/*
 * Five copy targets for an order transaction, ranging from the current project to an existing
 * transaction.
 */
namespace LormeNix.Projects.UI.Shell.TreeView
{
    public enum OrderTransactionCopyToView
    {
        CurrentProject,
        ExistingProject,
        NewProject,
        MultiQuote,
        ExistingTransaction
    }
}
