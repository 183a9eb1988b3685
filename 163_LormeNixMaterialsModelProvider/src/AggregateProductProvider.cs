/*
 * Wraps one AggregateProduct with the connection it was loaded through and writes changes via
 * SqlAggregateProduct.Update. A product that differs yields a new provider bound to the
 * transaction's connection. An unchanged product returns this instance without touching the
 * database.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;


namespace LormeNix.Materials.ModelProvider
{
	#region AggregateProductProvider

	internal class AggregateProductProvider : IAggregateProductProvider
	{
		#region Constructor

		public AggregateProductProvider( Connection connection, AggregateProduct aggregateProduct )
		{
			_connection = connection;
			_aggregateProduct = aggregateProduct;
		}

		#endregion

		#region Public properties

		public Guid Id
		{
			get
			{
				return _aggregateProduct.Id;
			}
		}

		public Connection Connection
		{
			get
			{
				return _connection;
			}
		}

		public AggregateProduct AggregateProduct
		{
			get
			{
				return _aggregateProduct;
			}
		}

		#endregion

		#region Public methods

		public IAggregateProductProvider Update( ITransactionProvider itransaction, AggregateProduct aggregateProduct )
		{
			if( _aggregateProduct.Same( aggregateProduct ) )
			{
				return this;
			}

			// Throws InvalidCastException if the caller passes any other ITransactionProvider
			// implementation.
			TransactionProvider transaction = ( TransactionProvider )itransaction;

			SqlAggregateProduct.Update( transaction, Id, aggregateProduct );
			return new AggregateProductProvider( transaction.Connection, aggregateProduct );
		}

		#endregion


		#region Data members

		private readonly Connection _connection;
		private readonly AggregateProduct _aggregateProduct;

		#endregion
	}

	#endregion
}
