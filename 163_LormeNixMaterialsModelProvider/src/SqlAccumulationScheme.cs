/*
 * Loads, writes and deletes the accumulation schemes that belong to one block through four stored
 * procedures. SelectAll builds an AccumulationScheme from each row and wraps it, with the passed
 * connection, in an AccumulationSchemeProvider. The other three methods run on handles taken from
 * a TransactionProvider. Scheme ids come from the caller: Insert stores scheme.Id rather than
 * getting a key back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlAccumulationScheme
	{
		#region Stored Procedures

		const string _sprocGetAccumulationSchemesByBlockId	= "[LormeNix].[Get_AccumulationSchemesByBlockId]";
		const string _sprocUpdateAccumulationSchemes		= "[LormeNix].[Update_AccumulationSchemes]";
		const string _sprocInsertAccumulationSchemes		= "[LormeNix].[Insert_AccumulationSchemes]";
		const string _sprocDelAccumulationSchemes			= "[LormeNix].[Del_AccumulationSchemes]";

		#endregion

		#region Public Functions

		public static List< IAccumulationSchemeProvider > SelectAll( TransactionProvider transaction, Connection connection, Guid blockId )
		{
			List< IAccumulationSchemeProvider > result = new List< IAccumulationSchemeProvider >( );

			// The handle is created from the connection with the transaction passed in, while each
			// returned provider keeps only the connection for its later reads.
			using( Connection.Handle handle = connection.CreateHandle( transaction ) )
			{
				using( SqlCommand select = handle.CreateCommand( _sprocGetAccumulationSchemesByBlockId ) )
				{
					select.Parameters.Add( "@BlocksId", System.Data.SqlDbType.UniqueIdentifier ).Value = blockId;

					using( TypedDataReader dr = new TypedDataReader( select.ExecuteReader( ), true ) )
					{
						while( dr.Read( ) )
						{
							AccumulationScheme scheme = new AccumulationScheme( dr.GetGuid( "AccumulationSchemesId" ), dr.GetString( "Name" ), dr.GetString( "Description" ) );

							result.Add( new AccumulationSchemeProvider( connection, scheme ) );
						}
					}
				}
			}
			// Rows stay in the order the procedure returns them, with no sorting here; a block
			// with no schemes gives an empty list.
			return result;
		}

		public static void Update( TransactionProvider transaction, Guid accumulationSchemesId, AccumulationScheme scheme )
		{
			using( Connection.Handle handle = transaction.CreateHandle( ) )
			{
				using( SqlCommand select = handle.CreateCommand( _sprocUpdateAccumulationSchemes ) )
				{
					select.Parameters.Add( "@AccumulationSchemesId", SqlDbType.UniqueIdentifier ).Value = accumulationSchemesId;
					select.Parameters.Add( "@Name", SqlDbType.NVarChar ).Value = scheme.Name;
					SqlHelper.AddParam( select.Parameters, "@Description", scheme.Description );

					select.ExecuteNonQuery( );
				}
			}
		}

		public static void Insert( TransactionProvider transaction, Guid blockId, AccumulationScheme scheme )
		{
			using( Connection.Handle handle = transaction.CreateHandle( ) )
			{
				using( SqlCommand select = handle.CreateCommand( _sprocInsertAccumulationSchemes ) )
				{
					select.Parameters.Add( "@AccumulationSchemesId", SqlDbType.UniqueIdentifier ).Value = scheme.Id;
					select.Parameters.Add( "@Name", SqlDbType.NVarChar ).Value = scheme.Name;
					SqlHelper.AddParam( select.Parameters, "@Description", scheme.Description );
					// The block id ties the new scheme to the block that SelectAll later filters
					// on.
					select.Parameters.Add( "@BlocksId", SqlDbType.UniqueIdentifier ).Value = blockId;

					select.ExecuteNonQuery( );
				}
			}
		}

		/// <summary>
		/// Only the scheme row is deleted by this method; rules and their material rows are not
		/// touched here.
		/// </summary>
		public static void Delete( TransactionProvider transaction, Guid id )
		{
			using( Connection.Handle handle = transaction.CreateHandle( ) )
			{
				using( SqlCommand select = handle.CreateCommand( _sprocDelAccumulationSchemes ) )
				{
					select.Parameters.Add( "@AccumulationSchemesId", SqlDbType.UniqueIdentifier ).Value = id;

					select.ExecuteNonQuery( );
				}
			}
		}

		#endregion
	}
}
