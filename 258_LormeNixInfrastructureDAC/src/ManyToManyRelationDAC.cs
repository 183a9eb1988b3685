using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace LormeNix.Infrastructure.DAC
{
	/// <summary>
	/// Create a one-to-one data access component for CRUD operations on the
	/// <see cref="ManyToManyRelation" /> entity.
	/// </summary>
	public class ManyToManyRelationDAC : RootEntityDAC<ManyToManyRelation>
	{
		/// <summary>
		/// Create a one-to-one data access component for CRUD operations on the
		/// <see cref="ManyToManyRelation" /> entity.
		/// </summary>
		public ManyToManyRelationDAC()
		{
		}

		#region implementations

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <param name="id">
		/// A <see cref="Guid"/> that contains the database identifier for the <see cref="ManyToManyRelation"/>.
		/// </param>
		/// <param name="databaseId"></param>
		/// <returns>
		/// A <see cref="ManyToManyRelation" /> entity populated with the values from the database.
		/// </returns>
		/// <exception cref="NotImplementedException"></exception>
		protected internal override ManyToManyRelation GetById(Guid id, long? databaseId = null)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not implemented
		/// </summary>
		/// <returns>
		/// A <see cref="string"/> that contains the SQL query statement
		/// for retrieving all items for this specific instance from the database.
		/// </returns>
		/// <exception cref="NotImplementedException"></exception>
		protected override string GetEntityQueryStatement()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <param name="parentType">
		/// A <see cref="Type" /> that contains the parent object type.
		/// </param>
		/// <returns>
		/// A <see cref="string" /> that contains the SQL query statement
		/// for retrieving all the child id's by parent for this specific instance
		/// from the database.
		/// </returns>
		/// <exception cref="NotImplementedException"></exception>
		protected override string GetIdsQueryStatement(Type parentType)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <returns>
		/// A <see cref="string" /> that contains the ID column name.
		/// </returns>
		/// <remarks>
		/// This should be used to identify the column that the ID is stored in from the results of the GetIds command.
		/// <see cref="GetIdsQueryStatement" />
		/// </remarks>
		/// <exception cref="NotImplementedException"></exception>
		protected override string GetIdColumnName()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <param name="db">
		/// A <see cref="Database" /> object that contains the information
		/// about the entity to retrieve.
		/// </param>
		/// <param name="dbCommand">
		/// A <see cref="DbCommand" /> containing the information about the
		/// relationship to retrieve.
		/// </param>
		/// <param name="id">
		/// A <see cref="Guid" /> that contains the id of the specific item to retrieve.
		/// </param>
		/// <exception cref="NotImplementedException"></exception>
		protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not Implemented.
		/// </summary>
		/// <returns>
		/// A <see cref="string" /> that contains the SQL delete statement string.
		/// </returns>
		/// <exception cref="NotImplementedException"></exception>
		protected override string GetDeleteStatement()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Method to delete a relationship of type <see cref="ManyToManyRelation"/>
		/// </summary>
		/// <param name="relation">
		/// A <see cref="ManyToManyRelation"></see> type object that contains the information about the relationship to delete
		/// </param>
		internal void DeleteRelation(ManyToManyRelation relation)
		{
			try
			{
				var db = this.CreateDatabase();

				// Each child id gets its own command and round trip, and no transaction is opened
				// here, so a failure partway leaves the earlier links already deleted. An empty
				// ChildIds list deletes nothing.
				foreach (var id in relation.ChildIds)
				{
					// The procedure name is built from the table name, so each link table needs
					// its own delete procedure named after it, such as "[LormeNix].[Del_Links]"
					// for table "Links".
					var deleteProc = string.Format(DeleteProc, relation.AssociateChildrenAttribute.TableName);
					using (var dbCommand = DACHelper.CreateCommand(db, deleteProc, true))
					{

						// Parameter names come from the attribute's field names with "@" in front,
						// so the procedure's parameters must be named exactly after the link
						// table's columns.
						DACHelper.AddCommandParameter(dbCommand, this.ToSqlParameterName(relation.AssociateChildrenAttribute.ParentIdFieldName), DbType.Guid, relation.ContainerId);
						DACHelper.AddCommandParameter(dbCommand, this.ToSqlParameterName(relation.AssociateChildrenAttribute.ChildIdFieldName), DbType.Guid, id);
						// Calls the base ExecuteNonQuery explicitly, so an override of it in this
						// class would not be used here.
						base.ExecuteNonQuery(db, dbCommand);
					}
				}

			}
			catch (Exception exception)
			{
				ExceptionHelper.Instance.ProcessException(exception);
				throw;
			}

		}

		/// <summary>
		/// Hands the whole relation to one stored procedure that brings the link table into line
		/// with ChildIds for this parent. The table and column names are passed as string values,
		/// not as SQL identifiers.
		/// </summary>
		internal void UpdateRelations(ManyToManyRelation relation)
		{
			try
			{
				var db = this.CreateDatabase();

				using (var dbCommand = DACHelper.CreateCommand(db, UpdateRelationsSQL, true))
				{

					// When there are no children, @ChildIds is left off altogether rather than
					// sent empty, so the procedure must give that parameter a default for the
					// no-children case.
					if (relation.ChildIds.Any())
					{
						// The ids go over as one comma-delimited string, because a single
						// parameter cannot carry a list of Guid values.
						DACHelper.AddCommandParameter(dbCommand, "@ChildIds", DbType.String, DACHelper.BuildCommaDelimitedGuidString(relation.ChildIds));
					}
					DACHelper.AddCommandParameter(dbCommand, "@ParentId", DbType.Guid, relation.ContainerId);
					// The schema and table are wrapped in brackets here, for example
					// "[dbo].[Links]", so the procedure receives an already qualified name.
					DACHelper.AddCommandParameter(dbCommand, "@TableName", DbType.String, string.Format("[{0}].[{1}]", relation.AssociateChildrenAttribute.TableSchemaName, relation.AssociateChildrenAttribute.TableName));
					DACHelper.AddCommandParameter(dbCommand, "@ParentIdFieldName", DbType.String, relation.AssociateChildrenAttribute.ParentIdFieldName);
					DACHelper.AddCommandParameter(dbCommand, "@ChildIdFieldName", DbType.String, relation.AssociateChildrenAttribute.ChildIdFieldName);
					// OrderFieldName is passed as it is and may be null or empty when the relation
					// has no sort column.
					DACHelper.AddCommandParameter(dbCommand, "@SortFieldName", DbType.String, relation.AssociateChildrenAttribute.OrderFieldName);
					ExecuteNonQuery(db, dbCommand);

				}

			}
			catch (Exception exception)
			{
				ExceptionHelper.Instance.ProcessException(exception);
				throw;
			}
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <param name="db">
		/// A <see cref="Database" /> object that contains the information
		/// about the entity to retrieve.
		/// </param>
		/// <param name="dbCommand">
		/// A <see cref="DbCommand" /> containing the information about the
		/// relationship to retrieve.
		/// </param>
		/// <param name="parentType">
		/// A <see cref="Type" /> that contains the parent type for the child id's to retrieve.
		/// </param>
		/// <param name="parentId">
		/// A <see cref="Guid" /> that contains the id of the parent for the child id's to retrieve.
		/// </param>
		/// <exception cref="NotImplementedException"></exception>
		protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType,
			Guid parentId)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <param name="db">
		/// A <see cref="Database" /> object that contains the information
		/// about the entity to update.
		/// </param>
		/// <param name="dbCommand">
		/// A <see cref="DbCommand" /> containing the information about the
		/// relationship to update.
		/// </param>
		/// <param name="entity">
		/// A <see cref="ManyToManyRelation" /> containing the information about the
		/// relationship.
		/// </param>
		/// <exception cref="NotImplementedException"></exception>
		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ManyToManyRelation entity)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <returns>
		/// A <see cref="String" /> that contains the SQL update statement.
		/// </returns>
		/// <exception cref="NotImplementedException"></exception>
		protected override string GetUpdateStatement()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <param name="db">
		/// A <see cref="Database" /> object that contains the information
		/// about the entity to insert.
		/// </param>
		/// <param name="dbCommand">
		/// A <see cref="DbCommand" /> containing the information about the
		/// relationship to insert.
		/// </param>
		/// <param name="entity">
		/// A <see cref="ManyToManyRelation" /> containing the information about the
		/// relationship.
		/// </param>
		/// <exception cref="NotImplementedException"></exception>
		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ManyToManyRelation entity)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <param name="dataReader">
		/// A <see cref="TypedDataReader" /> containing the data to populate
		/// the entity.
		/// </param>
		/// <exception cref="NotImplementedException"></exception>
		protected override ManyToManyRelation CreateEntity(TypedDataReader dataReader)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <returns>
		/// A <see cref="String" /> that contains the SQL insert statement.
		/// </returns>
		/// <exception cref="NotImplementedException"></exception>
		protected override string GetInsertStatement()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Method to get a list of manytomany relation object ids from the database using the container id and <see cref="AssociateChildrenAttribute"/>.
		/// </summary>
		/// <param name="containerId">
		/// A Guid containing the container id
		/// </param>
		/// <param name="attribute">
		/// A <see cref="AssociateChildrenAttribute"/> that contains the information to retrieve the relations from the database
		/// </param>
		/// <returns></returns>
		internal Guid[] GetManyToManyEntityIdsByContainerId(Guid containerId, AssociateChildrenAttribute attribute)
		{
			// Exceptions are passed to ExceptionHelper and then rethrown with "throw;", so the
			// caller still sees the original exception and stack trace.
			try
			{
				string orderBy = string.Empty;
				// The ORDER BY clause is added only when an order column is set; otherwise the ids
				// come back in whatever order the server returns them.
				if (!string.IsNullOrWhiteSpace(attribute.OrderFieldName))
				{
					orderBy = string.Format(OrderByClause, attribute.OrderFieldName);
				}

				// Schema, table and column names are put straight into the SQL text inside
				// brackets, because identifiers cannot be passed as parameters. Only the parent id
				// is sent as a parameter.
				var joinSql = string.Format(GetByParentSql, attribute.TableSchemaName, attribute.TableName
				                                            , attribute.ParentIdFieldName, attribute.ChildIdFieldName);

				// Gives, for example, "SELECT [ChildId] FROM [dbo].[Links] WHERE [ParentId] =
				// @p_ParentId ORDER BY [Sort]".
				var query = joinSql + orderBy;

				var db = CreateDatabase();

				// The last argument is false, so this SQL text runs as plain text and not as a
				// stored procedure name.
				using (var dbCommand = DACHelper.CreateCommand(db, query, false))
				{

					DACHelper.AddCommandParameter(dbCommand, "@p_ParentId", DbType.Guid, containerId);

					var ids = new List<Guid>();

					using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
					{
						while (dataReader.Read())
						{
							// The column read back is the same ChildIdFieldName that was used in
							// the SELECT list, so those two must stay in step.
							ids.Add(dataReader.GetGuid(attribute.ChildIdFieldName));
						}
					}

					return ids.ToArray();
				}
			}
			catch (Exception exception)
			{
				ExceptionHelper.Instance.ProcessException(exception);
				throw;
			}
		}

		/// <summary>
		/// Method to turn a field name into an SQL parameter name for use in an insert/update statement
		/// </summary>
		/// <param name="field">
		/// A <see cref="string"/> that contains the field name to convert
		/// </param>
		/// <returns>
		/// A <see cref="string"/> that contains the generated sql field name for use in an insert/update statement
		/// </returns>
		private string ToSqlParameterName(string field)
		{
			return "@" + field;
		}

		/// <summary>
		/// Appends "ID", so "Order" becomes "OrderID".
		/// </summary>
		private string ToSqlKeyFieldName(string field)
		{
			return field + "ID";
		}

		/// <summary>
		/// Method to compile information about a relationship of type <see cref="ManyToManyRelation"></see>
		/// This method overrides base. This method is responsible for the logic of
		/// finding subsets of object ids of type <see cref="ManyToManyRelation"></see>.
		/// </summary>
		/// <param name="request">
		/// A <see cref="GetUpdateInformationRequest"></see> that contains the information
		/// of the relationship to use for replication
		/// </param>
		/// <returns>
		/// A <see cref="GetUpdateInformationResponse"></see> that contains a subset of the object ids of the structures related to the parent
		/// </returns>
		internal override GetUpdateInformationResponse GetUpdateInformation(GetUpdateInformationRequest request)
		{
			var relatedIds = new Guid[] {};
			// The database is queried only when both the parent type and the entity type are set.
			// Otherwise the response is empty and carries no entries.
			if ((request.EntityParentType != null) && (request.EntityType != null))
			{
				relatedIds = this.GetManyToManyEntityIdsByContainerId(request.EntityParentId, request.AssociateChildrenAttribute);
			}

			List<UpdatedEntityInfo> updatedEntityInfoCollection = new List<UpdatedEntityInfo>();
			foreach (var entityId in relatedIds)
			{
				// Only the id is set on each entry. No status and no entity are filled in here, so
				// every related id is simply listed.
				updatedEntityInfoCollection.Add(new UpdatedEntityInfo(request.EntityType) { EntityId = entityId });
			}

			return new GetUpdateInformationResponse(updatedEntityInfoCollection.ToArray());
		}

		#endregion

		#region constants

		/// <summary>
		/// The placeholders are {0} schema, {1} table, {2} parent column and {3} child column,
		/// matching the order of the arguments where this string is formatted.
		/// </summary>
		private const string GetByParentSql = "SELECT [{3}] FROM [{0}].[{1}] WHERE [{2}] = @p_ParentId";
		private const string OrderByClause = " ORDER BY [{0}]";
		/// <summary>
		/// {0} is the link table name, so the delete procedure must be named Del_ followed by that
		/// table name.
		/// </summary>
		private const string DeleteProc = "[LormeNix].[Del_{0}]";
		private const string UpdateRelationsSQL = "[LormeNix].[Upd_ManyToManyRelations]";

		#endregion
	}
}
