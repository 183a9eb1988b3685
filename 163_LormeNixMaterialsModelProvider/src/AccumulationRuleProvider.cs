/*
 * Wraps one AccumulationRule with the connection it came from and routes changes to
 * SqlAccumulationRule and its material list to SqlAccumulationMaterial. Reads use the stored
 * connection. Writes take a transaction provider that must be a TransactionProvider. Update and
 * InsertAccumulationMaterialList return fresh providers bound to the transaction's connection
 * instead of changing this one.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Model;


namespace LormeNix.Materials.ModelProvider
{
	#region AccumulationRuleProvider

	internal class AccumulationRuleProvider : IAccumulationRuleProvider
	{
		#region Constructors

		public AccumulationRuleProvider( Connection connection, AccumulationRule accumulationRule )
		{
			_connection = connection;
			_accumulationRule = accumulationRule;
		}

		#endregion

		#region Public properties

		public Guid Id
		{
			get
			{
				return _accumulationRule.Id;
			}
		}

		public Connection Connection
		{
			get
			{
				return _connection;
			}
		}

		public AccumulationRule AccumulationRule
		{
			get
			{
				return _accumulationRule;
			}
		}

		#endregion

		#region Public methods

		public IAccumulationRuleProvider Update( ITransactionProvider itransaction, AccumulationRule accumulationRule )
		{
			// If the rule is unchanged, no database call is made and this same instance is
			// returned.
			if( _accumulationRule.Same( accumulationRule ) )
			{
				return this;
			}

			TransactionProvider transaction = ( TransactionProvider )itransaction;

			SqlAccumulationRule.Update( transaction, Id, accumulationRule );
			return new AccumulationRuleProvider( transaction.Connection, accumulationRule );
		}

		public void Delete( ITransactionProvider itransaction, IAccumulationRuleProvider self )
		{
			TransactionProvider transaction = ( TransactionProvider )itransaction;

			// SqlAccumulationRule.Delete also clears this rule's material rows before it removes
			// the rule itself.
			SqlAccumulationRule.Delete( transaction, Id );
		}

		public IAccumulationMaterialListProvider GetAccumulationMaterialList( )
		{
			// Reads outside any transaction through the stored connection, keyed by this rule's
			// id.
			return SqlAccumulationMaterial.Select( _connection, Id );
		}

		public IAccumulationMaterialListProvider InsertAccumulationMaterialList( ITransactionProvider itransaction, IEnumerable< Guid > materialIds )
		{
			TransactionProvider transaction = ( TransactionProvider )itransaction;

			SqlAccumulationMaterial.InsertByAccumulationRule( transaction, Id, materialIds );
			return new AccumulationMaterialListProvider( transaction.Connection, materialIds );
		}

		#endregion

		#region Data members

		private readonly Connection _connection;
		private readonly AccumulationRule _accumulationRule;

		#endregion
	}

	#endregion
}
