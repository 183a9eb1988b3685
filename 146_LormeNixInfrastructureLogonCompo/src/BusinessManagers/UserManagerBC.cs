using System;
using System.Collections.Generic;

using LormeNix.Foundation.Validation;

using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent.BusinessLogic;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.LogonComponent.BusinessManagers
{
    /// <summary>
    /// BC for <c>User</c> entity
    /// </summary>
    public class UserManagerBC : RootEntityManagerBC<User, UserManagerBC>
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public UserManagerBC() : this(DataContextBuilder.DefaultContext)
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataContext">The <c>IDataContext</c></param>
        public UserManagerBC(IDataContext dataContext) : base(dataContext)
        { }

        #endregion

        #region Protected Members

        /// <summary>
        /// Realize an instance
        /// </summary>
        /// <param name="entity">The instance to be realized</param>
        /// <returns><c>True</c> if realized sccessfully</returns>
        protected override bool Realize(User entity)
        {
            // In a transactional context the role manager comes from the shared mapper so that
            // role reads go through the same transaction; otherwise a new manager is bound to this
            // manager's data context.
            UserRoleManagerBC userRoleBC = DAC.DataContext.Mode == DataContextMode.Transactional ?
                ManagerBCMapper.Instance.GetManagerBC<UserRoleManagerBC, UserRole>() : new UserRoleManagerBC(this.DAC.DataContext);

            // Each assigned role is fetched by id and added one at a time, so the user's role
            // collection holds one entry for each id that GetIdsByParent returns.
            foreach (var userRoleId in userRoleBC.GetIdsByParent(typeof(User), entity.Id, false, null, true))
            {
                entity.AssignedRolesCollection
                    .Add(userRoleBC
                    .Get(userRoleId, null, true));
            }

            // The permission-privilege manager is optional here: when the mapper returns null, the
            // user is realized with an empty privilege collection instead of failing.
            UserPermissionPrivilegeManagerBC userPermissionPrivilegeBC = ManagerBCMapper.Instance.GetManagerBC<UserPermissionPrivilegeManagerBC, UserPermissionPrivilege>();
            if (userPermissionPrivilegeBC != null)
                entity.UserPermissionPrivilegesCollection.AddRange(userPermissionPrivilegeBC.GetByParent(typeof(User), entity.Id, null, true));

            // Realization always reports success; a missing privilege manager does not count as a
            // failure.
            return true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Return number of windows login user accounts
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfADUsers()
        {
            // The count comes from a custom function run through a new TransactionManager, and the
            // result is cast straight to int, so that function must return a boxed int.
            TransactionManager tm = new TransactionManager(DAC.DataContext);
            return (int)tm.ExecuteCustomFunction(UserBC.CustomFunction.GetNumberOfADUser, typeof(User));
        }

        /// <summary>
        /// Return number of non-windows login user accounts
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfNonDomainUsers()
        {
            TransactionManager tm = new TransactionManager(DAC.DataContext);
            return (int)tm.ExecuteCustomFunction(UserBC.CustomFunction.GetNumberOfNonDomainUser, typeof(User));
        }

        /// <summary>
        /// Clears failed login
        /// </summary>
        /// <param name="user">The user</param>
        public void ClearFailedLogons(BaseEntity user)
        {
            // Clearing goes through the non-entity FailedLogonBC by user id; only the Id of the
            // passed entity is used, so it must not be null.
            TransactionManager tm = new TransactionManager(DAC.DataContext);
            tm.ExecuteMethodInNonEntityBC<object, FailedLogonBC>(FailedLogonBC.CustomFunction.ClearFailedLogons, user.Id);
        }

        /// <summary>
        /// Updates the user's last login date to today.  This will spawn a TransactionContext, and then Upsert the user object.
        /// </summary>
        /// <param name="user"></param>
        public void UpdateLastLoginDateToToday(User user)
        {
            TransactionManager tm = new TransactionManager(DAC.DataContext);
            // The date change and its save happen inside the custom function; this method only
            // passes the user along.
            tm.ExecuteCustomFunction(UserBC.CustomFunction.UpdateLastLoginDateToToday, typeof(User), user);
        }

        /// <summary>
        /// Resets the password change required to either True if the application security settings require it or False.
        /// </summary>
        /// <param name="user"></param>
        public void ResetPasswordChangeRequired(User user)
        {
            TransactionManager tm = new TransactionManager(DAC.DataContext);
            tm.ExecuteCustomFunction(UserBC.CustomFunction.ResetPasswordChangeRequired, typeof(User), user);
        }

        /// <summary>
        /// Get all users in the system
        /// </summary>
        /// <returns>All users in the system</returns>
        public IEnumerable<User> GetAllUsersInSystem()
        {
            List<User> users = new List<User>();

            // A null parent with Guid.Empty lists every user id rather than the children of one
            // parent.
            foreach (var userId in this.GetIdsByParent(null, Guid.Empty, false, null, true))
            {
                // The cache is checked before Get, because Get may add the user to the cache, and
                // then a freshly loaded user could not be told apart from a cached one.
                bool found = Cache.Contains(userId);
                bool valid = true;
                User user = Get(userId, null, true);

                if (found)
                {
                    // Only users that were already cached are refreshed, and a user whose refresh
                    // fails is left out of the result. Users that were just loaded are taken as
                    // current.
                    valid = Refresh(user);
                }

                if (valid)
                {
                    users.Add(user);
                }
            }

            return users;
        }

        /// <summary>
        /// Get all users in the system
        /// </summary>
        /// <param name="context">The <c>IDataContext</c></param>
        /// <returns>All users in the system</returns>
        public IEnumerable<User> GetAllUsersInSystem(IDataContext context)
        {
            TransactionManager manager = new TransactionManager(context);
            List<User> users = new List<User>();

            // Unlike the overload without arguments, this one reads through the given context and
            // skips the cache and refresh, so it can run against a context other than this
            // manager's.
            foreach (var userId in manager.GetIdsByParent(typeof(User), null, Guid.Empty, null))
            {
                User user = manager.Get(typeof(User), userId, null) as User;
                // An id whose Get yields nothing, or yields something that is not a User, is
                // skipped without an error.
                if (user != null)
                {
                    users.Add(user);
                }
            }

            return users;
        }

        /// <summary>
        /// Get all usres according to the given userRoles
        /// </summary>
        /// <param name="userRoles">The user roles</param>
        /// <returns>The users</returns>
        public IList<User> GetListUsers(EntityCollection<UserRole> userRoles)
        {
            List<User> users = new List<User>();
            foreach (UserRole userRole in userRoles)
            {
                // One Get per role, with no removal of duplicates: a user who holds two of the
                // given roles appears twice, and a missing user may add a null entry.
                users.Add(Get(userRole.UserId, null, false));
            }
            return users;
        }

        /// <summary>
        /// Deletes a user
        /// </summary>
        /// <param name="user">The user to be deleted</param>
        /// <returns>Deletion validation result</returns>
        public new IEnumerable<BrokenRule> DeletePersonnelById(User user)
        {
            TransactionManager tm = new TransactionManager(DAC.DataContext);
            // The false argument is passed to the custom function ahead of the user; the returned
            // broken rules describe why a delete was refused.
            return (IEnumerable<BrokenRule>)tm.ExecuteCustomFunction(UserBC.CustomFunction.DeletePersonnelById, typeof(User), false, user);
        }

        public bool IsLogonFailLocked(BaseEntity user)
        {
            TransactionManager tm = new TransactionManager(DAC.DataContext);
            // Only the user's Id is sent, and the function's result is cast to bool, so it must
            // return one.
            return (bool)tm.ExecuteCustomFunction(UserBC.CustomFunction.IsLogonFailLocked, typeof(User), user.Id);
        }

        /// <summary>
        /// Create a new user, named passed in
        /// </summary>
        /// <param name="userName">The new username</param>
        /// <param name="newUserId">ID of the new user</param>
        /// <returns>Insertion validation result</returns>
        public IEnumerable<BrokenRule> CreateNewUser(string userName, bool newUserIsWindowsADUser, out Guid newUserId)
        {
            // The default user supplies the Id, so newUserId is known before the insert and is set
            // even when the insert returns broken rules.
            User user = UserBC.CreateDefaultUser(newUserIsWindowsADUser);
            user.UserName = userName;
            newUserId = user.Id;
            return base.Insert(user);
        }

        /// <summary>
        /// Get the domain user by username and domain name
        /// </summary>
        /// <param name="username">The username</param>
        /// <param name="domainName">The used domain name</param>
        /// <returns>The corresponding user</returns>
        public User GetDomainUser(string username, string domainName)
        {
            TransactionManager tManager = new TransactionManager(DAC.DataContext);
            User user = tManager.ExecuteCustomFunction<User, User>(UserBC.CustomFunction.GetDomainUser, username, domainName);
            // A user found in the cache replaces the freshly read one, so callers share a single
            // instance per id. A user not yet cached is added to the map.
            if (user != null)
            {
                User existingUser = Cache.GetValue(user.Id);
                if (existingUser != null)
                    user = existingUser;
                else
                    ManagerBCHelper.AddToMap(user, Cache);
            }

            return user;
        }

        public Guid GetUserIdByUserName(string username)
        {
            TransactionManager tManager = new TransactionManager(DAC.DataContext);
            return tManager.ExecuteCustomFunction<Guid, User>(UserBC.CustomFunction.GetUserIdByUserName, username);

        }

        #endregion
    }
}
