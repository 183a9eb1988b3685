using System;

namespace LormeNix.Materials.ModelProvider
{
    /// <summary>
    /// Material category substitutions for an application category
    /// </summary>
    internal class MaterialCategoryApplicationProvider : Model.IMaterialCategoryApplicationProvider
    {
        private Connection _connection;
        private Model.MaterialCategoryApplication _materialCategoryApplication;

        /// <summary>
        /// Get the material category application substitution connection
        /// </summary>
        public Connection Connection { get { return _connection; } }

        /// <summary>
        /// Get the underlying material category application substitution
        /// </summary>
        public Model.MaterialCategoryApplication MaterialCategoryApplication { get { return _materialCategoryApplication; } }

        /// <summary>
        /// Constructs the instance,
        /// </summary>
        public MaterialCategoryApplicationProvider(Connection connection, Model.MaterialCategoryApplication materialCategoryApplication)
        {
            _connection = connection;
            _materialCategoryApplication = materialCategoryApplication;
        }

        /// <summary>
        /// Update the transactional material category application substitution instance
        /// </summary>
        /// <param name="itransaction">The transaction</param>
        /// <param name="materialCategoryApplication">Required data fot the material category application substitution</param>
        /// <param name="appCatId">The application category</param>
        /// <returns>The sandboxed material category application substitution instance</returns>
        public Model.IMaterialCategoryApplicationProvider Update(Model.ITransactionProvider itransaction, Model.MaterialCategoryApplication materialCategoryApplication, Guid appCatId)
        {
            // Returns this when nothing changed, avoiding a write.
            if (_materialCategoryApplication.Same(materialCategoryApplication))
                return this;
            // Requires the concrete TransactionProvider; another implementation throws
            // InvalidCastException.
            TransactionProvider transaction = (TransactionProvider)itransaction;
            SqlMaterialCategoryApplication.Update(transaction, materialCategoryApplication, appCatId);
            // The result is bound to the transaction's connection so it reflects the pending
            // write.
            return new MaterialCategoryApplicationProvider(transaction.Connection, materialCategoryApplication);
        }
    }
}
