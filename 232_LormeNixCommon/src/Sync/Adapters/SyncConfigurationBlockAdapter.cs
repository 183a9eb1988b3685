/*
 * Adapter that syncs child entities of a configuration block. Get builds its configuration block
 * manager from the app model on first use and reuses it afterwards. Sync acts only on changes
 * whose parent type is ConfigurationBlock. It finds the registered root manager for the child
 * type, loads that parent's child list, and then prunes every child whose id is absent from the
 * change's child ids.
 */
using System;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.Entity;

using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.Sync.Adapters
{
    public class SyncConfigurationBlockAdapter : ISyncAdapter
    {
        private ConfigurationBlockManagerBC _mrgBC;
        private AppModelBase _appModel;

        /// <summary>
        /// Child entities are cached per type, and Sync uses this factory to get the cache for the
        /// changed child type.
        /// </summary>
        private readonly IEntityCacheFactory _cacheFactory = EntityCacheFactory.Instance;

        public SyncConfigurationBlockAdapter(AppModelBase appModelBase)
        {
            _appModel = appModelBase;
        }

        #region ISyncAdapter Members

        object ISyncAdapter.Get(Guid id)
        {
            // The manager is created lazily, so the app model must implement both
            // IOrganizationProvider and IConfigurationBlockAwareModel by the first Get, or the
            // cast throws.
            if (_mrgBC == null)
            {
                _mrgBC = new ConfigurationBlockManagerBC((IOrganizationProvider)_appModel, (IConfigurationBlockAwareModel)_appModel);
            }
            return _mrgBC.Get(id);
        }

        bool ISyncAdapter.Sync(ChangedEntity changedEntity)
        {
            if (changedEntity.ParentType == typeof(ConfigurationBlock))
            {
                // Returns false when no manager is registered for the child type or when that
                // manager is not a root entity manager.
                var manager = ManagerBCMapper.Instance.GetManagerBC(changedEntity.ChildType) as IRootEntityManagerBC;

                if (manager != null)
                {
                    var items = manager.GetList(changedEntity.ParentId);

                    if (items == null)
                    {
                        return false;
                    }

                    var cache = _cacheFactory.GetCache(changedEntity.ChildType);

                    // Walks backwards so RemoveAt does not shift the indices still to visit; with
                    // 3 items, i takes 2, 1, 0.
                    var i = items.Count;

                    while (--i >= 0)
                    {
                        var baseEntity = items[i] as BaseEntity;

                        if (baseEntity != null)
                        {
                            var id = baseEntity.Id;

                            // A child the change no longer lists is stale; items that are not
                            // BaseEntity are left alone.
                            if (!changedEntity.ChildsId.Contains(id))
                            {
                                // A cached stale child is only evicted from the cache and stays in
                                // the list; an uncached one is dropped from the list instead.
                                if (cache.Contains(id))
                                {
                                    cache.Remove(id);
                                }
                                else
                                {
                                    items.RemoveAt(i);
                                }
                            }
                        }
                    }

                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
