namespace LormeNix.Infrastructure.ManagerBC
{
    #region Using Directives

    using LormeNix.Foundation.Utilities;

    #endregion

    /// <summary>
    /// Interface for the transaction scope
    /// </summary>
    internal interface ITransactionScope : IDisposableEvent, System.IDisposable
    {
        /// <summary>
        /// Commits the transaction
        /// </summary>
        void Commit();

        /// <summary>
        /// Rolls back the transaction
        /// </summary>
        void Rollback();
    }
}
