/*
 * Holds a fixed snapshot of the material keys for a consider group, together with the connection
 * that produced them. Update writes a replacement list through SqlConsiderMaterial inside the
 * caller's transaction and returns a new provider. It does not change this instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    using IProviderShortcut = IProvider;
    using IConsiderMaterialListProviderShortcut = IConsiderMaterialListProvider;

    internal class ConsiderMaterialListProvider : IConsiderMaterialListProviderShortcut, IProviderShortcut
	{
		#region Constructors
		public ConsiderMaterialListProvider(Connection connection, IEnumerable<MaterialKey> materialKeys)
		{
			this._connection = connection;
			// ToArray evaluates the sequence once and copies it. A lazy query is therefore not
			// re-run later, and changes the caller makes to its own collection do not show through
			// MaterialKeys.
			this._materialKeys = materialKeys.ToArray();
		}
		#endregion

        #region IConsiderMaterialListProvider
		public Connection Connection
		{
			get { return this._connection; }
		}

		public IEnumerable<MaterialKey> MaterialKeys
		{
			get { return this._materialKeys; }
		}

		public IConsiderMaterialListProvider Update(ITransactionProvider itransaction,
			ConsiderGroupKey key,
			IEnumerable<MaterialKey> materialKeys)
		{
            // Object.Equals on these arguments compares references. The early return happens only
            // when the caller passes back the same array it got from MaterialKeys; a different
            // sequence with equal contents still causes a database write.
            if( Object.Equals(_materialKeys, materialKeys) )
                return this;
			
            TransactionProvider transaction = (TransactionProvider) itransaction;

            // Only the EntityID of each key is written, under the given consider group key.
            SqlConsiderMaterial.Update(transaction, key, materialKeys.Select(mk => mk.EntityID));
            
            return (IConsiderMaterialListProvider) new ConsiderMaterialListProvider(transaction.Connection, materialKeys);
        }
		#endregion

        #region Variables
        private readonly Connection _connection;
        private MaterialKey[] _materialKeys;
        #endregion
    }
}
