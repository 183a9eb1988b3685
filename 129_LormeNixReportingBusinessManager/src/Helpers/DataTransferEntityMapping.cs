/*
 * Records, during a data transfer, which new entity replaces each original one, so later steps can
 * find the replacement by id or by name. The public AddRelation sends reporting settings, output
 * task galleries and output tasks of a User transfer to a separate id map that ClearUserMapping
 * can empty on its own. Every other entity goes through the private AddRelation. That method fills
 * the general id map, fills name-keyed maps for parameter definitions and style instances, and
 * adds the derived report ids of output schemes. Lookups by id check the general map before the
 * user map, and lookups by name pick a map from the type.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.ReportEngine.Core;
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    public class DataTransferEntityMapping
    {
        /// <summary>
        /// Keyed by original entity id; holds base entities plus the derived output report id pairs
        /// added by AddDerivedRelations.
        /// </summary>
        private readonly Dictionary<Guid, IDataMoverIntegration> _entitiesMap;
        private readonly Dictionary<string, IDataMoverIntegration> _styleInstancesMap;
        private readonly Dictionary<string, IDataMoverIntegration> _reportParametersMap;
        private readonly Dictionary<string, IDataMoverIntegration> _sharedSettingsMap;
        /// <summary>
        /// Kept apart from _entitiesMap so ClearUserMapping can drop user-scoped pairs while the
        /// general mapping stays.
        /// </summary>
        private readonly Dictionary<Guid, IDataMoverIntegration> _userEntitiesMap;

        public DataTransferEntityMapping()
        {
            _entitiesMap = new Dictionary<Guid, IDataMoverIntegration>();
            _styleInstancesMap = new Dictionary<string, IDataMoverIntegration>();
            _reportParametersMap = new Dictionary<string, IDataMoverIntegration>();
            _sharedSettingsMap = new Dictionary<string, IDataMoverIntegration>();
            _userEntitiesMap = new Dictionary<Guid, IDataMoverIntegration>();
        }

        public void AddRelation(IDataMoverIntegration originalEntity, IDataMoverIntegration newEntity, TransferProviderType transferProviderType)
        {
            if (originalEntity == null)
                return;

            Type type = originalEntity.GetType();
            // Exact type comparison, so subclasses of these three types take the general path
            // instead.
            if (transferProviderType == TransferProviderType.User &&
                (type == typeof(ReportingSettings) ||
                type == typeof(ReportingOutputTaskGallery) ||
                type == typeof(OutputTask)))
            {
                Guid id = originalEntity.EntityId;
                // An empty id means nothing is recorded at all; such an entity is not passed on to
                // the general path.
                if (id != Guid.Empty)
                    _userEntitiesMap[id] = newEntity;
            }
            else
                AddRelation(originalEntity, newEntity);
        }

        public bool TryFindAssociatedEntity(Guid id, out IDataMoverIntegration associatedEntity)
        {
            if (id != Guid.Empty)
                return _entitiesMap.TryGetValue(id, out associatedEntity) || _userEntitiesMap.TryGetValue(id, out associatedEntity);

            associatedEntity = null;
            return false;
        }

        public bool TryFindAssociatedEntity(string entityName, Type entityType, out IDataMoverIntegration associatedEntity)
        {
            if (!string.IsNullOrWhiteSpace(entityName) && (entityType != null))
            {
                // The map is chosen by exact type; any other type, or a blank name or null type,
                // gives false with a null result.
                if (entityType == typeof(ReportParameterDefinition))
                    return _reportParametersMap.TryGetValue(entityName, out associatedEntity);
                else if (entityType == typeof(ReportSettingDefinition))
                    return _sharedSettingsMap.TryGetValue(entityName, out associatedEntity);
                else if (entityType == typeof(StyleInstance))
                    return _styleInstancesMap.TryGetValue(entityName, out associatedEntity);
            }

            associatedEntity = null;
            return false;
        }

        public bool ContainsAssociatedEntity(Guid id)
        {
            return (id != Guid.Empty) && (_entitiesMap.ContainsKey(id) || _userEntitiesMap.ContainsKey(id));
        }

        public bool ContainsAssociatedEntity(string entityName, IDataMoverIntegration entity)
        {
            if (!string.IsNullOrWhiteSpace(entityName) && (entity != null))
            {
                // Unlike the type-based lookup, the map here comes from the instance's
                // IsParameterDefinition flag, and the cast also matches subclasses, while a style
                // instance must match its type exactly.
                ReportParameterDefinition reportParameter = entity as ReportParameterDefinition;
                if (reportParameter != null)
                {
                    if (reportParameter.IsParameterDefinition)
                        return _reportParametersMap.ContainsKey(entityName);
                    else
                        return _sharedSettingsMap.ContainsKey(entityName);
                }
                else if (entity.GetType() == typeof(StyleInstance))
                    return _styleInstancesMap.ContainsKey(entityName);
            }
            return false;
        }

        public void ClearUserMapping()
        {
            _userEntitiesMap.Clear();
        }

        private void AddRelation(IDataMoverIntegration originalEntity, IDataMoverIntegration newEntity)
        {
            if (originalEntity == null)
                return;

            // The StyleInstance branch is reached only for entities that are not BaseEntity.
            if (originalEntity is BaseEntity)
            {
                // The indexer lets a later relation for the same id replace an earlier one, while
                // the name maps below keep the first entry for a name.
                if (originalEntity.EntityId != Guid.Empty)
                    _entitiesMap[originalEntity.EntityId] = newEntity;
                AddDerivedRelations(originalEntity, newEntity);

                ReportParameterDefinition reportParameter = originalEntity as ReportParameterDefinition;
                if (reportParameter != null)
                {
                    if (reportParameter.IsParameterDefinition)
                    {
                        // A second parameter with the same display name is ignored, so the first
                        // mapped one stays.
                        if (!_reportParametersMap.ContainsKey(originalEntity.EntityDisplayName))
                            _reportParametersMap.Add(originalEntity.EntityDisplayName, newEntity);
                    }
                    else
                    {
                        if (!_sharedSettingsMap.ContainsKey(originalEntity.EntityDisplayName))
                            _sharedSettingsMap.Add(originalEntity.EntityDisplayName, newEntity);
                    }
                }
            }
            else if (originalEntity.GetType() == typeof(StyleInstance))
            {
                if (!_styleInstancesMap.ContainsKey(originalEntity.EntityDisplayName))
                    _styleInstancesMap.Add(originalEntity.EntityDisplayName, newEntity);
            }
        }

        private void AddDerivedRelations(IDataMoverIntegration originalEntity, IDataMoverIntegration newEntity)
        {
            var original = originalEntity as OutputScheme;
            var newClone = newEntity as OutputScheme;
            if ((original != null) && (newClone != null))
            {
                // Adds the pairs returned by OutputSchemeManagerBC.DeriveOutputReportMapping for
                // the original and cloned schemes, so output reports inside a scheme can be found
                // by id too.
                var mapping = OutputSchemeManagerBC.DeriveOutputReportMapping(original, newClone);
                foreach (var kvp in mapping)
                {
                    // Dictionary.Add throws ArgumentException if a derived id is already present,
                    // for example when the same scheme is related twice.
                    _entitiesMap.Add(kvp.Key, kvp.Value);
                }
            }
        }
    }
}
