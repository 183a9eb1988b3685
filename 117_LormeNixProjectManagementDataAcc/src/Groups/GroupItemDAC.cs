#region Imports

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

#endregion Imports

namespace LormeNix.ProjectManagement.DataAccess.Groups
{
	/// <summary>
	/// Data Access Component for GroupItem.
	/// </summary>
	public sealed class GroupItemDAC : ChildEntitySPDAC<GroupItem>, IChildrenOfMasterContainerDAC, IEntityCreator
	{
		#region Constants

		/// <summary>
		/// EXEC [LormeNix].[Get_StructureGroupItemsForTransactions] @Transactions_Id
		/// EXEC [LormeNix].[Get_TransactionGroupItemsForTransactions] @Transactions_Id
		/// EXEC [LormeNix].[Get_BandingPackItemsForTransactions] @Transactions_Id
		/// </summary>		
		private const string GetStructureGroupItemsStoredProc = "EXEC [LormeNix].[Get_StructureGroupItemsForTransactions] @Transactions_Id";
		private const string GetTransactionGroupItemsStoredProc = "EXEC [LormeNix].[Get_TransactionGroupItemsForTransactions] @Transactions_Id";
		private const string GetBandingPackItemsStoredProc = "EXEC [LormeNix].[Get_BandingPackItemsForTransactions] @Transactions_Id";

		#region StructureGroupItem

		/// <summary>
		/// sql to get all the structure group items.
		/// </summary>
		private const string GetAllStructureDGItemsByGroupIdSql = "[LormeNix].[Get_StructureGroupItemsByContainerId]";		

		/// <summary>
		/// sql to insert all the group items present in the structure group.
		/// </summary>		
		private const string InsertStructureDGItemSql = "[LormeNix].[Insert_StructureGroupItems]";		

		/// <summary>
		/// sql to update <see cref="GroupItem"/>.
		/// </summary>
		private const string UpdateStructureDGItemSql = "[LormeNix].[Update_StructureGroupItems]";		

		/// <summary>
		/// stored procedure to delete <see cref="GroupItem"/>.
		/// </summary>
		private const string DeleteStructureDGItemStoredProcedureSql = "[LormeNix].[Del_StructureGroupItems]";
		
		/// <summary>
		/// sql to get <see cref="GroupItem"/> for the specified <see cref="GroupItem"/> ID.
		/// </summary>
		private const string GetStructureGroupItemsByItems_IdSql = "[LormeNix].[Get_StructureGroupItemsByItems_Id]";

		#endregion
		
		#region Banding Pack Item

		private const string GetAllBandingPackItemsByGroupIdSql = "[LormeNix].[Get_BandingPackItemsByContainerId]";				
		private const string InsertBandingPackItemSql = "[LormeNix].[Insert_BandingPackItems]";				
		private const string UpdateBandingPackItemSql = "[LormeNix].[Update_BandingPackItems]";				
		private const string DeleteBandingPackItemStoredProcedureSql = "[LormeNix].[Del_BandingPackItems]";		
		
		#endregion
		
		#region Transaction Group Item

		/// <summary>
		/// sql to get all the group items.
		/// </summary>
		private const string GetAllTransactionIGItemsByGroupIdSql = "[LormeNix].[Get_TransactionGroupItemsByContainerId]";

		/// <summary>
		/// sql to insert group item.
		/// </summary>
		/// <example>@Transaction_Sequence</example>		
		private const string InsertTransactionIGItemSql = "[LormeNix].[Insert_TransactionGroupItems]";

		/// <summary>
		/// sql to update <see cref="GroupItem"/>
		/// </summary>
		/// <example>@Transaction_Sequence</example>		
		private const string UpdateTransactionIGItemSql = "[LormeNix].[Update_TransactionGroupItems]";

		/// <summary>
		/// stored procedure to delete <see cref="GroupItem"/>.
		/// </summary>
		private const string DeleteTransactionIGItemStoredProcedureSql = "[LormeNix].[Del_TransactionGroupItems]";

