/*
 * Wraps one consider group, together with the connection it was loaded on, and sends its changes
 * to the SqlConsiderGroup and SqlConsiderMaterial stored-procedure helpers. An instance is never
 * changed after construction. Update writes the row and then returns a new provider that carries
 * the new group, so callers must use the returned object instead of the old one. Every method that
 * takes an ITransactionProvider casts it to the concrete TransactionProvider, so a different
 * implementation passed in fails with an InvalidCastException.
 */
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    using IConsiderMaterialListProviderShortcut = IConsiderMaterialListProvider;
    using IProviderShortcut = IProvider;

    internal class ConsiderGroupProvider: IConsiderGroupProvider, IProviderShortcut
	{
		#region Constructor
		public ConsiderGroupProvider(Connection connection, ConsiderGroup considerGroup)
        {
            this._connection = connection;
            this._considerGroup = considerGroup;
        }
		#endregion

        #region IConsiderGroupDataProvider
		public ConsiderGroupKey Key
		{
			get{ 
                return this._considerGroup.Key;
            }
		}

        public Connection Connection
		{
			get{
                return this._connection;
            }
		}

        public ConsiderGroup ConsiderGroup
		{
			get{
                return this._considerGroup;
            }
		}

		public IConsiderGroupProvider Update(ITransactionProvider itransaction, ConsiderGroup considerGroup)
		{
			// If Same reports no difference, the database is not touched and the current instance
			// is returned unchanged.
			if (this._considerGroup.Same(considerGroup)) return (IConsiderGroupProvider)this;

			TransactionProvider transaction = (TransactionProvider) itransaction;

            SqlConsiderGroup.Update(transaction, this.Key, considerGroup);

			// The replacement provider is bound to the transaction's connection, not to the
			// connection this instance was created with.
			return (IConsiderGroupProvider)new ConsiderGroupProvider(transaction.Connection, considerGroup);
		}

		public void Delete(ITransactionProvider itransaction, IConsiderGroupProvider self)
		{
			// Only the key is sent, and SqlConsiderGroup.Delete uses just its EntityID to pick the
			// row.
			SqlConsiderGroup.Delete((TransactionProvider)itransaction, this.Key);
		}

		public IConsiderMaterialListProviderShortcut GetConsiderMaterialList(bool groupHasChildren)
		{
            // groupHasChildren is passed straight through, so the selection rule for it lives in
            // SqlConsiderMaterial.Select.
            return SqlConsiderMaterial.Select(this._connection, this.Key, groupHasChildren);
		}

		public IConsiderMaterialListProviderShortcut InsertConsiderMaterialList(ITransactionProvider itransaction, IEnumerable<MaterialKey> materialKeys)
		{
            TransactionProvider transaction = (TransactionProvider)itransaction;

            // Only the EntityID of each MaterialKey reaches the database, so the category part of
            // each key is not persisted here.
            SqlConsiderMaterial.Update(transaction, this.Key, materialKeys.Select(mk => mk.EntityID));

            // The returned provider keeps the full MaterialKey values, including their category
            // ids, as they were passed in, not as they were read back.
            return (IConsiderMaterialListProviderShortcut)new ConsiderMaterialListProvider(transaction.Connection, materialKeys);
		}
		#endregion

        #region Variables
        private readonly Connection _connection;
        private readonly ConsiderGroup _considerGroup;
        #endregion
    }
}
