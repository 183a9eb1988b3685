using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;

namespace LormeNix.Infrastructure.DAC
{
	/// <summary>
	/// A class that defines a root instance of a Data Access Component (DAC).
	/// </summary>
	/// <typeparam name="TEntity">
	/// A class of type <see cref="BaseEntity" /> that contains the target object for the DAC.
	/// </typeparam>
	public abstract class RootEntityDAC<TEntity> : BaseDAC<TEntity> where TEntity : BaseEntity
	{
		#region abstract and virtual methods

		/// <summary>
		/// A function that creates SQL Query statement
		/// for this DAC instance.
		/// </summary>
		/// <returns>
		/// A <see cref="string" /> that contains the SQL query statement
		/// for retrieving all items for this specific instance from the database.
		/// The select statement must select the parentId from the table that
		/// has the association with the parentType. Null by default: a DAC of entities read by
		/// their database id alone gives none, and Get then finds nothing by Guid.
		/// </returns>
		protected virtual string GetEntityQueryStatement() => null;

		/// <summary>
		/// A function that creates SQL Query statement
		/// for retrieving all the child ids by Parent Id.
		/// </summary>
		/// <param name="parentType">
		/// A <see cref="Type" /> object of the type of value
		/// </param>
		/// <returns>
		/// A <see cref="string" /> that contains the SQL query statement
		/// for retrieving all the child id's by parent for this specific instance
		/// from the database.
		/// The select statement must select the parentId from the table that
		/// has the association with the parentType. Null by default: a DAC that gives none finds no
		/// ids by parent.
		/// </returns>
		protected virtual string GetIdsQueryStatement(Type parentType) => null;

		/// <summary>
		/// This method returns a string that contains the column name of the ID
		/// that is expected to be the result of the GetIds command.
		/// </summary>
		/// <returns>A <see cref="string"/> that contains the ID column name.</returns>
		/// <remarks>This should be used to identify the column that the ID is stored in from the results of the GetIds command. <see cref="GetIdsQueryStatement"/></remarks>
		protected virtual string GetIdColumnName() => null;

		/// <summary>
		/// A function that initializes and adds the parameters
		/// to the DBCommand used for this DAC instance.
		/// </summary>
		/// <param name="db">
		/// A <see cref="Database" /> object that contains the information
		/// about the entity to retrieve.
		/// </param>
		/// <param name="dbCommand">
		/// A <see cref="DbCommand" /> containing the information about the
		/// entity to retrieve.
		/// </param>
		/// <param name="id">
		/// A <see cref="Guid" /> that contains the id of the specific item to retrieve.
		/// </param>
		protected virtual void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// A function that initializes and adds the parameters
		/// to the DBCommand used for retrieving the child ids by parent.
		/// </summary>
		/// <param name="db">
		/// A <see cref="Database" /> object that contains the information
		/// about the ids to retrieve.
		/// </param>
		/// <param name="dbCommand">
		/// A <see cref="DbCommand" /> containing the information about the
		/// ids to retrieve.
		/// </param>
		/// <param name="parentType">
		/// A <see cref="Type" /> that contains the type of the parent.
		/// </param>
		/// <param name="parentId">
		/// A <see cref="Guid" /> that contains the id of the parent.
		/// </param>
		protected virtual void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand,
														  Type parentType, Guid parentId)
		{
		}

