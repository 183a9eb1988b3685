/*
 * Loads and inserts generic materials for one material category and hands all SQL work to
 * SqlGenericMaterial. Every read goes through ExecuteSql, which opens a handle on the inherited
 * Connection, builds the category's application-group lookup and lets SqlGenericMaterial.SelectAll
 * turn each row into a GenericMaterialProvider. The three getters return that same list, exposed
 * through different interface types.
 */
using System.Collections.Generic;

using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal sealed class GenericMaterialCategoryProvider : UserMaterialCategoryProvider, IGenericMaterialCategoryProvider
    {
        #region construction

        public GenericMaterialCategoryProvider(Connection connection, MaterialCategory materialCategory)
            : base(connection, materialCategory)
        {
        }

        #endregion construction

        #region Provider implementation

        /// <summary>
        /// The handle is disposed when the using block ends, but SelectAll has already filled the
        /// list, so callers can enumerate the result afterwards.
        /// </summary>
        private List<GenericMaterialProvider> ExecuteSql(ITransactionProvider transaction)
        {
            using (var h = Connection.CreateHandle((TransactionProvider)transaction))
            {
                var appGroupMatCat = ApplicationGroupMatCat.Create(h, MaterialCategory.Id);
                var materials = SqlGenericMaterial.SelectAll(h, appGroupMatCat);

                return materials;
            }
        }

        public override IEnumerable<IMaterialProvider> GetMaterials(ITransactionProvider transaction)
        {
            return ExecuteSql(transaction);
        }

        public IEnumerable<IUserDefinedMaterialProvider> GetUserDefinedMaterials(ITransactionProvider transaction)
        {
            return ExecuteSql(transaction);
        }

        /// <summary>
        /// Passes a null transaction, so this read never runs inside a caller's transaction.
        /// </summary>
        public IEnumerable<IGenericMaterialProvider> GetGenericMaterials()
        {
            return ExecuteSql(null);
        }

        /// <summary>
        /// The cast needs the concrete TransactionProvider. The returned provider wraps the item
        /// that was passed in and is not re-read from the database.
        /// </summary>
        public IGenericMaterialProvider InsertGeneric(ITransactionProvider itransaction, GenericMaterial item)
        {
            var transaction = (TransactionProvider)itransaction;
            SqlGenericMaterial.Insert(transaction, item);
            return new GenericMaterialProvider(transaction.Connection, item);
        }

        #endregion Provider implementation
    }
}
