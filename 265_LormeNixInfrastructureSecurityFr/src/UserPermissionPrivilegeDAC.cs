using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Infrastructure.SecurityFramework.DAC
{
	/// <summary>
	/// DAC class defining all stored procedures calls for User Permissions.
	/// </summary>
	public sealed class UserPermissionPrivilegeDAC : ChildEntitySPDAC<UserPermissionPrivilege>
	{
		#region Fields

		private const string GetAllDynamicOwnersOfAPermission = "[LormeNix].[Get_DynamicOwnerIdsByPermissionId]";

		private const string SelectByParentSql = "[LormeNix].[Get_UserPermissionsByUserId]";

		private const string SelectByPermissionSql = "[LormeNix].[Get_UserPermissionsByPermissionId]";

		private const string InsertSql = "[LormeNix].[Insert_UserSecurityPermissions]";

		private const string UpdateSql = "[LormeNix].[Update_UserSecurityPermissions]";
		
		private const string DeleteStoredProcedureSql = "[LormeNix].[Del_SecurityPermissionUsers]";

		private const string DeletePermissionForAllUsersSql = "[LormeNix].[Del_SecurityPermissionForAllUsers]";

		private string GetSecureEntitiesIdsSql = "[LormeNix].[Get_DynamicOwnerIdsForAllPermissions]";

		private const string GetEffectiveUserPermissionsSproc = "[LormeNix].[Get_EffectiveUserPermissionsByUserId]";



		#endregion Fields

		#region Constructor

		#endregion Constructor

		#region Delete Stored Procedure

		/// <summary>
		/// Gets the name of the DeleteStoredProcedure of the children entities.
		/// </summary>
		/// <value>The name of the DeleteStoredProcedure.</value>
		protected override string DeleteStoredProcedureName
		{
			get { return DeleteStoredProcedureSql; }
		}

		#region Select

		/// <summary>
		/// Gets the e query statement.
		/// </summary>
		/// <param name="parentType">Type of the parent.</param>
		/// <returns></returns>
		protected override string GetEntitiesQueryStatement(Type parentType)
		{
			// The parent type is matched by its simple name, so any type named PermissionEntity
			// selects the by-permission procedure; every other parent, including null, reads the
			// rows of one user.
			return parentType?.Name == "PermissionEntity" ? SelectByPermissionSql : SelectByParentSql;
		}

		/// <summary>
		/// Gets the update statement.
		/// </summary>
		/// <returns></returns>
		protected override string GetUpdateStatement()
		{
			return UpdateSql;
		}

		/// <summary>
		/// Gets the insert statement.
		/// </summary>
		/// <returns></returns>
		protected override string GetInsertStatement()
		{
			return InsertSql;
		}

		/// <summary>
		/// Used to fill the parameters of the delete stored procedure.
		/// </summary>
		/// <param name="db"></param>
		/// <param name="dbCommand"></param>
		/// <param name="id"></param>
		/// <param name="timeStamp"></param>
		protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
		{
			DACHelper.AddCommandParameter(dbCommand, "@SecurityPermissionUsersId", DbType.Guid, id);
			DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
		}

		/// <summary>
		/// Fills the query command params.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="dbCommand">The database command.</param>
		///  <param name="parentType">The entity type.</param>
		/// <param name="parentId">The parentId.</param>
		protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
		{
			// This branch must stay in step with GetEntitiesQueryStatement, because each procedure
			// expects its own key parameter name.
			if (parentType?.Name == "PermissionEntity")
				DACHelper.AddCommandParameter(dbCommand, "@SecurityPermissionsId", DbType.Guid, parentId);
			else
				DACHelper.AddCommandParameter(dbCommand, "@UsersID", DbType.Guid, parentId);
		}

		/// <summary>
		/// Fills the update command params.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="dbCommand">The database command.</param>
		/// <param name="entity">The entity.</param>
		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand,
														UserPermissionPrivilege entity)
		{
			FillCommonParams(dbCommand, entity);
			// The record version read with the entity is sent back with the update, so the stored
			// procedure can compare it with the current row.
			DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
		}

		/// <summary>
		/// Fills the insert command params.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="dbCommand">The database command.</param>
		/// <param name="parentType"></param>
		/// <param name="entity">The entity.</param>
		/// <param name="parentId"></param>
		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand,
														UserPermissionPrivilege entity, Type parentType, Guid parentId)
		{
			FillCommonParams(dbCommand, entity);
			// The user id comes from parentId rather than from the entity, so the insert always
			// attaches the row to the parent it was saved under.
			DACHelper.AddCommandParameter(dbCommand, "@UsersID", DbType.Guid, parentId);
		}

		private static void FillCommonParams(DbCommand dbCommand, UserPermissionPrivilege entity)
		{
			DACHelper.AddCommandParameter(dbCommand, "@SecurityPermissionUsersId", DbType.Guid, entity.Id);
			DACHelper.AddCommandParameter(dbCommand, "@SecurityPermissionsId", DbType.Guid, entity.PermissionEntityId);
			// The privilege goes to the database as a 16-bit integer and comes back through
			// GetEnum in CreateEntity, so the enum values have to fit in Int16.
			DACHelper.AddCommandParameter(dbCommand, "@PrivilegeRole", DbType.Int16, entity.Privilege);
			DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilitiesId);
			DACHelper.AddCommandParameter(dbCommand, "@DynamicOwnerId", DbType.Guid, entity.DynamicEntityId);
		}

		/// <summary>
		/// Creates a new instance of <typeparamref name="TEntity"/> with the given data.
		/// </summary>
		/// <param name="dataReader">Contais the information needed to create the instance.</param>
		/// <returns>A new object of type  <typeparamref name="TEntity"/> with the retrived information.</returns>
		protected override UserPermissionPrivilege CreateEntity(TypedDataReader dataReader)
		{
			// FacilitiesId and DynamicOwnerId may be null; a null value means the privilege is not
			// limited to one facility or owner.
			return new UserPermissionPrivilege(dataReader.GetGuid("SecurityPermissionUsersId"),
				dataReader.GetEnum<Privilege>("PrivilegeRole"), dataReader.GetGuid("SecurityPermissionsId"),
				dataReader.GetNullableGuid("FacilitiesId"), dataReader.GetGuid("UsersID"),
				dataReader.GetTimeStamp("RecordVersion"), dataReader.GetNullableGuid("DynamicOwnerId"));

		}

		/// <summary>
		/// Deletes the permission for all users.
		/// </summary>
		/// <param name="entity">The deleted entity.</param>
		public List<BrokenRule> DeletePermissionForAllUsers(UserPermissionPrivilege entity)
		{
			var brokenRules = new List<BrokenRule>();
			try
			{
				var db = CreateDatabase();
				using (var dbCommand = DACHelper.CreateCommand(db, DeletePermissionForAllUsersSql))
				{
					// The permission id is read through the PermissionEntity object, not
					// PermissionEntityId, so that object must be set or this line throws.
					DACHelper.AddCommandParameter(dbCommand, "@SecurityPermissionsId", DbType.Guid, ((BaseEntity)entity.PermissionEntity).Id);
					DACHelper.AddCommandParameter(dbCommand, "@DynamicOwnerId", DbType.Guid, entity.DynamicEntityId);
					// The procedure's return code is read back through this parameter once the
					// command has run.
					DACHelper.AddCommandParameter(dbCommand, "@ReturnValue", DbType.Int16).Direction = ParameterDirection.ReturnValue;
					ExecuteNonQuery(db, dbCommand);
					// Any nonzero return code becomes a broken rule rather than an exception;
					// callers have to check the returned list to learn that the delete failed.
					if ((int)db.GetParameterValue(dbCommand, "@ReturnValue") != 0)
						brokenRules.Add(new BrokenRule(BrokenRuleKeys.DatabaseFailedDelete));
				}
			}
			catch (Exception ex)
			{
				// Exceptions are passed to the shared handler and then rethrown unchanged, so
				// callers still see the original failure.
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
			// An empty list means the procedure returned zero.
			return brokenRules;
		}

		/// <summary>
		/// Gets all dynamic permissions ownerIds.
		/// </summary>
		/// <returns>The entities retrieved from the database.</returns>
		public IDictionary<Guid, IList<Guid>> GetAllDynamicPermissionsOwnerIds()
		{
			// Maps each permission id to the distinct dynamic owner ids found for it; permissions
			// with no rows do not appear.
			var ids = new Dictionary<Guid, IList<Guid>>();
			try
			{
				var db = CreateDatabase();
				using (var cmd = DACHelper.CreateCommand(db, GetSecureEntitiesIdsSql))
				{
					using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd), false))
					{
						while (dataReader.Read())
						{
							// get all permissions that uses dynamic access
							var permissionId = dataReader.GetGuid("SecurityPermissionsId");
							if (!ids.ContainsKey(permissionId))
								ids.Add(permissionId, new List<Guid>());
							var ownerId = dataReader.GetGuid("DynamicOwnerId");
							// The stored procedure may return the same owner more than once for a
							// permission, so duplicates are skipped here. The check is linear,
							// which suits short owner lists.
							if(!ids[permissionId].Any(id=>id==ownerId))
								ids[permissionId].Add(ownerId);

						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
			return ids;
		}

		/// <summary>
		/// Gets all dynamic ownerIds of permission.
		/// </summary>
		/// <param name="permissionId">The permission id.</param>
		/// <returns>The entities retrieved from the database.</returns>
		public IEnumerable<Guid> GetAllDynamicOwnerIdsOfPermission(Guid permissionId)
		{
			// Unlike GetAllDynamicPermissionsOwnerIds, this list keeps every row, so duplicate
			// owner ids are not removed here.
			var ids = new List<Guid>();
			try
			{
				var db = CreateDatabase();
				using (var cmd = DACHelper.CreateCommand(db, GetAllDynamicOwnersOfAPermission))
				{
					DACHelper.AddCommandParameter(cmd, "@SecurityPermissionsId", DbType.Guid, permissionId);
					{

						using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd), false))
						{
							while (dataReader.Read())
							{
								ids.Add(dataReader.GetGuid("DynamicOwnerId"));
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
			return ids;
		}

		#endregion

		#endregion Delete Stored Procedure

		/// <summary>
		/// Gets the effective user permissions.
		/// </summary>
		/// <param name="userId">The user id.</param>
		/// <returns>The permissions that user has.</returns>
		internal IEnumerable<PermissionPrivilege> GetEffectiveUserPermissions(Guid userId)
		{
			var permissions = new List<PermissionPrivilege>();
			try
			{
				var db = CreateDatabase();
				using (var dbCommand = DACHelper.CreateCommand(db, GetEffectiveUserPermissionsSproc))
				{
					DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, userId);
					using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
					{
						while (dataReader.Read())
						{
							// Only the permission, privilege, facility and owner columns are
							// filled; the id, user and record version stay at their defaults
							// because these rows describe effective rights, not stored records.
							PermissionPrivilege permission = new UserPermissionPrivilege();
							permission.PermissionEntityId = dataReader.GetGuid("SecurityPermissionsId");
							permission.Privilege = dataReader.GetEnum<Privilege>("PrivilegeRole");
							permission.FacilitiesId = dataReader.GetNullableGuid("FacilitiesId");
							permission.DynamicEntityId = dataReader.GetNullableGuid("DynamicOwnerId");
							permissions.Add(permission);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
			// The list is empty when the user has no effective permissions.
			return permissions;
		}
	}
}