		/// <summary>
		/// sql query to get <see cref="GroupItem"/> for the specified item ID.
		/// </summary>
		private const string GetTransactionGroupItemsByItems_IdSql = "[LormeNix].[Get_TransactionGroupItemsByItems_Id]";

		
		#endregion
		
		#endregion Constants		

		#region IChildEntityDAC

		/// <summary>
		/// Method that fills the parameters on a database command used for executing queries involving the
		/// int identifier of the parent entity.
		/// </summary>
		/// <param name="db">database to be used for executing the query</param>
		/// <param name="dbCommand">db command where the parameters need to be filled in</param>
		/// <param name="parentDbId">id of the parent entity</param>
		protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, System.Int64 parentDbId)
		{
			// Every ByContainerId read procedure takes the parent group's database id under this
			// one name, whatever the group type.
			DACHelper.AddCommandParameter(dbCommand, "@Container_Id", DbType.Int64, parentDbId);	
		}

		#endregion IChildEntityDAC

		#region StructureDGItemDAC

		/// <summary>
		/// get the sql to retrieve the entities from data source
		/// </summary>
		/// <returns>SQL statement</returns>
		protected override string GetEntitiesQueryStatement(Type parentType)		
		{
			string query = string.Empty;

			// A type derived directly from StructureGroup uses the structure procedure too. Types
			// further down the hierarchy don't match. A parent type matching none of the branches
			// yields an empty statement.
			if (parentType == typeof(StructureGroup) || parentType.BaseType == typeof(StructureGroup))
			{
				query = GetAllStructureDGItemsByGroupIdSql;
			}
			else if (parentType == typeof(BandingPack))
			{
				query = GetAllBandingPackItemsByGroupIdSql;
			}
			else if (parentType == typeof(InvoiceGroup))
			{
				query = GetAllTransactionIGItemsByGroupIdSql;
			}			

			return query;
		}		

