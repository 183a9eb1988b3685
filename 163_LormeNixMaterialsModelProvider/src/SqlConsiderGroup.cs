/*
 * Reads and writes consider groups, which are stored as consider lists that belong to a block.
 * SelectAll loads every group of one block and wraps each in a ConsiderGroupProvider. That
 * provider's Update and Delete call back into this class. Update and Delete identify a row by the
 * key's EntityID alone, while Insert needs the block id passed separately. An empty cost category
 * Guid is written as NULL on insert.
 */
namespace LormeNix.Materials.ModelProvider
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SqlClient;

	using LormeNix.Infrastructure.DAC;
	using LormeNix.Materials.Common;
	using LormeNix.Materials.Model;

    #endregion

	internal static class SqlConsiderGroup
	{
        #region Variables
        /// <summary>
        /// These procedure names must match the database objects exactly; the parameter names below
        /// bind by name as well.
        /// </summary>
        private static readonly string _sprocGetConsiderListsByBlocksId = "[LormeNix].[Get_ConsiderListsByBlocksId]";
						
        private static readonly string _sprocUpdateConsiderLists = "[LormeNix].[Update_ConsiderLists]";
						
        private static readonly string _sprocInsertConsiderLists = "[LormeNix].[Insert_ConsiderLists]";
						
        private static readonly string _sprocDelConsiderLists = "[LormeNix].[Del_ConsiderLists]";
        #endregion
		
		#region Select
		public static List<IConsiderGroupProvider> SelectAll(TransactionProvider transaction, Connection connection, Guid blockId)
		{
			List<IConsiderGroupProvider> considerGroups = new List<IConsiderGroupProvider>();

			// Passing the transaction lets the read include groups that the same transaction has
			// already inserted or changed.
			using (Connection.Handle handle = connection.CreateHandle(transaction))
			{
				using (SqlCommand command = handle.CreateCommand(SqlConsiderGroup._sprocGetConsiderListsByBlocksId))
				{
					// The block id filters which lists the procedure returns.
					command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blockId;

					using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), false))
					{
						while (reader.Read())
						{
                            ConsiderGroup newConsiderGroup = new ConsiderGroup(
                                new ConsiderGroupKey(blockId, reader.GetGuid("ConsiderListsId")),
                                reader.GetString("ConsiderListName"),
                                reader.GetBoolean("IsDefault"),
                                reader.GetBoolean("IsSealIncluded"),
                                reader.GetBoolean("IsAutoManaged"),
                                reader.GetGuid("ApplicationCategoriesId"),
                                reader.GetGuid("MaterialCostCategoriesId"));

                            // Each provider keeps the connection but not the transaction, so its
                            // later reads, such as GetConsiderMaterialList, run outside this
                            // transaction.
                            considerGroups.Add(new ConsiderGroupProvider(connection, newConsiderGroup));
						}
					}
				}
			}

			return considerGroups;
		}
		#endregion

        #region Update
        /// <summary>
        /// The row is chosen by key.EntityID. BlocksId is not sent, so a group cannot be moved to
        /// another block here, and considerGroup's own Id is not used.
        /// </summary>
        public static void Update(TransactionProvider transaction, ConsiderGroupKey key, ConsiderGroup considerGroup)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(SqlConsiderGroup._sprocUpdateConsiderLists))
                {
                    command.Parameters.Add("@ConsiderListsId", SqlDbType.UniqueIdentifier).Value = key.EntityID;
                    command.Parameters.Add("@ConsiderListName", SqlDbType.NVarChar).Value = considerGroup.Name;
                    command.Parameters.Add("@ApplicationCategoriesId", SqlDbType.UniqueIdentifier).Value = considerGroup.ApplicationCategoryId;
                    // The cost category goes through SqlHelper.AddParam, while Insert maps
                    // Guid.Empty to DBNull inline; keep the two consistent when changing how a
                    // missing cost category is stored.
                    SqlHelper.AddParam(command.Parameters, "@MaterialCostCategoriesId", considerGroup.CostCategoryId);
                    command.Parameters.Add("@IsDefault", SqlDbType.Bit).Value = considerGroup.IsDefault;
                    command.Parameters.Add("@IsSealIncluded", SqlDbType.Bit).Value = considerGroup.IsSealIncluded;
                    command.Parameters.Add("@IsAutoManaged", SqlDbType.Bit).Value = considerGroup.IsAutoManaged;

                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion

        #region Insert
        /// <summary>
        /// The list id is taken from considerGroup.Id, and the owning block is given by the
        /// separate blockId argument.
        /// </summary>
        public static void Insert(TransactionProvider transaction, Guid blockId, ConsiderGroup considerGroup)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(SqlConsiderGroup._sprocInsertConsiderLists))
                {
                    command.Parameters.Add("@ConsiderListsId", SqlDbType.UniqueIdentifier).Value = considerGroup.Id;
                    command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blockId;
                    command.Parameters.Add("@ConsiderListName", SqlDbType.NVarChar).Value = considerGroup.Name;
                    command.Parameters.Add("@ApplicationCategoriesId", SqlDbType.UniqueIdentifier).Value = considerGroup.ApplicationCategoryId;
                    // The cast to object gives the conditional a single result type for DBNull and
                    // Guid. For example, CostCategoryId equal to Guid.Empty stores NULL, and any
                    // other Guid is stored as it is.
                    command.Parameters.Add("@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value = considerGroup.CostCategoryId == Guid.Empty ? DBNull.Value : (object)considerGroup.CostCategoryId;
                    command.Parameters.Add("@IsDefault", SqlDbType.Bit).Value = considerGroup.IsDefault;
                    command.Parameters.Add("@IsSealIncluded", SqlDbType.Bit).Value = considerGroup.IsSealIncluded;
                    command.Parameters.Add("@IsAutoManaged", SqlDbType.Bit).Value = considerGroup.IsAutoManaged;

                    command.ExecuteNonQuery();
                }
            }            
        }
        #endregion
        
        #region Delete
        /// <summary>
        /// Only the EntityID of the key is sent; its block part is not used to find the row.
        /// </summary>
        public static void Delete(TransactionProvider transaction, ConsiderGroupKey considerListKey)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(SqlConsiderGroup._sprocDelConsiderLists))
                {
                    command.Parameters.Add("@ConsiderListsId", SqlDbType.UniqueIdentifier).Value = considerListKey.EntityID;

                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion
	}
}
