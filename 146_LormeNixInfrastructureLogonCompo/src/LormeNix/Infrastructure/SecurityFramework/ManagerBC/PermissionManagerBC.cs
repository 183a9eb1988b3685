/*
 * Manages PermissionEntity roots: it lists every permission, filters them by id, and registers a
 * batch of permissions inside a transaction on its own context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Entity.Cache;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ManagerBC.Exceptions;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.ManagerBC
{
    [Serializable]
    public sealed class PermissionManagerBC : RootEntityManagerBC<PermissionEntity, PermissionManagerBC>
    {
        #region constructor

        /// <summary>
        /// Falls back to the default data context.
        /// </summary>
        public PermissionManagerBC()
            : this(DataContextBuilder.DefaultContext)
        {
        }

        public PermissionManagerBC(IDataContext dataContext)
            : base(dataContext)
        {
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// Nothing extra needs loading, so every entity counts as realized.
        /// </summary>
        protected override bool Realize(PermissionEntity entity)
        {
            return true;
        }

        #endregion

        #region public methods

        public IList<PermissionEntity> GetAllPermissionEntities()
        {
            // Cast throws InvalidCastException if any item is not a PermissionEntity.
            return GetAllItems().Cast<PermissionEntity>().ToList();
        }

        public IList<PermissionEntity> GetSpecifiedPermissionEntities(IList<Guid> specifiedIds)
        {
            // A null or empty id list gives null, not an empty list. Otherwise every permission is
            // loaded and filtered, and ids that match no permission are simply left out.
            return specifiedIds?.Any() == true
                ? GetAllPermissionEntities().Where(pe => specifiedIds.Contains(pe.Id)).ToList()
                : null;
        }

        public void RegisterPermissions(IEnumerable<PermissionEntity> permissions)
        {
            // The permissions are copied into an array and passed as the custom function's
            // parameters, in a transaction on this manager's context.
            var manager = new TransactionManager(DAC.DataContext);
            manager.ExecuteCustomFunction((PermissionBC.CustomFunction) PermissionBC.CustomFunction.RegisterPermissions,
                typeof(PermissionEntity), true, permissions.ToArray());
        }

        #endregion
    }
}
