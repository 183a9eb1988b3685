#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.Entity;

#endregion

namespace LormeNix.Infrastructure.SecurityFramework.DAC
{
    /// <summary>
    /// A data access class for the User entity type.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed class UserDAC : RootEntityDAC<User>
    {
        #region Constants

        /// <summary>
        /// These are column names in the Get_UserCounts result set, not literal text. NotBlank
        /// holds the count of domain users and Blank holds the count of local users.
        /// </summary>
        private const string _notBlank = "NotBlank";
        private const string _blank = "Blank";

        private const string _sprocGetUsersAll = "[LormeNix].[Get_UsersAll]";
        private const string _sprocUpdateUsers = "[LormeNix].[Update_Users]";
        private const string _sprocGetUserCounts = "[LormeNix].[Get_UserCounts]";
        private const string _sprocCheckUserIsUnique = "[LormeNix].[Check_UserIsUnique]";
        private const string _sprocCheckCanUnlockUser = "[LormeNix].[Check_CanUnlockUser]";
        private const string _sprocGetUserIdByUserName = "[LormeNix].[Get_UserIdByUsername]";
        private const string _idColumn = "UsersID";
        private const string _getUserInformationByIdSql = "[LormeNix].[Get_UserById]";
        private const string _getDomainUserByUsernameAndDomainSql = "[LormeNix].[Get_DomainUserByUsernameAndDomain]";
        private const string _getNonDomainUserInformationAndPasswordByUsername = "[LormeNix].[Get_NonDomainUserInformationAndPasswordByUsername]";
        /// <summary>
        /// Insert and update both call Save_Users with the same parameter set. The procedure itself
        /// decides whether a row is new.
        /// </summary>
        private const string _insertSql = "[LormeNix].[Save_Users]";
        private const string _updateSql = "[LormeNix].[Save_Users]";
        private const string _getUserDefaultSql = "[LormeNix].[Get_UserDefault]";
        private const string _deleteUserEmployeeStoredProcedureSql = "[LormeNix].[Del_PersonnelById]";
        #endregion

        #region Methods

        /// <summary>
        /// Gets the statement that gets executed against the database when a user is updated.
        /// </summary>
        /// <returns>
        /// The SQL statement that gets executed against the database when a user is updated.
        /// </returns>
        protected override string GetUpdateStatement()
        {
            return _updateSql;
        }

        /// <summary>
        /// Gets the statement that gets executed against the database when a user is inserted.
        /// </summary>
        /// <returns>
        /// The SQL statement that gets executed against the database when a user is inserted.
        /// </returns>
        protected override string GetInsertStatement()
        {
            return _insertSql;
        }

        /// <summary>
        /// Creates a typed entity from the given <paramref name="dataReader"/>.
        /// </summary>
        /// <param name="dataReader">The data reader that contains the columns for creating a concrete typed object.</param>
        /// <returns>A concrete typed entity based on the <paramref name="dataReader"/>.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "dataReader",
            Justification = "Name is not something that a user will see."), 
        SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "dbCommand",
            Justification = "Name is not something that a user will see.")]
        protected override User CreateEntity( TypedDataReader dataReader )
        {
            // Entities loaded through the base paths always carry an empty password. Only
            // GetNonDomainUserAndLastPassword fills one in.
            return CreateEntity(dataReader, String.Empty);
        }

        /// <summary>
        /// Every column listed here must be present in each procedure whose rows pass through
        /// CreateEntity. Those are Get_UserById, Get_DomainUserByUsernameAndDomain and
        /// Get_NonDomainUserInformationAndPasswordByUsername. ImagesID is the only column allowed
        /// to be null.
        /// </summary>
        private User CreateEntity( TypedDataReader dataReader, String password )
        {
            return new User(dataReader.GetGuid("UsersId"),
                            dataReader.GetString("Username"),
                            password,
                            dataReader.GetBoolean("IsActive"),
                            dataReader.GetBoolean("IsDefault"),
                            dataReader.GetString("DomainName"),
                            dataReader.GetBoolean("IsAssociatedWithDomain"),
                            dataReader.GetBoolean("AllowMultipleLogins"),
                            dataReader.GetBoolean("IsRequiredPasswordChange"),
                            dataReader.GetBoolean("PasswordNeverExpires"),
                            dataReader.GetDateTime("LastLoginDate"),
                            dataReader.GetDateTime("LastStatusUpdated"),
                            dataReader.GetString("Description"),
                            dataReader.GetString("Note"),
                            dataReader.GetGuid("PersonnelId"),
                            dataReader.GetString("Alias"),
                            dataReader.GetString("FirstName"),
                            dataReader.GetString("MiddleName"),
                            dataReader.GetString("LastName"),
                            dataReader.GetString("Suffix"),
                            dataReader.GetString("JobTitle"),
                            dataReader.GetNullableGuid("ImagesID"),
                            dataReader.GetString("UserIDNumber"),
                            dataReader.GetTimeStamp("RecordVersion"),
                            dataReader.GetEnum<UserCopyOptions>("CopyOptions"));
            
        }

        /// <summary>
        /// Called to fill the update command statements given the specified database and database command objects.
        /// </summary>
        /// <param name="db">The database object that will be getting updated.</param>
        /// <param name="dbCommand">command object that will be appended with command parameters so that they can be executed against a database.</param>
        /// <param name="entity">The entity to fill command update parameters.</param>
        protected override void FillUpdateCommandParams( ref Database db, ref DbCommand dbCommand, User entity )
        {
            FillInsertAndUpdateCommandParameters( dbCommand, entity);
        }

        /// <summary>
        /// Called to fill the insert command statements given the specified database and database command objects.
        /// </summary>
        /// <param name="db">The database object that will be getting inserted into.</param>
        /// <param name="dbCommand">command object that will be appended with command parameters so that they can be executed against a database.</param>
        /// <param name="entity">The entity to fill command insert parameters.</param>
        protected override void FillInsertCommandParams( ref Database db, ref DbCommand dbCommand, User entity )
        {
            FillInsertAndUpdateCommandParameters( dbCommand, entity);
        }

        /// <summary>
        /// This one parameter set serves both insert and update. Adding a field to the user means
        /// changing it here, in CreateEntity, and in Save_Users.
        /// </summary>
        private void FillInsertAndUpdateCommandParameters( DbCommand dbCommand, User entity )
        {
            DACHelper.AddCommandParameter(dbCommand, "@UsersID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@UserName", DbType.String, entity.UserName);
            DACHelper.AddCommandParameter(dbCommand, "@AllowMultipleLogins", DbType.Boolean, entity.MultipleLoginsAllowed);
            DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, entity.IsActive);
            DACHelper.AddCommandParameter(dbCommand, "@IsDefault", DbType.Boolean, entity.IsDefault);
            DACHelper.AddCommandParameter(dbCommand, "@DomainName", DbType.String, entity.DomainName);
            DACHelper.AddCommandParameter(dbCommand, "@IsRequiredPasswordChange", DbType.Boolean, entity.RequiresPasswordChange);
            DACHelper.AddCommandParameter(dbCommand, "@PasswordNeverExpires", DbType.Boolean, entity.PasswordNeverExpires);
            DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, entity.Description);
            DACHelper.AddCommandParameter(dbCommand, "@Note", DbType.String, entity.Notes);
            DACHelper.AddCommandParameter(dbCommand, "@LastLoginDate", DbType.DateTime, entity.DateOfLastLogin);
            DACHelper.AddCommandParameter(dbCommand, "@LastStatusUpdated", DbType.DateTime, entity.DateOfStatusAssignment);
            DACHelper.AddCommandParameter(dbCommand, "@IsAssociatedWithDomain", DbType.Boolean, entity.IsAssociatedWithDomain);
            DACHelper.AddCommandParameter(dbCommand, "@PersonnelId", DbType.Guid, entity.PersonnelId);
            DACHelper.AddCommandParameter(dbCommand, "@Alias", DbType.String, entity.Alias);
            DACHelper.AddCommandParameter(dbCommand, "@FirstName", DbType.String, entity.FirstName);
            DACHelper.AddCommandParameter(dbCommand, "@MiddleName", DbType.String, entity.MiddleName);
            DACHelper.AddCommandParameter(dbCommand, "@LastName", DbType.String, entity.LastName);
            DACHelper.AddCommandParameter(dbCommand, "@Suffix", DbType.String, entity.Suffix);
            DACHelper.AddCommandParameter(dbCommand, "@JobTitle", DbType.String, entity.JobTitle);
            DACHelper.AddCommandParameter(dbCommand, "@ImagesID", DbType.Guid, entity.SignatureId);
            // The version read into the entity is sent back so that Save_Users can tell which row
            // version the caller held.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
            DACHelper.AddCommandParameter(dbCommand, "@UserIDNumber", DbType.String, entity.UserIDNumber);
            DACHelper.AddCommandParameter(dbCommand, "@CopyOptions", DbType.Int32, entity.CopyOptions);
            // The command type is set explicitly here, even though the helper-built commands
            // elsewhere pass a flag for the same purpose.
            dbCommand.CommandType = CommandType.StoredProcedure;
        }

        /// <summary>
        /// Gets the query SQL string that is used to query for the entity.
        /// </summary>
        /// <returns>
        /// A SQL statement string that is used to query for the entity.
        /// </returns>
        protected override string GetEntityQueryStatement()
        {
            return _getUserInformationByIdSql;
        }

        /// <summary>
        /// Gets the SQL statement used for retrieving all the ids.
        /// </summary>
        /// <param name="parentType">Type of the parent.</param>
        /// <returns>A SQL statement used for retrieving all the ids.</returns>
        protected override string GetIdsQueryStatement( Type parentType )
        {
            return _sprocGetUsersAll;
        }

        /// <summary>
        /// Gets the name of the id column.
        /// </summary>
        /// <returns>The name of the id column.</returns>
        protected override string GetIdColumnName()
        {
            return _idColumn;
        }

        ///<summary>
        ///Called to fill the query command statements given the specified command objects.
        ///</summary>
        ///<param name="db">The database object that will be getting queried.</param>
        ///<param name="dbCommand">Command object that will be appended with command parameters so that they can be executed against a database.</param>
        ///<param name="id">id to use to populate sql command parameters.</param>
        protected override void FillEntityQueryCommandParams( ref Database db, ref DbCommand dbCommand, Guid id )
        {
            // The command type is forced to stored procedure so that the name from
            // GetEntityQueryStatement runs as a procedure call.
            DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, id);
            dbCommand.CommandType = CommandType.StoredProcedure;
        }

        /// <summary>
        /// Nothing parameter need to be passed.
        /// </summary>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            //We don't need to do anything here it just get all the user ids.
        }

        /// <summary>
        /// Gets the user associated with the given user name and domain.
        /// </summary>
        /// <param name="username">Name of the user.</param>
        /// <param name="domainName">Name of the domain.</param>
        /// <returns>
        /// The matching domain user; otherwise null.
        /// </returns>
        internal User GetDomainUser( String username, String domainName )
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getDomainUserByUsernameAndDomainSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@UserName", DbType.String, username);
                    DACHelper.AddCommandParameter(dbCommand, "@DomainName", DbType.String, domainName);

                    // Only the first row is used. If the name and domain match more than one row,
                    // the others are ignored.
                    using (TypedDataReader reader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        if(reader.Read())
                        {
                            return CreateEntity(reader);
                        }
                    }
                }

                // A missing user is reported as null, not as an exception.
                return null;
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Updates the last login.
        /// </summary>
        /// <param name="user">The user to update.</param>
        /// <param name="loginDate">The login date.</param>
        internal void UpdateLastLoginDate( User user, DateTime loginDate )
        {
            // This reuses Update_Users with only four parameters. The domain name and
            // password-change flag are resent from the current user object together with the new
            // login date.
            try
            {
                Database db = CreateDatabase();
                using ( DbCommand dbCommand = DACHelper.CreateCommand(db, _sprocUpdateUsers, true) )
                {
                    DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, user.Id);
                    DACHelper.AddCommandParameter(dbCommand, "@LastLoginDate", DbType.DateTime, loginDate);
                    DACHelper.AddCommandParameter(dbCommand, "@DomainName", DbType.String, user.DomainName);
                    DACHelper.AddCommandParameter(dbCommand, "@IsRequiredPasswordChange", DbType.Boolean, user.RequiresPasswordChange);

                    ExecuteNonQuery(db, dbCommand);
                }
            }
            catch ( Exception exception )
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Get user full information from the database using the username
        /// </summary>
        /// <param name="username">The username.</param>
        /// <returns>A User object with all the information fill from the database.</returns>
        public User GetNonDomainUserAndLastPassword( String username )
        {
            // This is the only path that loads the stored password column. A result of null means
            // no local user has that name.
            try
            {
                Database db = CreateDatabase();
                using ( DbCommand dbCommand = DACHelper.CreateCommand(db, _getNonDomainUserInformationAndPasswordByUsername, true) )
                {
                    DACHelper.AddCommandParameter(dbCommand, "@UserName", DbType.String, username);
                    
                    using ( TypedDataReader reader = new TypedDataReader(ExecuteReader(db, dbCommand), false) )
                    {
                        if (reader.Read())
                        {
                            // The password comes from a column that the other user queries do not
                            // return, so it is read here and not in the shared CreateEntity.
                            return CreateEntity(reader, reader.GetString("Password"));
                        }
                    }
                }
                
                return null;
            }
            catch ( Exception exception )
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// This returns null when the procedure yields no row or a value that is not a Guid,
        /// because the "as Guid?" cast turns anything else into null.
        /// </summary>
        public Guid? GetDefaultUsersId()
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getUserDefaultSql, true))
                {
                    return ExecuteScalar(db, dbCommand) as Guid?;
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }
        /// <summary>
        /// Determines whether the specified log fail count is account locked.
        /// </summary>
        /// <param name="userId">The id of the user Attempting to log in..</param>
        /// <param name="logFailCount">The log fail count.</param>
        /// <param name="minutesBeforeUnLocking">The length of time in minutes that the account would be locked for.</param>
        /// <returns>
        ///     <c>true</c> if the specified log fail count is account locked; otherwise, <c>false</c>.
        /// </returns>
        internal bool IsUserAccountLockedDueToFailLogon( Guid userId, int logFailCount, int minutesBeforeUnLocking )
        {
            // The result is the @CanUnlock output of Check_CanUnlockUser. A DBNull output counts
            // as false.
            try
            {
                Database db = CreateDatabase();
                using ( DbCommand dbCommand = DACHelper.CreateCommand(db, _sprocCheckCanUnlockUser, true) )
                {
                    DACHelper.AddCommandParameter(dbCommand, "@UserId", DbType.Guid, userId);
                    DACHelper.AddCommandParameter(dbCommand, "@FailCount", DbType.Int32, logFailCount);
                    DACHelper.AddCommandParameter(dbCommand, "@MinuteBeforeUnlocking", DbType.Int32, minutesBeforeUnLocking);
                    // Output parameters are only filled once the command has executed, so the
                    // value is read after ExecuteNonQuery.
                    DACHelper.AddCommandParameter(dbCommand, "@CanUnlock", DbType.Boolean).Direction = ParameterDirection.Output;

                    ExecuteNonQuery(db, dbCommand);

                    object result = db.GetParameterValue(dbCommand, "@CanUnlock");
                    return (!Convert.IsDBNull(result) && Convert.ToBoolean(result));
                }
            }
            catch ( Exception exception )
            {
                ExceptionHelper.Instance.ProcessException(exception);
                // Any failure is logged through ExceptionHelper and then rethrown, so callers
                // can tell an error apart from a false result.
                throw;
            }
        }


        /// <summary>
        /// Determines if the account is unique across all users.
        /// </summary>
        /// <param name="userId">The id of the user to update.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="domainName">Name of the domain.</param>
        /// <param name="isAssociatedWithDomain">True if associated to a domain; otherwise false.</param>
        /// <returns>
        /// true if the user account and domain name are unique; otherwise false.
        /// </returns>
        internal bool IsUserAccountAndDomainNameUnique( Guid userId, String userName, String domainName, bool isAssociatedWithDomain )
        {
            // The user's own id is passed so the uniqueness check can leave that record out when
            // an existing user is saved again.
            try
            {
                Database db = CreateDatabase();
                using ( DbCommand dbCommand = DACHelper.CreateCommand(db, _sprocCheckUserIsUnique, true) )
                {
                    DACHelper.AddCommandParameter(dbCommand, "@UserId", DbType.Guid, userId);
                    DACHelper.AddCommandParameter(dbCommand, "@UserName", DbType.String, userName);
                    DACHelper.AddCommandParameter(dbCommand, "@DomainName", DbType.String, domainName);
                    DACHelper.AddCommandParameter(dbCommand, "@IsAssociatedWithDomain", DbType.Boolean, isAssociatedWithDomain);
                    DACHelper.AddCommandParameter(dbCommand, "@IsUnique", DbType.Boolean).Direction = ParameterDirection.Output;

                    ExecuteNonQuery(db, dbCommand);

                    object result = db.GetParameterValue(dbCommand, "@IsUnique");
                    // A DBNull output is treated as not unique.
                    return (!Convert.IsDBNull(result) && Convert.ToBoolean(result));
                }
            }
            catch ( Exception exception )
            {
                ExceptionHelper.Instance.ProcessException(exception);
                // Errors are reported as not unique and are not rethrown. A database fault
                // therefore blocks the save instead of letting a possible duplicate through.
                return false;
            }
        }

        /// <summary>
        /// Resets the password change required.
        /// </summary>
        /// <param name="user">The user.</param>
        internal void ResetPasswordChangeRequired( User user )
        {
            try
            {
                Database db = CreateDatabase();
                using ( DbCommand dbCommand = DACHelper.CreateCommand(db, _sprocUpdateUsers, true) )
                {
                    // This sends only the id, the domain and the password-change flag. The login
                    // date is not passed on this call.
                    DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, user.UserId);
                    
                    DACHelper.AddCommandParameter(dbCommand, "@DomainName", DbType.String, user.DomainName);
                    DACHelper.AddCommandParameter(dbCommand, "@IsRequiredPasswordChange", DbType.Boolean, user.RequiresPasswordChange);

                    ExecuteNonQuery(db, dbCommand);
                }
            }
            catch ( Exception exception )
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Gets the number of users associated with a domain.
        /// </summary>
        /// <returns>The number of domain users.</returns>
        internal int GetNumberOfADUser()
        {
            // Both counts come from one procedure call. Each method just reads a different column
            // of the single row it returns.
            return GetUserCounts(_notBlank);
        }

        internal int GetNumberOfNonDomainUser()
        {
            return GetUserCounts(_blank);
        }

        private int GetUserCounts( String fldName )
        {
            try
            {
                Database db = CreateDatabase();
                using ( DbCommand dbCommand = DACHelper.CreateCommand(db, _sprocGetUserCounts, true) )
                {
                    using ( TypedDataReader reader = new TypedDataReader(ExecuteReader(db, dbCommand), false) )
                    {
                        // Only the first row of Get_UserCounts is read. The count is taken from
                        // the column whose name is passed in.
                        reader.Read();
                        return reader.GetInt32(fldName);
                    }
                }
            }
            catch ( Exception exception )
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// This deletes the personnel record linked to the user. A non-zero return code, or a
        /// SqlException whose message equals ItemCannotBeDeleted, becomes a broken rule instead of
        /// an exception.
        /// </summary>
        public List<BrokenRule> DeletePersonnelById( User user )
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                Database db = CreateDatabase();

                using ( DbCommand dbCommand = DACHelper.CreateCommand(db, _deleteUserEmployeeStoredProcedureSql, true) )
                {
                    DACHelper.AddCommandParameter(dbCommand, "@PersonnelId", DbType.Guid, user.PersonnelId);
                    DACHelper.AddCommandParameter(dbCommand,
                        "@ReturnValue",
                        DbType.Int16).Direction = ParameterDirection.ReturnValue;
                    ExecuteNonQuery( db, dbCommand );

                    // The return value is valid only after execution. A value of 0 means the
                    // delete went through.
                    int result = (int)db.GetParameterValue(dbCommand, "@ReturnValue");
                    if (result != 0)
                        brokenRules.Add(new BrokenRule(BrokenRuleKeys.ItemCannotBeDeleted));
                }
            }
            catch ( SqlException sqlException )
            {
                // The comparison is an exact match between the whole exception message and the
                // rule key. Any other SqlException is processed and rethrown, and exceptions that
                // are not SqlException propagate without going through ExceptionHelper.
                if ( sqlException.Message == BrokenRuleKeys.ItemCannotBeDeleted )
                    brokenRules.Add(new BrokenRule(sqlException.Message));
                else
                {
                    ExceptionHelper.Instance.ProcessException( sqlException );
                    throw;
                }
            }
            return brokenRules;
        }

        /// <summary>
        /// Guid.Empty is returned when no user has the name, so callers must check for Guid.Empty
        /// and not for null.
        /// </summary>
        internal Guid GetUserIdByUserName( String username )
        {
            try
            {
                Database db = CreateDatabase();
                using ( DbCommand dbCommand = DACHelper.CreateCommand(db, _sprocGetUserIdByUserName, true) )
                {
                    DACHelper.AddCommandParameter(dbCommand, "@UserName", DbType.String, username);

                    using ( TypedDataReader reader = new TypedDataReader(ExecuteReader(db, dbCommand), false) )
                    {
                        if (reader.Read())
                        {
                            return reader.GetGuid("UsersId");
                        }
                    }
                }

                return Guid.Empty;
            }
            catch ( Exception exception )
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }
        #endregion
    }
}
