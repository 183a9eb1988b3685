/*
 * Gives one shared business controller per entity name, creating it through ManagerBCFactory on
 * the first request. Two caches work together: names map to controllers, and controllers are
 * pooled by their runtime type so that different names resolving to the same controller type share
 * one instance.
 */
using System;
using System.Collections.Concurrent;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    public class ManagerBCMapper
    {
        #region Constructors

        private ManagerBCMapper()
        {
        }

        #endregion

        #region Poperties

        private readonly ConcurrentDictionary<string, IBusinessController> _mapper = new ConcurrentDictionary<string, IBusinessController>();
        private readonly ConcurrentDictionary<Type, IBusinessController> _managerBCs = new ConcurrentDictionary<Type, IBusinessController>();

        private static readonly ManagerBCMapper _instance = new ManagerBCMapper();
        public static ManagerBCMapper Instance { get { return _instance; } }

        #endregion

        #region Methods

        public TManagerBC GetManagerBC<TManagerBC, TEntity>()
            where TManagerBC : BaseManagerBC<TEntity, TManagerBC>, new()
            where TEntity : BaseEntity
        {
            // The cast throws when the controller found for the entity name is of another type,
            // and passes null through when none was found.
            return (TManagerBC)GetManagerBC<TEntity>();
        }

        public IBusinessController GetManagerBC<T>()
            where T : BaseEntity
        {
            return GetManagerBC(typeof(T).Name);
        }

        public IBusinessController GetManagerBC(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            return GetManagerBC(type.Name);
        }

        public IBusinessController GetManagerBC(string entityName)
        {
            if (String.IsNullOrEmpty(entityName))
                throw new ArgumentNullOrEmptyException("entityName");

            return _mapper.GetOrAdd(entityName, key =>
                {
                    var businessController = ManagerBCFactory.Instance.Create(key);
                    // A null result is stored too, so an unknown name keeps returning null without
                    // asking the factory again; if two threads race, the first instance kept for a
                    // controller type is the one returned.
                    return businessController != null ? _managerBCs.GetOrAdd(businessController.GetType(), businessController) : null;
                });
        }

        #endregion
    }
}
