using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Infrastructure.SecurityFramework.DAC
{
	/// <summary>
	/// DAC class defining all stored procedures calls for User Roles.
	/// </summary>
	/// <remarks></remarks>
	public sealed class UserRoleDAC : RootEntitySPDAC<UserRole>
	{
		#region Fields

		private const string _idColumnName = "SecurityGroupUsersId";

		private const string SelectIdsFromRoleSql = "[LormeNix].[Get_SecurityGroupUsersIdsByGroupsId]";

		private const string SelectIdsFromUserSql = "[LormeNix].[Get_SecurityGroupUsersIdsByUsersId]";

		private const string SelectSql = "[LormeNix].[Get_SecurityGroupUsersById]";

		private const string InsertSql = "[LormeNix].[Insert_SecurityGroupUsers]";

		private const string UpdateSql = "[LormeNix].[Update_SecurityGroupUsers]";

		private const string DeleteSPSql = "[LormeNix].[Del_SecurityGroupUsers]";

		#endregion Fields

		#region Constructors

		#endregion Constructors

		#region Delete

		/// <summary>
		/// Gets the name of the delete StoredProcedure.
		/// </summary>
		/// <value>The name of the delete StoredProcedure.</value>
		protected override string DeleteStoredProcedureName
		{
			get { return DeleteSPSql; }
		}

		#region Select

		/// <summary>
		/// Gets the base select statement.
		/// </summary>
		/// <returns>String with the select statement.</returns>
		protected override string GetEntityQueryStatement()
		{
			return SelectSql;
		}

		/// <summary>
		/// Gets all items statement.
		/// </summary>
		/// <param name="parentType">Type of the parent.</param>
		/// <returns></returns>
		public override string GetAllItemsStatement(Type parentType)
		{
			// Returning all items is only supported without a parent type; for any parent the
			// empty string stands for no statement.
			return parentType == null ? SelectSql : string.Empty;
		}

		/// <summary>
		/// Gets the Ids query statement.
		/// </summary>
		/// <returns></returns>
		protected override string GetIdsQueryStatement(Type parentType)
		{
			// Any parent other than Role, including null, is treated as a user, so the ids are
			// looked up by user.
			return parentType == typeof(Role) ? SelectIdsFromRoleSql : SelectIdsFromUserSql;
		}

		/// <summary>
		/// Gets the name of the id column.
		/// </summary>
		/// <returns></returns>
		protected override string GetIdColumnName()
		{
			return _idColumnName;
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
		/// Fills the entity query command params.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="dbCommand">The database command.</param>
		/// <param name="id">The id.</param>
		protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
		{
			DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupUsersId", DbType.Guid, id);
		}
		/// <summary>
		/// Fills the ids query command params.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="dbCommand">The database command.</param>
		/// <param name="parentType">The entity type.</param>
		/// <param name="parentId"></param>
		protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
		{
			var parameterName = string.Empty;
			// The parameter name must match the procedure chosen in GetIdsQueryStatement for the
			// same parent type.
			if (parentType == typeof(Role))
				parameterName = "@SecurityGroupsId";
			else
				parameterName = "@UsersId";
			DACHelper.AddCommandParameter(dbCommand, parameterName, DbType.Guid, parentId);
		}
		/// <summary>
		/// Fills the insert command params.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="dbCommand">The database command.</param>
		/// <param name="entity">The entity.</param>
		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, UserRole entity)
		{
			DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupUsersId", DbType.Guid, entity.Id);
			DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupsId", DbType.Guid, entity.RoleId);
			DACHelper.AddCommandParameter(dbCommand, "@UsersID", DbType.Guid, entity.UserId);
			DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilitiesId);
		}
		/// <summary>
		/// Fills the update command params.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="dbCommand">The database command.</param>
		/// <param name="entity">The entity.</param>
		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, UserRole entity)
		{
			// Only the facility can change on update; the role and user of a link row are set at
			// insert and not sent here.
			DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupUsersId", DbType.Guid, entity.Id);
			DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilitiesId);
			// The update always sends a null record version, so the stored procedure gets no
			// version to compare on this call.
			DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, SqlBinary.Null);
		}

		/// <summary>
		/// Creates a new instance of <typeparamref name="TEntity"/> with the given data.
		/// </summary>
		/// <param name="dataReader">Contais the information needed to create the instance.</param>
		/// <returns>A new object of type  <typeparamref name="TEntity"/> with the retrived information.</returns>
		protected override UserRole CreateEntity(TypedDataReader dataReader)
		{
			var id = dataReader.GetGuid(_idColumnName);
			var roleId = dataReader.GetGuid("SecurityGroupsId");
			var userId = dataReader.GetGuid("UsersID");
			var facilityId = dataReader.GetNullableGuid("FacilitiesId");
			var timeStamp = dataReader.GetTimeStamp("RecordVersion");
			// The constructor takes the user before the role, the reverse of the order in which
			// they are read above.
			return new UserRole(id, userId, roleId, facilityId, timeStamp);
		}

		/// <summary>
		/// Filles the delete StoredProcedure parameters.
		/// </summary>
		/// <param name="db">The database.</param>
		/// <param name="dbCommand">The database command.</param>
		/// <param name="id">The identifier.</param>
		/// <param name="timeStamp">The time stamp.</param>
		protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
		{
			DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupUsersId", DbType.Guid, id);
			// The delete passes the row's timestamp so that the procedure can compare it with the
			// stored version of that row.
			DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
		}

		#endregion Select

		#endregion Delete
	}
}
