/*
 * Manages UserRole roots, which sit under both a role and a user; it loads the roles for a parent
 * and resolves both parents from the entity caches.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Entity.Cache;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.ManagerBC
{
    [Serializable]
    public class UserRoleManagerBC : RootEntityManagerBC<UserRole, UserRoleManagerBC>, IHasMultipleParent
    {
        #region constructor

        public UserRoleManagerBC()
            : this(DataContextBuilder.DefaultContext)
        {
        }

        public UserRoleManagerBC(IDataContext dataContext)
            : base(dataContext)
        {
        }

        #endregion

        #region Overriden method

        /// <summary>
        /// Put the code to do custom initialization here.
        /// </summary>
        protected override bool Realize(UserRole entity)
        {
            // Nothing extra needs loading, so every entity counts as realized.
            return true;
        }

        public IEnumerable<UserRole> GetEntitiesByParent(BaseEntity parent)
        {
            var userRoles = new List<UserRole>();
            // Calls Get once per id, in the order the ids are returned; the list is empty when
            // none match.
            foreach (var id in GetIdsByParent(parent.GetType(), parent.Id))
            {
                userRoles.Add(Get(id));
            }
            return userRoles;
        }

        /// <summary>
        /// Returns the role first and the user second, both read from the caches by id. Any entity
        /// that is not a UserRole throws NotImplementedException.
        /// </summary>
        public BaseEntity[] GetParents(BaseEntity entity)
        {
            // User Role has two parents
            if (entity is UserRole userRole)
                return new List<BaseEntity>()
                {
                    CacheFactory.GetCache<Role>().GetValue(userRole.RoleId),
                    CacheFactory.GetCache<User>().GetValue(userRole.UserId)
                }.ToArray();

            throw new NotImplementedException();
        }
        #endregion        
    }
}
