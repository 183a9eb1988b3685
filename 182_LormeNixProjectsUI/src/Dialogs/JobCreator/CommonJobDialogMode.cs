namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// Mutually-Exclusive Job Creator and Job Copy modes.
    /// </summary>
    public enum CommonJobDialogMode
    {
        /// <summary>
        /// New project/order transaction/structure.
        /// </summary>
        CreateNew,
        /// <summary>
        /// Copy structure to an existing order transaction.
        /// </summary>
        CopyStructureToExistingOrderTransaction,
        /// <summary>
        /// Copy structure to an existing project.
        /// </summary>
        CopyStructureToExistingProject,
        /// <summary>
        /// Copy structure to a new shell.
        /// </summary>
        CopyStructureToNewProject,
        /// <summary>
        /// Copy structure (only) or structure and model to an existing shell.
        /// </summary>
        CopyOrderTransactionToExistingProject,
        /// <summary>
        /// Copy structure (only) or structure and model to a new shell to be built.
        /// </summary>
        CopyOrderTransactionToNewProject,
        /// <summary>
        /// Copy an existing shell.
        /// </summary>
        CopyProjectFromExistingProject,
        /// <summary>
        /// Copy an existing multi-quote to an existing order transaction.
        /// </summary>
        CopyOrderTransactionMultiQuote,
        /// <summary>
        /// Create a new tract project (developer).
        /// </summary>
        CreateNewTractProject,
        /// <summary>
        /// Create a new multi-family project (quote)
        /// </summary>
        CreateNewMultiFamilyQuoteProject,
        /// <summary>
        /// Create a new multi-family project (order)
        /// </summary>
        CreateNewMultiFamilyOrderProject,
        /// <summary>
        /// Copy a tract project from existing tract project
        /// </summary>
        CopyTractProjectFromExistingTractProject,
        CreateNewQuoteUsingCustomerSearch
    }
}
