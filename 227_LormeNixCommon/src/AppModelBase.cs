/*
 * Keeps per-type entity lists in step with IdMapper events. Instance_IdMapperChanged, which
 * AppModel registration subscribes by default, links an added entity to its parent and appends it
 * to the list keyed by its type's full name; on removal it unlinks the entity and takes it out of
 * that list. Subclasses supply the lists, the root organization and model interfaces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common
{
    public abstract class AppModelBase : IOrganizationProvider, IConfigurationBlockAwareModel
    {
        public abstract Dictionary<string, IList> TypeListDictionary { get; }

        public abstract T GetModelInterface<T>() where T : class;

        public abstract IOrganization RootOrganization { get; }

        public abstract void Remove(Guid blockId);

        public virtual void Instance_IdMapperChanged(object sender, IdMapperChangedEventArgs e)
        {
            // Other statuses, such as Modified, fall through with no action.
            switch (e.ChangedStatus)
            {
                // The IdMapper raises Added and Removed for roots and children alike; the link is
                // made only for a child, whose manager names its parent. For a new child, the link
                // to its parent is made before the child joins its type list.
                case ChangedStatus.Added: //child changes start here
                    //we need to give the child entity the parent reference
                    CreateRelationship(e.Entity);
                    Add(e.Entity);
                    break;
                case ChangedStatus.Removed:
                    // On removal the parent link is dropped before the entity leaves its list, the
                    // reverse of the Added order.
                    DeleteRelationship(e.Entity);
                    Remove(e.Entity);
                    break;
            }
        }        

        protected virtual void CreateRelationship(BaseEntity child)
        {
            // Managers are looked up by the type's short Name, while GetList keys the lists by
            // FullName.
            var managerBc = ManagerBCMapper.Instance.GetManagerBC(child.GetType().Name) as IParent;

            // An entity whose manager is not an IParent, that has no parent, or whose parent's
            // manager is not an IRootEntityManagerBC is left unlinked without error.
            if (managerBc == null) return;
            var parent = managerBc.GetParent(child);

            if (parent != null)
            {
                var rootManagerBc = ManagerBCMapper.Instance.GetManagerBC(parent.GetType().Name) as IRootEntityManagerBC;

                if (rootManagerBc == null) return;
                rootManagerBc.AddChild(parent, child);
            }
        }

        protected virtual void DeleteRelationship(BaseEntity child)
        {
            var managerBc = ManagerBCMapper.Instance.GetManagerBC(child.GetType().Name) as IParent;

            if (managerBc == null) return;
            var parent = managerBc.GetParent(child);
            if (parent == null) return;

            var rootManagerBc = ManagerBCMapper.Instance.GetManagerBC(parent.GetType().Name) as IRootEntityManagerBC;

            if (rootManagerBc == null) return;
            rootManagerBc.RemoveChild(parent, child);
        }

        protected IList GetList(BaseEntity entity)
        {
            IList list = null;
            // Returns null when the dictionary is null or has no list for the type, which makes
            // Add and Remove do nothing.
            if (TypeListDictionary != null)
            {
                var type = entity.GetType().FullName;
                TypeListDictionary.TryGetValue(type, out list);
            }
            return list;
        }

        protected virtual void Add(BaseEntity entity)
        {
            var list = GetList(entity);
            if (list == null) return;
            list.Add(entity);
        }

        protected virtual void Remove(BaseEntity entity)
        {
            var list = GetList(entity);
            if (list == null) return;
            list.Remove(entity);
        }

        public static bool Contains(BaseEntity entity)
        {
            return Contains(entity.Id);
        }

        public static bool Contains(Guid id)
        {
            // Checks the entity cache rather than the type lists, and needs no registered model
            // since it is static.
            return EntityCacheFactory.Instance.GetCache().ContainsAnyReference(id);
        }
    }
}
