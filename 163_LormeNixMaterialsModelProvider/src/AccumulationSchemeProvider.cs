/*
 * Wraps one AccumulationScheme with its connection and gives access to the scheme's rules and to
 * changes of the scheme. Rules are loaded through SqlAccumulationRule, keyed by the scheme id, and
 * scheme writes go to SqlAccumulationScheme. Each write casts its transaction provider to
 * TransactionProvider, so any other implementation fails with an InvalidCastException.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Model;


namespace LormeNix.Materials.ModelProvider
{
	#region IAccumulationSchemeProvider

	internal class AccumulationSchemeProvider : IAccumulationSchemeProvider
	{
		#region Constructor

		public AccumulationSchemeProvider( Connection connection, AccumulationScheme accumulationScheme )
		{
			_connection = connection;
			_accumulationScheme = accumulationScheme;
		}

		#endregion

		#region Public properties

		public Guid Id
		{
			get
			{
				return _accumulationScheme.Id;
			}
		}

		public Connection Connection
		{
			get
			{
				return _connection;
			}
		}

		public AccumulationScheme AccumulationScheme
		{
			get
			{
				return _accumulationScheme;
			}
		}

		#endregion

		#region Public methods

		public IAccumulationSchemeProvider Update( ITransactionProvider itransaction, AccumulationScheme scheme )
		{
			// When Same reports no change, nothing is written and this instance is returned;
			// otherwise the row is updated and a new provider holding the new scheme comes back.
			if( _accumulationScheme.Same( scheme ) )
			{
				return this;
			}

			TransactionProvider transaction = ( TransactionProvider )itransaction;

			SqlAccumulationScheme.Update( transaction, Id, scheme );
			return new AccumulationSchemeProvider( transaction.Connection, scheme );
		}

		public void Delete( ITransactionProvider itransaction, IAccumulationSchemeProvider self )
		{
			TransactionProvider transaction = ( TransactionProvider )itransaction;

			SqlAccumulationScheme.Delete( transaction, Id );
		}

		public List< IAccumulationRuleProvider > GetAccumulationRules( )
		{
			return SqlAccumulationRule.SelectAll( _connection, _accumulationScheme.Id );
		}

		public IAccumulationRuleProvider Insert( ITransactionProvider itransaction, AccumulationRule accumulationRule )
		{
			TransactionProvider transaction = ( TransactionProvider )itransaction;

			// The rule row is stored under this scheme's id, while the rule keeps its own Id,
			// which the returned provider exposes.
			SqlAccumulationRule.Insert( transaction, this.Id, accumulationRule );
			return new AccumulationRuleProvider( transaction.Connection, accumulationRule );
		}

		#endregion

		#region Data members

		private readonly Connection _connection;
		private readonly AccumulationScheme _accumulationScheme;

		#endregion
	}

	#endregion
}
