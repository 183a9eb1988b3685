/*
 * Maps AccumulationRule objects to and from the rule rows of an accumulation scheme through four
 * stored procedures. SelectAll rebuilds each row as the concrete rule class named by its RuleType
 * byte, parsing the Properties XML where that class needs it, and wraps each rule in an
 * AccumulationRuleProvider. Update and Insert flatten a rule back into parameters using GetXml and
 * GetDBFormulaId. Delete removes a rule together with its material rows through
 * SqlAccumulationMaterial.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;
using SqlGuid = System.Data.SqlTypes.SqlGuid;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlAccumulationRule
	{
		#region Stored Procedures

		const string _sprocGetAccumulationRulesBySchemeId	= "[LormeNix].[Get_AccumulationRulesBySchemeId]";
		const string _sprocUpdateAccumulationRules			= "[LormeNix].[Update_AccumulationRules]";
		const string _sprocInsertAccumulationRules			= "[LormeNix].[Insert_AccumulationRules]";
		const string _sprocDelAccumulationRules				= "[LormeNix].[Del_AccumulationRules]";

		#endregion

		#region Public Functions

		public static List< IAccumulationRuleProvider > SelectAll( Connection connection, Guid schemeId )
		{
			List< IAccumulationRuleProvider > result = new List< IAccumulationRuleProvider >( );

			using( Connection.Handle handle = connection.CreateHandle( ) )
			{
				using( SqlCommand select = handle.CreateCommand( _sprocGetAccumulationRulesBySchemeId ) )
				{
					select.Parameters.Add( "@AccumulationSchemesId", System.Data.SqlDbType.UniqueIdentifier ).Value = schemeId;

					using( TypedDataReader dr = new TypedDataReader( select.ExecuteReader( ), true ) )
					{
						while( dr.Read( ) )
						{
							// The RuleType column is read as a byte and cast straight to
							// AccumulationRuleType; a value with no matching case falls to the
							// default branch.
							AccumulationRuleType rule = (AccumulationRuleType)dr.GetByte( "RuleType" );
							Guid accumulationRuleId = dr.GetGuid( "AccumulationRulesId" );
							string ruleName = dr.GetString( "Name" );
							short sortOrder = dr.GetInt16( "Sort" );
							string xmlProperties = dr.GetString( "Properties" );

							// FormulasId is read for every row, but only the Range case passes it
							// on, into RangeProperties.
							Guid formulaId = dr.GetGuid( "FormulasId" );

							AccumulationRule accumulationRule;
							switch( rule )
							{
								case AccumulationRuleType.RandomLength:
									accumulationRule = new RandomLengthRule( accumulationRuleId, ruleName, sortOrder, new RandomLengthProperties( xmlProperties ) );
									break;

								case AccumulationRuleType.Range:
									accumulationRule = new RangeRule( accumulationRuleId, ruleName, sortOrder, new RangeProperties( xmlProperties, formulaId ) );
									break;

								case AccumulationRuleType.TotalLinearFootage:
									accumulationRule = new TotalLinearFootageRule( accumulationRuleId, ruleName, sortOrder );
									break;

								case AccumulationRuleType.StockLengthOptimization:
									accumulationRule = new StockLengthOptimizationRule( accumulationRuleId, ruleName, sortOrder );
									break;

								default:
									// Rows of an unrecognised rule type produce null and are left
									// out, so the list can hold fewer providers than rows read.
									accumulationRule = null;
									break;
							}

							if( accumulationRule != null )
							{
								result.Add( new AccumulationRuleProvider( connection, accumulationRule ) );
							}
						}
					}
				}
			}
			// Sorting happens in memory after the reader is closed, ascending by SortOrder.
			// List.Sort is not stable, so rules that share a SortOrder can come back in any
			// relative order.
			result.Sort( ( x, y ) => x.AccumulationRule.SortOrder.CompareTo( y.AccumulationRule.SortOrder ) );
			return result;
		}

		public static void Update( TransactionProvider transaction, Guid accumulationRulesId, AccumulationRule rule )
		{
			using( Connection.Handle handle = transaction.CreateHandle( ) )
			{
				using( SqlCommand select = handle.CreateCommand( _sprocUpdateAccumulationRules ) )
				{
					select.Parameters.Add( "@AccumulationRulesId", SqlDbType.UniqueIdentifier ).Value = accumulationRulesId;
					select.Parameters.Add( "@Name", SqlDbType.NVarChar ).Value = rule.RuleName;
					// RuleType is sent as TinyInt, matching the byte that SelectAll reads back.
					select.Parameters.Add( "@RuleType", SqlDbType.TinyInt ).Value = rule.RuleType;
					select.Parameters.Add( "@Sort", SqlDbType.SmallInt ).Value = rule.SortOrder;
					select.Parameters.Add( "@Properties", SqlDbType.Xml ).Value = GetXml( rule );
					select.Parameters.Add( "@FormulasId", SqlDbType.UniqueIdentifier ).Value = GetDBFormulaId( rule );

					select.ExecuteNonQuery( );
				}
			}
		}
		public static void Insert( TransactionProvider transaction, Guid accumulationSchemesId, AccumulationRule rule )
		{
			using( Connection.Handle handle = transaction.CreateHandle( ) )
			{
				using( SqlCommand select = handle.CreateCommand( _sprocInsertAccumulationRules ) )
				{
					// Insert uses the rule's own Id as the new row key, whereas Update takes the
					// key as a separate argument.
					select.Parameters.Add( "@AccumulationRulesId", SqlDbType.UniqueIdentifier ).Value = rule.Id;
					select.Parameters.Add( "@AccumulationSchemesId ", SqlDbType.UniqueIdentifier ).Value = accumulationSchemesId;
					select.Parameters.Add( "@Name", SqlDbType.NVarChar ).Value = rule.RuleName;
					select.Parameters.Add( "@RuleType", SqlDbType.TinyInt ).Value = rule.RuleType;
					select.Parameters.Add( "@Sort", SqlDbType.SmallInt ).Value = rule.SortOrder;
					select.Parameters.Add( "@Properties", SqlDbType.Xml ).Value = GetXml( rule );
					select.Parameters.Add( "@FormulasId", SqlDbType.UniqueIdentifier ).Value = GetDBFormulaId( rule );


					select.ExecuteNonQuery( );
				}
			}
		}
		public static void Delete( TransactionProvider transaction, Guid accumulationRulesId )
		{
			// Material rows keyed by this rule are removed first, on the same transaction, so none
			// are left behind referring to a deleted rule id.
			SqlAccumulationMaterial.DeleteByAccumulationRule( transaction, accumulationRulesId );

			using( Connection.Handle handle = transaction.CreateHandle( ) )
			{
				using( SqlCommand select = handle.CreateCommand( _sprocDelAccumulationRules ) )
				{
					select.Parameters.Add( "@AccumulationRulesId", SqlDbType.UniqueIdentifier ).Value = accumulationRulesId;

					select.ExecuteNonQuery( );
				}
			}
		}

		#endregion

		#region Helper

		/// <summary>
		/// Serialises the Properties of RandomLengthRule, RangeRule or TotalLinearFootageRule. A
		/// rule matching none of those three types gets an empty string.
		/// </summary>
		private static string GetXml( AccumulationRule rule )
		{
			string xmlProperties = string.Empty;

			if( rule is RandomLengthRule )
			{
				xmlProperties = ( (RandomLengthRule)rule ).Properties.ToXml( );
			}
			else if( rule is RangeRule )
			{
				xmlProperties = ( (RangeRule)rule ).Properties.ToXml( );
			}
			else if( rule is TotalLinearFootageRule )
			{
				xmlProperties = ( (TotalLinearFootageRule)rule ).Properties.ToXml( );
			}

			return xmlProperties;
		}

		/// <summary>
		/// Returns SqlGuid.Null, which reaches the database as NULL, unless the rule is a RangeRule
		/// with a non-empty FormulaId. For example, a RangeRule whose FormulaId is Guid.Empty still
		/// sends NULL, and a RandomLengthRule always sends NULL.
		/// </summary>
		private static SqlGuid GetDBFormulaId( AccumulationRule rule )
		{
			SqlGuid dbFormulaId = SqlGuid.Null;

			RangeRule rangeRule = rule as RangeRule;
			if( rangeRule != null )
			{
				Guid formulaId = rangeRule.Properties.FormulaId;
				if( formulaId != Guid.Empty )
				{
					dbFormulaId = new SqlGuid( formulaId );
				}
			}

			return dbFormulaId;
		}
		#endregion
	}

}