		/// <summary>
		/// Instantiates a <see cref="GroupItem"/> object from the fields held by
		/// the data reader.
		/// </summary>
		/// <param name="dataReader">data reader to access the fields from</param>
		/// <returns>an instance of a <see cref="GroupItem"/></returns>
		protected override GroupItem CreateEntity(TypedDataReader dataReader)
		{	
			GroupItem groupItem = null;

			// These columns are read for every group type. The ones read further down exist only
			// in the result sets of particular group types.
			Guid id = dataReader.GetGuid("EntityId");
			Int64 databaseId = dataReader.GetInt64("Entity_Id");
			Guid containerId = dataReader.GetGuid("ContainerId");
			Int64 containerDatabaseId = dataReader.GetInt64("Container_Id");			
			Guid itemId = Guid.Empty;
			Int64 itemDatabaseId = 0;
			// ItemOrder and ProjectGroupItemOrder are stored as 16-bit values and widened to Int32
			// here. The insert and update parameters narrow them back to Int16.
			Int32 itemOrder = dataReader.GetInt16("ItemOrder");            
			Int32 quantity = dataReader.GetInt32("Quantity");
			GroupType groupType = dataReader.GetEnum<GroupType>("ContainerType");
			SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");
			Int32 projectGroupItemOrder = dataReader.GetInt16("ProjectGroupItemOrder");
			// These defaults stay in place for any group type that does not read the matching
			// column below. For example, a banding pack item keeps a null association, false
			// pricing and the default owner type.
			Int64? associatedGroupItemDatabaseId = null;
			TransactionGroupItemOwnerType ownerType = default(TransactionGroupItemOwnerType);
			bool isPricingIncludeNotDistributed = false;
			Guid? modelEntityId = null;

			// Banding pack rows have Items and model columns but no association column.
			if (groupType == GroupType.BandingPack)
			{
				itemId = dataReader.GetGuid("ItemsId");
				itemDatabaseId = dataReader.GetInt64("Items_Id");	
				modelEntityId = dataReader.GetNullableGuid("ModelEntitiesId");
			}
			else
			{
				// These four group types share the structure item procedures, so their rows carry
				// the same Items, association and model columns.
				if (groupType == GroupType.ProjectGroup || 
					groupType == GroupType.StructureGroup ||
					groupType == GroupType.SealGroup ||
					groupType == GroupType.DownloadGroup)
				{
					itemId = dataReader.GetGuid("ItemsId");
					itemDatabaseId = dataReader.GetInt64("Items_Id");	
					
					associatedGroupItemDatabaseId = dataReader.GetNullableInt64("AssociatedStructureGroupItems_Id");
					modelEntityId = dataReader.GetNullableGuid("ModelEntitiesId");
				}

				// Seal items come back as SealGroupItem with their reference number and item name.
				// The quantity, project order, association and model id read above are not taken
				// by that constructor, so they are assigned after construction.
				if (groupType == GroupType.SealGroup)
				{
					//SealGroup
					SealGroupItem sealGroupItem = new SealGroupItem(id, databaseId, 
					                                                containerId, containerDatabaseId,
					                                                itemId, itemDatabaseId,
					                                                dataReader.GetString("ReferenceNumber"),
					                                                dataReader.GetString("ItemName"),
					                                                itemOrder,
					                                                timeStamp);
					sealGroupItem.Quantity = quantity;
					sealGroupItem.ProjectGroupItemOrder = projectGroupItemOrder;
					sealGroupItem.AssociatedGroupItemDbId = associatedGroupItemDatabaseId;
					sealGroupItem.ModelEntitiesId = modelEntityId;
	                
					return sealGroupItem;
				}
				else if (groupType == GroupType.TransactionGroup)
				{
					// Transaction rows name their item through the Owner columns, so itemId and
					// itemDatabaseId hold the owner's ids for this group type.
					ownerType = dataReader.GetEnum<TransactionGroupItemOwnerType>("OwnerType");
					itemId = dataReader.GetGuid("OwnerId");
					itemDatabaseId = dataReader.GetInt64("Owner_Id");	
					
					isPricingIncludeNotDistributed = dataReader.GetBoolean("PricingIncludeNotDistributed");
					associatedGroupItemDatabaseId = dataReader.GetNullableInt64("AssociatedTransactionGroupItems_Id");	
				}
			}

			if (groupItem == null)
			{
				groupItem = new GroupItem(id, databaseId, containerId, containerDatabaseId, itemId, itemDatabaseId,                                          
                                          itemOrder, quantity, groupType, timeStamp, projectGroupItemOrder, associatedGroupItemDatabaseId,
                                          modelEntityId);

                // These two values are assigned after construction because the constructor does
                // not take them. For non-transaction items they keep the defaults set above.
                groupItem.PricingIncludeNotDistributed = isPricingIncludeNotDistributed;
				groupItem.OwnerType = ownerType;
			}

			return groupItem;
		}		

