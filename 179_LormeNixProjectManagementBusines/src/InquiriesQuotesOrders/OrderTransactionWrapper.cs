namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// Audit settings of an order transaction node: the operations audited on a transaction
    /// (archive, restore) beside the copy and delete operations of its base; the owner type is
    /// set by the caller (the archive service sets it to 1).
    /// </summary>
    public class OrderTransactionWrapper : LormeNix.ProjectManagement.BusinessEntities.Shared.CopyOperationWrapper
    {
        private string _archive;
        private string _restore;

        #region Serialized Properties
        public string Archive
        {
            get { return _archive; }
            set { _archive = value; }
        }

        public string Restore
        {
            get { return _restore; }
            set { _restore = value; }
        }
        #endregion
    }
}
