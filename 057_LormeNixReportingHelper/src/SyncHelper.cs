/*
 * Re-synchronises cached reporting entities with the store, starting from a scheme, report
 * definition, report block or entity id. It walks outward to linked delivery definitions, output
 * reports, report definitions, setting values, translations and entities referenced inside RDL
 * templates. A single RefreshContext is shared by the whole walk. It records visited ids so each
 * id is resynchronised at most once, and it collects the updated and deleted entities. When the
 * walk ends, disposing the context publishes deletion and then update notifications. A table keyed
 * by the exact runtime type selects the follow-up walk for each entity kind; other types are
 * refreshed without descending further.
 */
using LormeNix.Foundation.Utilities.Collections;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessLogic.Settings;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.Helper.Output
{
    public static class SyncHelper
    {
        /// <summary>
        /// Lookup uses GetType, so only these exact types get a child walk; derived types are not
        /// matched.
        /// </summary>
        private static Dictionary<Type, Action<RefreshContext>> _refreshByType;
        static SyncHelper()
        {
            _refreshByType = new Dictionary<Type, Action<RefreshContext>>();
            _refreshByType.Add(typeof(OutputScheme), RefreshScheme);
            _refreshByType.Add(typeof(OutputReport), RefreshOutputReport);
            _refreshByType.Add(typeof(ReportDefinition), RefreshReportDefinition);
            _refreshByType.Add(typeof(ReportBlock), RefreshReportBlock);
        }

        public static void RefreshScheme(OutputScheme scheme)
        {
            RefreshScheme(scheme, true);
        }

        /// <summary>
        /// A report wrapper scheme checks each of its report definitions instead of the scheme
        /// itself. A failure throws a plain Exception here, whereas a deleted ordinary scheme
        /// throws DatabaseRecordNotExistException.
        /// </summary>
        public static void RefreshScheme(OutputScheme scheme, bool realiseTemplates)
        {
            if (OutputSchemeBC.IsReportWrapper(scheme))
            {
                // If a report wrapper, then need to check each report definition...
                foreach (var outputReport in scheme.OutputReports)
                {
                    // False means the resync reported this definition as deleted. An id missing
                    // from the cache counts as success.
                    if (!RefreshHierarchy<ReportDefinition>(outputReport.ReportDefinitionId))
                    {
                        string reportName;
                        if (outputReport.ReportDefinition == null)
                        {
                            // With no loaded definition, the message shows the id instead of a
                            // name.
                            reportName = outputReport.ReportDefinitionId.ToString();
                        }
                        else
                        {
                            reportName = outputReport.ReportDefinition.Name;
                        }
                        throw new Exception(string.Format(CultureInfo.CurrentCulture, ReportingResourceHelper.GetResourceString("SyncHelper_ReportDeleted_MessageFormat"), reportName));
                    }
                }
            }
            else if (!RefreshHierarchy<OutputScheme>(scheme.Id))
            {
                throw new DatabaseRecordNotExistException(string.Format(CultureInfo.CurrentCulture, ReportingResourceHelper.GetResourceString("SyncHelper_SchemeDeleted_MessageFormat"), scheme.Name));
            }

            // Runs only after the refresh succeeded, and passes null instead of the entity.
            if (realiseTemplates)
            {
                // N.B: Entity no longer passed (as scheme could change!)
                ReportDefinitionManagerBC.RealiseTemplatesForEntity<OutputScheme>(null, scheme, false);
            }
        }

        /// <summary>
        /// A null report does nothing.
        /// </summary>
        public static void RefreshReportDefinition(ReportDefinition report)
        {
            if (report != null)
            {
                if (!RefreshHierarchy<ReportDefinition>(report.Id))
                {
                    throw new DatabaseRecordNotExistException(string.Format(CultureInfo.CurrentCulture, ReportingResourceHelper.GetResourceString("SyncHelper_ReportDeleted_MessageFormat"), report.Name));
                }

                // N.B: Entity no longer passed (as scheme could change!)
                ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, report, false);
            }
        }

        /// <summary>
        /// Same pattern as for report definitions: refresh, throw if deleted, then realise
        /// templates.
        /// </summary>
        public static void RefreshReportBlock(ReportBlock reportBlock)
        {
            if (reportBlock != null)
            {
                if (!RefreshHierarchy<ReportBlock>(reportBlock.Id))
                {
                    throw new DatabaseRecordNotExistException(string.Format(CultureInfo.CurrentCulture, ReportingResourceHelper.GetResourceString("SyncHelper_ReportBlockDeleted_MessageFormat"), reportBlock.Name));
                }

                // N.B: Entity no longer passed (as entity could change!)
                ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, reportBlock, false);
            }
        }

        // N.B: No longer needs to be hierarchical (might have different parent in cache!)
        public static bool RefreshHierarchy<TEntity> (Guid entityId)
            where TEntity : BaseEntity
        {
            // Get the root entity, first...
            TEntity target = EntityCacheFactory.Instance.GetCache<TEntity>().GetValue(entityId);
            // Nothing cached means there is nothing stale to refresh, so this counts as success.
            if (target == null)
            {
                return true;
            }

            // Leaving the using block disposes the context, which publishes whatever the walk
            // recorded.
            using (var context = new RefreshContext())
            {
                return RefreshHierarchyInternal(null, target, context);
            }
        }

        /// <summary>
        /// Resyncs one entity. If a refreshed copy with the same id comes back, it is recorded as
        /// updated and walked. If it is reported deleted, it is recorded and false is returned with
        /// no child walk. Otherwise the original is walked as unchanged.
        /// </summary>
        private static bool RefreshHierarchyInternal(BaseEntity parent, BaseEntity original, RefreshContext context)
        {
            // If didn't exist (or was now be deleted) then report back as such...
            List<BaseEntity> deletedEntities = new List<BaseEntity>(1);
            IList<BaseEntity> refreshedEntities = ReportingEntityHelper.ResynchEntities(parent, new[] { original }, deletedEntities);
            bool currentIsUpdated;
            BaseEntity current;
            // Only the first result is checked, because exactly one entity was passed in.
            if (refreshedEntities.Count > 0 && refreshedEntities[0].Id == original.Id)
            {
                currentIsUpdated = true;
                current = refreshedEntities[0];
                context.AddUpdatedEntity(current);
            }
            else if (deletedEntities.Count > 0 && deletedEntities[0].Id == original.Id)
            {
                context.AddDeletedEntity(deletedEntities[0]);
                return false;
            }
            else
            {
                currentIsUpdated = false;
                current = original;
            }

            // Refresh on hierarchical entities...
            if (_refreshByType.TryGetValue(original.GetType(), out var refreshAction))
            {
                // The action reads the entity from the context. Nested walks overwrite
                // CurrentEntity, so every action copies it into a local first.
                context.SetCurrentEntity(current, currentIsUpdated);
                refreshAction(context);
            }
            return true;
        }

        /// <summary>
        /// Batch form. It keeps only ids not yet visited, resyncs them in one call, records
        /// results, then walks each entity with its refreshed copy if there is one.
        /// </summary>
        private static void RefreshHierarchyInternal(BaseEntity parent, IEnumerable<BaseEntity> originals, RefreshContext context)
        {
            HashSet<BaseEntity> deletedEntities = new HashSet<BaseEntity>();
            var toBeRefreshed = new List<BaseEntity>();
            foreach (BaseEntity original in originals)
            {
                // The check also marks the id as visited, so an entity reached by two paths is
                // handled once.
                if (context.NeedsUpdating(original.Id))
                {
                    toBeRefreshed.Add(original);
                }
            }

            if (toBeRefreshed.Count < 0)
            {
                return;
            }

            // If didn't exist (or was now be deleted) then report back as such...
            IList<BaseEntity> refreshedEntities = ReportingEntityHelper.ResynchEntities(parent, toBeRefreshed, deletedEntities);
            // Indexes refreshed copies by id so each original can be paired with its copy.
            Dictionary<Guid, BaseEntity> refreshedById = new Dictionary<Guid, BaseEntity>();
            foreach (var refreshed in refreshedEntities)
            {
                refreshedById[refreshed.Id] = refreshed;
                context.AddUpdatedEntity(refreshed);
            }

            foreach (var deleted in deletedEntities)
            {
                // Deletions are recorded for the notifications raised on dispose.
                context.AddDeletedEntity(deleted);
            }

            foreach (var entityToRefresh in toBeRefreshed)
            {
                BaseEntity current;
                bool currentIsUpdated;
                // A refreshed copy is walked and flagged as updated. Without one, the original is
                // walked and flagged unchanged.
                if (refreshedById.TryGetValue(entityToRefresh.Id, out current))
                {
                    currentIsUpdated = true;
                    context.AddUpdatedEntity(entityToRefresh);
                }
                else
                {
                    currentIsUpdated = false;
                    current = entityToRefresh;
                }

                // Refresh on class specific operation, return back original
                if (_refreshByType.TryGetValue(current.GetType(), out var refreshAction))
                {
                    context.SetCurrentEntity(current, currentIsUpdated);
                    refreshAction(context);
                }
            }
        }

        /// <summary>
        /// The delivery definition is resynced with the scheme as its parent. The output reports
        /// are resynced together with no parent.
        /// </summary>
        private static void RefreshScheme(RefreshContext context)
        {
            OutputScheme scheme = (OutputScheme)context.CurrentEntity;

            if (scheme.DeliveryDefinition != null && context.NeedsUpdating(scheme.DeliveryDefinition.Id))
            {
                RefreshHierarchyInternal(scheme, scheme.DeliveryDefinition, context);
            }
            // Since we only find the RD Id, rather than the RD in the OutputReports list, we can refresh directly...
            RefreshHierarchyInternal(null, scheme.OutputReports, context);
        }

        /// <summary>
        /// Walks the report's definition and delivery definition if not yet visited. Setting values
        /// are included only when the definition declares settings.
        /// </summary>
        private static void RefreshOutputReport(RefreshContext context)
        {
            OutputReport report = (OutputReport)context.CurrentEntity;

            var rd = report.ReportDefinition;

            // Ignore the 'pointer'...
            if (rd != null && context.NeedsUpdating(rd.Id))
            {
                RefreshHierarchyInternal(null, rd, context);
            }

            // Check Delivery definition...
            if (report.DeliveryDefinition != null && context.NeedsUpdating(report.DeliveryDefinition.Id))
            {
                RefreshHierarchyInternal(report, report.DeliveryDefinition, context);
            }

            // Either flag triggers it; a missing flag counts as false.
            if (rd != null && (rd.HasCriSettings.GetValueOrDefault(false) || rd.HasSettings.GetValueOrDefault(false)))
            {
                RefreshSettingValues(report.Id, context);
            }
        }

        /// <summary>
        /// Fetches setting values for the target and the owner ids, looks up each referenced
        /// ReportingSettings in the cache, and walks the ones found. Ids missing from the cache are
        /// skipped.
        /// </summary>
        private static void RefreshSettingValues(Guid targetId, RefreshContext context)
        {
            // 1) OutputReport setting values...
            var outputReportSettings = TransactionManager.DefaultInstance.ExecuteCustomFunction(ReportingSettingsBC.CustomFunction.GetByTargetAndMultipleOwnerIds, typeof(ReportingSettings),
                new object[] { targetId, context.SettingOwnerIds }) as IEnumerable<OwnedSetting>;
            var entities = new List<BaseEntity>(4);
            var cache = EntityCacheFactory.Instance.GetCache<ReportingSettings>();
            foreach (var setting in outputReportSettings)
            {
                var reportingSettings = cache.GetValue(setting.ReportingSettingsId);
                if (reportingSettings != null)
                {
                    entities.Add(reportingSettings);
                }
            }
            RefreshHierarchyInternal(null, entities, context);
        }

        /// <summary>
        /// Covers the template references, then setting values if flagged, then every translation
        /// whose parent is this definition.
        /// </summary>
        private static void RefreshReportDefinition(RefreshContext context)
        {
            ReportDefinition rd = (ReportDefinition)context.CurrentEntity;

            // RDL...
            if (!string.IsNullOrWhiteSpace(rd.Template))
            {
                RefreshRdl(rd.Template, context);
            }

            if (rd.HasSettings.GetValueOrDefault(false) || rd.HasCriSettings.GetValueOrDefault(false))
            {
                RefreshSettingValues(rd.Id, context);
            }

            RefreshTranslations(((ReportTranslationManagerBC)ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, ReportTranslation>()).GetIdsByParent(typeof(ReportDefinition),
                rd.Id, false, null, false), context);
        }

        /// <summary>
        /// Like a report definition but without setting values: template references, then
        /// translations.
        /// </summary>
        private static void RefreshReportBlock(RefreshContext context)
        {
            ReportBlock rb = (ReportBlock)context.CurrentEntity;

            // RDL...
            if (!string.IsNullOrWhiteSpace(rb.Template))
            {
                RefreshRdl(rb.Template, context);
            }

            RefreshTranslations(((ReportTranslationManagerBC)ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC,
                ReportTranslation>()).GetIdsByParent(typeof(ReportBlock), rb.Id, false, null, false), context);
        }

        /// <summary>
        /// A null or empty id array, or ids that are all missing from the cache, causes no resync
        /// call.
        /// </summary>
        private static void RefreshTranslations(Guid[] translationIds, RefreshContext context)
        {
            if (translationIds != null && translationIds.Length > 0)
            {
                var cache = EntityCacheFactory.Instance.GetCache<ReportTranslation>();
                var translations = new List<BaseEntity>(translationIds.Length);
                foreach (Guid id in translationIds)
                {
                    var translation = cache.GetValue(id);
                    if (translation != null)
                    {
                        translations.Add(translation);
                    }
                }

                if (translations.Count > 0)
                {
                    RefreshHierarchyInternal(null, translations, context);
                }
            }
        }

        /// <summary>
        /// If the current entity was just updated, its template is refreshed through the RDL parser
        /// first. The template is then parsed for ids of referenced entities, and those found in
        /// their type's cache are walked.
        /// </summary>
        private static void RefreshRdl(string template, RefreshContext context)
        {
            if (context.IsCurrentEntityUpdated)
            {
                RDLParser.RefreshTemplate(context.CurrentEntity.Id, template);
            }

            try
            {
                XmlDocument xml = new XmlDocument();
                // With no resolver, external resources named in the template are not fetched while
                // loading.
                xml.XmlResolver = null;
                xml.LoadXml(template);

                IDictionary<Type, List<Guid>> entityIdsInTemplate = ReportDefinitionManagerBC.FindEntityIdsInTemplate(context.CurrentEntity as IDataMoverIntegration, xml);

                List<BaseEntity> entities = null;
                foreach (KeyValuePair<Type, List<Guid>> keyValuePair in entityIdsInTemplate)
                {
                    // Types whose id list is empty are skipped without touching a cache.
                    if (keyValuePair.Value.Count >= 1)
                    {
                        var cache = EntityCacheFactory.Instance.GetCache(keyValuePair.Key);

                        foreach (var entityId in keyValuePair.Value)
                        {
                            var entity = cache.GetValue(entityId);
                            if (entity != null)
                            {
                                if (entities == null)
                                {
                                    entities = new List<BaseEntity>();
                                }

                                entities.Add(entity);
                            }
                        }

                        if (entities != null)
                        {
                            RefreshHierarchyInternal(null, entities, context);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse or refresh errors are only traced, so a bad template does not stop the
                // rest of the walk.
                Trace.WriteLine("Error synchronising report or block: " + ex.Message);
            }
        }

        /// <summary>
        /// State shared by one refresh walk: visited ids, updated and deleted entities grouped by
        /// type, and the entity currently being processed. It also holds the logged-in user and the
        /// setting owner ids derived from that user.
        /// </summary>
        private class RefreshContext : BaseDisposable
        {
            // Tracks entities already refreshed.
            private HashSet<Guid> _refreshedEntities;

            /// <summary>
            /// Stays null until the first update is recorded, which is what ChangesDetected tests.
            /// </summary>
            private MultiMap<Type,Guid> _entitiesUpdated;
            private MultiMap<Type, Guid> _entitiesDeleted;

            private Guid _currentUserId;
            private Guid[] _settingOwnerIds;
            private BaseEntity _currentEntity;
            private bool _isUpdated;

            public Guid CurrentUserId { get { return _currentUserId; } }
            /// <summary>
            /// Computed on first use from the user captured at construction, then reused for the
            /// rest of the walk.
            /// </summary>
            public Guid[] SettingOwnerIds
            {
                get
                {
                    if (_settingOwnerIds == null)
                    {
                        var ownerTypes = ReportingSettingsManagerBC.GetOwnerTypesRange(ReportingSettingsOwnerType.User, false, true);
                        _settingOwnerIds = LoggedInUserHelper.GetIdsForOwnerTypes(_currentUserId, ownerTypes);
                    }
                    return _settingOwnerIds;
                }
            }

            /// <summary>
            /// True once any update or deletion has been recorded, even if the collected ids are
            /// later empty.
            /// </summary>
            public bool ChangesDetected { get { return _entitiesUpdated != null || _entitiesDeleted != null; } }

            public BaseEntity CurrentEntity { get { return _currentEntity; } }
            public bool IsCurrentEntityUpdated { get { return _isUpdated; } }

            public RefreshContext()
            {
                _refreshedEntities = new HashSet<Guid>();
                // The user is fixed for the lifetime of the context.
                _currentUserId = LoggedInUserHelper.UserId;
            }

            /// <summary>
            /// Returns true only on the first call for an id. For example, calling it twice with
            /// the same id returns true, then false.
            /// </summary>
            public bool NeedsUpdating(Guid entityId)
            {
                return _refreshedEntities.Add(entityId);
            }

            public void SetCurrentEntity(BaseEntity currentEntity, bool isUpdated)
            {
                _currentEntity = currentEntity;
                _isUpdated = isUpdated;
            }

            /// <summary>
            /// Null is ignored. Entries are grouped by runtime type, which becomes the type sent in
            /// notifications.
            /// </summary>
            public void AddUpdatedEntity(BaseEntity updatedEntity)
            {
                if (updatedEntity != null)
                {
                    if (_entitiesUpdated == null)
                    {
                        _entitiesUpdated = new MultiMap<Type, Guid>(false);
                    }
                    _entitiesUpdated.Add(updatedEntity.GetType(), updatedEntity.Id);
                }
            }

            public void AddDeletedEntity(BaseEntity deletedEntity)
            {
                if (deletedEntity != null)
                {
                    if (_entitiesDeleted == null)
                    {
                        _entitiesDeleted = new MultiMap<Type, Guid>(false);
                    }
                    _entitiesDeleted.Add(deletedEntity.GetType(), deletedEntity.Id);
                }
            }

            /// <summary>
            /// Notifications are raised only when the update manager has listeners. All deletions
            /// are published before any updates, in key order within each group.
            /// </summary>
            protected override void DisposeOfManagedResources()
            {
                if (ReportingUpdateManager.HasListeners)
                {
                    // Deleted first...
                    if (_entitiesDeleted != null)
                    {
                        foreach (var type in _entitiesDeleted.Keys)
                        {
                            IEnumerable<Guid> entityIds;
                            if (_entitiesDeleted.TryGetValues(type, out entityIds))
                            {
                                foreach (var entityId in entityIds)
                                {
                                    ReportingUpdateManager.OnReportingEntityDeleted(this, type, entityId);
                                }
                            }
                        }
                    }

                    // Then updated...
                    if (_entitiesUpdated != null)
                    {
                        foreach (var type in _entitiesUpdated.Keys)
                        {
                            IEnumerable<Guid> entityIds;
                            if (_entitiesUpdated.TryGetValues(type, out entityIds))
                            {
                                foreach (var entityId in entityIds)
                                {
                                    ReportingUpdateManager.OnReportingEntityUpdated(this, type, entityId);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
