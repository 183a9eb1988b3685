using LormeNix.Materials.Model;
using System;

namespace LormeNix.Materials.ModelProvider
{
    class ApplicationCategoryProvider : Model.IApplicationCategoryProvider
    {
        private readonly Connection _connection;
        private readonly Model.ApplicationCategory _applicationCategory;

        /// <summary>
        /// The globally-unique identifier for this instance of ApplicationCategory.
        /// </summary>
        public Guid Id { get { return _applicationCategory.Id; } }

        /// <summary>
        /// Get the application category connection
        /// </summary>
        public Connection Connection { get { return _connection; } }

        /// <summary>
        /// Get the underlying application category
        /// </summary>
        public Model.ApplicationCategory ApplicationCategory { get { return _applicationCategory; } }

        public ApplicationCategoryProvider(Connection connection, Model.ApplicationCategory applicationCategory)
        {
            _connection = connection;
            _applicationCategory = applicationCategory;
        }

        public override String ToString()
        {
            return _applicationCategory.Name;
        }

        /// <summary>
        /// Update the transactional application category instance
        /// </summary>
        /// <param name="itransaction">The transaction</param>
        /// <param name="applicationCategory">Required data for the application category</param>
        /// <returns>The sandboxed application category instance</returns>
        public Model.IApplicationCategoryProvider Update(ITransactionProvider itransaction, Model.ApplicationCategory applicationCategory)
        {
            // Unchanged data skips the database call and returns this same instance.
            if (_applicationCategory.Same(applicationCategory))
                return this;
            // Only TransactionProvider is supported; any other ITransactionProvider throws
            // InvalidCastException.
            TransactionProvider transaction = (TransactionProvider)itransaction;
            SqlApplicationCategory.Update(transaction, Id, applicationCategory);
            // The new provider is bound to the transaction's connection, not the original one, so
            // later reads see uncommitted changes.
            return new ApplicationCategoryProvider(transaction.Connection, applicationCategory);
        }

        /// <summary>
        /// The self argument is not used; the delete is keyed on this instance's Id.
        /// </summary>
        public void Delete(ITransactionProvider itransaction, Model.IApplicationCategoryProvider self)
        {
            SqlApplicationCategory.Delete((TransactionProvider)itransaction, Id);
        }

        /// <summary>
        /// Select the material category substitutions for an application category
        /// </summary>
        public Model.IMaterialCategoryApplicationProvider GetMaterialCategoryApplication(Guid matCatId)
        {
            return SqlMaterialCategoryApplication.Select(_connection, Id, matCatId);
        }

        /// <summary>
        /// Insert a new material category substitution for an application category
        /// </summary>
        public Model.IMaterialCategoryApplicationProvider InsertMaterialCategoryApplication(ITransactionProvider itransaction, MaterialCategoryApplication item)
        {
            var transaction = (TransactionProvider)itransaction;
            // The insert goes through the same stored procedure call as an update.
            SqlMaterialCategoryApplication.Update(transaction, item, Id);
            return new MaterialCategoryApplicationProvider(transaction.Connection, item);
        }
    }
}
