/*
 * Reads the aggregate products listed for one material category and writes single aggregate
 * products back, through three stored procedures. SelectAll turns each row into an
 * AggregateProduct whose MaterialKey pairs the requested category id with the row's parent
 * material id. It wraps each product in an AggregateProductProvider with the passed connection.
 * Update and Insert send the same set of product fields, but Update keys the row by the id it is
 * given, while Insert uses the product's own Id. No delete operation is offered here.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlAggregateProduct
	{
		#region Stored Procedures

		const string _sprocGetAggregatesByParentMaterialCategory	= "[LormeNix].[GET_AggregatesByParentMaterialCategory]";
		const string _sprocUpdateAggregates							= "[LormeNix].[Update_Aggregates]";
		const string _sprocInsertAggregates							= "[LormeNix].[Insert_Aggregates]";

		#endregion

		#region Public Functions

		public static List< IAggregateProductProvider > SelectAll( TransactionProvider transaction, Connection connection, Guid matCatId )
		{
			List< IAggregateProductProvider > result = new List< IAggregateProductProvider >( );

			// The handle is made from the connection with the transaction passed in; the providers
			// keep only the connection.
			using( Connection.Handle handle = connection.CreateHandle( transaction ) )
			{
				using( SqlCommand select = handle.CreateCommand( _sprocGetAggregatesByParentMaterialCategory ) )
				{
					select.Parameters.Add( "@MaterialCategoriesId", System.Data.SqlDbType.UniqueIdentifier ).Value = matCatId;

					using( TypedDataReader dr = new TypedDataReader( select.ExecuteReader( ), true ) )
					{
						while( dr.Read( ) )
						{
							// The category id in each MaterialKey comes from the argument, not
							// from the row, so every product read here carries the category that
							// was queried.
							AggregateProduct aggregateProduct = new AggregateProduct(
									dr.GetGuid( "MaterialsId" ),
									dr.GetString( "MaterialName" ),
									dr.GetString( "Description" ),
									dr.GetString( "ParentAlias" ),
									dr.GetBoolean( "IsObsolete" ),
									new MaterialKey( matCatId, dr.GetGuid( "ParentMaterialsId" ) ),
									dr.GetString( "MaterialUOM" ),
									dr.GetInt32( "ContainerQuantity" ),
									dr.GetInt32( "QuantityMinimum" ) );

							result.Add( new AggregateProductProvider( connection, aggregateProduct ) );
						}
					}
				}
			}
			return result;
		}



		public static void Update( TransactionProvider transaction, Guid materialsId, AggregateProduct aggregateProduct )
		{
			using( Connection.Handle handle = transaction.CreateHandle( ) )
			{
				using( SqlCommand select = handle.CreateCommand( _sprocUpdateAggregates ) )
				{
					// The row is keyed by the materialsId argument; the Id held inside
					// aggregateProduct is not sent.
					select.Parameters.Add( "@MaterialsId", System.Data.SqlDbType.UniqueIdentifier ).Value = materialsId;
					select.Parameters.Add( "@MaterialName", System.Data.SqlDbType.NVarChar ).Value = aggregateProduct.Name;
					SqlHelper.AddParam( select.Parameters, "@Description", aggregateProduct.Description );
					select.Parameters.Add( "@MaterialUOM", System.Data.SqlDbType.NVarChar ).Value = aggregateProduct.UnitOfMeasure;
					// Update passes the parent material id through SqlHelper.AddParam, while
					// Insert adds it as a typed UniqueIdentifier parameter.
					SqlHelper.AddParam( select.Parameters, "@ParentMaterialsId", aggregateProduct.MaterialKey.EntityID );
					select.Parameters.Add( "@IsObsolete", System.Data.SqlDbType.Bit ).Value = aggregateProduct.IsObsolete;
					// Both quantities are sent as SQL Real, a single-precision float, while
					// SelectAll reads the two quantity columns as Int32.
					select.Parameters.Add( "@MinimumQty", System.Data.SqlDbType.Real ).Value = aggregateProduct.ActivationQuantity;
					select.Parameters.Add( "@ContainerQty", System.Data.SqlDbType.Real ).Value = aggregateProduct.Quantity;

					select.ExecuteNonQuery( );
				}
			}
		}

		public static void Insert( TransactionProvider transaction, AggregateProduct aggregateProduct )
		{
			using( Connection.Handle handle = transaction.CreateHandle( ) )
			{
				using( SqlCommand select = handle.CreateCommand( _sprocInsertAggregates ) )
				{
					// The product's own Id becomes the new row's MaterialsId, so the caller must
					// assign it before inserting.
					select.Parameters.Add( "@MaterialsId", System.Data.SqlDbType.UniqueIdentifier ).Value = aggregateProduct.Id;
					select.Parameters.Add( "@MaterialName", System.Data.SqlDbType.NVarChar ).Value = aggregateProduct.Name;
					SqlHelper.AddParam( select.Parameters, "@Description", aggregateProduct.Description );
					select.Parameters.Add( "@MaterialUOM", System.Data.SqlDbType.NVarChar ).Value = aggregateProduct.UnitOfMeasure;
					select.Parameters.Add( "@ParentMaterialsId", System.Data.SqlDbType.UniqueIdentifier ).Value = aggregateProduct.MaterialKey.EntityID;
					select.Parameters.Add( "@IsObsolete", System.Data.SqlDbType.Bit ).Value = aggregateProduct.IsObsolete;
					select.Parameters.Add( "@MinimumQty", System.Data.SqlDbType.Real ).Value = aggregateProduct.ActivationQuantity;
					select.Parameters.Add( "@ContainerQty", System.Data.SqlDbType.Real ).Value = aggregateProduct.Quantity;

					select.ExecuteNonQuery( );
				}
			}
		}

		#endregion
	}
}
