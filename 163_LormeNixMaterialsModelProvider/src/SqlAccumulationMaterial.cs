/*
 * Reads and rewrites the set of material ids linked to one accumulation rule, using three stored
 * procedures. Select loads the ids into an AccumulationMaterialListProvider through a plain
 * connection handle. The write methods open their handles from a TransactionProvider. Update
 * replaces the whole set by deleting every row for the rule and then inserting the new ids.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlAccumulationMaterial
	{
		#region Stored Procedures

		const string _sprocGetMaterialAccumulationRulesByRuleId	= "[LormeNix].[Get_MaterialAccumulationRulesByRuleId]";
		const string _sprocInsertMaterialAccumulationRules		= "[LormeNix].[Insert_MaterialAccumulationRules]";
		const string _sprocDelMaterialAccumulationRulesByRuleId	= "[LormeNix].[Del_MaterialAccumulationRulesByRuleId]";

		#endregion

		#region Public Functions

		public static AccumulationMaterialListProvider Select( Connection connection, Guid accumulationRuleId )
		{
			List< Guid > materialIds = new List< Guid >( );

			using( Connection.Handle handle = connection.CreateHandle( ) )
			{
				using( SqlCommand cmd = handle.CreateCommand( _sprocGetMaterialAccumulationRulesByRuleId ) )
				{
					cmd.Parameters.Add( "@AccumulationRulesId", System.Data.SqlDbType.UniqueIdentifier ).Value = accumulationRuleId;

					using( TypedDataReader reader = new TypedDataReader( cmd.ExecuteReader( ), true ) )
					{
						while( reader.Read( ) )
						{
							materialIds.Add( reader.GetGuid( "MaterialsId" ) );
						}
					}
				}
			}

			// An unknown rule id yields a provider with an empty list, not null.
			return new AccumulationMaterialListProvider( connection, materialIds );
		}


		public static void Update( TransactionProvider transaction, Guid accumulationRuleId, IEnumerable< Guid > materialsId )
		{
			// The delete must come first, because it removes every row for the rule and would also
			// wipe rows inserted before it. An empty new list leaves the rule with no materials.
			DeleteByAccumulationRule( transaction, accumulationRuleId );
			InsertByAccumulationRule( transaction, accumulationRuleId, materialsId );
		}

		public static void InsertByAccumulationRule( TransactionProvider transaction, Guid accumulationRuleId, IEnumerable< Guid > materialsId )
		{
			using( Connection.Handle handle = transaction.CreateHandle( ) )
			{
				using( SqlCommand select = handle.CreateCommand( _sprocInsertMaterialAccumulationRules ) )
				{
					select.Parameters.Add( "@AccumulationRulesId", System.Data.SqlDbType.UniqueIdentifier ).Value = accumulationRuleId;

					// The @MaterialsId parameter is added once and only its value changes on each
					// pass, so one call is issued per id. Duplicate ids are sent once each, and an
					// empty sequence sends nothing.
					select.Parameters.Add( "@MaterialsId", System.Data.SqlDbType.UniqueIdentifier );

					foreach( Guid materialId in materialsId )
					{
						select.Parameters[ "@MaterialsId" ].Value = materialId;
						select.ExecuteNonQuery( );
					}
				}
			}
		}

		public static void DeleteByAccumulationRule( TransactionProvider transaction, Guid accumulationRuleId )
		{
			using( Connection.Handle handle = transaction.CreateHandle( ) )
			{
				using( SqlCommand select = handle.CreateCommand( _sprocDelMaterialAccumulationRulesByRuleId ) )
				{
					select.Parameters.Add( "@AccumulationRulesId", System.Data.SqlDbType.UniqueIdentifier ).Value = accumulationRuleId;

					select.ExecuteNonQuery( );
				}
			}
		}

		#endregion
	}
}
