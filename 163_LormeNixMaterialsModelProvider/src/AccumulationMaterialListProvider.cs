/*
 * Holds a fixed set of material ids for one accumulation group, together with the connection they
 * were read or written through. When Update is given a different list, it replaces that set in the
 * database through SqlAccumulationMaterial and returns a new provider. Instances themselves are
 * never changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Model;


namespace LormeNix.Materials.ModelProvider
{
	#region IAccumulationMaterialListProvider

	internal class AccumulationMaterialListProvider : IAccumulationMaterialListProvider, IProvider
	{
		#region Constructor

		public AccumulationMaterialListProvider( Connection connection, IEnumerable< Guid > materialIds )
		{
			_connection = connection;
			// ToArray enumerates the incoming sequence once and keeps a copy, so later changes to
			// the caller's collection are not seen here.
			_materialIds = materialIds.ToArray( );
		}

		#endregion

		#region Properties

		public Connection Connection
		{
			get
			{
				return _connection;
			}
		}

		public IEnumerable< Guid > MaterialIds
		{
			get
			{
				return _materialIds;
			}
		}

		#endregion

		#region Public methods

		public IAccumulationMaterialListProvider Update( ITransactionProvider itransaction, Guid idAccumulationGroup, IEnumerable< Guid > materialIds )
		{
			if( GuidHelper.Same( _materialIds, materialIds ) )
			{
				return this;
			}

			TransactionProvider transaction = ( ( TransactionProvider )itransaction );

			SqlAccumulationMaterial.Update( transaction, idAccumulationGroup, materialIds );
			return new AccumulationMaterialListProvider( transaction.Connection, materialIds );
		}

		#endregion

		#region Data members

		private readonly Connection _connection;
		private Guid[] _materialIds;

		#endregion
	}

	#endregion
}