		/// <summary>
		/// A function that initializes and adds the parameters
		/// to the DBCommand used for inserting an entity.
		/// </summary>
		/// <param name="db">
		/// A <see cref="Database" /> object that contains the information
		/// about the entity to insert.
		/// </param>
		/// <param name="dbCommand">
		/// A <see cref="DbCommand" /> containing the information about the
		/// entity to insert.
		/// </param>
		/// <param name="entity">
		/// A <see cref="TEntity" /> that contains the information about the entity to insert.
		/// </param>
		/// <remarks>Adds none by default: a DAC that fills an update by calling this base adds only its own.</remarks>
		protected virtual void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TEntity entity)
		{
		}

		/// <summary>
		/// Virtual method to accommodate entity datatypes that do not use Guids for identifiers. And therefore
		/// are incompatible with the standard call to this method. Subclasses need only implement this method
		/// to handle the case of finding the item by database id's.
		/// <seealso cref="GetById(Guid,long?)"/>
		/// </summary>
		/// <param name="db">
		/// A <see cref="Database" /> object that contains the information
		/// about the entity to retrieve.
		/// </param>
		/// <param name="dbCommand">
		/// A <see cref="DbCommand" /> containing the information about the
		/// entity to retrieve.
		/// </param>
		/// <param name="databaseId">
		/// A <see cref="long" /> that contains the database id of the specific item to retrieve.
		/// </param>
		protected virtual void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand,
															long databaseId)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// A function that initializes and adds the parameters
		/// to the DBCommand used for retrieving the child ids by the parent's database id.
		/// </summary>
		protected virtual void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand,
														 Type parentType, long parentDbId)
		{
		}

		/// <summary>
		/// A function that initializes and adds the parameters
		/// to the DBCommand used for this DAC instance.
		/// </summary>
		/// <param name="db">
		/// A <see cref="Database" /> object that contains the information
		/// about the entity to add to the structure.
		/// </param>
		/// <param name="dbCommand">
		/// A <see cref="DbCommand" /> containing the information about the
		/// entity.
		/// </param>
		/// <param name="parentType">
		/// A <see cref="Type"/> containing type for the parent
		/// </param>
		/// <param name="parentId">
		/// A <see cref="Guid" /> that contains the id of structure.
		/// </param>
		/// <param name="entity">
		/// A <see cref="TEntity" /> that contains the information about the entity to add
		/// to the structure.
		/// A call to this method is made when a structure is created and needs to be
		/// updated with the new entity.
		/// </param>
		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand,
														TEntity entity, Type parentType, Guid parentId)
		{
			// The parent type and parent id are dropped here, so the single-entity insert is the
			// one every insert path ends up in.
			this.FillInsertCommandParams(ref db, ref dbCommand, entity);
		}

		/// <summary>
		/// A function that initializes and adds the parameters
		/// to the DBCommand used for this DAC instance.
		/// </summary>
		/// <param name="db">
		/// A <see cref="Database" /> object that contains the information
		/// about the entity to insert.
		/// </param>
		/// <param name="dbCommand">
		/// A <see cref="DbCommand" /> containing the information about the
		/// entity to insert.
		/// </param>
		/// <param name="entities">
		/// A <see cref="TEntity[]" /> that contains the information about the
		/// entities to insert.
		/// </param>
		/// <param name="entityParentInfoCollection">
		/// A <see cref="EntityParentInfo[]" /> that containst the information about the
		/// entities parents to insert.
		/// </param>
		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand,
														TEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
		{
			// The parent information is dropped and the call goes to the array overload, which
			// throws unless a subclass overrides it.
			this.FillInsertCommandParams(ref db, ref dbCommand, entities);
		}

		/// <summary>
		/// A function that initializes and adds the parameters
		/// to the DBCommand used for inserting several entities.
		/// </summary>
		protected virtual void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand,
													TEntity[] entities)
		{
			throw new NotImplementedException("Override Method not found");
		}

		#endregion

		#region Insert

		/// <summary>
		/// A function that inserts an entity <see cref="TEntity" />
		/// into the database.
		/// </summary>
		/// <param name="entity">
		/// A <see cref="TEntity" /> that contains the information about the entity
		/// to insert.
		/// </param>
		internal void Insert(TEntity entity)
		{
			// A null parent type and Guid.Empty mark an insert that has no parent.
			Insert(entity, null, Guid.Empty);
		}

		#endregion

		#region GetById

		/// <summary>
		/// A protected function that reads the id for the item
		/// from the specified <see cref="TypedDataReader" />
		/// object into a <see cref="Nullable" /> <see cref="Guid" />.
		/// </summary>
		/// <param name="dataReader">
		/// A <see cref="TypedDataReader" /> object that contains the information
		/// about the entity to retrieve.
		/// </param>
		/// <returns cref="Guid">
		/// A <see cref="Guid" /> that contains the id read.
		/// </returns>
		protected Guid? GetIdFromDataReader(TypedDataReader dataReader, string IdColumn)
		{
			return dataReader.GetNullableGuid(IdColumn);
		}

		/// <summary>
		///Internal wrapper for GetById. This method will be fine wilth TEntities<see cref="TEntity"/> that contain Guids.
		///however this method will fail for TEntities with long or int to identify which record to retrieve.
		/// </summary>
		/// <param name="id">
		/// A <see cref="Guid" /> that contains the database identifier for the
		/// new item to create.
		/// </param>
		/// <param name="databaseId"> A <see cref="long?"/> nullable database id</param>
		/// <returns>
		/// A <see cref="TEntity" /> entity populated with the values from the database.
		/// </returns>
		internal virtual TEntity Get(Guid id, long? databaseId = null)
		{
			return GetById(id, databaseId);
		}

		/// <summary>
		/// A function that creates a new <see cref="TEntity" /> interface
		/// item and initializes it with the values from the database.
		/// </summary>
		/// <param name="id">
		/// A <see cref="Guid" /> that contains the database identifier for the
		/// new item to create.
		/// </param>
		/// <returns>
		/// A <see cref="TEntity" /> entity populated with the values from the database.
		/// </returns>
		protected internal override TEntity GetById(Guid id, long? databaseId = null)
		{
			// The command is declared outside the try block so that the finally block can dispose
			// it even when filling or running it throws.
			DbCommand dbCommand = null;
			try
			{
				// Get the SQL query statement for this entity type
				string sql = this.GetEntityQueryStatement();
				// if there is no query statement just return a null (entity is probably a list)
				if (String.IsNullOrEmpty(sql)) return null;

				var db = CreateDatabase();
				dbCommand = this.GetDbCommand(db, sql);

				// Allow calling app cod e to find by DatabaseId rather than GUID
				// For those Entities which use database keys not Guids.
				if (databaseId != null)
					this.FillEntityQueryCommandParams(ref db, ref dbCommand, (long)databaseId);
				else
					this.FillEntityQueryCommandParams(ref db, ref dbCommand, id);

				TEntity item = null; // Have an item instance but it cannot be instantiated until you read what the type is
 
				using (var dataReader = new TypedDataReader(this.ExecuteReader(db, dbCommand)))
				{
					// Only the first row is read. Any further rows are ignored, and null is
					// returned when no row comes back.
					if (dataReader.Read()) item = this.CreateEntity(dataReader);
				}
				return item;
			}
			catch (Exception exception)
			{
				ExceptionHelper.Instance.ProcessException(exception);
				throw;
			}
			finally
			{
				if (dbCommand != null) dbCommand.Dispose();
			}
		}

		#endregion

		#region GetAllItems

		/// <summary>
		/// Virtual method to retrieve entities using the database identifier of the parent entity.
		/// </summary>
		/// <param name="parentType"></param>
		/// <param name="parentId"></param>
		/// <param name="parentDatabaseId"></param>
		/// <returns></returns>
		public IList GetAllItems(Type parentType, Guid parentId, long? parentDatabaseId = null)
		{
			try
			{
				// Create the collection
				var itemCollection = new List<TEntity>();

				var db = CreateDatabase();

				// Get the SQL query statement for this part type
				string sql = this.GetAllItemsStatement(parentType);

				// An empty statement gives back an empty array and not null.
				if (!String.IsNullOrEmpty(sql))
				{
					using (var dbCommand = this.GetDbCommand(db, sql))
					{
						// If the parent type is not null, then set the parent id
						if (parentType != null)
						{
							// Added this functionality here since it may be the only way to Get All Items for a parent based on lngDatabaseId
							if (parentDatabaseId != null)
								this.FillParentIdsQueryCommandParams(db, dbCommand, parentType, (long)parentDatabaseId);
							else
								this.FillParentIdsQueryCommandParams(db, dbCommand, parentType, parentId);
						}

						using (var dataReader = new TypedDataReader(this.ExecuteReader(db, dbCommand)))
						{
							// Read all the information and put it into a collection
							while (dataReader.Read())
							{
								// Create the new entity and add it to the collection
								itemCollection.Add(this.CreateEntity(dataReader));
							}
						}
					}
				}
				// Return the new collection
				return itemCollection.ToArray();
			}
			catch (Exception exception)
			{
				ExceptionHelper.Instance.ProcessException(exception);
				throw;
			}
		}

		/// <summary>
		/// Virtual method to fill the command paraeter for the derived class using the parents Guid.
		/// If False it calls the virtual proceedure that takes a Long
		/// </summary>
		/// <exception cref="NotImplementedException">
		/// Virtual methods only throws this exception. 
		/// This method should be implemented in
		/// the derived classes.
		/// </exception>
		public virtual void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
		{
			throw new NotImplementedException();
		}

		public virtual void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, long parentDatabaseId)
		{
			throw new NotImplementedException();
		}

		public virtual string GetAllItemsStatement(Type parentType)
		{
			throw new NotImplementedException();
		}

		#endregion

		#region GetIdsByParent

		/// <summary>
		/// A function that returns an array of ids for items
		/// that belong to the specified parent.
		/// </summary>
		/// <param name="parentType">
		/// A <see cref="Type" /> object that contains the type of the parent
		/// to return the ids for.
		/// </param>
		/// <param name="parentId">
		/// A <see cref="Guid" /> that contains the id of the parent item
		/// to return the list of item ids.
		/// </param>
		/// <returns>
		/// A <see cref="Guid[]" /> that contains the array of ids
		/// from the database.
		/// </returns>
		internal Guid[] GetIdsByParent(Type parentType, Guid parentId, long? parentDbId = null)
		{
			DbCommand dbCommand = null;
			try
			{
				// Create the collection for the ids
				var idCollection = new List<Guid>();
				// Get the SQL query statement for this part type
				string sql = this.GetIdsQueryStatement(parentType);

				if (!String.IsNullOrEmpty(sql))
				{
					// Create the command
					var db = CreateDatabase();
					dbCommand = this.GetDbCommand(db, sql);

					// Allow calling app code to pass in the database id's either to the GetIds or GetById
					// memeber methods
					if (parentDbId != null)
						this.FillIdsQueryCommandParams(ref db, ref dbCommand, parentType, (long)parentDbId);
					else
						this.FillIdsQueryCommandParams(ref db, ref dbCommand, parentType, parentId);

					using (var dataReader = new TypedDataReader(this.ExecuteReader(db, dbCommand)))
					{
						while (dataReader.Read())
						{
							// Add it to the Id collection
							this.AppendIdFromDataReader(idCollection, dataReader, this.GetIdColumnName());
						}
					}
				}
				// Return the new collection
				return idCollection.ToArray();
			}
			catch (Exception exception)
			{
				ExceptionHelper.Instance.ProcessException(exception);
				throw;
			}
			finally
			{
				if (dbCommand != null) dbCommand.Dispose();
			}
		}

		/// <summary>
		/// A function that reads the id for the item from the specified
		/// <see cref="TypedDataReader" /> object and adds it to the collection when present.
		/// </summary>
		/// <param name="ids">
		/// A <see cref="IList{T}" /> that contains a reference to the collection
		/// where the ids will be put.
		/// </param>
		/// <param name="dataReader">
		/// A <see cref="TypedDataReader" /> containing the data to read from the database.
		/// </param>
		/// <param name="columnName">A <see cref="string"/> column name where the ID is stored in the results of dataReader</param>
		protected void AppendIdFromDataReader(IList<Guid> ids, TypedDataReader dataReader, string columnName)
		{
			var id = this.GetIdFromDataReader(dataReader, columnName);
			// Rows whose id column is NULL are skipped, so the count can be lower than the number
			// of rows.
			if (id != null) ids.Add((Guid)id);
		}

		#endregion

		#region GetUpdateInformation

		/// <summary>
		/// A function that returns the updated entity information for the
		/// specified entity id and its specific timestamp.
		/// </summary>
		/// <param name="entityId">
		/// A <see cref="Guid"/> that contains the id of the entity.
		/// </param>
		/// <param name="timestamp">
		/// A <see cref="SqlBinary"/> that contains the timestamp of the entity.
		/// </param>
		/// <returns>
		/// A <see cref="UpdatedEntityInfo"/> that contains the updated entity information
		/// for this entity id.
		/// </returns>
		private UpdatedEntityInfo GetUpdatedEntityInfo(Guid entityId, SqlBinary timestamp, long? databaseId = null)
		{
			DbCommand dbCommand = null;
			try
			{
				UpdatedEntityInfo updatedEntityInfo = null;

				// Get the SQL query statement for this part type
				string sql = this.GetEntityQueryStatement();

				// Unlike GetById, an empty statement here throws instead of returning null,
				// because update checking needs a row to compare.
				if (string.IsNullOrEmpty(sql))
				{
					// [COMPLETE DEVELOPMENT EXCEPTION]
					throw new ApplicationException(
						"Incomplete development!  Sql statement can't be empty!");
				}

				// Create the command
				var db = CreateDatabase();
				// Uses StatementsAreStoredProcs, whereas GetById uses GetDbCommand, so the way the
				// command type is chosen can differ between the two paths.
				dbCommand = DACHelper.CreateCommand(db, sql, StatementsAreStoredProcs);
				if(databaseId != null)
					this.FillEntityQueryCommandParams(ref db, ref dbCommand, (long)databaseId);
				else
					this.FillEntityQueryCommandParams(ref db, ref dbCommand, entityId);

				using (var dataReader = new TypedDataReader(this.ExecuteReader(db, dbCommand)))
				{
					// The row is read inside the using block, because the reader is closed once
					// the block ends.
					updatedEntityInfo = this.GetUpdatedEntityInfo(dataReader, timestamp);
				}

				// The entity id is set last because every branch of the reader overload builds its
				// result without an id.
				updatedEntityInfo.EntityId = entityId;
				// Return the updated entity information
				return updatedEntityInfo;
			}
			catch (Exception exception)
			{
				ExceptionHelper.Instance.ProcessException(exception);
				throw;
			}
			finally
			{
				if (dbCommand != null) dbCommand.Dispose();
			}
		}

		/// <summary>
		/// A protected function that returns the updated entity information for the
		/// data from the data reader and passed timestamp.
		/// </summary>
		/// <param name="dataReader">
		/// A <see cref="TypedDataReader"/> object that contains a reference to the data
		/// for the entity.
		/// </param>
		/// <param name="passedTimestamp">
		/// A <see cref="SqlBinary"/> that contains the timestamp of the entity (to be compared to the data reader timestamp).
		/// </param>
		/// <returns>
		/// A <see cref="UpdatedEntityInfo"/> that contains the updated entity information
		/// for this entity id.
		/// </returns>
		private UpdatedEntityInfo GetUpdatedEntityInfo(TypedDataReader dataReader, SqlBinary passedTimestamp)
		{
			// No row is taken to mean the record was deleted.
			if (!dataReader.Read())
			{
				// If we could not get the entity due to deletion.
				return new UpdatedEntityInfo(typeof(TEntity)) { UpdatedEntityStatus = UpdatedEntityStatus.EntityHasBeenDeleted };
			}

			// Create the updated entity information
			var databaseTimestamp = dataReader.GetTimeStamp("RecordVersion");
			// SqlBinary == gives a SqlBoolean. A null on either side gives Null, which counts as
			// false here, so a null passed timestamp always ends up as Updated when a row exists.
			if (databaseTimestamp == passedTimestamp)
			{
				// The timestamps are the same
				return new UpdatedEntityInfo(typeof(TEntity)) { UpdatedEntityStatus = UpdatedEntityStatus.EntityHasNotBeenModified };
			}

			// The timestamps are not the same
			var updatedEntityInfo = new UpdatedEntityInfo(typeof(TEntity))
			{ UpdatedEntityStatus = UpdatedEntityStatus.EntityHasBeenUpdated };

			// Copy the information
			updatedEntityInfo.UpdatedEntity = this.CreateEntity(dataReader);

			// Return the updated entity information
			return updatedEntityInfo;
		}


		/// <summary>
		/// A function that compares a list of entities against what is
		/// in the database and returns the information for which ones
		/// have been updated, deleted, etc.
		/// </summary>
		/// <param name="request"><see cref="GetUpdateInformationRequest"/> containing the information</param>
		/// <returns>
		/// A <see cref="GetUpdateInformationResponse"/> that contains the collection
		/// of all the updated information for the entities.
		/// </returns>
		internal override GetUpdateInformationResponse GetUpdateInformation(GetUpdateInformationRequest request)
		{
			// Create the list for the updated entity information
			var updatedEntityInfoCollection = new List<UpdatedEntityInfo>();
			// Create the collection of entities to add
			IEnumerable<Guid> entityIdsToAdd = new Guid[] { };

			Guid[] entityIds = new Guid[] { };

			if (request.EntityParentType != null)
			{
				// Get the ids for the entity
				// Also get the information for the deleted entities at the same time
				entityIds = this.GetIdsByParent(request.EntityParentType, request.EntityParentId
					, request.EntityParentDatabaseId);
			}
			else if (request.EntityParentTypeNotNeeded)
			{
				// Runs the ids query with no parent at all, so GetIdsQueryStatement and
				// FillIdsQueryCommandParams must accept a null type and Guid.Empty.
				entityIds = this.GetIdsByParent(null, Guid.Empty);
			}

			if (entityIds != null && entityIds.Length > 0)
			{
				// Find out which ones need to be added
				entityIdsToAdd = entityIds.Where(childId => request.EntityIds.Contains(childId) == false);
			}
			// For each passed in entity id
			for (int iIndex = 0; iIndex < request.EntityIds.Length; iIndex++)
			{
				Guid entityId = request.EntityIds[iIndex];

				long? databaseId = null;
				// Database ids are optional and are matched by position. If the list is shorter,
				// the remaining entries use their Guid.
				if (request.EntityDatabaseIds != null && iIndex < request.EntityDatabaseIds.Count())
				{
					// It is ok not to have database ids but you need to use them if you have the appropriate entity type with long/int identifiers
					databaseId = request.EntityDatabaseIds[iIndex];
				}
				// Timestamps must match EntityIds one-to-one by position, or this indexing throws.
				var timestamp = request.Timestamps[iIndex];
				// Get the updated entity information for this entity id and timestamp
				var updatedEntityInfo = this.GetUpdatedEntityInfo(entityId, timestamp, databaseId);

				// Add it to the updated entity information collection
				updatedEntityInfoCollection.Add(updatedEntityInfo);
			}
			// Add the additional entities
			foreach (var entityId in entityIdsToAdd)
			{
				var updatedEntityInfo = new UpdatedEntityInfo(typeof(TEntity)) { EntityId = entityId };
				updatedEntityInfo.UpdatedEntityStatus = UpdatedEntityStatus.NewEntityHasBeenAdded;
				// Each added id costs a further query to load the full entity.
				updatedEntityInfo.UpdatedEntity = this.Get(entityId);

				updatedEntityInfoCollection.Add(updatedEntityInfo);
			}


			// Return the collection of all the updated entity information for the passed in entities
			return new GetUpdateInformationResponse(updatedEntityInfoCollection.ToArray());
		}

		/// <summary>
		/// This method does the same as the one above but is customized for dealing with a RootEntity type that is associated to a structure type
		/// with a ManyToManyRelation. This method works just like the one above except for the fact that we don't get the list of ids to remove or add to
		/// a container object based on what the container object has. This is because the ids to add or remove is found in the ManyToManyRelation object
		/// and not by querying the database for child objects of a specific container. Once we have the ids the rest of the logic  is identical.
		/// </summary>
		/// <param name="request">
		/// A <see cref="GetUpdateInformationRequest"/> that contains the information
		/// of the update.
		/// </param>
		/// <param name="manyToManyRelationIds">
		/// A <see cref="Guid"/> array that contains the ids of the related objects in the many to many relation object.
		/// </param>
		/// <returns>
		/// A <see cref="GetUpdateInformationResponse"/> that contains the collection
		/// of all the updated information for the entities.
		/// </returns>
		internal override GetUpdateInformationResponse GetManyToManyRelationUpdateInformation(
			GetUpdateInformationRequest request, Guid[] manyToManyRelationIds)
		{
			// Create the collection of entities to delete
			IEnumerable<Guid> entityIdsToDelete = new Guid[] { };

			// Without a parent type nothing is treated as deleted, and every relation id falls
			// through to the timestamp lookup.
			if (request.EntityParentType != null)
			{
				// Find out which ones need to be deleted
				entityIdsToDelete = manyToManyRelationIds.Where(childId => request.EntityIds.Contains(childId) == false);
			}

			// Create the list for the updated entities infos
			var updatedEntityInfoCollection = new List<UpdatedEntityInfo>();

			for (int i = 0; i < manyToManyRelationIds.Length; i++)
			{
				UpdatedEntityInfo updatedEntityInfo = null;

				// If we find this entity in the collection of entity ids to be deleted then we
				// should always flag the updated entity info for this entity to be deleted
				if (entityIdsToDelete.Contains(manyToManyRelationIds[i]))
				{
					// When our request only contains a parent id for an entity then we
					// manually delete it. In this case no matter where we are in the update
					// process we can assume a record with this information no longer exists
					// and therefore must be deleted. We also don't need the rest of the fields

					updatedEntityInfo = this.GetUpdatedEntityInfo(manyToManyRelationIds[i], null);
					updatedEntityInfo.UpdatedEntityStatus = UpdatedEntityStatus.EntityHasBeenRemovedFromRelation;

				}
				else
				{
					// Grabbed from previous logic in getting updated entity info
					// This fetches the index of the entity id passed in the request
					// Similar to above this is where the logic differs from its
					// counterpart of this method
					int index = Array.IndexOf(request.EntityIds, manyToManyRelationIds[i]);

					// Get the timestamp for the entity
					SqlBinary timestamp = index >= 0 ? request.Timestamps[index] : SqlBinary.Null;

					// Get the updated entity information for this entity id and timestamp
					updatedEntityInfo = this.GetUpdatedEntityInfo(manyToManyRelationIds[i], timestamp);

				}

				// Add it to the updated entity information collection
				updatedEntityInfoCollection.Add(updatedEntityInfo);
			}
			// Create the collection of entities to add
			var entityIdsToAdd = request.EntityIds.Except(manyToManyRelationIds);
			// Add the additional entities
			foreach (var entityId in entityIdsToAdd)
			{
				// Relation additions carry no entity, only the id, unlike Added in
				// GetUpdateInformation.
				var updatedEntityInfo = new UpdatedEntityInfo(typeof(TEntity))
				{ EntityId = entityId, UpdatedEntityStatus = UpdatedEntityStatus.EntityHasBeenAddedToRelation };

				updatedEntityInfoCollection.Add(updatedEntityInfo);
			}


			// Return the collection of all the updated entity information for the passed in entities
			return new GetUpdateInformationResponse(updatedEntityInfoCollection.ToArray());
		}

		#endregion
	}

}
