/*
 * Manages UserPermissionPrivilege child entities. It realizes each one by attaching its
 * PermissionEntity, lists the privileges for a parent, and collects dynamic permission owners
 * inside a transaction.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Core.BaseTypes;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Entity.Cache;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.ManagerBC
{
    public class UserPermissionPrivilegeManagerBC :
        ChildEntityManagerBC<UserPermissionPrivilege, UserPermissionPrivilegeManagerBC>, IEntityChildrenInfo
    {
        #region Constructors

        public UserPermissionPrivilegeManagerBC()
            : this(DataContextBuilder.DefaultContext)
        {
        }

        public UserPermissionPrivilegeManagerBC(IDataContext dataContext)
            : base(dataContext)
        {
        }

        #endregion

        #region Overriden methods

        //Method is used to retrieve PermissionEntity to PermissionPrivilege child entity.Namely to UserPermissionPrivilegeEntity object
        protected override bool Realize(UserPermissionPrivilege entity)
        {
            var isRealized = false;
            // In online mode the shared permission manager from the mapper is reused; in any other
            // mode a new one is built on this context. If the mapped manager is not a
            // PermissionManagerBC, the as cast gives null and the entity stays unrealized.
            var permissionManager =
                DAC.DataContext.Mode == DataContextMode.Online
                    ? ManagerBCMapper.Instance.GetManagerBC(typeof(PermissionEntity).Name) as
                        PermissionManagerBC
                    : new PermissionManagerBC(DAC.DataContext);

            if (permissionManager != null)
            {
                entity.PermissionEntity = permissionManager.Get(entity.PermissionEntityId);
                isRealized = true;
            }

            return isRealized;
        }

        //Method will get all UserPermissionPrivileges for the User
        public IEnumerable<UserPermissionPrivilege> GetByParent(BaseEntity parent)
        {
            // Looks privileges up by the parent's runtime type and its Id.
            return GetByParent(parent.GetType(), parent.Id);
        }

        public IList<IEntityFieldInfo> GetChildEntityChildrenInfo(BaseEntity entity)
        {
            // All three IEntityChildrenInfo members return a new empty list, so a privilege
            // reports no children and no shared or associated entities.
            return new List<IEntityFieldInfo>();
        }

        public IList<IEntityFieldInfo> GetRootEntityChildrenInfo(BaseEntity entity)
        {
            return new List<IEntityFieldInfo>();
        }

        public IList<IEntityFieldInfo> GetSharedOrAssociatedEntitiesInfo(BaseEntity entity)
        {
            return new List<IEntityFieldInfo>();
        }

        public IDictionary<Guid, IList<Guid>> GetAllDynamicPermissionsOwnerIds()
        {
            // The cast throws if the mapper returns a different component type. The lookup runs
            // inside TransactionManager.Execute and its result is returned as is.
            var permissionPrivligeBC = (UserPermissionPrivilegeBC)BCMapper.Instance.GetBC(DAC.DataContext, typeof(UserPermissionPrivilege).Name);
            var manager = new TransactionManager((DAC).DataContext);
            return manager.Execute(() => permissionPrivligeBC.GetAllDynamicPermissionsOwnerIds());
        }
        #endregion
    }
}
