using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Infrastructure.UI.Services
{
    /// <summary>
    /// Saves, reads and deletes an entity through the manager controller of its type.
    /// </summary>
    public class CommonService : ICommonService
    {
        public void AddList<T>(IList<T> addedItems, IList<T> target)
        {
            foreach (var item in addedItems)
            {
                if (!target.Contains(item))
                {
                    target.Add(item);
                }
            }
        }

        public void RemoveList<T>(IList<T> removedItems, IList<T> target)
        {
            foreach (var item in removedItems)
            {
                target.Remove(item);
            }
        }

        public T Get<T>(Guid id) where T : BaseEntity
        {
            return (T)Manager(typeof(T)).Get(id);
        }

        public ResultInfo Insert(object model) => Insert(AsEntity(model));

        public ResultInfo Insert(BaseEntity entity) => new ResultInfo(Manager(entity).Insert(entity));

        public ResultInfo Insert(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords) => new ResultInfo(Manager(entity).Insert(entity, historyRecords));

        public ResultInfo Update(object model) => Update(AsEntity(model));

        public ResultInfo Update(BaseEntity entity) => new ResultInfo(Manager(entity).Update(entity));

        public ResultInfo Update(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords) => new ResultInfo(Manager(entity).Update(entity, historyRecords));

        public ResultInfo Delete(object model) => Delete(AsEntity(model));

        public ResultInfo Delete(BaseEntity entity) => new ResultInfo(Manager(entity).Delete(entity));

        public ResultInfo Delete(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords) => new ResultInfo(Manager(entity).Delete(entity, historyRecords));

        /// <summary>
        /// This service gathers no audit records of its own in any of its saves, so both values of
        /// saveAuditInformation save the entity with the prepared records only.
        /// </summary>
        public ResultInfo Update(BaseEntity entity, bool saveAuditInformation, IEnumerable<HistoryRecord> preProcessedHistoryRecords)
            => Update(entity, preProcessedHistoryRecords ?? Enumerable.Empty<HistoryRecord>());

        private static BaseEntity AsEntity(object model)
        {
            return model as BaseEntity ?? throw new ArgumentException("Only entities can be saved.", nameof(model));
        }

        private static IRootEntityManagerBC Manager(BaseEntity entity)
        {
            return Manager((entity ?? throw new ArgumentNullException(nameof(entity))).GetType());
        }

        private static IRootEntityManagerBC Manager(Type entityType)
        {
            return ManagerBCMapper.Instance.GetManagerBC(entityType) as IRootEntityManagerBC
                ?? throw new InvalidOperationException("No manager controller handles " + entityType.Name + ".");
        }
    }
}