		/// <summary>
		/// Method that fills the parameters on a database command used for executing Insert.
		/// </summary>
		/// <param name="dbCommand">database command where the parameters need to be filled in</param>
		/// <param name="entity">entity to use to fill the parameters</param>
		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, GroupItem entity, Type parentType, Int64 parentDatabaseId)
		{
			//Assign the container entities database id.
			//This value is required to construct the group item entity to be saved.
			//See the parameter 'Container_Id'.
			entity.ContainerDbId = parentDatabaseId;
			// ContainerDbId is assigned just above, so this parameter already carries the parent's
			// id. Moving the assignment below this line would send the entity's previous value.
			DACHelper.AddCommandParameter(dbCommand, "@EntityId", DbType.Guid, entity.Id);
			DACHelper.AddCommandParameter(dbCommand, "@Container_Id", DbType.Int64, entity.ContainerDbId);			
			DACHelper.AddCommandParameter(dbCommand, "@Quantity", DbType.Int32, entity.Quantity);
			// ItemOrder is sent as Int16, so it must stay within 16-bit range, at most 32767.
			DACHelper.AddCommandParameter(dbCommand, "@ItemOrder", DbType.Int16, entity.ItemOrder);            						
			switch (entity.ContainerGroupType)
			{
				case GroupType.ProjectGroup:
				case GroupType.StructureGroup:
				case GroupType.DownloadGroup:
				case GroupType.SealGroup:
					DACHelper.AddCommandParameter(dbCommand, "@ProjectGroupItemOrder", DbType.Int16, entity.ProjectGroupItemOrder);				
					DACHelper.AddCommandParameter(dbCommand, "@AssociatedGroupItem_Id", DbType.Int64, entity.AssociatedGroupItemDbId);				                    
					DACHelper.AddCommandParameter(dbCommand, "@Items_ID", DbType.Int64, entity.ItemDbId);
					DACHelper.AddCommandParameter(dbCommand, "@ModelEntitiesId", DbType.Guid, entity.ModelEntitiesId);
					break;
				case GroupType.BandingPack:					
					DACHelper.AddCommandParameter(dbCommand, "@ProjectGroupItemOrder", DbType.Int16, entity.ProjectGroupItemOrder);				
					DACHelper.AddCommandParameter(dbCommand, "@Items_ID", DbType.Int64, entity.ItemDbId);					
					DACHelper.AddCommandParameter(dbCommand, "@ModelEntitiesId", DbType.Guid, entity.ModelEntitiesId);
					break;
				// A transaction item stores its owner in ItemDbId, which is sent as @Owner_Id.
				// OwnerType is sent as a single byte.
				case GroupType.TransactionGroup:
					//transaction Group
					DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, entity.ItemDbId);					
					DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, entity.OwnerType);						
					DACHelper.AddCommandParameter(dbCommand, "@AssociatedGroupItem_Id", DbType.Int64, entity.AssociatedGroupItemDbId);
					DACHelper.AddCommandParameter(dbCommand, "@PricingIncludeNotDistributed", DbType.Boolean, entity.PricingIncludeNotDistributed);
					break;
			}
			
			// The reference number is added only when the entity really is a SealGroupItem. Other
			// items in these four group types are sent without @ReferenceNumber.
			if (entity.ContainerGroupType == GroupType.ProjectGroup ||
				entity.ContainerGroupType == GroupType.StructureGroup ||
				entity.ContainerGroupType == GroupType.DownloadGroup ||
				entity.ContainerGroupType == GroupType.SealGroup)
			{
				FillInsertOrUpdateSealCommandParams(ref dbCommand, entity as SealGroupItem);
			}
		}

		/// <summary>
		/// Method that fills the parameters on a database command used for executing Update.
		/// </summary>
		/// <param name="dbCommand">database command where the parameters need to be filled in</param>
		/// <param name="entity">entity to use to fill the parameters</param>
		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, GroupItem entity)
		{
			DACHelper.AddCommandParameter(dbCommand, "@ItemOrder", DbType.Int16, entity.ItemOrder);
			DACHelper.AddCommandParameter(dbCommand, "@Quantity", DbType.Int32, entity.Quantity);
			// DatabaseId.Value requires an entity that already has a database id. It throws for
			// one that has never been saved.
			DACHelper.AddCommandParameter(dbCommand, "@Entity_Id", DbType.Int64, entity.DatabaseId.Value);
			// The row version is sent along with the database id so that the update procedure
			// receives the version the entity was loaded with.
			DACHelper.AddCommandParameter(dbCommand, "@TimeStamp", DbType.Binary, entity.TimeStamp);
			
			switch (entity.ContainerGroupType)
			{
				case GroupType.ProjectGroup:
				case GroupType.StructureGroup:
				case GroupType.DownloadGroup:
				case GroupType.SealGroup:
					DACHelper.AddCommandParameter(dbCommand, "@ProjectGroupItemOrder", DbType.Int16, entity.ProjectGroupItemOrder);				
					DACHelper.AddCommandParameter(dbCommand, "@AssociatedGroupItem_Id", DbType.Int64, entity.AssociatedGroupItemDbId);				                    
					DACHelper.AddCommandParameter(dbCommand, "@ModelEntitiesId", DbType.Guid, entity.ModelEntitiesId);
					break;
				// On update, banding pack items send their Items id but no ProjectGroupItemOrder,
				// unlike on insert.
				case GroupType.BandingPack:
					DACHelper.AddCommandParameter(dbCommand, "@Items_ID", DbType.Int64, entity.ItemDbId);					
					DACHelper.AddCommandParameter(dbCommand, "@ModelEntitiesId", DbType.Guid, entity.ModelEntitiesId);
					break;
				case GroupType.TransactionGroup:
					//transaction Group					
					DACHelper.AddCommandParameter(dbCommand, "@PricingIncludeNotDistributed", DbType.Boolean, entity.PricingIncludeNotDistributed);
					// The transaction update procedure expects the plural name
					// @AssociatedGroupItems_Id, while insert uses @AssociatedGroupItem_Id. Each
					// name has to match its own procedure's parameter.
					DACHelper.AddCommandParameter(dbCommand, "@AssociatedGroupItems_Id", DbType.Int64, entity.AssociatedGroupItemDbId);					
					break;
			}

			if (entity.ContainerGroupType == GroupType.ProjectGroup ||
				entity.ContainerGroupType == GroupType.StructureGroup ||
				entity.ContainerGroupType == GroupType.DownloadGroup ||
				entity.ContainerGroupType == GroupType.SealGroup)
			{
				FillInsertOrUpdateSealCommandParams(ref dbCommand, entity as SealGroupItem);
			}
		}
		
		/// <summary>
		/// Method that returns the sql string for the insert statement.
		/// </summary>
		/// <returns>sql string to be used for the insert</returns>
		protected override string GetInsertStatement(GroupItem entity)
		{
			// An entity whose group type matches none of the branches gets an empty statement.
			string statement = string.Empty;
			
			if (entity.ContainerGroupType == GroupType.BandingPack)
			{
				statement = InsertBandingPackItemSql;
			}
			else if (entity.ContainerGroupType == GroupType.ProjectGroup ||
				    entity.ContainerGroupType == GroupType.StructureGroup ||
					entity.ContainerGroupType == GroupType.DownloadGroup ||
					entity.ContainerGroupType == GroupType.SealGroup)
			{	
				statement = InsertStructureDGItemSql;
			}
			else if (entity.ContainerGroupType == GroupType.TransactionGroup)
			{
				statement = InsertTransactionIGItemSql;
			}			
			return statement;
		}
	
		/// <summary>
		/// Returns the stored procedure name to be used for Delete in case of Stored Procedure
		/// based data access component.
		/// </summary>
		/// <returns></returns>
		protected override string GetDeleteStoredProcedureName(BaseEntity entity)
		{
			string storedProcedureName = string.Empty;

			GroupItem item = entity as GroupItem;

			if (item != null)
			{
				if (item.ContainerGroupType == GroupType.BandingPack)
				{
					storedProcedureName = DeleteBandingPackItemStoredProcedureSql;
				}
				else if (item.ContainerGroupType == GroupType.ProjectGroup ||
						item.ContainerGroupType == GroupType.StructureGroup ||
						item.ContainerGroupType == GroupType.DownloadGroup ||
						item.ContainerGroupType == GroupType.SealGroup)
				{	
					storedProcedureName = DeleteStructureDGItemStoredProcedureSql;
				}
				else if (item.ContainerGroupType == GroupType.TransactionGroup)
				{
					storedProcedureName = DeleteTransactionIGItemStoredProcedureSql;
				}			
			}

			return storedProcedureName;
		}

		/// <summary>
		/// Method that returns the sql string for the update statement.
		/// </summary>
		/// <returns></returns>
		protected override string GetUpdateStatement(BaseEntity entity)
		{
			string statement = string.Empty;

			GroupItem item = entity as GroupItem;

			if (item != null)
			{
				if (item.ContainerGroupType == GroupType.BandingPack)
				{
					statement = UpdateBandingPackItemSql;
				}
				else if (item.ContainerGroupType == GroupType.ProjectGroup ||
						item.ContainerGroupType == GroupType.StructureGroup ||
						item.ContainerGroupType == GroupType.DownloadGroup ||
						item.ContainerGroupType == GroupType.SealGroup)
				{	
					statement = UpdateStructureDGItemSql;
				}
				else if (item.ContainerGroupType == GroupType.TransactionGroup)
				{
					statement = UpdateTransactionIGItemSql;
				}			
			}
			return statement;
		}

		/// <summary>
		/// Fills command parameters for the stored procedure approach.
		/// </summary>
		/// <param name="dbCommand"></param>
		/// <param name="entity"></param>
		protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
		{
			// The row version is added first for every group type. The name of the id parameter
			// below depends on which delete procedure the group type maps to.
			DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);			
			
			string groupItemsId = string.Empty;

			GroupItem groupItem = entity as GroupItem;
			if (groupItem != null)
			{
				switch (groupItem.ContainerGroupType)
				{
					case GroupType.ProjectGroup:
					case GroupType.StructureGroup:
					case GroupType.DownloadGroup:
					case GroupType.SealGroup:
						groupItemsId = "@StructureGroupItems_Id";
						break;
					case GroupType.BandingPack:
						groupItemsId = "@BandingPackItems_Id";
						break;
					case GroupType.TransactionGroup:
						groupItemsId = "@TransactionGroupItems_Id";
						break;
				}
			}
			
			// The parameter name stays empty when the entity is not a GroupItem or its group type
			// matches no case.
			DACHelper.AddCommandParameter(dbCommand, groupItemsId, DbType.Int64, entity.DatabaseId.Value);
		}

		#endregion StructureDGItemDAC

		/// <summary>
		/// Looks up every group item that refers to the given item database id. Each row is built
		/// with CreateEntity, so the read procedure must return the same columns as the container
		/// reads.
		/// </summary>
		public IList<GroupItem> GetGroupItemsByItems_Id(Int64 items_id, Boolean isStructureGroupItem)
		{
			IList<GroupItem> entities = new List<GroupItem>();

			// A false flag selects the transaction procedure, where the id is matched against
			// transaction group items.
			string querySql = isStructureGroupItem ? GetStructureGroupItemsByItems_IdSql : GetTransactionGroupItemsByItems_IdSql;

			try
			{
				Database database = base.CreateDatabase();
				using (DbCommand dbCommand = DACHelper.CreateCommand(database, querySql))
				{
					DACHelper.AddCommandParameter(dbCommand, "@Items_Id", DbType.Int64, items_id);
					// The reader is disposed by the using block, after all rows have been turned
					// into entities.
					using (TypedDataReader dataReader = new TypedDataReader(base.ExecuteReader(database, dbCommand), false))
					{
						while (dataReader.Read())
						{
							entities.Add(CreateEntity(dataReader));
						}
					}
				}
			}
			catch (Exception ex)
			{
				LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
				// The exception is handed to the shared handler first and then rethrown unchanged,
				// so callers still see the original exception and stack trace.
				throw;
			}	

			return entities;
		}

		public String GetSelectChildrenEntitiesSqlString(Type masterContainerType)
		{
			if (masterContainerType == null)
			{
				// masterContainerType is only checked for null. The returned batch is the same for
				// every container type.
				throw new ArgumentNullException("Master container type can't be null!");
			}
			// Builds one batch of three EXEC statements in a fixed order: structure items,
			// transaction items, then banding pack items. A caller reading the result sets in
			// sequence depends on this order. Each statement expects a @Transactions_Id parameter
			// to be supplied on the command.
			string selectChildrenEntitiesSql = GetStructureGroupItemsStoredProc + Environment.NewLine;
			selectChildrenEntitiesSql += GetTransactionGroupItemsStoredProc + Environment.NewLine;
			selectChildrenEntitiesSql += GetBandingPackItemsStoredProc;

			return selectChildrenEntitiesSql;
		}

		/// <summary>
		/// <para>
		/// This method will fill the SealGroupItem specific parameters onto a database command to be fired. The parameters
		/// would include ReferenceNumber.
		/// </para>
		/// </summary>
		/// <param name="dbCommand">command where parameters are to be filled in</param>
		/// <param name="sealGroupItem">sealGroupItem from which information is to be retrieved and filled in</param>
		private void FillInsertOrUpdateSealCommandParams(ref DbCommand dbCommand, SealGroupItem sealGroupItem)
		{
			// The cast in the callers gives null for items that are not SealGroupItem, and then no
			// reference number parameter is added.
			if (sealGroupItem != null)
			{
				DACHelper.AddCommandParameter(dbCommand, "@ReferenceNumber", DbType.String, sealGroupItem.ReferenceNumber);
			}
		}
	}
}
